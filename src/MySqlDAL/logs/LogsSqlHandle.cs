using System.Text;
using MySqlConnector;

namespace MySqlDAL.logs
{
    /// <summary>
    /// 数据访问类:日志
    /// </summary>
    public class LogsSqlHandle
    {
        public LogsSqlHandle()
        { }

        /// <summary>
        /// 添加登录日志（操作时间为当前时间）
        /// </summary>
        /// <param name="uCode">员工编号</param>
        /// <param name="theAction">动作描述</param>
        public void AddLoninLog(string uCode, string theAction)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into LoginLog(uCode,theAction,doTm) values (@uCode,@theAction,now())");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                new MySqlParameter("@theAction", MySqlDbType.VarChar, 200)};
            parameters[0].Value = uCode ?? "";
            parameters[1].Value = theAction ?? "";
            DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }
    }
}
