/*
 * Groups the summary, cashier, inventory, parking-fee and coupon reports behind one class. Each
 * method forwards a start time, end time, user code and pay station name to a summary data handle
 * from the data-access factory and returns its result. Several reports come as a pair: a plain
 * method and one with a His suffix, each calling its own data-layer method. The caller chooses
 * current or history data by which method it calls. Most methods return a DataSet, but the monthly
 * sales and cashier shift reports return a DataTable.
 */
using System;
using System.Data;

namespace PMS.BLL.reports
{
    /// <summary>
    /// 报表汇总
    /// </summary>
    public class ReportSummary
    {
        /// <summary>
        /// The data-access factory creates this handle once per instance, and every method of the
        /// class goes through it.
        /// </summary>
        private readonly IDAL.reports.IReportSummarySqlHandle dal = DALFactory.DataAccess.ReportSummarySqlHandle();
        public ReportSummary()
        {
        }

        /// <summary>A103.日汇总统计(中台汇总统计表)</summary>
        public DataSet DailySummaryReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            // Nothing is validated here. A start time later than the end time, or null codes, are
            // passed through unchanged.
            return dal.DailySummaryReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A201.停车收费预付统计</summary>
        public DataSet BeforePaymentSummaryReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.BeforePaymentSummaryReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A301.周统计(中台汇总统计表)</summary>
        public DataSet WeeklySummaryReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.WeeklySummaryReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A301.周统计(中台汇总统计表)历史记录</summary>
        public DataSet WeeklySummaryReportHis(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.WeeklySummaryReportHis(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A302.周统计(中台汇总统计表)</summary>
        public DataTable MonthlySalesSummaryReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            // Returns a single DataTable rather than a DataSet, so callers read rows directly
            // instead of picking a table by index.
            return dal.MonthlySalesSummaryReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A302.周统计(中台汇总统计表)历史记录</summary>
        public DataTable MonthlySalesSummaryReportHIs(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            // This is the history counterpart of the method above. The name is spelled with HIs
            // both here and in the data-layer call, so callers must use that exact casing.
            return dal.MonthlySalesSummaryReportHIs(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A303.收费员结账统计表</summary>
        public DataTable GetCashierShift(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.GetCashierShift(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A304.出入场收费统计表</summary>
        public DataSet DailyCashierLaneReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.DailyCashierLaneReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A305.总库存统计(中台汇总统计表)</summary>
        public DataSet Totalconcat(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.Totalconcat(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A305.总库存统计(中台汇总统计表),历史记录</summary>
        public DataSet TotalconcatHis(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.TotalconcatHis(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A306.停车费统计(中台汇总统计表)</summary>
        public DataSet ParkingFeeReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.ParkingFeeReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A307.优惠券交易统计(中台汇总统计表)</summary>
        public DataSet CouponsTransaction(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.CouponsTransaction(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A306.停车费统计(中台汇总统计表),历史记录</summary>
        public DataSet ParkingFeeReportHis(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.ParkingFeeReportHis(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>A307.优惠券交易统计(中台汇总统计表),历史记录</summary>
        public DataSet CouponsTransactionHis(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            return dal.CouponsTransactionHis(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// Takes its range as STtime and EDtime, in the same position as StartTm and EndTm in the
        /// other methods.
        /// </summary>
        public DataSet GetShiftSummary(DateTime STtime, DateTime EDtime, string Ucode, string PayPC)
        {
            return dal.GetShiftSummary(STtime, EDtime, Ucode, PayPC);
        }
    }
}
