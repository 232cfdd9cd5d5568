/*
 * Stores UnionPay settlement detail lines and rebuilds a daily reconciliation of those lines
 * against parking payment records. Add writes one line, and UnionPayAccount joins all stored lines
 * for one transaction date to the summed payments whose serial number equals each line's order
 * number.
 */
using System.Collections.Generic;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：银联对账单明细 UnionPayInfo 与对账结果 UnionPayAccount
    /// </summary>
    public class UnionPayInfo
    {
        /// <summary>
        /// 插入一条明细（终端号+批次号+凭证号+交易日期相同的一笔只存一次），返回影响行数
        /// </summary>
        public int Add(PMS.Model.parkCharges.UnionpayInfo m)
        {
            // insert ignore makes MySQL skip a row that would duplicate a unique key instead of
            // failing, so a repeated line returns 0 rather than throwing.
            return DbHelperMySQL.ExecuteSql("insert ignore into UnionPayInfo(TerminalNumber,IssName,CardType,CardNumber,TransDate,TransTime,TransType,AuthNumber,Amount,Tips,Period,BankCharge,ReturnCharge,"
                + "AccountAmount,PosTraceNumber,BatchNumber,Acquirer,Account,OrderNo,DeskNo,PosNo,ReferenceNo) values(@TerminalNumber,@IssName,@CardType,@CardNumber,@TransDate,@TransTime,@TransType,"
                + "@AuthNumber,@Amount,@Tips,@Period,@BankCharge,@ReturnCharge,@AccountAmount,@PosTraceNumber,@BatchNumber,@Acquirer,@Account,@OrderNo,@DeskNo,@PosNo,@ReferenceNo)",
                P("@TerminalNumber", m.TerminalNumber, "@IssName", m.IssName, "@CardType", m.CardType, "@CardNumber", m.CardNumber, "@TransDate", m.TransDate, "@TransTime", m.TransTime,
                "@TransType", m.TransType, "@AuthNumber", m.AuthNumber, "@Amount", m.Amount, "@Tips", m.Tips, "@Period", m.Period, "@BankCharge", m.BankCharge, "@ReturnCharge", m.ReturnCharge,
                "@AccountAmount", m.AccountAmount, "@PosTraceNumber", m.PosTraceNumber, "@BatchNumber", m.BatchNumber, "@Acquirer", m.Acquirer, "@Account", m.Account, "@OrderNo", m.OrderNo,
                "@DeskNo", m.DeskNo, "@PosNo", m.PosNo, "@ReferenceNo", m.ReferenceNo));
        }

        /// <summary>
        /// 重做 date（yyyy-MM-dd）的对账：该日每笔银联明细按订单号对缴费记录 AddMonToTmpDealTemp.serialNum 的实收合计，
        /// AccountState 1 金额一致，2 金额不符，3 无缴费记录；该日没有明细（无行可删可写）时为 false
        /// </summary>
        public bool UnionPayAccount(string date)
        {
            List<KeyValuePair<string, MySqlParameter[]>> list = new List<KeyValuePair<string, MySqlParameter[]>>();
            // Deleting that date's results and inserting new ones in the same transaction lets the
            // reconciliation be rerun without duplicating rows.
            list.Add(new KeyValuePair<string, MySqlParameter[]>("delete from UnionPayAccount where AccountDate=@d", P("@d", date)));
            // Payments are summed per serial number before the join, so several payments for one
            // order are compared as one total. Example: a line amount of 20 against payments of 15
            // and 5 gives pay 20 and state 1; against 15 alone, state 2; with no payment row, pay
            // is null and state 3. Dashes are stripped from both dates, so dashed and undashed
            // forms match.
            list.Add(new KeyValuePair<string, MySqlParameter[]>("insert into UnionPayAccount(AccountDate,OrderNo,TerminalNumber,PosTraceNumber,ReferenceNo,UnionAmount,PayAmount,AccountState,AccountTm)"
                + " select @d,u.OrderNo,u.TerminalNumber,u.PosTraceNumber,u.ReferenceNo,u.Amount,a.pay,case when a.pay is null then 3 when a.pay=u.Amount then 1 else 2 end,now()"
                + " from UnionPayInfo u left join (select serialNum,sum(addMonReal) pay from AddMonToTmpDealTemp group by serialNum) a on a.serialNum=u.OrderNo"
                + " where replace(u.TransDate,'-','')=replace(@d,'-','')", P("@d", date)));
            return DbHelperMySQL.ExecuteSqlTran(list) > 0;
        }
    }
}
