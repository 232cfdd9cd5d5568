/*
 * Builds and maintains web menus for two platforms, picking table names through PowerTable and
 * RoleTable from TerraceType. GetListByPage returns the menus a user may see, resolving access in
 * one query against Employments and the platform's role table. AddWebPageNew inserts or updates a
 * menu by Id, and DeleteWebPageNew removes a menu with its direct children. Table names are
 * concatenated into the SQL text, while every value goes through named parameters.
 */
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.hardwareSetting;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:网页菜单（页面权限）。TerraceType 平台：0 管理平台（WebPower / WebPower_Role），1 收费员平台（WebPower_Cashier / WebPower_Role_Cashier）
    /// </summary>
    public class WebPowerList
    {
        public WebPowerList()
        { }

        /// <summary>
        /// 平台的菜单表
        /// </summary>
        private static string PowerTable(int TerraceType)
        {
            // Any TerraceType other than 1, including 2 or -1, selects the management platform
            // table.
            return TerraceType == 1 ? "WebPower_Cashier" : "WebPower";
        }

        /// <summary>
        /// 平台的角色表
        /// </summary>
        private static string RoleTable(int TerraceType)
        {
            // Uses the same mapping as PowerTable, so the menus and roles of one platform are
            // always read together.
            return TerraceType == 1 ? "WebPower_Role_Cashier" : "WebPower_Role";
        }

        /// <summary>
        /// 用户可见的菜单列表：管理员（isAdmin=1）为平台全部菜单，其他用户为其网页角色（RoleID，有效）RolePages 中的菜单；
        /// IsMaintance 小于0时不筛选，否则只取该运维标志的菜单；lan=1 时 Title 取英文名
        /// </summary>
        public DataSet GetListByPage(string userId, int IsMaintance, int TerraceType, int lan)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select p.Id,p.Pid,p.UserId,p.Icon,p.`Index`,");
            strSql.Append(lan == 1 ? "ifnull(nullif(p.WebName_EN,''),p.Title)" : "p.Title");
            strSql.Append(" as Title,p.WebName_EN,p.KindDegree,p.KindNo,p.IsShow,p.IsAdd,p.MenuType,p.IsDefaultBtns,p.IsFrame,");
            strSql.Append("p.Perms,p.Component,p.PermsShow,p.IsMaintance from " + PowerTable(TerraceType) + " p ");
            // A menu row is kept when the user is an administrator, or when an active role
            // (Status=1) assigned to that user lists the menu's Id. find_in_set searches the
            // comma-separated RolePages text: with RolePages "3,7,12", menu 7 matches and menu 8
            // does not.
            strSql.Append("where (exists(select 1 from Employments e where e.uCode=@userId and e.isAdmin=1) ");
            strSql.Append("or exists(select 1 from Employments e inner join " + RoleTable(TerraceType) + " r on r.RoleID=e.RoleID and r.Status=1 ");
            strSql.Append("where e.uCode=@userId and find_in_set(p.Id,r.RolePages)>0))");
            // The @IsMaintance parameter is bound in both cases but referenced only when this
            // filter is appended.
            if (IsMaintance >= 0)
            {
                strSql.Append(" and p.IsMaintance=@IsMaintance");
            }
            strSql.Append(" order by p.KindDegree,p.KindNo,p.Id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@userId", MySqlDbType.VarChar, 50),
                new MySqlParameter("@IsMaintance", MySqlDbType.Int32)};
            // A null userId is bound as an empty string, which matches only an Employments row
            // whose uCode is empty.
            parameters[0].Value = userId ?? "";
            parameters[1].Value = IsMaintance;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // The table is named after the platform's menu table: "WebPower_Cashier" for
            // TerraceType 1 and "WebPower" otherwise.
            ds.Tables[0].TableName = PowerTable(TerraceType);
            return ds;
        }

        /// <summary>
        /// 保存一个菜单：Id 大于0且已存在时按 Id 修改，否则新增（Id 大于0时沿用该 Id）；UserId 记为操作人。
        /// 整数项小于0（请求未给出）时：新增取列默认值（IsShow 为1，其余为0），修改保持原值
        /// </summary>
        public bool AddWebPageNew(WebPower_m model, int TerraceType)
        {
            string table = PowerTable(TerraceType);
            MySqlParameter[] parameters = {
                new MySqlParameter("@Id", MySqlDbType.Int32),
                new MySqlParameter("@Pid", MySqlDbType.VarChar, 50),
                new MySqlParameter("@UserId", MySqlDbType.VarChar, 50),
                new MySqlParameter("@Icon", MySqlDbType.VarChar, 100),
                new MySqlParameter("@Index", MySqlDbType.VarChar, 200),
                new MySqlParameter("@Title", MySqlDbType.VarChar, 100),
                new MySqlParameter("@WebName_EN", MySqlDbType.VarChar, 100),
                new MySqlParameter("@KindDegree", MySqlDbType.Int32),
                new MySqlParameter("@KindNo", MySqlDbType.Int32),
                new MySqlParameter("@IsShow", MySqlDbType.Int32),
                new MySqlParameter("@IsAdd", MySqlDbType.Int32),
                new MySqlParameter("@MenuType", MySqlDbType.Int32),
                new MySqlParameter("@IsDefaultBtns", MySqlDbType.Int32),
                new MySqlParameter("@IsFrame", MySqlDbType.Int32),
                new MySqlParameter("@Perms", MySqlDbType.VarChar, 200),
                new MySqlParameter("@Component", MySqlDbType.VarChar, 200),
                new MySqlParameter("@PermsShow", MySqlDbType.VarChar, 200)};
            parameters[0].Value = model.Id;
            // An empty or null Pid is stored as "0".
            parameters[1].Value = string.IsNullOrEmpty(model.Pid) ? "0" : model.Pid;
            parameters[2].Value = model.UserId ?? "";
            parameters[3].Value = model.Icon ?? "";
            parameters[4].Value = model.Index ?? "";
            parameters[5].Value = model.Title ?? "";
            parameters[6].Value = model.WebName_EN ?? "";
            parameters[7].Value = model.KindDegree;
            parameters[8].Value = model.KindNo;
            parameters[9].Value = model.IsShow;
            parameters[10].Value = model.IsAdd;
            parameters[11].Value = model.MenuType;
            parameters[12].Value = model.IsDefaultBtns;
            parameters[13].Value = model.IsFrame;
            parameters[14].Value = model.Perms ?? "";
            parameters[15].Value = model.Component ?? "";
            parameters[16].Value = model.PermsShow ?? "";

            StringBuilder strSql = new StringBuilder();
            // An Id of 0 or less skips the lookup and goes straight to an insert. A positive Id
            // that is not yet in the table is also inserted, keeping that Id.
            bool exists = model.Id > 0 && DbHelperMySQL.Exists("select count(1) from " + table + " where Id=@Id", new MySqlParameter("@Id", model.Id));
            if (exists)
            {
                strSql.Append("update " + table + " set Pid=@Pid,UserId=@UserId,Icon=@Icon,`Index`=@Index,Title=@Title,WebName_EN=@WebName_EN,");
                // if(@x<0, x, @x) keeps the stored value of any integer field sent as negative:
                // KindNo -1 leaves KindNo unchanged, while KindNo 5 sets it to 5. String fields
                // are always overwritten, with null written as an empty string.
                strSql.Append("KindDegree=if(@KindDegree<0,KindDegree,@KindDegree),KindNo=if(@KindNo<0,KindNo,@KindNo),IsShow=if(@IsShow<0,IsShow,@IsShow),");
                strSql.Append("IsAdd=if(@IsAdd<0,IsAdd,@IsAdd),MenuType=if(@MenuType<0,MenuType,@MenuType),IsDefaultBtns=if(@IsDefaultBtns<0,IsDefaultBtns,@IsDefaultBtns),");
                strSql.Append("IsFrame=if(@IsFrame<0,IsFrame,@IsFrame),Perms=@Perms,Component=@Component,PermsShow=@PermsShow where Id=@Id");
            }
            else
            {
                // The Id column and the @Id value are added together, and only for positive Ids;
                // otherwise the table supplies the Id.
                strSql.Append("insert into " + table + "(" + (model.Id > 0 ? "Id," : ""));
                strSql.Append("Pid,UserId,Icon,`Index`,Title,WebName_EN,KindDegree,KindNo,IsShow,IsAdd,MenuType,IsDefaultBtns,IsFrame,Perms,Component,PermsShow) ");
                strSql.Append("values (" + (model.Id > 0 ? "@Id," : ""));
                // On insert, the same negative check picks a fixed default instead: IsShow -1
                // stores 1, and every other integer field sent as -1 stores 0.
                strSql.Append("@Pid,@UserId,@Icon,@Index,@Title,@WebName_EN,if(@KindDegree<0,0,@KindDegree),if(@KindNo<0,0,@KindNo),if(@IsShow<0,1,@IsShow),");
                strSql.Append("if(@IsAdd<0,0,@IsAdd),if(@MenuType<0,0,@MenuType),if(@IsDefaultBtns<0,0,@IsDefaultBtns),if(@IsFrame<0,0,@IsFrame),@Perms,@Component,@PermsShow)");
            }
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 删除菜单 id 及其直接子菜单（Pid=id），返回是否删除了记录
        /// </summary>
        public bool DeleteWebPageNew(string userId, string id, int TerraceType)
        {
            // An empty or null id returns false without running any SQL.
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }
            StringBuilder strSql = new StringBuilder();
            // Only rows whose Id or Pid equals id match. Deleting 5 removes 5 and its child 9, but
            // not 14, a child of 9.
            strSql.Append("delete from " + PowerTable(TerraceType) + " where Id=@Id or Pid=@Id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@Id", MySqlDbType.VarChar, 50)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }
    }
}
