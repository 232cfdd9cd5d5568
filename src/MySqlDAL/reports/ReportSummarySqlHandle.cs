/*
 * Builds the summary report queries with the fluent ReportSql builder. Payment reports start from
 * ReportSql.Pay with the shared ReportSql.Sums columns, the shift reports start from ChgeUserInfo,
 * and the entry/exit counts start from ReportSql.IO. Each chain adds time and equality filters,
 * then a trailing group or order clause, and ends with D() for a DataSet or T() for a DataTable.
 * The His variants pass true or the "His" suffix into the same private helpers as their live
 * counterparts, so the grouping and columns are the same for both.
 */
using System;
using System.Data;

namespace MySqlDAL.reports
{
    /// <summary>
    /// 数据访问类：汇总报表 A103–A307（缴费记录按缴费时间；Ucode 收费员，PayPC 缴费终端，为空不限）
    /// </summary>
    public class ReportSummarySqlHandle : IDAL.reports.IReportSummarySqlHandle
    {
        /// <summary>按日：笔数、应收、实收、优惠</summary>
        public DataSet DailySummaryReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => ReportSql.Pay("date(p.payTm) day," + ReportSql.Sums, false, StartTm, EndTm, Ucode, PayPC).End("group by day").D();

        /// <summary>出场前（或未出场）缴费按终端合计</summary>
        public DataSet BeforePaymentSummaryReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC)
        {
            // Joins the payment to its related row t and keeps only payments made no later than
            // t.outTm, or those whose t.outTm is null, then groups by AddMsg1.
            return ReportSql.Pay("p.AddMsg1," + ReportSql.Sums, false, StartTm, EndTm, Ucode, PayPC, " from AddMonToTmpDealTemp p" + ReportSql.JoinT).And("(t.outTm is null or p.payTm<=t.outTm)").End("group by p.AddMsg1").D();
        }

        /// <summary>按周（yearweek）合计</summary>
        public DataSet WeeklySummaryReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Group("yearweek(p.payTm,1)", false, StartTm, EndTm, Ucode, PayPC).D();

        /// <summary>
        /// Same query as WeeklySummaryReport with the history flag set.
        /// </summary>
        public DataSet WeeklySummaryReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Group("yearweek(p.payTm,1)", true, StartTm, EndTm, Ucode, PayPC).D();

        /// <summary>按月（yyyy-MM）合计</summary>
        public DataTable MonthlySalesSummaryReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Group("date_format(p.payTm,'%Y-%m')", false, StartTm, EndTm, Ucode, PayPC).T();

        /// <summary>
        /// Same query as MonthlySalesSummaryReport with the history flag set.
        /// </summary>
        public DataTable MonthlySalesSummaryReportHIs(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Group("date_format(p.payTm,'%Y-%m')", true, StartTm, EndTm, Ucode, PayPC).T();

        /// <summary>交班记录按收费员、电脑合计（交班时间）</summary>
        public DataTable GetCashierShift(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC)
        {
            // Reads shift records straight from ChgeUserInfo instead of Pay, filtering on
            // chgeTime, userCode and pcAdr and adding up each shift's counts and amounts.
            return new ReportSql("select userCode,pcAdr,count(*) num,sum(tmpCarNum) tmpCarNum,sum(monCarNum) monCarNum,sum(shouldPay) shouldPay,sum(realPay) realPay,sum(cashPay) cashPay,sum(otherPay) otherPay,sum(couponMon) couponMon from ChgeUserInfo")
                .Tm("chgeTime", StartTm, EndTm).Eq("userCode", Ucode).Eq("pcAdr", PayPC).End("group by userCode,pcAdr").T();
        }

        /// <summary>按收费员、出口车道合计</summary>
        public DataSet DailyCashierLaneReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC)
        {
            // Groups by the collecting user on the payment and the exit device of the joined row.
            // Here the text "left" comes before ReportSql.JoinT.
            return ReportSql.Pay("p.addMonUserCode,t.outDevAdr," + ReportSql.Sums, false, StartTm, EndTm, Ucode, PayPC, " from AddMonToTmpDealTemp p left" + ReportSql.JoinT).End("group by p.addMonUserCode,t.outDevAdr").D();
        }

        /// <summary>按车类的入场、出场车次及净增（Ucode 进出操作员，PayPC 进出设备）</summary>
        public DataSet Totalconcat(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Stock("Temp", StartTm, EndTm, Ucode, PayPC);

        /// <summary>
        /// The "His" suffix is passed to ReportSql.IO in place of "Temp".
        /// </summary>
        public DataSet TotalconcatHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Stock("His", StartTm, EndTm, Ucode, PayPC);

        /// <summary>按缴费方式（Remark）：笔数、应收、实收、优惠、找零</summary>
        public DataSet ParkingFeeReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Fee(false, StartTm, EndTm, Ucode, PayPC);

        public DataSet ParkingFeeReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Fee(true, StartTm, EndTm, Ucode, PayPC);

        /// <summary>优惠券按名称：笔数、张数、金额（AddMsg1 操作员，AddMsg5 设备）</summary>
        public DataSet CouponsTransaction(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Coupon(false, StartTm, EndTm, Ucode, PayPC);

        public DataSet CouponsTransactionHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Coupon(true, StartTm, EndTm, Ucode, PayPC);

        /// <summary>交班记录明细（Ucode 收费员，PayPC 电脑）</summary>
        public DataSet GetShiftSummary(DateTime STtime, DateTime EDtime, string Ucode, string PayPC)
        {
            return new ReportSql("select * from ChgeUserInfo").Tm("chgeTime", STtime, EDtime).Eq("userCode", Ucode).Eq("pcAdr", PayPC).End("order by chgeTime").D();
        }

        /// <summary>
        /// The grouping expression is aliased tm and used for both grouping and sorting. For
        /// example, date_format gives text such as "yyyy-MM", which sorts in time order.
        /// </summary>
        private static ReportSql Group(string by, bool his, DateTime s, DateTime e, string u, string d)
        {
            return ReportSql.Pay(by + " tm," + ReportSql.Sums, his, s, e, u, d).End("group by tm order by tm");
        }

        /// <summary>
        /// In MySQL, io=0 evaluates to 1 or 0, so sum(io=0) counts entries and sum(io=1) counts
        /// exits. For example, 5 entries and 3 exits for one kd give a stockNum of 2. The filters
        /// use the tm, u and d columns produced by ReportSql.IO.
        /// </summary>
        private static DataSet Stock(string sfx, DateTime s, DateTime e, string u, string d)
        {
            return new ReportSql("select kd,sum(io=0) inNum,sum(io=1) outNum,sum(io=0)-sum(io=1) stockNum" + ReportSql.IO(null, sfx)).Tm("tm", s, e).Eq("u", u).Eq("d", d).End("group by kd").D();
        }

        /// <summary>
        /// Adds the summed change amount to the common sums, grouped by the payment method held in
        /// Remark.
        /// </summary>
        private static DataSet Fee(bool his, DateTime s, DateTime e, string u, string d)
        {
            return ReportSql.Pay("p.Remark payType," + ReportSql.Sums + ",sum(p.AddMonChange) changeMon", his, s, e, u, d).End("group by p.Remark").D();
        }

        /// <summary>
        /// The history flag goes to the ReportSql constructor, and the user and device filters use
        /// AddMsg1 and AddMsg5.
        /// </summary>
        private static DataSet Coupon(bool his, DateTime s, DateTime e, string u, string d)
        {
            return new ReportSql("select name,count(*) num,sum(CouponNum) couponNum,sum(TotalMoney) totalMoney from CouponBargainInfoTemp", his).Tm("DealTime", s, e).Eq("AddMsg1", u).Eq("AddMsg5", d).End("group by name").D();
        }
    }
}
