/*
 * Writes and reads monthly-card top-up records with hand-written SQL and explicit parameters. Add
 * stores the card's validity start and end, which come as separate arguments. Update leaves those
 * two columns untouched, and GetModel does not read them back. Time parameters go through
 * DateParameter, and when a time parameter is NULL the SQL uses now() on insert and keeps the
 * stored value on update. Money fields are written as decimal, converted from the model's float
 * values.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：月卡开卡/续费记录 MonCdAddMonInfoTemp（st_tm、ov_tm 为本次缴费后卡的有效期）
    /// </summary>
    public class MonCdAddMonInfoTempSqlHandle : IDAL.parkCharges.IMonCdAddMonInfoTempSqlHandle
    {
        public MonCdAddMonInfoTempSqlHandle()
        { }

        /// <summary>
        /// 增加一条记录（st_tm、ov_tm 为本次缴费后的有效期起止；doTm 未设置时取当前时间），返回新记录的 id
        /// </summary>
        public int Add(PMS.Model.parkCharges.MonCdAddMonInfoTemp model, DateTime st_tm, DateTime ov_tm)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into MonCdAddMonInfoTemp(cdId,dealStyle,cashierCode,doTm,payPcAdr,shouldPay,realPay,PresentPay,oddChange,statTag,st_tm,ov_tm)");
            // ifnull(@doTm,now()) takes the database clock, not the application's, when the time
            // parameter is NULL.
            strSql.Append(" values (@cdId,@dealStyle,@cashierCode,ifnull(@doTm,now()),@payPcAdr,@shouldPay,@realPay,@PresentPay,@oddChange,@statTag,@st_tm,@ov_tm);");
            strSql.Append("select LAST_INSERT_ID();");
            // The float-to-decimal casts keep the value, so 12.5f becomes 12.5m, but they throw
            // OverflowException for NaN, infinity or values beyond decimal's range.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", model.cdId ?? ""),
                    new MySqlParameter("@dealStyle", model.dealStyle),
                    new MySqlParameter("@cashierCode", model.cashierCode ?? ""),
                    DateParameter("@doTm", model.doTm),
                    new MySqlParameter("@payPcAdr", model.payPcAdr ?? ""),
                    new MySqlParameter("@shouldPay", (decimal)model.shouldPay),
                    new MySqlParameter("@realPay", (decimal)model.realPay),
                    new MySqlParameter("@PresentPay", (decimal)model.PresentPay),
                    new MySqlParameter("@oddChange", (decimal)model.oddChange),
                    new MySqlParameter("@statTag", model.statTag),
                    DateParameter("@st_tm", st_tm),
                    DateParameter("@ov_tm", ov_tm)};
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            // Returns 0 when no id comes back.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 该卡交易时间为 doTm 的记录（同一笔缴费）；没有时为 null
        /// </summary>
        public PMS.Model.parkCharges.MonCdAddMonInfoTemp GetModel(string cdId, DateTime doTm)
        {
            // doTm must match exactly; when several rows match, the highest id is returned.
            DataRow row = FirstRow("select * from MonCdAddMonInfoTemp where cdId=@cdId and doTm=@doTm order by id desc limit 1",
                new MySqlParameter("@cdId", cdId ?? ""), DateParameter("@doTm", doTm));
            if (row == null)
            {
                return null;
            }
            // Only the columns below are copied, so st_tm and ov_tm stay unset on the returned
            // model.
            PMS.Model.parkCharges.MonCdAddMonInfoTemp model = new PMS.Model.parkCharges.MonCdAddMonInfoTemp();
            model.id = ReadInt(row, "id");
            model.cdId = ReadString(row, "cdId");
            model.dealStyle = ReadInt(row, "dealStyle");
            model.cashierCode = ReadString(row, "cashierCode");
            model.doTm = ReadDate(row, "doTm");
            model.payPcAdr = ReadString(row, "payPcAdr");
            model.shouldPay = ReadFloat(row, "shouldPay");
            model.realPay = ReadFloat(row, "realPay");
            model.PresentPay = ReadFloat(row, "PresentPay");
            model.oddChange = ReadFloat(row, "oddChange");
            model.statTag = ReadInt(row, "statTag");
            return model;
        }

        /// <summary>
        /// 按 id 更新一条记录（有效期 st_tm、ov_tm 不变），成功返回 true
        /// </summary>
        public bool Update(PMS.Model.parkCharges.MonCdAddMonInfoTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            // doTm=ifnull(@doTm,doTm) keeps the stored time when the parameter is NULL instead of
            // clearing it.
            strSql.Append("update MonCdAddMonInfoTemp set cdId=@cdId,dealStyle=@dealStyle,cashierCode=@cashierCode,doTm=ifnull(@doTm,doTm),payPcAdr=@payPcAdr,");
            strSql.Append("shouldPay=@shouldPay,realPay=@realPay,PresentPay=@PresentPay,oddChange=@oddChange,statTag=@statTag where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", model.cdId ?? ""),
                    new MySqlParameter("@dealStyle", model.dealStyle),
                    new MySqlParameter("@cashierCode", model.cashierCode ?? ""),
                    DateParameter("@doTm", model.doTm),
                    new MySqlParameter("@payPcAdr", model.payPcAdr ?? ""),
                    new MySqlParameter("@shouldPay", (decimal)model.shouldPay),
                    new MySqlParameter("@realPay", (decimal)model.realPay),
                    new MySqlParameter("@PresentPay", (decimal)model.PresentPay),
                    new MySqlParameter("@oddChange", (decimal)model.oddChange),
                    new MySqlParameter("@statTag", model.statTag),
                    new MySqlParameter("@id", model.id)};
            // Returns true when ExecuteSql reports at least one row for this id.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }
    }
}
