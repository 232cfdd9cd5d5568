/*
 * Builds the general vehicle and payment reports on top of ReportSql. A type of 0 reads the online
 * tables and any other value reads the history tables, either through the constructor's rename or,
 * for the hourly reports, by passing His or Temp to ReportSql.IO. Paged methods turn the 1-based
 * sIndex to eIndex row range into a limit through Lim, after the group and order clauses.
 */
using System;
using System.Data;

namespace MySqlDAL.reports
{
    /// <summary>
    /// 数据访问类：综合查询报表（type 0 在线表，其余为历史表；sIndex、eIndex 为第几行至第几行，从1起）
    /// </summary>
    public class ReportSqlHandle : IDAL.reports.IReportSqlHandle
    {
        /// <summary>临时车按入口合计：车次、应收、实收（入场时间）</summary>
        public DataSet GetDayListByEntranceByPage(int type, string inDevAdr, DateTime? sTm, DateTime? eTm, int sIndex, int eIndex)
        {
            // Returns one row per entrance device.
            return new ReportSql("select inDevAdr,count(*) num,sum(shouldPay) shouldPay,sum(realPay) realPay from TmpCdInOutInfoTemp", type != 0)
                .Tm("inTm", sTm, eTm).Eq("inDevAdr", inDevAdr).End("group by inDevAdr order by inDevAdr").Lim(sIndex, eIndex).D();
        }

        /// <summary>按日、小时的入场、出场车次（inDevAdr 为进出设备）</summary>
        public DataSet GetHourReportByPage(int type, string inDevAdr, DateTime? sTm, DateTime? eTm, int startHour, int endHour, int sIndex, int eIndex)
        {
            return Hours("date(tm) day,", type, inDevAdr, sTm, eTm, startHour, endHour).End("group by day,hr order by day,hr").Lim(sIndex, eIndex).D();
        }

        /// <summary>按小时的入场、出场车次合计</summary>
        public DataSet GetHourReport(int type, string inDevAdr, DateTime? sTm, DateTime? eTm, int startHour, int endHour)
        {
            return Hours("", type, inDevAdr, sTm, eTm, startHour, endHour).End("group by hr order by hr").D();
        }

        /// <summary>临时车按日的入场车次、已出场车次（dwellTime 不为空时只计停车不少于该分钟数的）</summary>
        public DataSet DailyCountSummary(int type, string inDevAdr, string dwellTime, DateTime? sTm, DateTime? eTm, int startIndex, int endIndex)
        {
            // sum(dealTag=1) counts the rows that have exited. An empty dwellTime is skipped by
            // Eq, so every stay counts.
            return new ReportSql("select date(inTm) day,count(*) num,sum(dealTag=1) outNum from TmpCdInOutInfoTemp", type != 0)
                .Tm("inTm", sTm, eTm).Eq("inDevAdr", inDevAdr).Eq("leaveTm>=", dwellTime).End("group by day order by day").Lim(startIndex, endIndex).D();
        }

        /// <summary>小票进出缴费记录</summary>
        public DataSet GetTckListByPage(int type, string tckCode, string inDevAdr, DateTime? inTmS, DateTime? inTmE, DateTime? outTmS, DateTime? outTmE, DateTime? payTmS, DateTime? payTmE, int sIndex, int eIndex)
        {
            // The 20-digit card filter is always applied, even when every other filter is empty.
            return new ReportSql("select * from TmpCdInOutInfoTemp t", type != 0).And("t.cd_id" + ReportSql.Tck).Eq("cd_id", tckCode).Eq("inDevAdr", inDevAdr)
                .Tm("inTm", inTmS, inTmE).Tm("outTm", outTmS, outTmE).Tm("payTm", payTmS, payTmE).End("order by inTm").Lim(sIndex, eIndex).D();
        }

        /// <summary>按日的缴费笔数、应收、实收、优惠（payDevAdr 缴费终端）</summary>
        public DataSet DailyAmountSummary(int type, string payDevAdr, DateTime? sTm, DateTime? eTm, int sIndex, int eIndex)
        {
            // No cashier filter is passed (null), only payDevAdr.
            return ReportSql.Pay("date(p.payTm) day," + ReportSql.Sums, type != 0, sTm, eTm, null, payDevAdr).End("group by day order by day").Lim(sIndex, eIndex).D();
        }

        /// <summary>临时车按日合计（tmSum 为 "HH:mm-HH:mm" 时只计入场时刻在该时段内的）：车次、实收</summary>
        public DataSet BISummary(int type, string inDevAdr, string tmSum, DateTime? startTm, DateTime? endTm)
        {
            ReportSql q = new ReportSql("select date(inTm) day,count(*) num,sum(realPay) realPay from TmpCdInOutInfoTemp", type != 0).Tm("inTm", startTm, endTm).Eq("inDevAdr", inDevAdr);
            // Example: "08:00-10:00" adds time(inTm)>='08:00' and time(inTm)<='10:00'. Null, empty
            // text or text without exactly one dash leaves no time-of-day limit.
            string[] t = (tmSum ?? "").Split('-');
            if (t.Length == 2)
            {
                q.W("time(inTm)>=", t[0].Trim()).W("time(inTm)<=", t[1].Trim());
            }
            return q.End("group by day order by day").D();
        }

        private static ReportSql Hours(string day, int type, string dev, DateTime? s, DateTime? e, int h1, int h2)
        {
            // The hour bounds go through W rather than Eq, so 0 is still applied, and 0 to 23
            // keeps every hour. The device filter d matches the entrance device on entry rows and
            // the exit device on exit rows.
            return new ReportSql("select " + day + "hour(tm) hr,sum(io=0) inNum,sum(io=1) outNum" + ReportSql.IO(null, type != 0 ? "His" : "Temp"))
                .Tm("tm", s, e).Eq("d", dev).W("hour(tm)>=", h1).W("hour(tm)<=", h2);
        }
    }
}
