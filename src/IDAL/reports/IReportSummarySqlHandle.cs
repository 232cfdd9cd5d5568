/*
 * Declares the summary-report queries of the data layer; each takes the same four filters (a start
 * time, an end time, Ucode and PayPC) and returns its rows as a DataSet, or as a DataTable for the
 * two monthly queries and GetCashierShift.
 */
using System;
using System.Data;

namespace IDAL.reports
{
    /// <summary>
    /// 接口层 汇总报表
    /// </summary>
    public interface IReportSummarySqlHandle
    {
        DataSet DailySummaryReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataSet BeforePaymentSummaryReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataSet WeeklySummaryReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        /// <summary>
        /// Same parameters and return type as WeeklySummaryReport; each His method pairs with the
        /// query sharing its base name.
        /// </summary>
        DataSet WeeklySummaryReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable MonthlySalesSummaryReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable MonthlySalesSummaryReportHIs(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataTable GetCashierShift(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataSet DailyCashierLaneReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataSet Totalconcat(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataSet TotalconcatHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataSet ParkingFeeReport(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataSet CouponsTransaction(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataSet ParkingFeeReportHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        DataSet CouponsTransactionHis(DateTime StartTm, DateTime EndTm, string Ucode, string PayPC);
        /// <summary>
        /// Parameters are named STtime and EDtime, but their order and types match the other
        /// queries.
        /// </summary>
        DataSet GetShiftSummary(DateTime STtime, DateTime EDtime, string Ucode, string PayPC);
    }
}
