using System;
using System.Data;

namespace PMS.BLL.reports
{
    /// <summary>
    /// APM相关
    /// </summary>
    public class ReportAPM
    {
        //引用接口类
        private readonly IDAL.reports.IReportAPMSqlHandle dal = DALFactory.DataAccess.ReportAPMSqlHandle();
        /// <summary>
        /// The dal field is set by its initializer before this empty body runs, so DALFactory is
        /// called once for every ReportAPM created, and an exception from the factory surfaces from
        /// this constructor.
        /// </summary>
        public ReportAPM()
        {
        }

        /// <summary>
        /// APM Note Validator Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMNoteValidatorReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {
            // Arguments go to the data layer unchanged. Nothing here checks that StartTm precedes
            // EndTm or that Ucode and PayPC are non-null.
            return dal.APMNoteValidatorReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Note Validator Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMNoteValidatorReportHis(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            // Takes the same four arguments in the same order as APMNoteValidatorReport, so a
            // caller switches to the His data by method name alone.
            return dal.APMNoteValidatorReportHis(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Clear Change Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMClearChangeReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            // Like every method in this class, this adds no filtering, caching or error handling.
            // Data-layer exceptions reach the caller as thrown.
            return dal.APMClearChangeReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Clear Change Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMClearChangeReportHis(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            // Keep the argument order StartTm, EndTm, Ucode, PayPC identical to the non-His method
            // so the two stay interchangeable.
            return dal.APMClearChangeReportHis(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Coin Box Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMCoinBoxReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            return dal.APMCoinBoxReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Coin Box Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMCoinBoxReportHis(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            return dal.APMCoinBoxReportHis(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Coin Hopper Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMCoinHopperReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            // The Coin Hopper pair follows the same four-argument contract as the other report
            // pairs.
            return dal.APMCoinHopperReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Coin Hopper Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMCoinHopperReportHis(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            return dal.APMCoinHopperReportHis(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Add Coin Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMAddCoinReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            return dal.APMAddCoinReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Add Coin Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMAddCoinReportHis(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            return dal.APMAddCoinReportHis(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Add Cash Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMAddCashReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            return dal.APMAddCashReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// APM Add Cash Report
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <returns></returns>
        public DataTable APMAddCashReportHis(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            return dal.APMAddCashReportHis(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// 现金、储值卡、月票销售明细
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <param name="Ucode"></param>
        /// <param name="PayPC"></param>
        /// <returns></returns>
        public DataTable APMSalesReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC)
        {

            // Returns the data layer's DataTable as is. No row is added, removed or reformatted
            // here.
            return dal.APMSalesReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// 事件列表
        /// </summary>
        /// <param name="StartTm"></param>
        /// <param name="EndTm"></param>
        /// <param name="Ucode"></param>
        /// <param name="PayPC"></param>
        /// <param name="IsAPM">是否是APM机器的事件，0，非APM 1,是APM 2全部</param>
        /// <returns></returns>
        public DataTable APMEventsListingReport(DateTime StartTm, DateTime EndTm, String Ucode, string PayPC, int IsAPM)
        {

            // IsAPM is passed on without a range check, so values other than 0, 1 and 2 reach the
            // data layer unchanged.
            return dal.APMEventsListingReport(StartTm, EndTm, Ucode, PayPC, IsAPM);
        }
    }
}
