/*
 * Inserts one payment-machine transaction into PSPayDetail, mapping each model field to a typed
 * parameter. Null strings become empty strings, and the raw affected-row count is returned to the
 * caller.
 */
using System;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：缴费机缴费明细 PSPayDetail
    /// </summary>
    public class PSPayDetil : IDAL.hardwareSetting.IPSPayDetil
    {
        /// <summary>
        /// 增加一条数据（未给出缴费时间时取当前时间），返回影响行数
        /// </summary>
        public int Add(PMS.Model.hardwareSetting.PSPaydetail model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into PSPayDetail(PayStationID,serialNum,cdId,payType,shouldPay,realPay,receiveMon,changeMon,payTm,uCode) ");
            strSql.Append("values (@PayStationID,@serialNum,@cdId,@payType,@shouldPay,@realPay,@receiveMon,@changeMon,@payTm,@uCode)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@serialNum", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@payType", MySqlDbType.Int32),
                    new MySqlParameter("@shouldPay", MySqlDbType.Decimal),
                    new MySqlParameter("@realPay", MySqlDbType.Decimal),
                    new MySqlParameter("@receiveMon", MySqlDbType.Decimal),
                    new MySqlParameter("@changeMon", MySqlDbType.Decimal),
                    new MySqlParameter("@payTm", MySqlDbType.DateTime),
                    new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.PayStationID ?? "";
            parameters[1].Value = model.serialNum ?? "";
            parameters[2].Value = model.cdId ?? "";
            // The amounts are sent as Decimal parameters unchanged. Rounding and scale are left to
            // the column definitions.
            parameters[3].Value = model.payType;
            parameters[4].Value = model.shouldPay;
            parameters[5].Value = model.realPay;
            parameters[6].Value = model.receiveMon;
            parameters[7].Value = model.changeMon;
            // An unset payTm (DateTime.MinValue) is replaced with DateTime.Now. That is the
            // application host's local clock, not the database's now().
            parameters[8].Value = model.payTm == DateTime.MinValue ? DateTime.Now : model.payTm;
            parameters[9].Value = model.uCode ?? "";
            // The count is returned unchanged, so a successful insert gives 1.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }
    }
}
