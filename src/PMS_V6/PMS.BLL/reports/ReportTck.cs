/*
 * Report-query facade: each method passes its filter arguments unchanged to a data-access object
 * from the DataAccess factory and returns the DataTable or DataSet it gets back. Many reports come
 * in pairs, where the His method takes the same arguments and calls the matching His method on the
 * data layer. No validation, defaulting or post-processing happens here. Date ranges, empty
 * filters and paging are interpreted entirely by the data layer.
 */
using System;
using System.Data;
using PMS.Common;
using PMS.Model;
using DALFactory;
using IDAL.reports;
namespace PMS.BLL.reports
{
    public class ReportTck
    {
        /// <summary>
        /// Created per instance through the factory, so the concrete data layer that runs these
        /// queries is decided there. This field is the class's only state and is never reassigned.
        /// </summary>
        private readonly IReportTckSqlHandle dal = DataAccess.ReportTckSqlHandle();

        /// <summary>
        /// 3.8.4 车辆缴费记录报表
        /// </summary>
        /// <returns></returns>
        public DataTable CarParkingCollectionsReport(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC, string CarNumber)
        {
            // Arguments go through in the same order. StartTm and EndTm are not checked against
            // each other, so the data layer alone decides what an inverted range returns.
            return dal.CarParkingCollectionsReport(StartTm, EndTm, Ucode, PayPC, CarNumber);
        }

        /// <summary>
        /// 3.8.4 车辆缴费记录报表
        /// </summary>
        /// <returns></returns>
        public DataTable CarParkingCollectionsReportHis(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC, string CarNumber)
        {
            // Same signature and argument order as CarParkingCollectionsReport; only the
            // data-layer method differs.
            return dal.CarParkingCollectionsReportHis(StartTm, EndTm, Ucode, PayPC, CarNumber);
        }
        /// <summary>
        ///3.8.5 离场后缴费汇总报表
        /// </summary>
        /// <returns></returns>
        public DataTable AfterPaymentSummaryReport(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC)
        {
            // Takes no car number, unlike the collections report, and has no His counterpart in
            // this class.
            return dal.AfterPaymentSummaryReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// Has an extra int tag, which is forwarded untouched; nothing in this class reads it.
        /// </summary>
        public DataTable TicketsReport(System.DateTime StartTm, System.DateTime EndTm, string TicketNo, string PayPC, int tag)
        {
            return dal.TicketsReport(StartTm, EndTm, TicketNo, PayPC, tag);
        }

        /// <summary>
        /// 计费报表-3.8.6小票汇总报表
        /// </summary>
        /// <returns></returns>
        public DataTable TicketsReportHis(System.DateTime StartTm, System.DateTime EndTm, string TicketNo, string PayPC, int tag)
        {
            // Takes the same arguments as TicketsReport, including tag.
            return dal.TicketsReportHis(StartTm, EndTm, TicketNo, PayPC, tag);
        }

        /// <summary>
        /// 3.8.7特殊票汇总报表
        /// </summary>
        /// <returns></returns>
        public DataTable SpecialTicketSummaryReport(System.DateTime StartTm, System.DateTime EndTm, string TicketNo, string PayPC)
        {
            // Filters by ticket number rather than user code.
            return dal.SpecialTicketSummaryReport(StartTm, EndTm, TicketNo, PayPC);

        }

        /// <summary>
        /// 3.8.7特殊票汇总报表
        /// </summary>
        /// <returns></returns>
        public DataTable SpecialTicketSummaryReportHis(System.DateTime StartTm, System.DateTime EndTm, string TicketNo, string PayPC)
        {
            return dal.SpecialTicketSummaryReportHis(StartTm, EndTm, TicketNo, PayPC);

        }

        /// <summary>
        ///3.8.8免费票使用报表
        /// </summary>
        /// <returns></returns>
        public DataTable LostTicketUsageReport(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC)
        {
            // Filters by user code, and the His variant below takes the same four arguments.
            return dal.LostTicketUsageReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        ///3.8.8免费票使用报表
        /// </summary>
        /// <returns></returns>
        public DataTable LostTicketUsageReportHis(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC)
        {
            return dal.LostTicketUsageReportHis(StartTm, EndTm, Ucode, PayPC);
        }
        /// <summary>
        ///3.8.9通道免费汇总报表
        /// </summary>
        /// <returns></returns>
        public DataTable PassThroughTicketReport(System.DateTime StartTm, System.DateTime EndTm, string TicketNo, string PayPC)
        {
            // Filters by ticket number, like the special-ticket report.
            return dal.PassThroughTicketReport(StartTm, EndTm, TicketNo, PayPC);
        }
        /// <summary>
        ///3.8.9通道免费汇总报表
        /// </summary>
        public DataTable PassThroughTicketReportHis(System.DateTime StartTm, System.DateTime EndTm, string TicketNo, string PayPC)
        {
            return dal.PassThroughTicketReportHis(StartTm, EndTm, TicketNo, PayPC);
        }

        /// <summary>
        ///3.8.10预付车辆报表
        /// </summary>
        /// <returns></returns>
        public DataTable OutStandingTicketReport(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC)
        {
            // Has no His counterpart in this class.
            return dal.OutStandingTicketReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        ///3.8.11.1每小时交通日报表
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet HourlyTrafficDailyReport(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC)
        {
            // Returns a DataSet rather than a DataTable, so callers may get several tables from
            // one call and must pick the one they need.
            return dal.HourlyTrafficDailyReport(StartTm, EndTm, Ucode, PayPC);
        }
        /// <summary>
        ///3.8.11.1每小时交通日报表
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet HourlyTrafficDailyReportHis(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC)
        {
            return dal.HourlyTrafficDailyReportHis(StartTm, EndTm, Ucode, PayPC);
        }
        /// <summary>
        ///3.8.11.2
        /// </summary>
        /// <returns></returns>
        public DataTable LengthofStayReport(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC)
        {
            // Takes the same four filters as the hourly report but returns a single DataTable.
            return dal.LengthofStayReport(StartTm, EndTm, Ucode, PayPC);
        }
        /// <summary>
        ///3.8.11.2
        /// </summary>
        /// <returns></returns>
        public DataTable LengthofStayReportHis(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC)
        {
            return dal.LengthofStayReportHis(StartTm, EndTm, Ucode, PayPC);
        }
        /// <summary>
        /// 3.8.12 用户活动报表
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable UserActivityReport(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC)
        {
            // Has no His variant in this class.
            return dal.UserActivityReport(StartTm, EndTm, Ucode, PayPC);
        }

        /// <summary>
        /// 报表重构-3.8.13 事件列表（事件、开闸明细）
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable EventListing(System.DateTime StartTm, System.DateTime EndTm, string Ucode, string PayPC, int IsAPM)
        {
            // IsAPM is an int passed straight through, and no other method here takes it.
            return dal.EventListing(StartTm, EndTm, Ucode, PayPC, IsAPM);
        }


        public DataTable GetTicketSummary(DateTime StartTm, DateTime EndTm, string devName)
        {
            // Filters by device name instead of a pay-station code and takes no user code.
            return dal .GetTicketSummary(StartTm, EndTm, devName);
        }

        /// <summary>
        /// 小票折扣查询
        /// </summary>
        /// <param name="stDealTime">起始查询时间</param>
        /// <param name="edDealTime">结束查询时间</param>
        /// <param name="uCode">用户编号</param>
        /// <param name="PcAdr">收费机编号</param>
        /// <returns></returns>
        public DataTable CouponBargainInfoTemp_GetList(DateTime stDealTime, DateTime edDealTime, string uCode, string PcAdr, string TicketNo)
        {
            // TicketNo is a fifth argument and is forwarded along with the four documented ones.
            return dal.CouponBargainInfoTemp_GetList(stDealTime, edDealTime, uCode, PcAdr, TicketNo);
        }
        /// <summary>
        /// 小票折扣查询
        /// </summary>
        /// <param name="stDealTime">起始查询时间</param>
        /// <param name="edDealTime">结束查询时间</param>
        /// <param name="uCode">用户编号</param>
        /// <param name="PcAdr">收费机编号</param>
        /// <returns></returns>
        public DataTable CouponBargainInfoTemp_GetListHis(DateTime stDealTime, DateTime edDealTime, string uCode, string PcAdr, string TicketNo)
        {
            return dal.CouponBargainInfoTemp_GetListHis(stDealTime, edDealTime, uCode, PcAdr, TicketNo);
        }

        /// <summary>
        /// 获取强制开闸记录（报表）
        /// </summary>
        /// <param name="uName">用户名称</param>
        /// <param name="tmBgn">开闸开始时间</param>
        /// <param name="tmEnd">开闸结束时间</param>
        /// <param name="devadr">出口设备编号</param>
        /// <param name="isNormal">是否正常开闸</param>
        /// <returns></returns>
        public System.Data.DataTable GetForceOpenBanister(string uName, DateTime tmBgn, DateTime tmEnd, string devadr, int isNormal)
        {
            // The argument order differs from the other reports: the user name comes first and the
            // time range second.
            return dal.GetForceOpenBanister(uName, tmBgn, tmEnd, devadr, isNormal);
        }

        /// <summary>
        /// 获取交易缴费统计报表数据
        /// </summary>       
        /// <returns></returns>
        public DataSet GetTckCommonInfo(int payTag, int PrintTag, string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, string SerNum
            , int PageIndex, int PageSize, out int RecordCount,string TckNo)
        {
            // The dates are nullable here, so null bounds reach the data layer as they are.
            // RecordCount is set by the data layer through the out parameter, and PageIndex and
            // PageSize are not range-checked.
            return dal.GetTckCommonInfo(payTag, PrintTag, payPcAdr, beginOutTm, endOutTm, SerNum, PageIndex, PageSize, out RecordCount, TckNo);
        }

        /// <summary>
        /// 获取交易缴费统计报表数据
        /// </summary>
        public DataSet GetTckNormalInfo(string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, int PageIndex, int PageSize, int paytga, out int RecordCount, string TckNo)
        {
            // Watch the order: the out RecordCount comes before TckNo here, and paytga sits after
            // the paging values.
            return dal.GetTckNormalInfo(payPcAdr, beginOutTm, endOutTm, PageIndex, PageSize, paytga, out RecordCount, TckNo);
        }

        /// <summary>
        /// 获取交易缴费统计报表数据
        /// </summary>       
        /// <returns></returns>
        public DataSet GetTckHisCommonInfo(int payTag, int PrintTag, string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, string SerNum
            , int PageIndex, int PageSize, out int RecordCount)
        {
            // Unlike GetTckCommonInfo, this takes no ticket number.
            return dal.GetTckHisCommonInfo(payTag, PrintTag, payPcAdr, beginOutTm, endOutTm, SerNum, PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 获取交易缴费统计报表数据
        /// </summary>
        public DataSet GetTckHisNormalInfo(string payPcAdr, DateTime? beginOutTm, DateTime? endOutTm, int PageIndex, int PageSize, int payTag, string tckCode, out int RecordCount)
        {
            // Here the ticket code comes before the out RecordCount, the reverse of
            // GetTckNormalInfo, so callers switching between the two must reorder their arguments.
            return dal.GetTckHisNormalInfo(payPcAdr, beginOutTm, endOutTm, PageIndex, PageSize, payTag, tckCode, out RecordCount);
        }
        
    }
}
