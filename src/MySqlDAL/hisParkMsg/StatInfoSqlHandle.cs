/*
 * Builds report queries over day-end records, shift hand-over records and payment records. Filters
 * are assembled with NowWhere as fuzzy name matches, exact code matches and time ranges. They go
 * either to the NowSql list and paging helpers or into hand-written grouped SQL, sent to
 * DbHelperMySQL.Query together with the NowWhere's parameters. Payment detail lookups go through
 * HisDal. The coupon-by-shift and day-end variants first read a time window from the database and
 * then query payments inside it.
 */
using System;
using System.Data;
using MySqlConnector;
using MySqlDAL.nowParkMsg;
using MySqlDAL.parkCharges;

namespace MySqlDAL.hisParkMsg
{
    /// <summary>
    /// 数据访问类：运营统计（日结记录 DayStatInfo）、收费查询（交班记录 ChgeUserInfo、缴费记录 AddMonToTmpDealTemp/His）、日结查询。
    /// uName 为操作员姓名模糊匹配，空为不限；时间区间端点为 DateTime.MinValue 时不限
    /// </summary>
    public class StatInfoSqlHandle : IDAL.hisParkMsg.IStatInfoSqlHandle
    {
        /// <summary>
        /// Both FROM clauses left-join Employments on the user code, so a record whose employee row
        /// is missing is still returned, with userName set to ''.
        /// </summary>
        private const string DayFrom = "DayStatInfo s left join Employments e on e.uCode=s.userCode";
        private const string ChgeFrom = "ChgeUserInfo c left join Employments e on e.uCode=c.userCode";
        /// <summary>
        /// {0} takes a table alias prefix: string.Format(Sums, "s.") gives
        /// "ifnull(sum(s.tmpCarNum),0) as tmpCarNum" and so on, so day-end and shift totals share
        /// one column list. ifnull turns a sum over only NULLs into 0.
        /// </summary>
        private const string Sums = "count(*) as num,ifnull(sum({0}tmpCarNum),0) as tmpCarNum,ifnull(sum({0}monCarNum),0) as monCarNum,ifnull(sum({0}shouldPay),0) as shouldPay,"
            + "ifnull(sum({0}realPay),0) as realPay,ifnull(sum({0}cashPay),0) as cashPay,ifnull(sum({0}otherPay),0) as otherPay,ifnull(sum({0}couponMon),0) as couponMon";

        /// <summary>
        /// 日结记录（按日结时间），带操作员姓名 userName
        /// </summary>
        public DataTable GetDayStatInfo(string uName, DateTime startTm, DateTime endTm)
        {
            return NowSql.List("s.*,ifnull(e.uName,'') as userName", DayFrom, new NowWhere().Like("e.uName", uName).Range("s.statTm", startTm, endTm), "s.statTm,s.id");
        }

        /// <summary>
        /// 日结按日合计：每天一行（statDate，日结次数 num 及各数合计）
        /// </summary>
        public DataTable GetDayStatInfo_ZT(string uName, DateTime startTm, DateTime endTm)
        {
            NowWhere w = new NowWhere().Like("e.uName", uName).Range("s.statTm", startTm, endTm);
            // The where text and w.Parameters come from the same NowWhere, so the filter is built
            // before the SQL is concatenated. Grouping by date(s.statTm) folds several day-ends on
            // one calendar day into a single row, counted in num.
            return DbHelperMySQL.Query("select date(s.statTm) as statDate," + string.Format(Sums, "s.") + " from " + DayFrom + w + " group by date(s.statTm) order by statDate", w.Parameters).Tables[0];
        }

        /// <summary>
        /// Shared by the shift list, export and total queries so they filter the same way; only
        /// their ordering or grouping differs.
        /// </summary>
        private static NowWhere ChgeWhere(string uName, DateTime startTm, DateTime endTm)
        {
            return new NowWhere().Like("e.uName", uName).Range("c.chgeTime", startTm, endTm);
        }

        /// <summary>
        /// 交班记录（按交班时间倒序），带收费员姓名 userName
        /// </summary>
        public DataTable GetChgeUserInfo(string uName, DateTime startTm, DateTime endTm)
        {
            return NowSql.List("c.*,ifnull(e.uName,'') as userName", ChgeFrom, ChgeWhere(uName, startTm, endTm), "c.chgeTime desc,c.id desc");
        }

        /// <summary>
        /// 交班记录导出（按交班时间顺序）
        /// </summary>
        public DataTable GetChgeUserInfoExport(string uName, DateTime startTm, DateTime endTm)
        {
            return NowSql.List("c.*,ifnull(e.uName,'') as userName", ChgeFrom, ChgeWhere(uName, startTm, endTm), "c.chgeTime,c.id");
        }

        /// <summary>
        /// 有优惠的缴费明细（收费员姓名、缴费时间区间）
        /// </summary>
        public DataTable GetChgeCouponUserInfo(string uName, DateTime startTm, DateTime endTm)
        {
            // CouponCond is joined to the Remark exclusion with "and", so it has to be a condition
            // that combines correctly after it.
            NowWhere w = new NowWhere().Raw("p.Remark<>'-1' and " + HisDal.CouponCond).Like("e.uName", uName).Range("p.payTm", startTm, endTm);
            return NowSql.List("p.*,ifnull(e.uName,'') as userName", HisDal.Pay, w, "p.payTm");
        }

        /// <summary>
        /// 某交班记录（id）那一班该收费员有优惠的缴费明细
        /// </summary>
        public DataTable GetChgeCouponUserInfo(int id)
        {
            // Reads the shift's user code and its start and hand-over times; when FirstRow gives
            // null, an empty table is returned instead of a query.
            DataRow row = RecordsDalHelper.FirstRow("select userCode,bgnTm,chgeTime from ChgeUserInfo where id=@id", new MySqlParameter("@id", id));
            // The payment window runs from bgnTm to chgeTime and is limited to that shift's
            // userCode.
            return row == null ? new DataTable() : HisDal.Pays(RecordsDalHelper.ReadDate(row, "bgnTm"), RecordsDalHelper.ReadDate(row, "chgeTime"), row["userCode"].ToString(), HisDal.CouponCond);
        }

        /// <summary>
        /// 交班记录按收费员合计：每人一行（userCode、userName、交班次数 num 及各数合计）
        /// </summary>
        public DataTable GetChgeUserInfo_ZT(string uName, DateTime startTm, DateTime endTm)
        {
            NowWhere w = ChgeWhere(uName, startTm, endTm);
            // e.uName is in the group by because it is selected; for example, two shifts of one
            // user give one row with num 2.
            return DbHelperMySQL.Query("select c.userCode,ifnull(e.uName,'') as userName," + string.Format(Sums, "c.") + " from " + ChgeFrom + w + " group by c.userCode,e.uName order by c.userCode", w.Parameters).Tables[0];
        }

        /// <summary>
        /// 交班记录分页（UserCode 收费员编号，空为全部）：Tables[0] 当页，Tables[1] 记录总数，Tables[2] 实收合计
        /// </summary>
        public DataSet GetChgeUserInfo_ZZW(string UserCode, DateTime startTm, DateTime endTm, int PageIndex, int PageSize)
        {
            // Unlike the other shift queries, this one matches the user code exactly instead of
            // matching the name fuzzily.
            NowWhere w = new NowWhere().Eq("c.userCode", UserCode).Range("c.chgeTime", startTm, endTm);
            // "c.realPay" is the column summed for the third result table.
            return NowSql.PageWithCount("c.*,ifnull(e.uName,'') as userName", ChgeFrom, w, "c.chgeTime desc,c.id desc", PageIndex, PageSize, "c.realPay");
        }

        /// <summary>
        /// 临时车非现金（支付宝、微信等，Remark 为支付方式）缴费按收费员、支付方式合计
        /// </summary>
        public DataTable GetTmpChgeUserInfo_Tao(string uName, DateTime startTm, DateTime endTm)
        {
            // In SQL, <> and not in are never true for NULL, so payments whose Remark or AddMsg4
            // is NULL are excluded as well.
            NowWhere w = new NowWhere().Raw("p.Remark not in ('-1','1') and p.AddMsg4<>'2'").Like("e.uName", uName).Range("p.payTm", startTm, endTm);
            // Returns one row per collector and Remark value, with Remark returned as payType.
            return DbHelperMySQL.Query("select p.addMonUserCode,ifnull(e.uName,'') as userName,p.Remark as payType,count(*) as payNum,ifnull(sum(p.addMonLater),0) as shouldPay,"
                + "ifnull(sum(p.addMonReal),0) as realPay,ifnull(sum(p.ptickets),0) as couponMon from " + HisDal.Pay + w + " group by p.addMonUserCode,e.uName,p.Remark order by p.addMonUserCode,p.Remark", w.Parameters).Tables[0];
        }

        /// <summary>
        /// 路段收费统计：按缴费终端（AddMsg1，名称取 PcInfo.pcName）合计（uCode 收费员编号，空为全部）
        /// </summary>
        public DataTable GetPsChargeInfo(string uCode, DateTime tmBgn, DateTime tmEnd)
        {
            NowWhere w = new NowWhere().Raw("p.Remark<>'-1'").Eq("p.addMonUserCode", uCode).Range("p.payTm", tmBgn, tmEnd);
            // max(pcName) picks a single name when several PcInfo rows share an address, and
            // ifnull gives '' when none matches.
            return DbHelperMySQL.Query("select p.AddMsg1 as pcAdr,ifnull((select max(pcName) from PcInfo where pcAdr=p.AddMsg1),'') as pcName,count(*) as payNum,ifnull(sum(p.addMonLater),0) as shouldPay,"
                + "ifnull(sum(p.addMonReal),0) as realPay,ifnull(sum(p.ptickets),0) as couponMon from " + HisDal.Pay + w + " group by p.AddMsg1 order by p.AddMsg1", w.Parameters).Tables[0];
        }

        /// <summary>
        /// 路段机房（电脑）名称，去除重复
        /// </summary>
        public DataTable GetPsName()
        {
            return DbHelperMySQL.Query("select distinct pcName from PcInfo where pcName<>'' order by pcName").Tables[0];
        }

        /// <summary>
        /// 日结（DayStatInfo.id）对应的临时车交易统计（无则为 null）
        /// </summary>
        public PMS.Model.parkCharges.DayTckInfo CityTmpTckGetInfoByID(int DayEndID)
        {
            // If several DayTckInfo rows point at one day-end, the one with the highest id is
            // returned.
            return HisDal.First<PMS.Model.parkCharges.DayTckInfo>("select * from DayTckInfo where DayEndID=@id order by id desc limit 1", new MySqlParameter("@id", DayEndID));
        }

        private static DataTable DayEndPays(string DayEndTime, string cond)
        {
            // DateTime.Parse throws FormatException when the text is not a date the current
            // culture can read.
            DateTime end = DateTime.Parse(DayEndTime);
            // The window starts at the latest day-end strictly before the given time. With
            // day-ends at T1 and T2 and DayEndTime equal to T2, payments from T1 to T2 are read. A
            // null user code is passed in place of one.
            return HisDal.Pays(HisDal.Time("select max(statTm) from DayStatInfo where statTm<@t", new MySqlParameter("@t", end)), end, null, cond);
        }

        /// <summary>
        /// 日结时间为 DayEndTime 的那一天（上次日结至该时间）有优惠的缴费明细
        /// </summary>
        public DataTable DayEndGetCouponInfo(string DayEndTime)
        {
            return DayEndPays(DayEndTime, HisDal.CouponCond);
        }

        /// <summary>
        /// 日结时间为 ShiftTime 的那一天少收的缴费明细
        /// </summary>
        public DataTable DayEndGetErrorInfo(string ShiftTime)
        {
            return DayEndPays(ShiftTime, HisDal.ErrorCond);
        }
    }
}
