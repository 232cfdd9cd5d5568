/*
 * Exposes the traffic and charge summary queries through one business class. Every method hands
 * its arguments unchanged to a report data handle obtained from the data-access factory and
 * returns that handle's DataSet. No checks or conversions happen here, so null optional times,
 * reversed ranges or out-of-range page indexes reach the data layer exactly as given.
 */
using System;
using System.Data;

namespace PMS.BLL.reports
{
    /// <summary>
    ///PARM业务逻辑类――综合查询
    /// </summary>
    public class Report
    {
        //引用接口类
        private readonly IDAL.reports.IReportSqlHandle dal = DALFactory.DataAccess.ReportSqlHandle();
        /// <summary>
        /// The constructor does no work because the data handle is already set by the field
        /// initializer. Each Report object therefore owns its own handle.
        /// </summary>
        public Report()
        {
        }

        /// <summary>
        /// 获取收费类型统计信息（按出入口统计收费信息）
        /// </summary>
        /// <returns></returns>
        public DataSet GetDayListByEntranceByPage(int type, string inDevAdr, DateTime? sTm, DateTime? eTm, int sIndex, int eIndex)
        {
            return dal.GetDayListByEntranceByPage(type, inDevAdr, sTm, eTm, sIndex, eIndex);
        }

        /// <summary>
        /// 车辆流水信息统计
        /// </summary>
        /// <returns></returns>
        public DataSet GetHourReportByPage(int type, string inDevAdr, DateTime? sTm, DateTime? eTm, int startHour, int endHour, int sIndex, int eIndex)
        {
            // This is the paged variant. GetHourReport below takes the same filters without sIndex
            // and eIndex, so a filter added to one should be added to the other to keep page rows
            // and totals in step.
            return dal.GetHourReportByPage(type, inDevAdr, sTm, eTm, startHour, endHour, sIndex, eIndex);
        }

        /// <summary>
        /// 车辆流水信息统计(合计)
        /// </summary>
        /// <returns></returns>
        public DataSet GetHourReport(int type, string inDevAdr, DateTime? sTm, DateTime? eTm, int startHour, int endHour)
        {
            return dal.GetHourReport(type, inDevAdr, sTm, eTm, startHour, endHour);
        }

        /// <summary>
        /// 日区间流水统计
        /// </summary>
        /// <returns></returns>
        public DataSet DailyCountSummary(int type, string inDevAdr, string dwellTime, DateTime? sTm, DateTime? eTm, int startIndex, int endIndex)
        {
            return dal.DailyCountSummary(type, inDevAdr, dwellTime, sTm, eTm, startIndex, endIndex);
        }

        /// <summary>
        /// 交易记录查询
        /// </summary>
        /// <returns></returns>
        public DataSet GetTckListByPage(int type, string tckCode, string inDevAdr, DateTime? inTmS, DateTime? inTmE, DateTime? outTmS, DateTime? outTmE, DateTime? payTmS, DateTime? payTmE, int sIndex, int eIndex)
        {
            // Each pair of nullable bounds (entry, exit and payment) is forwarded separately. A
            // null bound is left for the data layer to interpret.
            return dal.GetTckListByPage(type, tckCode, inDevAdr, inTmS, inTmE, outTmS, outTmE, payTmS, payTmE, sIndex, eIndex);
        }

        /// <summary>
        /// 日流水笔数汇总
        /// </summary>
        /// <returns></returns>
        public DataSet DailyAmountSummary(int type, string payDevAdr, DateTime? sTm, DateTime? eTm, int sIndex, int eIndex)
        {
            return dal.DailyAmountSummary(type, payDevAdr, sTm, eTm, sIndex, eIndex);
        }

        /// <summary>
        /// 特定时段流水汇总
        /// </summary>
        /// <returns></returns>
        public DataSet BISummary(int type, string inDevAdr, string tmSum, DateTime? startTm, DateTime? endTm)
        {
            return dal.BISummary(type, inDevAdr, tmSum, startTm, endTm);
        }
    }
}
