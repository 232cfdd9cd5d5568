/*
 * Inserts one device online/offline row into UpOrDownInfoTemp from a model with a single
 * parameterized statement. It reports success when DbHelperMySQL.ExecuteSql says at least one row
 * was affected.
 */
using System;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.logs
{
    /// <summary>
    /// 数据访问类：自动收费日志 UpOrDownInfoTemp（自动收费设备上线/下线）
    /// </summary>
    public class UpOrDownInfoTemp : IDAL.logs.IUpOrDownInfoTemp
    {
        public UpOrDownInfoTemp()
        { }

        /// <summary>
        /// 添加一条自动收费日志（发生时间未设置时取当前时间）
        /// </summary>
        public bool Add(PMS.Model.logs.UpOrDownInfoTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into UpOrDownInfoTemp(devAdr,devName,upOrDown,dealTm,remark)");
            strSql.Append(" values (@devAdr,@devName,@upOrDown,ifnull(@dealTm,now()),@remark)");
            MySqlParameter[] parameters = {
                new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                new MySqlParameter("@devName", MySqlDbType.VarChar, 100),
                new MySqlParameter("@upOrDown", MySqlDbType.Int32),
                new MySqlParameter("@dealTm", MySqlDbType.DateTime),
                new MySqlParameter("@remark", MySqlDbType.VarChar, 500)};
            // Null text fields in the model are stored as empty strings.
            parameters[0].Value = model.devAdr ?? "";
            parameters[1].Value = model.devName ?? "";
            parameters[2].Value = model.upOrDown;
            // A model without dealTm sends DBNull, and ifnull(@dealTm,now()) then stamps the row
            // with the database server's current time.
            parameters[3].Value = model.dealTm.HasValue ? (object)model.dealTm.Value : DBNull.Value;
            parameters[4].Value = model.remark ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }
    }
}
