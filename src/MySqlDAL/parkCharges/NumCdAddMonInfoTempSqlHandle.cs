/*
 * Inserts one count-card top-up record into NumCdAddMonInfoTemp and returns the id the database
 * gave it. The validity range st_tm/ov_tm comes in as separate arguments rather than from the
 * model and is stored in the same row.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：计次卡充值记录 NumCdAddMonInfoTemp（st_tm、ov_tm 为本次缴费后卡的有效期）
    /// </summary>
    public class NumCdAddMonInfoTempSqlHandle : IDAL.parkCharges.INumCdAddMonInfoTempSqlHandle
    {
        public NumCdAddMonInfoTempSqlHandle()
        { }

        /// <summary>
        /// 增加一条记录（st_tm、ov_tm 为本次缴费后的有效期起止；doTm 未设置时取当前时间），返回新记录的 id
        /// </summary>
        public int Add(PMS.Model.parkCharges.NumCdAddMonInfoTemp model, DateTime st_tm, DateTime ov_tm)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into NumCdAddMonInfoTemp(cdId,dealStyle,addNum,cashierCode,doTm,payPcAdr,shouldPay,realPay,PresentPay,oddChange,statTag,st_tm,ov_tm)");
            strSql.Append(" values (@cdId,@dealStyle,@addNum,@cashierCode,ifnull(@doTm,now()),@payPcAdr,@shouldPay,@realPay,@PresentPay,@oddChange,@statTag,@st_tm,@ov_tm);");
            // LAST_INSERT_ID() is kept per connection in MySQL, so sending it in the same command
            // as the insert reads this row's id rather than one from another session.
            strSql.Append("select LAST_INSERT_ID();");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", model.cdId ?? ""),
                    new MySqlParameter("@dealStyle", model.dealStyle),
                    new MySqlParameter("@addNum", model.addNum),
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
            // A null result maps to 0, which callers can treat as no record id.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }
    }
}
