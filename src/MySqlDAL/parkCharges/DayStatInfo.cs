/*
 * Computes daily settlement totals and moves finished records from the current (Temp) tables to
 * the history (His) tables. A day spans from the latest earlier statTm in DayStatInfo up to now,
 * and totals and lists come from HisDal.Sums and HisDal.Pays over that window. Archiving builds an
 * insert-then-delete pair for each listed table with HisDal.Move and runs them all in one
 * ExecuteSqlTran call. The DayEndOperate methods use the latest statTm as the cutoff, so a
 * settlement row must exist before they move anything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：日结 DayStatInfo。日结区间为上次日结时间（max statTm，无则不限）至今；
    /// 日结归档把已结束的当前记录移入历史表：DayEndOperate* 只移日结时间（最近一次 statTm）之前结束的，DayEndOperateToHis_* 不限时间
    /// </summary>
    public class DayStatInfo : IDAL.parkCharges.IDayStatInfo
    {
        // 归档的表（基名 + Temp/His）、已结束条件、时间列
        private static readonly string[][] Tmp = { new[] { "TmpCdInOutInfo", "dealTag=1", "outTm" }, new[] { "TmpCdInOutInAreaInfo", "dealTag=1", "outTm" }, new[] { "CitizenInOutInfo", "dealTag=1", "outTm" }, new[] { "VIPCdInOutInfo", "dealTag=1", "outTm" } };
        /// <summary>
        /// Each entry holds a base name, a finished-row condition and a time column. '1=1' lets
        /// every row qualify, so only the time column limits it.
        /// </summary>
        private static readonly string[][] Mon = { new[] { "MonCdInOutInfo", "dealTag=1", "outTm" }, new[] { "MonCdInOutInAreaInfo", "dealTag=1", "outTm" }, new[] { "NumCdInOutInfo", "dealTag=1", "outTm" },
            new[] { "AddMonCdConsumeInfoPersonal", "dealTag=1", "outTm" }, new[] { "MonCdPassbackInOutInfo", "1=1", "dealTm" }, new[] { "NumCdPassbackInOutInfo", "1=1", "dealTm" } };
        /// <summary>
        /// Payments with Remark '-1' stay in the current table; HisDal.PayWhere also excludes them
        /// from payment totals.
        /// </summary>
        private static readonly string[][] Pay = { new[] { "AddMonToTmpDeal", "Remark<>'-1'", "payTm" } };
        private static readonly string[][] Coupon = { new[] { "CouponBargainInfo", "1=1", "DealTime" } };

        /// <summary>
        /// 增加一条日结记录
        /// </summary>
        public bool Add(PMS.Model.parkCharges.DayStatInfo model)
        {
            return HisDal.Insert("DayStatInfo", model) > 0;
        }

        private static DateTime LastDayEnd(DateTime before)
        {
            // Returns the latest settlement strictly before `before`, or DateTime.MinValue when
            // there is none. Passing DateTime.MaxValue finds the most recent one overall.
            return HisDal.Time("select max(statTm) from DayStatInfo where statTm<@t", new MySqlParameter("@t", before));
        }

        /// <summary>
        /// 本日（上次日结至今）的统计，未保存：statTm/endTm 为当前时间，bgnTm 为上次日结时间
        /// </summary>
        public PMS.Model.parkCharges.DayStatInfo DayEndGetInfo()
        {
            DateTime end = (DateTime)RecordsDalHelper.DateValue(DateTime.Now);
            // Adding one second lets a settlement stamped exactly at end become bgn, which leaves
            // an empty window right after settling.
            DateTime bgn = LastDayEnd(end.AddSeconds(1));
            // A null user and a null condition cover all collectors and all payments. userCode is
            // set to an empty string because Sums returns no such column.
            PMS.Model.parkCharges.DayStatInfo model = HisDal.ToModel<PMS.Model.parkCharges.DayStatInfo>(HisDal.Sums(bgn, end, null, null));
            model.statTm = end;
            model.bgnTm = bgn;
            model.endTm = end;
            model.userCode = "";
            return model;
        }

        /// <summary>
        /// 归档各表，返回是否移动了记录
        /// </summary>
        private static bool Archive(DateTime cut, params string[][][] groups)
        {
            // All pairs for all groups are gathered first, so ExecuteSqlTran receives every insert
            // and delete in one batch. Move itself only reads column metadata while the batch is
            // built.
            List<KeyValuePair<string, MySqlParameter[]>> sqls = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (string[][] group in groups)
            {
                foreach (string[] t in group)
                {
                    HisDal.Move(sqls, t[0] + "Temp", t[0] + "His", t[1], t[2], cut);
                }
            }
            return DbHelperMySQL.ExecuteSqlTran(sqls) > 0;
        }

        private static bool DayEnd(params string[][][] groups)
        {
            // With no settlement, the cutoff is DateTime.MinValue and the && stops before Archive,
            // so nothing moves and false is returned.
            DateTime cut = LastDayEnd(DateTime.MaxValue);
            return cut != DateTime.MinValue && Archive(cut, groups);
        }

        /// <summary>
        /// 日结归档（全部）：最近一次日结时间之前结束的记录移入历史表；尚无日结记录时不归档，返回 false
        /// </summary>
        public bool DayEndOperate()
        {
            return DayEnd(Tmp, Mon, Pay, Coupon);
        }

        public bool DayEndOperate_Tmp()
        {
            return DayEnd(Tmp);
        }

        public bool DayEndOperate_Mon()
        {
            return DayEnd(Mon);
        }

        public bool DayEndOperate_Pay()
        {
            return DayEnd(Pay);
        }

        public bool DayEndOperate_Coupon()
        {
            return DayEnd(Coupon);
        }

        /// <summary>
        /// 日结优惠明细：Flag 0 为本日（上次日结至今），其他为最近一次已日结的那一天
        /// </summary>
        public DataTable ChangeUserGetCouponInfo(int Flag)
        {
            // Flag 0 gives (last settlement, now]. Any other Flag uses the latest settlement as
            // end and the one before it as bgn: settlements at D1 and then D2 give (D1, D2]. No
            // second is added there, because the strict comparison in LastDayEnd must skip D2
            // itself.
            DateTime end = Flag == 0 ? (DateTime)RecordsDalHelper.DateValue(DateTime.Now) : LastDayEnd(DateTime.MaxValue);
            return HisDal.Pays(LastDayEnd(Flag == 0 ? end.AddSeconds(1) : end), end, null, HisDal.CouponCond);
        }

        /// <summary>
        /// 本日（上次日结至今）少收的缴费明细
        /// </summary>
        public DataTable DayEndGetErrorInfo_Tao()
        {
            DateTime end = (DateTime)RecordsDalHelper.DateValue(DateTime.Now);
            return HisDal.Pays(LastDayEnd(end.AddSeconds(1)), end, null, HisDal.ErrorCond);
        }

        /// <summary>
        /// 初始化用：临时车已出场记录全部移入历史表（不限日结时间）
        /// </summary>
        public bool DayEndOperateToHis_Tmp()
        {
            // The cutoff is now rather than a settlement time, so this needs no DayStatInfo row
            // and moves every finished record whose time column is not in the future.
            return Archive(DateTime.Now, Tmp);
        }

        public bool DayEndOperateToHis_Coupon()
        {
            return Archive(DateTime.Now, Coupon);
        }

        public bool DayEndOperateToHis_Pay()
        {
            return Archive(DateTime.Now, Pay);
        }

        public bool DayEndOperateToHis_Mon()
        {
            return Archive(DateTime.Now, Mon);
        }
    }
}
