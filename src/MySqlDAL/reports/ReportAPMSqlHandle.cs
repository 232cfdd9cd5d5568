/*
 * Builds pay-station reports through ReportSql: cash-box and coin-box totals, coin-hopper add and
 * clear activity, sales totals and fault events. Each method forwards its time range, operator
 * code and pay-station filter, and an empty filter is simply not applied. The His variants pass
 * his as true, so ReportSql rewrites every table name ending in _tmp or Temp to its _his or His
 * form; for example, clear_coin_dev_info_tmp becomes clear_coin_dev_info_his.
 */
using System;
using System.Data;

namespace MySqlDAL.reports
{
    /// <summary>
    /// 数据访问类：缴费机（APM）钱箱、销售、事件报表（Ucode 操作员，PayPC 缴费机编号，为空不限）
    /// </summary>
    public class ReportAPMSqlHandle : IDAL.reports.IReportAPMSqlHandle
    {
        /// <summary>
        /// Denomination columns summed for each box: Cash lists the note columns shared by the note
        /// boxes, and Coin lists the coin columns. The note-validator reports add yuan_500 to Cash.
        /// </summary>
        internal const string Cash = "yuan_1,yuan_5,yuan_10,yuan_20,yuan_50,yuan_100", Coin = "Jiao_5,yuan_1";

        /// <summary>纸币识别器收币箱清箱合计（clear_cash_in_dev_info）</summary>
        public DataTable APMNoteValidatorReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Box("clear_cash_in_dev_info_tmp", Cash + ",yuan_500", false, StartTm, EndTm, Ucode, PayPC);

        /// <summary>
        /// Same query as the method above, run against the history table.
        /// </summary>
        public DataTable APMNoteValidatorReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Box("clear_cash_in_dev_info_tmp", Cash + ",yuan_500", true, StartTm, EndTm, Ucode, PayPC);

        /// <summary>纸币找零箱清箱合计（clear_cash_out_dev_info）</summary>
        public DataTable APMClearChangeReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Box("clear_cash_out_dev_info_tmp", Cash, false, StartTm, EndTm, Ucode, PayPC);

        public DataTable APMClearChangeReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Box("clear_cash_out_dev_info_tmp", Cash, true, StartTm, EndTm, Ucode, PayPC);

        /// <summary>硬币箱清币合计（clear_coin_dev_info）</summary>
        public DataTable APMCoinBoxReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Box("clear_coin_dev_info_tmp", Coin, false, StartTm, EndTm, Ucode, PayPC);

        public DataTable APMCoinBoxReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Box("clear_coin_dev_info_tmp", Coin, true, StartTm, EndTm, Ucode, PayPC);

        /// <summary>各硬币找零器（coinDevAdr）加币与清币的笔数、金额</summary>
        public DataTable APMCoinHopperReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Hopper(false, StartTm, EndTm, Ucode, PayPC);

        public DataTable APMCoinHopperReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Hopper(true, StartTm, EndTm, Ucode, PayPC);

        /// <summary>硬币找零器加币合计（add_mon_to_coin_dev_info）</summary>
        public DataTable APMAddCoinReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Box("add_mon_to_coin_dev_info_tmp", Coin, false, StartTm, EndTm, Ucode, PayPC);

        public DataTable APMAddCoinReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Box("add_mon_to_coin_dev_info_tmp", Coin, true, StartTm, EndTm, Ucode, PayPC);

        /// <summary>纸币找零箱加钞合计（add_mon_to_cash_out_dev_info）</summary>
        public DataTable APMAddCashReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Box("add_mon_to_cash_out_dev_info_tmp", Cash, false, StartTm, EndTm, Ucode, PayPC);

        public DataTable APMAddCashReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Box("add_mon_to_cash_out_dev_info_tmp", Cash, true, StartTm, EndTm, Ucode, PayPC);

        /// <summary>销售合计：临时车缴费（按缴费方式）、月票续费（按续费方式）、储值卡充值，各为笔数、实收</summary>
        public DataTable APMSalesReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC)
        {
            // The three sources are reshaped into the same columns (kd, payType, tm, u, d, mon),
            // so one set of time, operator and terminal filters and one group by apply to all of
            // them. Only temporary payments exclude Remark '-1'. There is no history flag, so only
            // the online tables are read.
            return new ReportSql("select kd,payType,count(*) num,sum(mon) realPay from (select 'tmp' kd,Remark payType,payTm tm,addMonUserCode u,AddMsg1 d,addMonReal mon from AddMonToTmpDealTemp where Remark<>'-1'"
                + " union all select 'monthly',dealStyle,doTm,cashierCode,payPcAdr,realPay from MonCdAddMonInfoTemp union all select 'prepaid',doTag,addTm,cashierCode,payPcAdr,realPay from AddMonCdAddMonInfoTemp) x")
                .Tm("tm", StartTm, EndTm).Eq("u", Ucode).Eq("d", PayPC).End("group by kd,payType").T();
        }

        /// <summary>缴费机故障（IsAPM 1）、设备故障（0）或全部（2）</summary>
        public DataTable APMEventsListingReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC, int IsAPM) => ReportSql.Events(false, StartTm, EndTm, Ucode, PayPC, IsAPM);

        /// <summary>
        /// Adds (io 0) and clears (io 1) are stacked in one derived table, and sum(io=0) counts
        /// rows because MySQL yields 1 or 0 for a comparison. Example: three adds of 50 and two
        /// clears of 40 give addNum 3, addMon 150, clearNum 2 and clearMon 80. The d filter matches
        /// devAdr, not coinDevAdr.
        /// </summary>
        private static DataTable Hopper(bool his, DateTime s, DateTime e, string u, string d)
        {
            return new ReportSql("select devAdr,coinDevAdr,sum(io=0) addNum,sum(if(io=0,dealMon,0)) addMon,sum(io=1) clearNum,sum(if(io=1,dealMon,0)) clearMon from (select 0 io,devAdr,coinDevAdr,uCode,dealTm,dealMon from add_mon_to_coin_dev_info_tmp"
                + " union all select 1,devAdr,coinDevAdr,uCode,dealTm,dealMon from clear_coin_dev_info_tmp) x", his).Tm("dealTm", s, e).Eq("uCode", u).Eq("devAdr", d).End("group by devAdr,coinDevAdr").T();
        }
    }
}
