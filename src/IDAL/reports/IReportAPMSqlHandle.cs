/*
 * Declares the payment-machine report queries. Each takes a start and end time, a user code and a
 * payment PC, and returns a DataTable. Most come in pairs whose His variant takes identical
 * parameters.
 */
using System;
using System.Data;

namespace IDAL.reports
{
    /// <summary>
    /// 接口层 缴费机（APM）报表
    /// </summary>
    public interface IReportAPMSqlHandle
    {
        DataTable APMNoteValidatorReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMNoteValidatorReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMClearChangeReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMClearChangeReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMCoinBoxReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMCoinBoxReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMCoinHopperReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMCoinHopperReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMAddCoinReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMAddCoinReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMAddCashReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable APMAddCashReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        /// <summary>
        /// APMSalesReport has no His counterpart.
        /// </summary>
        DataTable APMSalesReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        /// <summary>
        /// The only member with an extra argument, the int IsAPM, and it has no His counterpart.
        /// </summary>
        DataTable APMEventsListingReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC, int IsAPM);
    }
}
