/*
 * Declares composite query reports. Each returns a DataSet and takes an int type and nullable
 * DateTime bounds. Most are paged by a start and end row index.
 */
using System;
using System.Data;

namespace IDAL.reports
{
    /// <summary>
    /// 接口层 综合查询报表
    /// </summary>
    public interface IReportSqlHandle
    {
        DataSet GetDayListByEntranceByPage(int type, string inDevAdr, DateTime? sTm, DateTime? eTm, int sIndex, int eIndex);
        DataSet GetHourReportByPage(int type, string inDevAdr, DateTime? sTm, DateTime? eTm, int startHour, int endHour, int sIndex, int eIndex);
        /// <summary>
        /// Takes the same filters as GetHourReportByPage but without row indices.
        /// </summary>
        DataSet GetHourReport(int type, string inDevAdr, DateTime? sTm, DateTime? eTm, int startHour, int endHour);
        DataSet DailyCountSummary(int type, string inDevAdr, string dwellTime, DateTime? sTm, DateTime? eTm, int startIndex, int endIndex);
        DataSet GetTckListByPage(int type, string tckCode, string inDevAdr, DateTime? inTmS, DateTime? inTmE, DateTime? outTmS, DateTime? outTmE, DateTime? payTmS, DateTime? payTmE, int sIndex, int eIndex);
        DataSet DailyAmountSummary(int type, string payDevAdr, DateTime? sTm, DateTime? eTm, int sIndex, int eIndex);
        /// <summary>
        /// Takes a tmSum string and no row indices.
        /// </summary>
        DataSet BISummary(int type, string inDevAdr, string tmSum, DateTime? startTm, DateTime? endTm);
    }
}
