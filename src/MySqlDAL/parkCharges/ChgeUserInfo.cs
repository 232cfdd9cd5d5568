/*
 * Builds and records shift handovers for toll collectors. A shift window runs from the collector's
 * latest earlier handover time, found by ShiftBgn, up to now. HisDal.Sums or HisDal.Pays then
 * totals or lists the payments inside that half-open window (bgn, end]. Regular handovers are read
 * from and written to ChgeUserInfo, while temporary-car handovers use ChgeTmpUserInfo as a
 * separate timeline with an extra payment filter. The Operate methods compute the statistics first
 * and then insert them, so the saved row holds the window that was just computed.
 */
using System;
using System.Data;
using MySqlConnector;
using M = PMS.Model.parkCharges;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：交班（ChgeUserInfo、临时车交班 ChgeTmpUserInfo）。收费员本班为其上次交班时间（无则不限）至今，
    /// 收费取缴费记录 AddMonToTmpDealTemp/His（已缴费、缴费时间在班内、收费员 addMonUserCode），现金为 Remark='1'
    /// </summary>
    public class ChgeUserInfo : IDAL.parkCharges.IChgeUserInfo
    {
        /// <summary>
        /// 该岗亭电脑在该交班时间是否已有交班记录
        /// </summary>
        public bool Exist(string pcAdr, DateTime chgeTime)
        {
            // A null pcAdr is matched as an empty string. The time goes through
            // RecordsDalHelper.DateValue, the same conversion HisDal applies to DateTime values
            // when Add writes them.
            return DbHelperMySQL.Exists("select count(1) from ChgeUserInfo where pcAdr=@pcAdr and chgeTime=@t", new MySqlParameter("@pcAdr", pcAdr ?? ""), new MySqlParameter("@t", RecordsDalHelper.DateValue(chgeTime)));
        }

        /// <summary>
        /// 增加一条交班记录，返回新 id
        /// </summary>
        public int Add(M.ChgeUserInfo model)
        {
            return HisDal.Insert("ChgeUserInfo", model);
        }

        /// <summary>
        /// 增加一条指定交班类型的交班记录，返回新 id
        /// </summary>
        public int Add(M.ChgeUserInfo model, int changeType)
        {
            // This overwrites changeType on the caller's model before the insert, so the caller's
            // object keeps the new type afterwards.
            model.changeType = changeType;
            return Add(model);
        }

        /// <summary>
        /// 交班：按本班收费统计写一条交班记录（交班时间为当前时间）
        /// </summary>
        public bool ChangeUserOperate(string userCode)
        {
            return ChangeUserOperate(userCode, 0);
        }

        public bool ChangeUserOperate(string userCode, int changeType)
        {
            // The handover succeeds when the insert returns an id above zero; HisDal.Insert yields
            // 0 when no id comes back.
            return Add(ChangeUserGetInfo(userCode), changeType) > 0;
        }

        private static DateTime ShiftBgn(string table, string userCode, DateTime before)
        {
            // Returns the latest handover strictly before `before`, or DateTime.MinValue when the
            // query returns no value, and HisDal.P turns that into an open start. The table name
            // is concatenated into the SQL, and the callers here pass only ChgeUserInfo or
            // ChgeTmpUserInfo.
            return HisDal.Time("select max(chgeTime) from " + table + " where userCode=@u and chgeTime<@t", new MySqlParameter("@u", userCode ?? ""), new MySqlParameter("@t", before));
        }

        private static M.ChgeUserInfo Info(string userCode, bool own, string cond)
        {
            DateTime end = (DateTime)RecordsDalHelper.DateValue(DateTime.Now);
            // Adding one second lets a handover stamped exactly at end count as the previous one.
            // For example, with a handover at 16:00:00 and end at 16:00:00, bgn becomes 16:00:00
            // and the window (16:00:00,16:00:00] holds nothing.
            DateTime bgn = ShiftBgn("ChgeUserInfo", userCode, end.AddSeconds(1));
            // When own is false, a null user is passed, so Sums covers every collector's payments
            // and car exits. When cond is given, it narrows only the payment rows and not the car
            // counts.
            M.ChgeUserInfo model = HisDal.ToModel<M.ChgeUserInfo>(HisDal.Sums(bgn, end, own ? userCode : null, cond));
            // The row from Sums has no user or time columns, so these three fields are set
            // afterwards. Because chgeTime equals end, the next shift starts after it.
            model.userCode = userCode;
            model.bgnTm = bgn;
            model.chgeTime = end;
            return model;
        }

        /// <summary>
        /// 本班该收费员的收费统计（未保存）
        /// </summary>
        public M.ChgeUserInfo ChangeUserGetInfo(string userCode)
        {
            return Info(userCode, true, null);
        }

        /// <summary>
        /// 本班时段内全部收费员（含缴费机、线上）的收费统计
        /// </summary>
        public M.ChgeUserInfo ChangeUserGetAllInfo(string userCode)
        {
            return Info(userCode, false, null);
        }

        /// <summary>
        /// 本班该收费员的现金收费统计
        /// </summary>
        public M.ChgeUserInfo ChangeUserGetCashInfo(string userCode)
        {
            // Remark '1' is the same rule Sums uses for cashPay.
            return Info(userCode, true, "p.Remark='1'");
        }

        /// <summary>
        /// 本班该收费员的非现金收费统计
        /// </summary>
        public M.ChgeUserInfo ChangeUserGetNotCashInfo(string userCode)
        {
            return Info(userCode, true, "p.Remark<>'1'");
        }

        private static DataTable ShiftPays(string userCode, string ShiftTime, string cond)
        {
            // A null ShiftTime means the open shift ending now. Otherwise DateTime.Parse reads
            // ShiftTime as a past handover time and throws on unreadable text. For a past shift,
            // bgn is the handover strictly before it: with handovers at 08:00 and 16:00, ShiftTime
            // 16:00 gives the window (08:00,16:00]. The extra second is added only for the open
            // shift.
            DateTime end = ShiftTime == null ? (DateTime)RecordsDalHelper.DateValue(DateTime.Now) : DateTime.Parse(ShiftTime);
            return HisDal.Pays(ShiftBgn("ChgeUserInfo", userCode, ShiftTime == null ? end.AddSeconds(1) : end), end, userCode, cond);
        }

        /// <summary>
        /// 交班时间为 ShiftTime 的那一班的少收缴费明细
        /// </summary>
        public DataTable ChangeUserGetErrorInfo(string userCode, string ShiftTime)
        {
            return ShiftPays(userCode, ShiftTime, HisDal.ErrorCond);
        }

        /// <summary>
        /// 本班（未交班）的少收缴费明细
        /// </summary>
        public DataTable ChangeUserGetErrorInfo(string userCode)
        {
            return ShiftPays(userCode, null, HisDal.ErrorCond);
        }

        /// <summary>
        /// 交班时间为 ShiftTime 的那一班的优惠缴费明细
        /// </summary>
        public DataTable ChangeUserGetCouponInfo(string userCode, string ShiftTime)
        {
            return ShiftPays(userCode, ShiftTime, HisDal.CouponCond);
        }

        /// <summary>
        /// This is the extra payment filter for temporary-car handovers. It is used for both the
        /// totals and the detail list, so the two agree.
        /// </summary>
        private const string TmpCond = "p.AddMsg4<>'2'";

        /// <summary>
        /// bgn and end are handed back so a caller can list details over exactly the same window.
        /// The start comes from ChgeTmpUserInfo, independent of regular handovers.
        /// </summary>
        private static M.ChgeTmpUserInfo TmpInfo(string userCode, out DateTime bgn, out DateTime end)
        {
            end = (DateTime)RecordsDalHelper.DateValue(DateTime.Now);
            bgn = ShiftBgn("ChgeTmpUserInfo", userCode, end.AddSeconds(1));
            M.ChgeTmpUserInfo model = HisDal.ToModel<M.ChgeTmpUserInfo>(HisDal.Sums(bgn, end, userCode, TmpCond));
            model.userCode = userCode;
            model.bgnTm = bgn;
            model.chgeTime = end;
            return model;
        }

        /// <summary>
        /// 临时车本班（上次临时车交班至今）信息：Tables[0] 该收费员临时车缴费明细，Tables[1] 合计一行（同 ChgeTmpUserInfo 各列）
        /// </summary>
        public DataSet ChangeUserTmpCdGetInfo(string userCode)
        {
            DateTime bgn, end;
            M.ChgeTmpUserInfo model = TmpInfo(userCode, out bgn, out end);
            DataSet ds = new DataSet();
            // Copy is needed because the queried table already belongs to the DataSet returned by
            // Query, and a DataTable can belong to only one DataSet at a time.
            ds.Tables.Add(HisDal.Pays(bgn, end, userCode, TmpCond).Copy());
            DataTable sum = ds.Tables.Add("sum");
            DataRow row = sum.NewRow();
            // This adds one column per public property of ChgeTmpUserInfo, typed like the
            // property, and fills the single row from the model, so Tables[1] has the entity's
            // shape.
            foreach (System.Reflection.PropertyInfo p in typeof(M.ChgeTmpUserInfo).GetProperties())
            {
                sum.Columns.Add(p.Name, p.PropertyType);
                row[p.Name] = p.GetValue(model);
            }
            sum.Rows.Add(row);
            return ds;
        }

        /// <summary>
        /// 场内临时车（按临时卡类型编号或名称，空为全部）
        /// </summary>
        public DataSet TmpInnerCarsByType(string tmpKd)
        {
            // dealTag=0 keeps cars that are still inside. The left joins keep cars without a card
            // or kind and give them an empty cdKdName, but once a filter is given, the condition
            // on k drops those cars. The filter matches either the kind name or its id as text.
            string sql = "select t.*,ifnull(k.name,'') as cdKdName from TmpCdInOutInfoTemp t left join TmpCdBscInfo c on c.cdId=t.cd_id left join TmpCdKdInfo k on k.id=c.kd_id where t.dealTag=0"
                + (string.IsNullOrEmpty(tmpKd) ? "" : " and (k.name=@k or cast(k.id as char)=@k)") + " order by t.inTm";
            // @k is bound even when the SQL does not use it.
            return RecordsDalHelper.Named(DbHelperMySQL.Query(sql, new MySqlParameter("@k", tmpKd ?? "")), "TmpInnerCars");
        }

        /// <summary>
        /// 临时车交班：按本班临时车收费统计写一条临时车交班记录
        /// </summary>
        public bool TmpChangeUserOperate(string userCode)
        {
            DateTime bgn, end;
            // The window's bgn and end are needed only as out arguments and are discarded here.
            return AddTmpShift(TmpInfo(userCode, out bgn, out end)) > 0;
        }

        /// <summary>
        /// 增加一条临时车交班记录，返回新 id
        /// </summary>
        public int AddTmpShift(M.ChgeTmpUserInfo model)
        {
            return HisDal.Insert("ChgeTmpUserInfo", model);
        }
    }
}
