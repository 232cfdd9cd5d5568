/*
 * Builds the ticket and payment reports for temporary-car tickets, and runs each one as a single
 * ReportSql chain. A chain starts from a select text or from ReportSql.Pay, adds filters with And,
 * Tm, Eq and In, and closes with End. T(), D() or Page(...) then runs it. Most public reports come
 * as a pair that calls the same private helper, passing false for his in the online version and
 * true in the His version; Hourly takes a "Temp" or "His" table suffix instead. The paged lookups
 * build on Common and Normal, which hand back the unfinished ReportSql so the caller can finish
 * and page it.
 */
using System;
using System.Data;

namespace MySqlDAL.reports
{
    /// <summary>
    /// 数据访问类：小票与缴费报表 3.8.x（小票为卡号20位数字的临时车记录；Ucode 收费员，PayPC 缴费终端/车道，为空不限）
    /// </summary>
    public class ReportTckSqlHandle : IDAL.reports.IReportTckSqlHandle
    {
        /// <summary>
        /// Column list shared by Collections and Common. It names payment columns on alias p and
        /// plate and in/out times on alias t, so any query using it needs both aliases in its from
        /// clause. Common appends t.payTag and p.receiveTckTag to it.
        /// </summary>
        private const string Rows = "p.serialNum,p.cd_id,t.inCarNo,t.inTm,t.outTm,p.payTm,p.Remark,p.addMonUserCode,p.AddMsg1,p.addMonLater,p.addMonReal,p.ptickets";

        /// <summary>缴费记录明细（含车牌、进出时间）</summary>
        public DataTable CarParkingCollectionsReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC, string CarNumber) => Collections(false, StartTm, EndTm, Ucode, PayPC, CarNumber);

        /// <summary>
        /// History version of CarParkingCollectionsReport; the only difference is true for his when
        /// calling Collections.
        /// </summary>
        public DataTable CarParkingCollectionsReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC, string CarNumber) => Collections(true, StartTm, EndTm, Ucode, PayPC, CarNumber);

        /// <summary>出场后缴费按终端合计</summary>
        public DataTable AfterPaymentSummaryReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC)
        {
            // Pay applies the time window, Ucode and PayPC. The extra condition p.payTm>t.outTm
            // keeps only payments made after the matched record's exit time. Grouping by p.AddMsg1
            // gives one row of Sums totals per terminal value.
            return ReportSql.Pay("p.AddMsg1," + ReportSql.Sums, false, StartTm, EndTm, Ucode, PayPC, " from AddMonToTmpDealTemp p" + ReportSql.JoinT).And("p.payTm>t.outTm").End("group by p.AddMsg1").T();
        }

        /// <summary>小票明细（入场时间；tag 为 dealTag：0 在场，1 已出场，负数不限）</summary>
        public DataTable TicketsReport(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC, int tag) => Tickets(false, StartTm, EndTm, TicketNo, PayPC, tag);

        /// <summary>
        /// Same query as TicketsReport with his set to true; tag reaches Eq on dealTag as an int.
        /// </summary>
        public DataTable TicketsReportHis(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC, int tag) => Tickets(true, StartTm, EndTm, TicketNo, PayPC, tag);

        /// <summary>用了优惠（ptickets>0）的小票缴费按日合计</summary>
        public DataTable SpecialTicketSummaryReport(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC) => Special(false, StartTm, EndTm, TicketNo, PayPC);

        /// <summary>
        /// History version of SpecialTicketSummaryReport through Special with his true.
        /// </summary>
        public DataTable SpecialTicketSummaryReportHis(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC) => Special(true, StartTm, EndTm, TicketNo, PayPC);

        /// <summary>免费放行（应收大于0、实收为0）的缴费按收费员合计：笔数、免收金额</summary>
        public DataTable LostTicketUsageReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Free(false, StartTm, EndTm, Ucode, PayPC);

        /// <summary>
        /// History version of LostTicketUsageReport through Free with his true.
        /// </summary>
        public DataTable LostTicketUsageReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Free(true, StartTm, EndTm, Ucode, PayPC);

        /// <summary>未缴费出场（实收为0）的小票按出口合计（出场时间）</summary>
        public DataTable PassThroughTicketReport(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC) => Pass(false, StartTm, EndTm, TicketNo, PayPC);

        /// <summary>
        /// History version of PassThroughTicketReport through Pass with his true.
        /// </summary>
        public DataTable PassThroughTicketReportHis(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC) => Pass(true, StartTm, EndTm, TicketNo, PayPC);

        /// <summary>已预付仍在场的临时车（缴费时间）</summary>
        public DataTable OutStandingTicketReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC)
        {
            // Reads TmpCdInOutInfoTemp directly and has no his variant. It keeps rows still inside
            // (dealTag=0) that already have payTag>0, and windows them on payTm. Ucode and PayPC
            // filter cashierCode and payPcAdr, and the oldest payment comes first.
            return new ReportSql("select cd_id,inCarNo,inTm,payTm,deadline,shouldPay,realPay,cashierCode,payPcAdr from TmpCdInOutInfoTemp").And("dealTag=0 and payTag>0")
                .Tm("payTm", StartTm, EndTm).Eq("cashierCode", Ucode).Eq("payPcAdr", PayPC).End("order by payTm").T();
        }

        /// <summary>按小时的入场、出场车次（Ucode 进出操作员，PayPC 进出设备）</summary>
        public DataSet HourlyTrafficDailyReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Hourly("Temp", StartTm, EndTm, Ucode, PayPC);

        /// <summary>
        /// Hourly takes a table suffix rather than a bool, so this passes "His" where the online
        /// version passes "Temp".
        /// </summary>
        public DataSet HourlyTrafficDailyReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Hourly("His", StartTm, EndTm, Ucode, PayPC);

        /// <summary>已出场临时车按停车小时数（24 为24小时及以上）合计（出场时间）</summary>
        public DataTable LengthofStayReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Stay(false, StartTm, EndTm, Ucode, PayPC);

        /// <summary>
        /// History version of LengthofStayReport through Stay with his true.
        /// </summary>
        public DataTable LengthofStayReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC) => Stay(true, StartTm, EndTm, Ucode, PayPC);

        /// <summary>用户登录操作按用户、动作合计（PayPC 不用：登录记录无电脑列）</summary>
        public DataTable UserActivityReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC)
        {
            // One row per uCode and theAction pair, giving its count and the first and last doTm
            // inside the window.
            return new ReportSql("select uCode,theAction,count(*) num,min(doTm) firstTm,max(doTm) lastTm from LoginLog").Tm("doTm", StartTm, EndTm).Eq("uCode", Ucode).End("group by uCode,theAction").T();
        }

        /// <summary>事件与开闸明细（IsAPM 1 缴费机，0 其余设备及开闸，2 全部）</summary>
        public DataTable EventListing(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC, int IsAPM) => ReportSql.Events(true, StartTm, EndTm, Ucode, PayPC, IsAPM);

        /// <summary>各入口发出的小票：张数、已出场数、实收（devName 入口设备名称）</summary>
        public DataTable GetTicketSummary(DateTime StartTm, DateTime EndTm, string devName)
        {
            // sum(t.dealTag=1) counts exited tickets, because a MySQL comparison yields 1 or 0.
            // The left join keeps entrance devices that have no DevConnDevInfo row, and their
            // devName is then null. The devName filter is applied to v.devName after the join.
            return new ReportSql("select t.inDevAdr,v.devName,count(*) num,sum(t.dealTag=1) outNum,sum(t.realPay) realPay from TmpCdInOutInfoTemp t left join DevConnDevInfo v on v.devAdr=t.inDevAdr")
                .And("t.cd_id" + ReportSql.Tck).Tm("t.inTm", StartTm, EndTm).Eq("v.devName", devName).End("group by t.inDevAdr,v.devName").T();
        }

        /// <summary>优惠券交易明细（uCode 操作员，PcAdr 设备，TicketNo 小票/车牌）</summary>
        public DataTable CouponBargainInfoTemp_GetList(DateTime stDealTime, DateTime edDealTime, string uCode, string PcAdr, string TicketNo) => Coupons(false, stDealTime, edDealTime, uCode, PcAdr, TicketNo);

        /// <summary>
        /// History version of CouponBargainInfoTemp_GetList through Coupons with his true.
        /// </summary>
        public DataTable CouponBargainInfoTemp_GetListHis(DateTime stDealTime, DateTime edDealTime, string uCode, string PcAdr, string TicketNo) => Coupons(true, stDealTime, edDealTime, uCode, PcAdr, TicketNo);

        /// <summary>开闸记录（uName 用户编号或姓名，isNormal 负数不限）</summary>
        public DataTable GetForceOpenBanister(string uName, DateTime tmBgn, DateTime tmEnd, string devadr, int isNormal)
        {
            // The left join to Employments supplies e.uName. In receives both f.uCode and e.uName
            // as its columns for the uName value. devadr and isNormal filter f.devAdr and
            // f.isNormal, and rows are ordered by f.dealTm.
            return new ReportSql("select f.*,e.uName from ForceOpenBanister f left join Employments e on e.uCode=f.uCode").In("f.uCode,e.uName", uName)
                .Tm("f.dealTm", tmBgn, tmEnd).Eq("f.devAdr", devadr).Eq("f.isNormal", isNormal).End("order by f.dealTm").T();
        }

        /// <summary>小票缴费记录分页（payTag、PrintTag(receiveTckTag) 负数不限；出场时间）</summary>
        public DataSet GetTckCommonInfo(int payTag, int PrintTag, string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, string SerNum, int PageIndex, int PageSize, out int RecordCount, string TckNo)
        {
            // Only this online variant adds the TckNo filter on p.cd_id. Ordering by p.payTm is
            // added before Page, which fills RecordCount through its out parameter.
            return Common(false, payTag, PrintTag, payPcAdr, beginOutTm, endOutTm, SerNum).Eq("p.cd_id", TckNo).End("order by p.payTm").Page(PageIndex, PageSize, out RecordCount);
        }

        /// <summary>小票进出记录分页（出场时间）</summary>
        public DataSet GetTckNormalInfo(string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, int PageIndex, int PageSize, int paytga, out int RecordCount, string TckNo)
        {
            // Normal already closes the query with order by outTm, so its result goes straight to
            // Page.
            return Normal(false, payPcAdr, beginOutTm, endOutTm, paytga, TckNo).Page(PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// History version of GetTckCommonInfo.
        /// </summary>
        public DataSet GetTckHisCommonInfo(int payTag, int PrintTag, string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, string SerNum, int PageIndex, int PageSize, out int RecordCount)
        {
            // Same chain as GetTckCommonInfo with his true, but no ticket-number filter is added.
            return Common(true, payTag, PrintTag, payPcAdr, beginOutTm, endOutTm, SerNum).End("order by p.payTm").Page(PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// Here tckCode comes before the out parameter, unlike GetTckNormalInfo. Both still reach
        /// Normal as its last argument.
        /// </summary>
        public DataSet GetTckHisNormalInfo(string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, int PageIndex, int PageSize, int payTag, string tckCode, out int RecordCount)
        {
            return Normal(true, payPcAdr, beginOutTm, endOutTm, payTag, tckCode).Page(PageIndex, PageSize, out RecordCount);
        }

        private static DataTable Collections(bool his, DateTime s, DateTime e, string u, string d, string car)
        {
            // The word left placed before ReportSql.JoinT makes the join to t a left join, so
            // payments stay in the result even when no t row matches. car then filters t.inCarNo,
            // which is null for unmatched payments.
            return ReportSql.Pay(Rows, his, s, e, u, d, " from AddMonToTmpDealTemp p left" + ReportSql.JoinT).Eq("t.inCarNo", car).End("order by p.payTm").T();
        }

        /// <summary>
        /// Ticket detail rows for TicketsReport and TicketsReportHis.
        /// </summary>
        private static DataTable Tickets(bool his, DateTime s, DateTime e, string no, string d, int tag)
        {
            // Applies the shared ReportSql.Tck condition to cd_id. It then filters on inTm, the
            // exact ticket number, the pay terminal and dealTag, and orders by entry time.
            return new ReportSql("select cd_id,inCarNo,inTm,outTm,payTm,leaveTm,payTag,dealTag,shouldPay,realPay,ptickets,payPcAdr from TmpCdInOutInfoTemp", his).And("cd_id" + ReportSql.Tck)
                .Tm("inTm", s, e).Eq("cd_id", no).Eq("payPcAdr", d).Eq("dealTag", tag).End("order by inTm").T();
        }

        /// <summary>
        /// Per-day totals of ticket payments that used tickets (ptickets&gt;0).
        /// </summary>
        private static DataTable Special(bool his, DateTime s, DateTime e, string no, string d)
        {
            // Ucode is not taken; null is passed in its place to Pay. date(p.payTm), aliased day,
            // is the group key, so each payment date gets one Sums row.
            return ReportSql.Pay("date(p.payTm) day," + ReportSql.Sums, his, s, e, null, d).And("p.ptickets>0 and p.cd_id" + ReportSql.Tck).Eq("p.cd_id", no).End("group by day").T();
        }

        private static DataTable Free(bool his, DateTime s, DateTime e, string u, string d)
        {
            // A row counts when p.addMonReal is 0 while p.addMonLater is positive, and freeMon
            // sums addMonLater. For example, two such rows of 5 and 8 under one user code give num
            // 2 and freeMon 13.
            return ReportSql.Pay("p.addMonUserCode,count(*) num,sum(p.addMonLater) freeMon", his, s, e, u, d).And("p.addMonReal=0 and p.addMonLater>0").End("group by p.addMonUserCode").T();
        }

        private static DataTable Pass(bool his, DateTime s, DateTime e, string no, string d)
        {
            // Keeps exited rows (dealTag=1) with realPay 0 that pass the Tck condition, grouped by
            // outDevAdr with shouldPay totalled. The d argument filters outDevAdr, the exit
            // device, not a pay terminal.
            return new ReportSql("select outDevAdr,count(*) num,sum(shouldPay) shouldPay from TmpCdInOutInfoTemp", his).And("dealTag=1 and realPay=0 and cd_id" + ReportSql.Tck)
                .Tm("outTm", s, e).Eq("cd_id", no).Eq("outDevAdr", d).End("group by outDevAdr").T();
        }

        private static DataSet Hourly(string sfx, DateTime s, DateTime e, string u, string d)
        {
            // ReportSql.IO(null, sfx) supplies a from clause whose rows carry tm, io, u and d.
            // hour(tm) is the group key, and sum(io=0) and sum(io=1) count rows of each direction.
            // D() returns the result as a DataSet.
            return new ReportSql("select hour(tm) hr,sum(io=0) inNum,sum(io=1) outNum" + ReportSql.IO(null, sfx)).Tm("tm", s, e).Eq("u", u).Eq("d", d).End("group by hr order by hr").D();
        }

        private static DataTable Stay(bool his, DateTime s, DateTime e, string u, string d)
        {
            // leaveTm div 60 gives whole groups of 60, capped at 24 by least. A leaveTm of 135
            // lands in group 2, and 1500 (1500 div 60 = 25) lands in group 24. Only exited rows
            // count, filtered by outTm, outUserCode and outDevAdr.
            return new ReportSql("select least(leaveTm div 60,24) hours,count(*) num,sum(realPay) realPay from TmpCdInOutInfoTemp", his).And("dealTag=1")
                .Tm("outTm", s, e).Eq("outUserCode", u).Eq("outDevAdr", d).End("group by hours order by hours").T();
        }

        private static DataTable Coupons(bool his, DateTime s, DateTime e, string u, string d, string no)
        {
            // u and d filter AddMsg1 and AddMsg5, and no filters tckCode. All columns come back in
            // DealTime order.
            return new ReportSql("select * from CouponBargainInfoTemp", his).Tm("DealTime", s, e).Eq("AddMsg1", u).Eq("AddMsg5", d).Eq("tckCode", no).End("order by DealTime").T();
        }

        /// <summary>
        /// Shared start of the paged payment lookups; it returns the ReportSql unfinished so each
        /// caller adds its own filters and End.
        /// </summary>
        private static ReportSql Common(bool his, int payTag, int printTag, string d, DateTime? s, DateTime? e, string serial)
        {
            // Pay gets null for its start, end and user arguments, so the time window is applied
            // to t.outTm instead of the payment time. A negative printTag becomes null and any
            // other value its string form before Eq on p.receiveTckTag, while payTag goes to Eq as
            // an int.
            return ReportSql.Pay(Rows + ",t.payTag,p.receiveTckTag", his, null, null, null, d, " from AddMonToTmpDealTemp p" + ReportSql.JoinT).And("p.cd_id" + ReportSql.Tck)
                .Tm("t.outTm", s, e).Eq("t.payTag", payTag).Eq("p.receiveTckTag", printTag < 0 ? null : printTag.ToString()).Eq("p.serialNum", serial);
        }

        /// <summary>
        /// Shared start of the paged ticket in/out lookups.
        /// </summary>
        private static ReportSql Normal(bool his, string d, DateTime? s, DateTime? e, int payTag, string no)
        {
            // Unlike Common, this closes the query itself with order by outTm, so callers can only
            // page it.
            return new ReportSql("select * from TmpCdInOutInfoTemp", his).And("cd_id" + ReportSql.Tck).Tm("outTm", s, e).Eq("payPcAdr", d).Eq("payTag", payTag).Eq("cd_id", no).End("order by outTm");
        }
    }
}
