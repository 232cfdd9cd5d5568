/*
 * Handles employee data across several tables: Employments for accounts, EmploymentsLogin for the
 * remembered password and its flag, EmploymentsAreaConn for links to first-level AreaKd1 areas,
 * and WebPower with WebPower_Role for menu permissions. Each method builds one parameterised
 * statement and runs it through DbHelperMySQL. Results come back as a bool from a count check, a
 * row count, a DataSet, or a mapped Employments model. Add and Delete turn the helper's count into
 * 0 for success and -1 otherwise, whereas the login and area writers return the raw count.
 * UpdateToken is the only method here that writes Token and devId.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.userInfoSetting;

namespace MySqlDAL.userInfoSetting
{
    /// <summary>
    /// 数据访问类:Employments（员工、登录记忆、员工区域关联、菜单权限）
    /// </summary>
    public class EmploymentsSqlHandle
    {
        /// <summary>
        /// 是否存在该员工
        /// </summary>
        public bool Exists(string uCode)
        {
            StringBuilder strSql = new StringBuilder();
            // Checks only the Employments table. An employee can exist here without an
            // EmploymentsLogin row, which ExistsLogin checks separately.
            strSql.Append("select count(1) from Employments where uCode=@uCode");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uCode;
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 是否存在该员工的登录记忆
        /// </summary>
        public bool ExistsLogin(string uCode)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from EmploymentsLogin where uCode=@uCode");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uCode;
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据，成功返回0（调用方 EmploymentsPro 以0为成功）
        /// </summary>
        public int Add(Employments model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into Employments(uCode,uName,uPwd,uRole_id,uPhoto,uAreaType,isAdmin,RoleID) ");
            strSql.Append("values (@uCode,@uName,@uPwd,@uRole_id,@uPhoto,@uAreaType,@isAdmin,@RoleID)");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                new MySqlParameter("@uName", MySqlDbType.VarChar, 50),
                new MySqlParameter("@uPwd", MySqlDbType.VarChar, 50),
                new MySqlParameter("@uRole_id", MySqlDbType.Int32),
                new MySqlParameter("@uPhoto", MySqlDbType.VarChar, 255),
                new MySqlParameter("@uAreaType", MySqlDbType.Int32),
                new MySqlParameter("@isAdmin", MySqlDbType.Int32),
                new MySqlParameter("@RoleID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.uCode;
            parameters[1].Value = model.uName;
            parameters[2].Value = model.uPwd;
            parameters[3].Value = model.uRole_id;
            parameters[4].Value = model.uPhoto;
            parameters[5].Value = model.uAreaType;
            parameters[6].Value = model.isAdmin;
            parameters[7].Value = model.RoleID;
            // One inserted row gives 0 and zero rows give -1, so the value is a status code, not a
            // count.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0 ? 0 : -1;
        }

        /// <summary>
        /// 增加一条登录记忆
        /// </summary>
        public int AddLogin(string uCode, string uPwd, int IsMemory)
        {
            StringBuilder strSql = new StringBuilder();
            // There is no existence check here; ExistsLogin tells whether this method or
            // UpdateLogin applies.
            strSql.Append("insert into EmploymentsLogin(uCode,uPwd,IsMemory) values (@uCode,@uPwd,@IsMemory)");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                new MySqlParameter("@uPwd", MySqlDbType.VarChar, 50),
                new MySqlParameter("@IsMemory", MySqlDbType.Int32)};
            parameters[0].Value = uCode;
            parameters[1].Value = uPwd;
            parameters[2].Value = IsMemory;
            // Returns the raw count, which is 1 when the row is stored.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(Employments model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Employments set uName=@uName,uPwd=@uPwd,uRole_id=@uRole_id,uPhoto=@uPhoto,");
            strSql.Append("uAreaType=@uAreaType,isAdmin=@isAdmin,RoleID=@RoleID ");
            // uCode is the key and is not changed. devId and Token are not in the set list, so a
            // stored token survives a profile edit.
            strSql.Append("where uCode=@uCode");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uName", MySqlDbType.VarChar, 50),
                new MySqlParameter("@uPwd", MySqlDbType.VarChar, 50),
                new MySqlParameter("@uRole_id", MySqlDbType.Int32),
                new MySqlParameter("@uPhoto", MySqlDbType.VarChar, 255),
                new MySqlParameter("@uAreaType", MySqlDbType.Int32),
                new MySqlParameter("@isAdmin", MySqlDbType.Int32),
                new MySqlParameter("@RoleID", MySqlDbType.VarChar, 50),
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.uName;
            parameters[1].Value = model.uPwd;
            parameters[2].Value = model.uRole_id;
            parameters[3].Value = model.uPhoto;
            parameters[4].Value = model.uAreaType;
            parameters[5].Value = model.isAdmin;
            parameters[6].Value = model.RoleID;
            parameters[7].Value = model.uCode;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 更新登录记忆
        /// </summary>
        public bool UpdateLogin(string uCode, string uPwd, int IsMemory)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update EmploymentsLogin set uPwd=@uPwd,IsMemory=@IsMemory where uCode=@uCode");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uPwd", MySqlDbType.VarChar, 50),
                new MySqlParameter("@IsMemory", MySqlDbType.Int32),
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uPwd;
            parameters[1].Value = IsMemory;
            parameters[2].Value = uCode;
            // False means no EmploymentsLogin row exists for uCode; only AddLogin creates one.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 删除一条数据，成功返回0（调用方 EmploymentsPro 以0为成功）
        /// </summary>
        public int Delete(string uCode)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from Employments where uCode=@uCode");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uCode;
            // Returns 0 when a row was removed and -1 when no employee had that uCode. This
            // statement does not touch EmploymentsLogin or EmploymentsAreaConn rows for the same
            // uCode.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0 ? 0 : -1;
        }

        /// <summary>
        /// 获得员工列表
        /// </summary>
        public DataSet GetList()
        {
            StringBuilder strSql = new StringBuilder();
            // Lists the same ten columns GetModel reads. Rows are sorted by uCode as text, so "10"
            // comes before "9".
            strSql.Append("select uCode,uName,uPwd,uRole_id,uPhoto,uAreaType,isAdmin,RoleID,devId,Token ");
            strSql.Append("from Employments order by uCode");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得登录记忆列表
        /// </summary>
        public DataSet GetListLogin()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select uCode,uPwd,IsMemory from EmploymentsLogin order by uCode");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 得到一个对象实体，不存在时为null
        /// </summary>
        public Employments GetModel(string uCode)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select uCode,uName,uPwd,uRole_id,uPhoto,uAreaType,isAdmin,RoleID,devId,Token ");
            strSql.Append("from Employments where uCode=@uCode limit 1");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uCode;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // When no employee has this uCode, the result is null.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            Employments model = new Employments();
            model.uCode = row["uCode"].ToString();
            model.uName = row["uName"].ToString();
            model.uPwd = row["uPwd"].ToString();
            // uRole_id, uAreaType and isAdmin go through int.Parse, so a NULL in any of them
            // throws FormatException. The string columns, including devId and Token, become empty
            // strings when NULL.
            model.uRole_id = int.Parse(row["uRole_id"].ToString());
            model.uPhoto = row["uPhoto"].ToString();
            model.uAreaType = int.Parse(row["uAreaType"].ToString());
            model.isAdmin = int.Parse(row["isAdmin"].ToString());
            model.RoleID = row["RoleID"].ToString();
            model.devId = row["devId"].ToString();
            model.Token = row["Token"].ToString();
            return model;
        }

        /// <summary>
        /// 获得员工关联的一级区域列表
        /// </summary>
        public DataSet GetAreaConnList(string uCode)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select c.uCode,c.areaKd1_id,a.name from EmploymentsAreaConn c ");
            // The inner join drops links whose areaKd1_id has no AreaKd1 row, so this list can be
            // shorter than the employee's EmploymentsAreaConn rows.
            strSql.Append("inner join AreaKd1 a on a.id=c.areaKd1_id ");
            strSql.Append("where c.uCode=@uCode order by c.areaKd1_id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uCode;
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获得记忆的密码
        /// </summary>
        public DataSet GetUserPwd(string uCode)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select uPwd from EmploymentsLogin where uCode=@uCode");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uCode;
            // When the employee has no login record, the first table holds a single uPwd column
            // with no rows. GetUserIsMemery behaves the same way for IsMemory.
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获得是否记忆密码
        /// </summary>
        public DataSet GetUserIsMemery(string uCode)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select IsMemory from EmploymentsLogin where uCode=@uCode");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uCode;
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加员工与一级区域的关联
        /// </summary>
        public int AddAreaConn(string uCode, int areaKd1_id)
        {
            StringBuilder strSql = new StringBuilder();
            // Nothing here prevents a second link to the same area; ExistsAreaToUser tells whether
            // one already exists.
            strSql.Append("insert into EmploymentsAreaConn(uCode,areaKd1_id) values (@uCode,@areaKd1_id)");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                new MySqlParameter("@areaKd1_id", MySqlDbType.Int32)};
            parameters[0].Value = uCode;
            parameters[1].Value = areaKd1_id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 按一级区域名称删除员工与区域的关联
        /// </summary>
        public int DeleteAreaConn(string uCode, string areaKd1_name)
        {
            StringBuilder strSql = new StringBuilder();
            // The multi-table delete removes rows only from c, the EmploymentsAreaConn alias;
            // AreaKd1 rows stay in place.
            strSql.Append("delete c from EmploymentsAreaConn c inner join AreaKd1 a on a.id=c.areaKd1_id ");
            // Matching is by area name, so if several AreaKd1 rows share a name, the employee's
            // links to all of them are removed. The returned count is the number of links deleted.
            strSql.Append("where c.uCode=@uCode and a.name=@name");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uCode;
            parameters[1].Value = areaKd1_name;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 员工是否已关联该一级区域
        /// </summary>
        public bool ExistsAreaToUser(string uCode, int areaKd1_id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from EmploymentsAreaConn where uCode=@uCode and areaKd1_id=@areaKd1_id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                new MySqlParameter("@areaKd1_id", MySqlDbType.Int32)};
            parameters[0].Value = uCode;
            parameters[1].Value = areaKd1_id;
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        public bool UpdatePwd(Employments model)
        {
            StringBuilder strSql = new StringBuilder();
            // Only Employments.uPwd changes. The remembered password in EmploymentsLogin is
            // separate and is written by UpdateLogin.
            strSql.Append("update Employments set uPwd=@uPwd where uCode=@uCode");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uPwd", MySqlDbType.VarChar, 50),
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.uPwd;
            parameters[1].Value = model.uCode;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 获取菜单权限列表：员工网页角色(RoleID)的RolePages所含菜单，lan为"en-US"时标题取英文名
        /// </summary>
        public DataSet getPageList(string uCode, string lan)
        {
            StringBuilder strSql = new StringBuilder();
            // Index is back-quoted because INDEX is a reserved word in MySQL.
            strSql.Append("select p.Id,p.Pid,p.Icon,p.`Index`,");
            // Only the exact string "en-US" selects WebName_EN; any other value, including null,
            // uses Title. Both are aliased to Title, so readers use a single column name.
            strSql.Append(lan == "en-US" ? "p.WebName_EN" : "p.Title");
            strSql.Append(" as Title,p.KindDegree,p.KindNo,p.IsShow,p.MenuType,p.IsDefaultBtns,p.IsFrame,p.Perms,p.Component,p.PermsShow ");
            strSql.Append("from WebPower p ");
            // find_in_set looks for p.Id in the comma-separated RolePages text. With RolePages
            // "3,7,12", pages 3, 7 and 12 match but page 1 does not. Only roles with Status 1 take
            // part.
            strSql.Append("inner join WebPower_Role r on find_in_set(p.Id,r.RolePages)>0 and r.Status=1 ");
            // The employee is linked through Employments.RoleID, not uRole_id. An employee whose
            // RoleID matches no active WebPower_Role row gets an empty list.
            strSql.Append("inner join Employments e on e.RoleID=r.RoleID ");
            strSql.Append("where e.uCode=@uCode order by p.KindDegree,p.KindNo,p.Id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uCode;
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获取所有功能权限列表
        /// </summary>
        public DataSet getWebFunctionPowerList()
        {
            StringBuilder strSql = new StringBuilder();
            // Sorting by ParentID and then ID groups each parent's entries together, with parents
            // in ascending order.
            strSql.Append("select ID,ParentID,Title,WebName_EN,Perms from WebFunctionPower order by ParentID,ID");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 生成新令牌，与登录设备地址(ParkingAreaID)一并存入该员工，返回令牌；员工不存在时返回空串
        /// </summary>
        public string UpdateToken(string uCode, string ParkingAreaID)
        {
            // Format "N" gives 32 hex digits without hyphens, which fits the 50-character Token
            // parameter. Each call generates a new token and overwrites the previous one, so only
            // the latest token is stored.
            string token = Guid.NewGuid().ToString("N");
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Employments set Token=@Token,devId=@devId where uCode=@uCode");
            MySqlParameter[] parameters = {
                new MySqlParameter("@Token", MySqlDbType.VarChar, 50),
                new MySqlParameter("@devId", MySqlDbType.VarChar, 50),
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = token;
            parameters[1].Value = ParkingAreaID;
            parameters[2].Value = uCode;
            // Zero updated rows means no employee has that uCode. In that case the new token is
            // discarded and an empty string is returned.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0 ? token : string.Empty;
        }
    }
}
