/*
 * Declares ticket, payment and traffic report queries. Most take a start and end time, a user code
 * or ticket number, and a payment PC, and return a DataTable. Many come in pairs whose His variant
 * has identical parameters. The four paged ticket queries at the end take nullable out-time
 * bounds, a page index and size, and return the row count through an out parameter.
 */
using System;
using System.Data;

namespace IDAL.reports
{
    /// <summary>
    /// 接口层 小票与缴费报表
    /// </summary>
    public interface IReportTckSqlHandle
    {
        /// <summary>
        /// This pair is the only one here also filtered by car number.
        /// </summary>
        DataTable CarParkingCollectionsReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC, string CarNumber);
        DataTable CarParkingCollectionsReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC, string CarNumber);
        DataTable AfterPaymentSummaryReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        /// <summary>
        /// tag is an int selector passed alongside the ticket filters; TicketsReportHis takes the
        /// same.
        /// </summary>
        DataTable TicketsReport(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC, int tag);
        DataTable TicketsReportHis(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC, int tag);
        DataTable SpecialTicketSummaryReport(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC);
        DataTable SpecialTicketSummaryReportHis(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC);
        DataTable LostTicketUsageReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable LostTicketUsageReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable PassThroughTicketReport(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC);
        DataTable PassThroughTicketReportHis(DateTime StartTm, DateTime EndTm, string TicketNo, string PayPC);
        /// <summary>
        /// OutStandingTicketReport has no His counterpart.
        /// </summary>
        DataTable OutStandingTicketReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        /// <summary>
        /// This pair returns a DataSet rather than a DataTable, so the result may hold more than
        /// one table.
        /// </summary>
        DataSet HourlyTrafficDailyReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataSet HourlyTrafficDailyReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable LengthofStayReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable LengthofStayReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable UserActivityReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        /// <summary>
        /// Takes the extra int IsAPM, like APMEventsListingReport in the payment-machine report
        /// contract.
        /// </summary>
        DataTable EventListing(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC, int IsAPM);
        DataTable GetTicketSummary(DateTime StartTm, DateTime EndTm, string devName);
        DataTable CouponBargainInfoTemp_GetList(DateTime stDealTime, DateTime edDealTime, string uCode, string PcAdr, string TicketNo);
        DataTable CouponBargainInfoTemp_GetListHis(DateTime stDealTime, DateTime edDealTime, string uCode, string PcAdr, string TicketNo);
        /// <summary>
        /// Unlike IForceOpenBanister.GetForceOpenBanister, this one also filters by device address
        /// and an int isNormal.
        /// </summary>
        DataTable GetForceOpenBanister(string uName, DateTime tmBgn, DateTime tmEnd, string devadr, int isNormal);
        /// <summary>
        /// The ticket-number filter varies between this pair and the His pair. GetTckCommonInfo and
        /// GetTckNormalInfo take TckNo last, after the out count. GetTckHisCommonInfo has no ticket
        /// filter, and GetTckHisNormalInfo takes tckCode before its out count.
        /// </summary>
        DataSet GetTckCommonInfo(int payTag, int PrintTag, string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, string SerNum, int PageIndex, int PageSize, out int RecordCount, string TckNo);
        DataSet GetTckNormalInfo(string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, int PageIndex, int PageSize, int paytga, out int RecordCount, string TckNo);
        DataSet GetTckHisCommonInfo(int payTag, int PrintTag, string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, string SerNum, int PageIndex, int PageSize, out int RecordCount);
        DataSet GetTckHisNormalInfo(string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, int PageIndex, int PageSize, int payTag, string tckCode, out int RecordCount);
    }
}
