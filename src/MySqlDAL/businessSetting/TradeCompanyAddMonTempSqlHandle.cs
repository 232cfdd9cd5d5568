/*
 * Adds and deletes single rows of TradeCompanyAddMonTemp, one per merchant top-up, through
 * parameterized DbHelperMySQL calls.
 */
using System;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：商户充值临时记录 TradeCompanyAddMonTemp
    /// </summary>
    public class TradeCompanyAddMonTempSqlHandle : IDAL.businessSetting.ITradeCompanyAddMonTempSqlHandle
    {
        public TradeCompanyAddMonTempSqlHandle()
        { }

        /// <summary>
        /// 增加一条充值记录（时间未设置时取当前时间），返回新记录编号
        /// </summary>
        public int Add(PMS.Model.businessSetting.TradeCompanyAddMonTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into TradeCompanyAddMonTemp(code,addMon,cashierCode,addTm)");
            // A null addTm is sent as DBNull, so ifnull picks the server time. The select in the
            // same batch returns the new auto-increment id, and a null scalar gives 0.
            strSql.Append(" values (@code,@addMon,@cashierCode,ifnull(@addTm,now()));");
            strSql.Append("select LAST_INSERT_ID();");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@code", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@addMon", MySqlDbType.Decimal),
                    new MySqlParameter("@cashierCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@addTm", MySqlDbType.DateTime)};
            parameters[0].Value = model.code ?? "";
            // addMon is stored as given; this class only records the amount and changes no
            // merchant balance.
            parameters[1].Value = model.addMon;
            parameters[2].Value = model.cashierCode ?? "";
            parameters[3].Value = model.addTm.HasValue ? (object)model.addTm.Value : DBNull.Value;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 删除一条充值记录，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Returns the affected row count, which is 0 when no row has that id.
            return DbHelperMySQL.ExecuteSql("delete from TradeCompanyAddMonTemp where id=@id", parameters);
        }
    }
}
