/*
 * Reads and writes web roles in WebPower_Role. GetListByPage lists roles with an optional name
 * filter and paging. UpdateRoleNew adds, edits or deactivates one role, chosen by a mode string.
 * No role is deleted here; deactivation only sets Status to 0.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.hardwareSetting;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:网页角色 WebPower_Role
    /// </summary>
    public class WebRoleList
    {
        public WebRoleList()
        { }

        /// <summary>
        /// 角色列表：RoleName 不为空时模糊匹配；page、pageSize 都大于0时分页（page 从1起），否则返回全部。
        /// 列表含失效（Status=0）的角色。Tables[1] 为符合条件的角色总数。
        /// </summary>
        public DataSet GetListByPage(string userId, int lan, string RoleName, int page, int pageSize)
        {
            // The count query reuses this where clause, so the total matches the filter. @RoleName
            // is bound even when no filter references it.
            string strWhere = string.IsNullOrEmpty(RoleName) ? "" : " where RoleName like concat('%',@RoleName,'%')";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID,RoleID,RoleName,RolePages,RolePages_m,RolePages_Rpt,Status,MUser,MTime from WebPower_Role" + strWhere);
            strSql.Append(" order by ID");
            if (page > 0 && pageSize > 0)
            {
                // Offset and size are concatenated from ints, e.g. page 3 with pageSize 20 gives
                // limit 40,20.
                strSql.Append(" limit " + ((page - 1) * pageSize) + "," + pageSize);
            }
            strSql.Append(";select count(1) from WebPower_Role" + strWhere);
            MySqlParameter[] parameters = {
                new MySqlParameter("@RoleName", MySqlDbType.VarChar, 100)};
            parameters[0].Value = RoleName ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "WebPower_Role";
            return ds;
        }

        /// <summary>
        /// 角色设置。isAdd "1"：新增（RoleID 为空时生成，RoleID 已存在则失败；Status 小于0时为1）；
        /// "0"：修改（ID 大于0时按 ID，否则按 RoleID；Status 小于0时不变）；"2"：失效（Status=0）。
        /// userId 记为操作人 MUser。返回是否有记录被写入。
        /// </summary>
        public bool UpdateRoleNew(WebRole_m model, string userId, string isAdd)
        {
            StringBuilder strSql = new StringBuilder();
            // Chosen before the switch; the insert branch ignores it. When ID > 0, RoleID is
            // neither matched nor changed.
            string where = model.ID > 0 ? " where ID=@ID" : " where RoleID=@RoleID";
            string roleID = model.RoleID;
            switch (isAdd)
            {
                case "1":
                    if (string.IsNullOrEmpty(roleID))
                    {
                        // The generated id is 'R' followed by the current time down to the
                        // millisecond.
                        roleID = "R" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    }
                    // The duplicate check covers generated ids as well as supplied ones.
                    if (DbHelperMySQL.Exists("select count(1) from WebPower_Role where RoleID=@RoleID", new MySqlParameter("@RoleID", roleID)))
                    {
                        return false;
                    }
                    strSql.Append("insert into WebPower_Role(RoleID,RoleName,RolePages,RolePages_m,RolePages_Rpt,Status,MUser,MTime) ");
                    // A negative Status means "not given": insert stores 1, and the update below
                    // keeps the stored value.
                    strSql.Append("values (@RoleID,@RoleName,@RolePages,@RolePages_m,@RolePages_Rpt,if(@Status<0,1,@Status),@MUser,now())");
                    break;
                case "0":
                    if (model.ID <= 0 && string.IsNullOrEmpty(roleID))
                    {
                        return false;
                    }
                    strSql.Append("update WebPower_Role set RoleName=@RoleName,RolePages=@RolePages,RolePages_m=@RolePages_m,RolePages_Rpt=@RolePages_Rpt,");
                    strSql.Append("Status=if(@Status<0,Status,@Status),MUser=@MUser,MTime=now()" + where);
                    break;
                case "2":
                    if (model.ID <= 0 && string.IsNullOrEmpty(roleID))
                    {
                        return false;
                    }
                    // Deactivation touches only Status, MUser and MTime; the other bound
                    // parameters go unused.
                    strSql.Append("update WebPower_Role set Status=0,MUser=@MUser,MTime=now()" + where);
                    break;
                default:
                    return false;
            }
            MySqlParameter[] parameters = {
                new MySqlParameter("@ID", MySqlDbType.Int32),
                new MySqlParameter("@RoleID", MySqlDbType.VarChar, 50),
                new MySqlParameter("@RoleName", MySqlDbType.VarChar, 100),
                new MySqlParameter("@RolePages", MySqlDbType.Text),
                new MySqlParameter("@RolePages_m", MySqlDbType.Text),
                new MySqlParameter("@RolePages_Rpt", MySqlDbType.Text),
                new MySqlParameter("@Status", MySqlDbType.Int32),
                new MySqlParameter("@MUser", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.ID;
            parameters[1].Value = roleID ?? "";
            parameters[2].Value = model.RoleName ?? "";
            parameters[3].Value = model.RolePages ?? "";
            parameters[4].Value = model.RolePages_m ?? "";
            parameters[5].Value = model.RolePages_Rpt ?? "";
            parameters[6].Value = model.Status;
            parameters[7].Value = userId ?? "";
            // False when the where clause matched no row; rejected modes already returned false
            // above.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }
    }
}
