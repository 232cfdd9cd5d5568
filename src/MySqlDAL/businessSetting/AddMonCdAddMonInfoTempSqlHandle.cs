/*
 * Writes and removes rows of the temporary top-up table for stored-value cards. Add binds the
 * model's fields as typed parameters, inserts the row and reads back its generated id in the same
 * batch, and Delete removes one row by that id. Both methods call DbHelperMySQL directly and share
 * no state.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：储值卡充值记录（临时表）AddMonCdAddMonInfoTemp
    /// </summary>
    public class AddMonCdAddMonInfoTempSqlHandle : IDAL.businessSetting.IAddMonCdAddMonInfoTempSqlHandle
    {
        public AddMonCdAddMonInfoTempSqlHandle()
        { }

        /// <summary>
        /// 增加一条充值记录，返回新记录的 id；addTm 未设置时取当前时间
        /// </summary>
        public int Add(PMS.Model.businessSetting.AddMonCdAddMonInfoTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into AddMonCdAddMonInfoTemp(cdId,addMon,presentPay,realPay,oddChange,doTag,statTag,cashierCode,payPcAdr,addTm)");
            // When the bound @addTm is NULL, ifnull stores the database server's current time
            // instead, so the time then comes from the server clock rather than from the model.
            strSql.Append(" values (@cdId,@addMon,@presentPay,@realPay,@oddChange,@doTag,@statTag,@cashierCode,@payPcAdr,ifnull(@addTm,now()));");
            // LAST_INSERT_ID runs in the same batch, on the same connection as the insert, so it
            // returns this row's generated id. GetSingle yields that first value, and a null
            // result becomes 0.
            strSql.Append("select LAST_INSERT_ID();");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@addMon", MySqlDbType.Decimal),
                    new MySqlParameter("@presentPay", MySqlDbType.Decimal),
                    new MySqlParameter("@realPay", MySqlDbType.Decimal),
                    new MySqlParameter("@oddChange", MySqlDbType.Decimal),
                    new MySqlParameter("@doTag", MySqlDbType.Int32),
                    new MySqlParameter("@statTag", MySqlDbType.Int32),
                    new MySqlParameter("@cashierCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@payPcAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@addTm", MySqlDbType.DateTime)};
            // Null strings are bound as empty strings, so the row never gets NULL for the card id,
            // cashier code or payment address.
            parameters[0].Value = model.cdId ?? "";
            parameters[1].Value = model.addMon;
            parameters[2].Value = model.presentPay;
            parameters[3].Value = model.realPay;
            parameters[4].Value = model.oddChange;
            parameters[5].Value = model.doTag;
            parameters[6].Value = model.statTag;
            parameters[7].Value = model.cashierCode ?? "";
            parameters[8].Value = model.payPcAdr ?? "";
            parameters[9].Value = parkCharges.RecordsDalHelper.DateValue(model.addTm);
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
            // An id with no row gives 0.
            return DbHelperMySQL.ExecuteSql("delete from AddMonCdAddMonInfoTemp where id=@id", parameters);
        }
    }
}
