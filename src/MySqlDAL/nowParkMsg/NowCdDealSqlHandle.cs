/*
 * Builds the read queries behind the current-record screens and exports: entries and exits for
 * monthly, temporary, stored-value, count, VIP and citizen vehicles, plus top-ups, passback
 * events, coupons, gate openings, shift handovers, daily closings and card authorisations, with
 * three by-key lookups and two deletes. Most queries combine four pieces: a FROM fragment that
 * left-joins a record table to card, card-kind, device and employee tables; a select list that
 * turns missing joined values into '' or 0; a NowWhere filter from a private *Where helper; and an
 * order string ending in id desc. NowSql then runs the query as an unpaged list, as a page with an
 * int record count, or as a page whose DataSet also holds count and sum tables. Export methods run
 * the unpaged list and pass the table to NowSql.WriteCsv. The by-key lookups and the deletes call
 * DbHelperMySQL directly with MySqlParameter values. The class holds no instance state, so calls
 * need no particular order.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.nowParkMsg
{
    /// <summary>
    /// 数据访问类：当前（临时表）出入场、充值、优惠券、开闸、交班、日结、本地优惠券使用记录查询。
    /// 约定：字符串条件为空、时间为 DateTime.MinValue 时不限；"入场"查询为场内车辆（dealTag=0，按入场时间），
    /// "出场"查询按出场时间；分页 PageIndex 从 1 起，PageSize 不大于 0 时不分页；导出方法在 path 非空时写 UTF-8 CSV 文件。
    /// </summary>
    public class NowCdDealSqlHandle : IDAL.nowParkMsg.INowCdDealSqlHandle
    {
        #region 公用 SQL 片段

        /// <summary>票（计时计次）记录：卡号为 20 位数字的票号</summary>
        internal const string TckCond = "t.cd_id regexp '^[0-9]{20}$'";

        // 月租车进出记录（m）及卡资料、类型、设备、操作员
        private const string MonFrom = "MonCdInOutInfoTemp m left join MonCdBscInfo b on b.cdId=m.cdId left join MonCdKdInfo k on k.id=b.kd_id"
            + " left join DevConnDevInfo di on di.devAdr=m.inDevAdr left join DevConnDevInfo do on do.devAdr=m.outDevAdr"
            + " left join Employments ei on ei.uCode=m.inUserCode left join Employments eo on eo.uCode=m.outUserCode";
        /// <summary>
        /// Uses the same joins and aliases as MonFrom but reads the area table
        /// MonCdInOutInAreaInfoTemp. Because of this, MonCols and every m.-prefixed filter work
        /// unchanged against either source, and each *InArea* method differs from its plain twin
        /// only by taking this fragment.
        /// </summary>
        private const string MonAreaFrom = "MonCdInOutInAreaInfoTemp m left join MonCdBscInfo b on b.cdId=m.cdId left join MonCdKdInfo k on k.id=b.kd_id"
            + " left join DevConnDevInfo di on di.devAdr=m.inDevAdr left join DevConnDevInfo do on do.devAdr=m.outDevAdr"
            + " left join Employments ei on ei.uCode=m.inUserCode left join Employments eo on eo.uCode=m.outUserCode";
        /// <summary>
        /// Shared select list for both monthly sources. It takes all of the record's own columns
        /// (m.*) plus the joined card, kind, device, area and operator names. ifnull turns a failed
        /// join into '', so a record whose card or device row is gone still comes back, with blank
        /// names instead of NULLs.
        /// </summary>
        private const string MonCols = "m.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.uAddr,'') as uAddr,ifnull(b.carType,'') as carType,ifnull(k.name,'') as kdName,"
            + "ifnull(di.devName,'') as inDevName,ifnull(di.areaName,'') as inAreaName,ifnull(do.devName,'') as outDevName,ifnull(do.areaName,'') as outAreaName,"
            + "ifnull(ei.uName,'') as inUName,ifnull(eo.uName,'') as outUName";

        // 临时车进出记录（t）及临时卡、卡类型、设备、操作员
        private const string TmpFrom = "TmpCdInOutInfoTemp t left join TmpCdBscInfo c on c.cdId=t.cd_id left join TmpCdKdInfo k on k.id=c.kd_id"
            + " left join DevConnDevInfo di on di.devAdr=t.inDevAdr left join DevConnDevInfo do on do.devAdr=t.outDevAdr"
            + " left join Employments ei on ei.uCode=t.inUserCode left join Employments eo on eo.uCode=t.outUserCode";
        /// <summary>
        /// Select list for temporary vehicles. Card code and kind name come through the c and k
        /// aliases, and TmpAreaFrom uses the same aliases, so this one list serves both the plain
        /// and the area table.
        /// </summary>
        private const string TmpCols = "t.*,ifnull(c.cdCode,'') as cdCode,ifnull(k.name,'') as cdKdName,"
            + "ifnull(di.devName,'') as inDevName,ifnull(do.devName,'') as outDevName,ifnull(ei.uName,'') as inUName,ifnull(eo.uName,'') as outUName";

        // 计次卡进出记录（n）
        private const string NumFrom = "NumCdInOutInfoTemp n left join NumCdBscInfo b on b.cdId=n.cdId left join NumCdKdInfo k on k.id=b.kd_id"
            + " left join DevConnDevInfo di on di.devAdr=n.inDevAdr left join DevConnDevInfo do on do.devAdr=n.outDevAdr"
            + " left join Employments ei on ei.uCode=n.inUserCode left join Employments eo on eo.uCode=n.outUserCode";
        /// <summary>
        /// Select list for count cards. allNum falls back to 0 rather than '' because it is a
        /// number, so a record with no matching NumCdBscInfo row reports 0 uses.
        /// </summary>
        private const string NumCols = "n.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.uAddr,'') as uAddr,ifnull(b.allNum,0) as allNum,ifnull(k.name,'') as kdName,"
            + "ifnull(di.devName,'') as inDevName,ifnull(di.areaName,'') as inAreaName,ifnull(do.devName,'') as outDevName,ifnull(do.areaName,'') as outAreaName,"
            + "ifnull(ei.uName,'') as inUName,ifnull(eo.uName,'') as outUName";

        #endregion

        #region 1、月租卡出入查询

        /// <summary>
        /// Builds the exit-side filter shared by the monthly exit page, its area variant and both
        /// exit exports. The time range is on m.outTm and the plate on m.outCarNo, while inArea is
        /// matched on the entry device's area. Callers append gate, park and dealTag conditions to
        /// the returned object.
        /// </summary>
        private NowWhere MonOutWhere(string cdType, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, int Abnormal, string carType)
        {
            // These conditions on b., k., di. and do. columns sit in the WHERE clause. Once one of
            // them is applied, a record whose joined row is missing can no longer match, even
            // though the join is a left join.
            NowWhere w = new NowWhere().Eq("k.name", cdType).Like("b.cdCode", cdCode).Eq("do.areaName", outArea).Eq("di.areaName", inArea)
                .Like("do.devName", outUserName).Like("m.outCarNo", outCarNo).Like("b.uAddr", outAddr).Eq("b.carType", carType)
                .Range("m.outTm", bgnTm, endTm);
            // The abnormal condition is built by the shared NowSql helper with the "m." prefix, so
            // it targets the monthly record alias and not a joined table.
            NowSql.Abnormal(w, "m.", Abnormal);
            return w;
        }

        /// <summary>
        /// 月租卡出场数据查询（按出场时间；dealTag -1 不限；out dt 为记录总数表）
        /// </summary>
        public DataTable GetMonCdOutInfoTemp(string cdType, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, int Abnormal, string GateNo, int PageIndex, int PageSize, out DataTable dt, string ParkID, int dealTag)
        {
            // dealTag is passed with -1 beside it, the value callers use for no limit. GateNo is
            // compared with the exit device address m.outDevAdr, and ParkID narrows the page to
            // one park.
            NowWhere w = MonOutWhere(cdType, cdCode, outArea, inArea, outUserName, outCarNo, outAddr, bgnTm, endTm, Abnormal, "")
                .Eq("m.outDevAdr", GateNo).Eq("m.ParkID", ParkID).Eq("m.dealTag", dealTag, -1);
            // Results are ordered newest exit first, with id desc as a tiebreak. Exits with the
            // same outTm therefore keep a fixed order, so consecutive pages neither repeat nor
            // skip rows.
            DataSet ds = NowSql.PageWithCount(MonCols, MonFrom, w, "m.outTm desc,m.id desc", PageIndex, PageSize);
            // The count table is handed out unchanged, so callers read the total from its first
            // row and first column, the same way the coupon methods below read it.
            dt = ds.Tables[1];
            return ds.Tables[0];
        }

        /// <summary>
        /// 月租卡出场数据查询（区域；out dt 为记录总数表）
        /// </summary>
        public DataTable GetMonCdOutInAreaInfoTemp(string cdType, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, int Abnormal, string GateNo, int PageIndex, int PageSize, out DataTable dt)
        {
            // The area variant adds only the exit-gate condition. Park and dealTag are not
            // filtered here.
            NowWhere w = MonOutWhere(cdType, cdCode, outArea, inArea, outUserName, outCarNo, outAddr, bgnTm, endTm, Abnormal, "").Eq("m.outDevAdr", GateNo);
            DataSet ds = NowSql.PageWithCount(MonCols, MonAreaFrom, w, "m.outTm desc,m.id desc", PageIndex, PageSize);
            dt = ds.Tables[1];
            return ds.Tables[0];
        }

        /// <summary>
        /// 月租卡出场数据导出查询（不分页）
        /// </summary>
        public DataTable GetMonCdOutInfoTempOut(string cdType, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm)
        {
            // This export fixes Abnormal at 0 and carType at empty, and it applies no gate, park
            // or dealTag condition. For the same inputs it can therefore return more rows than the
            // paged screen.
            return NowSql.List(MonCols, MonFrom, MonOutWhere(cdType, cdCode, outArea, inArea, outUserName, outCarNo, outAddr, bgnTm, endTm, 0, ""), "m.outTm desc,m.id desc");
        }

        /// <summary>
        /// 月租卡出场数据导出，返回导出行数
        /// </summary>
        public int ExportMonCdOutInfoTempOut(string cdTypes, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, string path, int Abnormal, string carType)
        {
            // Unlike GetMonCdOutInfoTempOut, this export forwards the caller's Abnormal and
            // carType. The whole unpaged result is loaded into one DataTable before it is written.
            DataTable dt = NowSql.List(MonCols, MonFrom, MonOutWhere(cdTypes, cdCode, outArea, inArea, outUserName, outCarNo, outAddr, bgnTm, endTm, Abnormal, carType), "m.outTm desc,m.id desc");
            // Returns the value WriteCsv reports. The DataTable itself is not handed back.
            return NowSql.WriteCsv(dt, path);
        }

        /// <summary>
        /// 月租卡出场数据导出（区域），返回导出行数
        /// </summary>
        public int ExportMonCdOutInAreaInfoTempOut(string cdTypes, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, string path, int Abnormal, string carType)
        {
            // Same filter as the plain export through MonOutWhere, read from MonAreaFrom instead
            // of MonFrom.
            DataTable dt = NowSql.List(MonCols, MonAreaFrom, MonOutWhere(cdTypes, cdCode, outArea, inArea, outUserName, outCarNo, outAddr, bgnTm, endTm, Abnormal, carType), "m.outTm desc,m.id desc");
            return NowSql.WriteCsv(dt, path);
        }

        /// <summary>
        /// Entry-side filter for monthly cards. m.dealTag=0 is always added, so no caller of the
        /// in-park queries can widen them to exited records. The time range here runs on m.inTm,
        /// not m.outTm.
        /// </summary>
        private NowWhere MonInWhere(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string carType)
        {
            // inUName is matched against the entry operator (ei), userName against the card holder
            // (b.name), and carNo against the plate captured at entry (m.inCarNo).
            return new NowWhere().Raw("m.dealTag=0").Eq("k.name", cdTypes).Like("b.cdCode", cdCode).Like("di.devName", inDevName).Like("ei.uName", inUName)
                .Like("b.name", userName).Like("b.uAddr", aDdr).Like("m.inCarNo", carNo).Eq("b.carType", carType).Range("m.inTm", bgnTm, endTm);
        }

        /// <summary>
        /// 月租卡入场（场内）数据查询
        /// </summary>
        public DataTable GetMonCdInInfoTemp(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string GateNo, int PageIndex, int PageSize, out int RecordCount)
        {
            // carType is passed empty, so on this screen the car-type filter is available only
            // through the area query and the exports. GateNo here is compared with the entry
            // device address.
            NowWhere w = MonInWhere(cdTypes, cdCode, inDevName, inUName, userName, aDdr, carNo, bgnTm, endTm, "").Eq("m.inDevAdr", GateNo);
            // Page returns the data table and sets RecordCount to the total over all pages.
            // PageWithCount, by contrast, returns the count as a table.
            return NowSql.Page(MonCols, MonFrom, w, "m.inTm desc,m.id desc", PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 月租卡入场（场内）数据查询，按车场；infoType 0 全部，其他值按平台类型（sysflag）
        /// </summary>
        public DataTable GetMonCdInInfoTempByParkID(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string GateNo, int PageIndex, int PageSize, string ParkID, out int RecordCount, int infoType)
        {
            // infoType goes to Eq with 0 as its skip value. Passing 0 leaves sysflag unfiltered,
            // while passing 2, for example, adds m.sysflag=2.
            NowWhere w = MonInWhere(cdTypes, cdCode, inDevName, inUName, userName, aDdr, carNo, bgnTm, endTm, "").Eq("m.inDevAdr", GateNo).Eq("m.ParkID", ParkID).Eq("m.sysflag", infoType, 0);
            return NowSql.Page(MonCols, MonFrom, w, "m.inTm desc,m.id desc", PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 月租卡入场（区域内）数据查询
        /// </summary>
        public DataTable GetMonCdInInAreaInfoTemp(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string carType, int PageIndex, int PageSize, out int RecordCount)
        {
            // The area variant takes carType from the caller but has no GateNo, ParkID or infoType
            // parameters.
            return NowSql.Page(MonCols, MonAreaFrom, MonInWhere(cdTypes, cdCode, inDevName, inUName, userName, aDdr, carNo, bgnTm, endTm, carType), "m.inTm desc,m.id desc", PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 月租卡入场数据导出，返回导出行数
        /// </summary>
        public int ExportMonCdInInfoTemp(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string path, string carType)
        {
            // Builds, runs and writes in one expression. The filter matches the in-park screen
            // except that carType is applied and there is no gate condition.
            return NowSql.WriteCsv(NowSql.List(MonCols, MonFrom, MonInWhere(cdTypes, cdCode, inDevName, inUName, userName, aDdr, carNo, bgnTm, endTm, carType), "m.inTm desc,m.id desc"), path);
        }

        /// <summary>
        /// 月租卡入场数据导出（区域），返回导出行数
        /// </summary>
        public int ExportMonCdInInAreaInfoTemp(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string path, string carType)
        {
            // Area twin of ExportMonCdInInfoTemp; the only difference is the MonAreaFrom fragment.
            return NowSql.WriteCsv(NowSql.List(MonCols, MonAreaFrom, MonInWhere(cdTypes, cdCode, inDevName, inUName, userName, aDdr, carNo, bgnTm, endTm, carType), "m.inTm desc,m.id desc"), path);
        }

        /// <summary>
        /// 开卡/续费类别名称（dealStyle 0 开卡，其他 续费），按语言
        /// </summary>
        internal static string DealStyleName(string alias, string LanguageType)
        {
            // Chinese labels are chosen when LanguageType is null, empty or starts with "zh" in
            // any letter case. "zh-CN" and "ZH" get the Chinese words, while "en-US" gets
            // New/Renewal.
            bool zh = string.IsNullOrEmpty(LanguageType) || LanguageType.StartsWith("zh", StringComparison.OrdinalIgnoreCase);
            // Returns a SQL CASE column, not a value. With alias "a." and English it yields case
            // when a.dealStyle=0 then 'New' else 'Renewal' end as dealStyleName, so any nonzero
            // dealStyle, NULL included, is labelled a renewal. The alias must carry its trailing
            // dot because it is joined directly onto dealStyle.
            return "case when " + alias + "dealStyle=0 then '" + (zh ? "开卡" : "New") + "' else '" + (zh ? "续费" : "Renewal") + "' end as dealStyleName";
        }

        /// <summary>
        /// Monthly new-card and renewal records, joined to card, kind and the cashier through
        /// a.cashierCode. A cashierName filter therefore matches the person who took the payment.
        /// </summary>
        private const string MonAddFrom = "MonCdAddMonInfoTemp a left join MonCdBscInfo b on b.cdId=a.cdId left join MonCdKdInfo k on k.id=b.kd_id left join Employments e on e.uCode=a.cashierCode";

        /// <summary>
        /// Filter for monthly top-ups. The nullable validBgn and validEnd test the record's
        /// validity window (a.st_tm, a.ov_tm), separately from the bgnTm/endTm range on the
        /// transaction time a.doTm.
        /// </summary>
        private NowWhere MonAddWhere(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string carType)
        {
            NowWhere w = new NowWhere().Like("b.cdCode", cdCode).Like("e.uName", cashierName).Eq("k.name", KindName).Like("b.name", UserName)
                .Like("b.uAddr", UserAddress).Like("b.carNum", carNum).Eq("b.carType", carType).Range("a.doTm", bgnTm, endTm);
            // A supplied validBgn keeps records whose validity starts on or after it. Given alone,
            // it puts no limit on when validity ends.
            if (validBgn.HasValue)
            {
                w.Raw("a.st_tm>={0}", validBgn.Value);
            }
            // validEnd bounds the end of validity independently. With both values set, a record's
            // whole validity must lie inside the window: for example, st_tm 1 March and ov_tm 31
            // March pass a 1 March to 31 March window, but ov_tm 1 April does not.
            if (validEnd.HasValue)
            {
                w.Raw("a.ov_tm<={0}", validEnd.Value);
            }
            return w;
        }

        /// <summary>
        /// Built per call rather than held as a constant because the dealStyleName column depends
        /// on LanguageType.
        /// </summary>
        private static string MonAddCols(string LanguageType)
        {
            return "a.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.uAddr,'') as uAddr,ifnull(b.carNum,'') as carNum,ifnull(k.name,'') as kdName,ifnull(e.uName,'') as cashierName," + DealStyleName("a.", LanguageType);
        }

        /// <summary>
        /// 月租卡开卡/续费记录（GateNo 为收费电脑 payPcAdr；out dt 为记录总数与实收合计表）
        /// </summary>
        public DataTable GetMonCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string LanguageType, string GateNo, int PageIndex, int PageSize, out DataTable dt)
        {
            // GateNo is compared with a.payPcAdr, the paying computer's address, not a device
            // address. carType is passed empty, so the paged screen cannot filter on it.
            NowWhere w = MonAddWhere(cdCode, cashierName, KindName, UserName, UserAddress, carNum, validBgn, validEnd, bgnTm, endTm, "").Eq("a.payPcAdr", GateNo);
            // The extra argument "a.realPay" asks PageWithCount for a sum, which this method then
            // reads from Tables[2].
            DataSet ds = NowSql.PageWithCount(MonAddCols(LanguageType), MonAddFrom, w, "a.doTm desc,a.id desc", PageIndex, PageSize, "a.realPay");
            dt = ds.Tables[1];
            // A realPaySum column is added to the count table so the out table carries both the
            // record count and the amount total in one row.
            dt.Columns.Add("realPaySum", typeof(decimal));
            // Copies the first cell of the sum table into the count table's first row. This
            // requires Tables[1] to hold at least one row; otherwise Rows[0] throws.
            dt.Rows[0]["realPaySum"] = Convert.ToDecimal(ds.Tables[2].Rows[0][0]);
            // Only the page is returned. The sum reaches callers solely through the realPaySum
            // column copied above.
            return ds.Tables[0];
        }

        /// <summary>
        /// 月租卡开卡/续费记录导出
        /// </summary>
        public DataTable ExportMonCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string LanguageType, string path, string carType)
        {
            // Unlike the paged query, this export applies carType and has no payPcAdr condition.
            DataTable dt = NowSql.List(MonAddCols(LanguageType), MonAddFrom, MonAddWhere(cdCode, cashierName, KindName, UserName, UserAddress, carNum, validBgn, validEnd, bgnTm, endTm, carType), "a.doTm desc,a.id desc");
            // The WriteCsv result is discarded here; this export returns the rows themselves.
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// Monthly-card passback events. Each row p is joined to its card through p.cdId, to the
        /// device where the event happened through p.dealDevAdr, and to the operator through
        /// p.userCode.
        /// </summary>
        private const string MonPassFrom = "MonCdPassbackInOutInfoTemp p left join MonCdBscInfo b on b.cdId=p.cdId left join MonCdKdInfo k on k.id=b.kd_id"
            + " left join DevConnDevInfo d on d.devAdr=p.dealDevAdr left join Employments e on e.uCode=p.userCode";
        private const string MonPassCols = "p.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.carNum,'') as carNum,ifnull(b.uAddr,'') as uAddr,ifnull(k.name,'') as kdName,ifnull(d.devName,'') as devName,ifnull(e.uName,'') as uName";

        /// <summary>
        /// Shared by the monthly passback export and the paged list, so both always filter the same
        /// way. The time range applies to p.dealTm.
        /// </summary>
        private NowWhere PassWhere(string cdCode, string KindName, string devName, string uName, string pasUserName, string pasCarNum, string pasAddr, DateTime dealTmBgTm, DateTime dealTmEndTm)
        {
            return new NowWhere().Like("b.cdCode", cdCode).Eq("k.name", KindName).Like("d.devName", devName).Like("e.uName", uName).Like("b.name", pasUserName)
                .Like("b.carNum", pasCarNum).Like("b.uAddr", pasAddr).Range("p.dealTm", dealTmBgTm, dealTmEndTm);
        }

        /// <summary>
        /// 月租卡防潜回记录导出
        /// </summary>
        public DataTable ExportMonCdPassbackInOutInfoTemp(string cdCode, string KindName, string devName, string uName, string pasUserName, string pasCarNum, string pasAddr, DateTime dealTmBgTm, DateTime dealTmEndTm, string path)
        {
            // Same order as the paged query (dealTm, then id, newest first), so the export lists
            // rows in screen order.
            DataTable dt = NowSql.List(MonPassCols, MonPassFrom, PassWhere(cdCode, KindName, devName, uName, pasUserName, pasCarNum, pasAddr, dealTmBgTm, dealTmEndTm), "p.dealTm desc,p.id desc");
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 月租卡防潜回记录查询
        /// </summary>
        public DataTable GetMonCdPassbackInOutInfoTemp(string cdCode, string KindName, string devName, string uName, string pasUserName, string pasCarNum, string pasAddr, DateTime dealTmBgTm, DateTime dealTmEndTm, int PageIndex, int PageSize, out int RecordCount)
        {
            // Paged form of the export above. RecordCount receives the total across all pages.
            return NowSql.Page(MonPassCols, MonPassFrom, PassWhere(cdCode, KindName, devName, uName, pasUserName, pasCarNum, pasAddr, dealTmBgTm, dealTmEndTm), "p.dealTm desc,p.id desc", PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 某卡在某设备的防潜回记录，最近一次在前（列 dealTm）
        /// </summary>
        public DataTable GetMonCdPassbackInOutInfoTempByCdId(string cdId, string devAdr)
        {
            // Both conditions are always applied as exact matches and no joins are made, so only
            // the passback table's own columns are returned.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from MonCdPassbackInOutInfoTemp where cdId=@cdId and dealDevAdr=@devAdr order by dealTm desc,id desc");
            // A null cdId or devAdr is sent as an empty string. In that case only rows whose
            // stored value is empty can match, never all rows.
            MySqlParameter[] parameters = {
                new MySqlParameter("@cdId", cdId ?? ""),
                new MySqlParameter("@devAdr", devAdr ?? "")};
            // Takes the first table of the returned DataSet. Rows come newest first, so Rows[0],
            // when present, is the latest event for that card at that device.
            return DbHelperMySQL.Query(strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 删除一条月租卡开卡/续费记录
        /// </summary>
        public bool DeleteMonAddInfoTemp_LY(int Id)
        {
            // Returns true only when ExecuteSql reports more than zero affected rows, so an
            // unknown Id yields false.
            return DbHelperMySQL.ExecuteSql("delete from MonCdAddMonInfoTemp where id=@id", new MySqlParameter("@id", Id)) > 0;
        }

        #endregion

        #region 2、临时卡出入查询

        /// <summary>
        /// Entry filter for temporary vehicles. t.dealTag=0 is fixed, carNum is matched against the
        /// plate captured at entry (t.inCarNo), and chargeError is delegated to NowSql with the
        /// "t." prefix.
        /// </summary>
        private NowWhere TmpInWhere(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm)
        {
            // Card code and kind come from the left-joined TmpCdBscInfo and TmpCdKdInfo. Once
            // cdCode or cdKdName is supplied, records without a matching temporary card row drop
            // out.
            NowWhere w = new NowWhere().Raw("t.dealTag=0").Eq("k.name", cdKdName).Like("c.cdCode", cdCode).Like("di.devName", inDevName).Like("t.inCarNo", carNum)
                .Like("ei.uName", inUName).Range("t.inTm", bgnTm, endTm);
            NowSql.ChargeError(w, "t.", chargeError);
            return w;
        }

        /// <summary>
        /// 临时车入场（场内）信息查询
        /// </summary>
        public DataTable GetTmpCdInInfoTemp(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, out int RecordCount)
        {
            // Paged with an int RecordCount. Unlike the ByParkID variant, it applies no park or
            // sysflag condition.
            return NowSql.Page(TmpCols, TmpFrom, TmpInWhere(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm), "t.inTm desc,t.id desc", PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 临时车入场（场内）信息查询，按车场；infoType 0 全部，其他值按平台类型（sysflag）
        /// </summary>
        public DataTable GetTmpCdInInfoTempByParkID(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, string ParkID, out int RecordCount, int infoType)
        {
            // The park column is written t.parkId here and m.ParkID on the monthly side. infoType
            // 0 again leaves sysflag unfiltered.
            NowWhere w = TmpInWhere(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm).Eq("t.parkId", ParkID).Eq("t.sysflag", infoType, 0);
            return NowSql.Page(TmpCols, TmpFrom, w, "t.inTm desc,t.id desc", PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 临时车入场导出（包含票记录）
        /// </summary>
        public DataTable GetTmpCdInInfoTempExportWithTck(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize)
        {
            // "With ticket" means TckCond is not applied, so rows for 20-digit ticket numbers and
            // for cards both appear. The text from NowSql.Limit is appended to the order string,
            // which pages the export through List without running a count query.
            return NowSql.List(TmpCols, TmpFrom, TmpInWhere(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm), "t.inTm desc,t.id desc" + NowSql.Limit(PageIndex, PageSize));
        }

        /// <summary>
        /// 临时车入场导出（不包含票记录）
        /// </summary>
        public DataTable GetTmpCdInInfoTempExport(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize)
        {
            // Wrapping TckCond in not (...) removes every record whose cd_id is exactly 20 digits.
            // A 20-digit ticket number is excluded, while a 19- or 21-digit id stays. In MySQL a
            // NULL cd_id makes the regexp test NULL, and so does its negation, so such rows are
            // excluded as well.
            NowWhere w = TmpInWhere(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm).Raw("not (" + TckCond + ")");
            // Uses the same paging as the with-ticket export; only the extra raw condition
            // differs.
            return NowSql.List(TmpCols, TmpFrom, w, "t.inTm desc,t.id desc" + NowSql.Limit(PageIndex, PageSize));
        }

        /// <summary>
        /// 临时车入场信息（不分页）
        /// </summary>
        public DataTable GetTmpCdInInfoTemp_ZT(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm)
        {
            // Unpaged form of the in-park query. GetTmpCdInInfoTempOut reuses it, so its CSV holds
            // exactly these rows.
            return NowSql.List(TmpCols, TmpFrom, TmpInWhere(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm), "t.inTm desc,t.id desc");
        }

        /// <summary>
        /// 临时车入场信息导出
        /// </summary>
        public DataTable GetTmpCdInInfoTempOut(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, string path)
        {
            // Reusing the unpaged query keeps the returned table and the written file identical.
            DataTable dt = GetTmpCdInInfoTemp_ZT(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm);
            // WriteCsv's return value is ignored; the caller receives the rows instead.
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// Exit filter for temporary vehicles. Besides the kind, code, device, operator, plate and
        /// outTm conditions, it turns several int and string switches into raw SQL, and a value
        /// outside each handled set adds nothing.
        /// </summary>
        private NowWhere TmpOutWhere(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int payTag, int freetime)
        {
            NowWhere w = new NowWhere().Eq("k.name", cdKdName).Like("c.cdCode", cdCode).Like("do.devName", outDevName).Like("eo.uName", outUName)
                .Like("t.outCarNo", carNum).Range("t.outTm", bgnTm, endTm);
            NowSql.ChargeError(w, "t.", chargeError);
            NowSql.Abnormal(w, "t.", abnormal);
            // PCName is compared without regard to letter case. "yes" keeps records that joined a
            // TmpCdBscInfo row (c.cdId is not null), "No" keeps those that did not, and any other
            // value, null or "" included, adds no card condition.
            if (string.Equals(PCName, "YES", StringComparison.OrdinalIgnoreCase))
            {
                w.Raw("c.cdId is not null");
            }
            else if (string.Equals(PCName, "NO", StringComparison.OrdinalIgnoreCase))
            {
                w.Raw("c.cdId is null");
            }
            // Zero or a negative payTag means no payment-type filter. For example, payTag 3 adds
            // t.payTag=3.
            if (payTag > 0)
            {
                w.Raw("t.payTag={0}", payTag);
            }
            // freetime 1 keeps only records with shouldPay=0, and 2 only those with shouldPay>0.
            // Zero or any other value leaves the amount unfiltered, and a NULL shouldPay matches
            // neither 1 nor 2.
            if (freetime == 1)
            {
                w.Raw("t.shouldPay=0");
            }
            else if (freetime == 2)
            {
                w.Raw("t.shouldPay>0");
            }
            return w;
        }

        /// <summary>
        /// 出场查询结果：Tables[0] 当页数据，[1] 应收合计，[2] 实收合计，[3] 优惠合计（ptickets），[4] 记录总数
        /// </summary>
        private static DataSet TmpOutPage(string from, NowWhere w, int PageIndex, int PageSize)
        {
            // Three aggregate columns are requested. PageWithCount then returns the page, the
            // count, and the sums of shouldPay, realPay and ptickets, in that order.
            DataSet ds = NowSql.PageWithCount(TmpCols, from, w, "t.outTm desc,t.id desc", PageIndex, PageSize, "t.shouldPay", "t.realPay", "t.ptickets");
            // The count table is taken from position 1 and moved to the end. For example, [page,
            // count, should, real, tickets] becomes [page, should, real, tickets, count], which is
            // the layout documented for callers.
            DataTable count = ds.Tables[1];
            // Remove must come before Add, because DataTableCollection.Add throws if the table
            // still belongs to the collection.
            ds.Tables.Remove(count);
            ds.Tables.Add(count);
            return ds;
        }

        /// <summary>
        /// 临时车出场信息：Tables[0] 当页数据，[1] 应收合计，[2] 实收合计，[3] 优惠合计，[4] 记录总数
        /// （payTag 大于 0 时按缴费方式；freetime 1 仅免费时段内出场，2 仅收费；PCName YES 有卡，NO 无卡；dealTag -1 不限）
        /// </summary>
        public DataSet GetTmpCdOutInfoTemp(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime, string ParkID, int dealTag)
        {
            // dealTag -1 is the no-limit value, and ParkID narrows the result by t.parkId. The
            // other exit variants take neither parameter.
            NowWhere w = TmpOutWhere(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, payTag, freetime)
                .Eq("t.parkId", ParkID).Eq("t.dealTag", dealTag, -1);
            return TmpOutPage(TmpFrom, w, PageIndex, PageSize);
        }

        /// <summary>
        /// 临时车出场导出（不包含票记录），表结构同 GetTmpCdOutInfoTemp
        /// </summary>
        public DataSet GetTmpCdOutInfoTempExport(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            // Applies the same ticket exclusion as the entry export, so rows with a 20-digit or
            // NULL cd_id drop out. Despite the Export name, the result is paged and has the same
            // five-table layout.
            NowWhere w = TmpOutWhere(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, payTag, freetime).Raw("not (" + TckCond + ")");
            return TmpOutPage(TmpFrom, w, PageIndex, PageSize);
        }

        /// <summary>
        /// 临时车出场导出（包含票记录），表结构同 GetTmpCdOutInfoTemp
        /// </summary>
        public DataSet GetTmpCdOutInfoTempExportWhithTck(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            // With-ticket variant: the same filter as GetTmpCdOutInfoTemp, minus the park and
            // dealTag conditions.
            return TmpOutPage(TmpFrom, TmpOutWhere(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, payTag, freetime), PageIndex, PageSize);
        }

        /// <summary>
        /// 临时车出场信息（不分页时 PageSize 传 0；out dt 为记录总数表）
        /// </summary>
        public DataTable GetTmpCdOutInfoTemp_ZT(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, out DataTable dt)
        {
            // payTag and freetime are fixed at 0, so neither filter applies. TmpOutPage is not
            // used and no sums are requested, so this keeps PageWithCount's own order: page at
            // Tables[0] and count at Tables[1].
            DataSet ds = NowSql.PageWithCount(TmpCols, TmpFrom, TmpOutWhere(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, 0, 0), "t.outTm desc,t.id desc", PageIndex, PageSize);
            dt = ds.Tables[1];
            return ds.Tables[0];
        }

        /// <summary>
        /// 临时车出场信息导出（pagTag 大于 0 时按缴费方式）
        /// </summary>
        public DataTable GetTmpCdOutInfoTempOut(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, string path, int pagTag)
        {
            // Abnormal is fixed at 0 and PCName at empty. Only pagTag is forwarded, as the payTag
            // filter.
            DataTable dt = NowSql.List(TmpCols, TmpFrom, TmpOutWhere(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, 0, "", pagTag, 0), "t.outTm desc,t.id desc");
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 临时车出场信息导出（精简列：车牌、出入时间、停车时长、应收、实收、收费员）
        /// </summary>
        public DataTable GetTmpCdOutInfoTempOut_HFH(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, string path)
        {
            // Selects a narrower column list over the same TmpFrom joins. TmpOutWhere still needs
            // the c, k, do and eo aliases for its conditions, so the full FROM fragment is kept.
            string cols = "t.serialNum,t.cd_id,t.inCarNo,t.outCarNo,t.inTm,t.outTm,t.leaveTm,t.shouldPay,t.realPay,t.ptickets,t.payTm,"
                + "ifnull(di.devName,'') as inDevName,ifnull(do.devName,'') as outDevName,ifnull(eo.uName,'') as outUName";
            DataTable dt = NowSql.List(cols, TmpFrom, TmpOutWhere(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, 0, "", 0, 0), "t.outTm desc,t.id desc");
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 临时车出场信息（不分页）
        /// </summary>
        public DataTable GetTmpCdOutInfoTempOut_ZT(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError)
        {
            // Unpaged form using the same fixed switches as the shorter-column export above.
            return NowSql.List(TmpCols, TmpFrom, TmpOutWhere(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, 0, "", 0, 0), "t.outTm desc,t.id desc");
        }

        /// <summary>
        /// 删除一条已出场的临时车记录（按流水号）
        /// </summary>
        public bool DeleteTmpCdOutInfoTempOut_LY(string serialNum)
        {
            // Deletes by serial number only where dealTag=1, so in-park rows with dealTag=0, which
            // the entry queries read, cannot be removed here. A null serialNum is sent as "" and
            // matches only empty serial numbers. The result is true whenever at least one row
            // goes, which may be several if serial numbers repeat.
            return DbHelperMySQL.ExecuteSql("delete from TmpCdInOutInfoTemp where serialNum=@serialNum and dealTag=1", new MySqlParameter("@serialNum", serialNum ?? "")) > 0;
        }

        #endregion

        #region 临时车区域进出

        /// <summary>
        /// Area twin of TmpFrom over TmpCdInOutInAreaInfoTemp, with the same aliases, so TmpCols,
        /// TmpInWhere, TmpOutWhere and TmpOutPage all apply unchanged.
        /// </summary>
        private const string TmpAreaFrom = "TmpCdInOutInAreaInfoTemp t left join TmpCdBscInfo c on c.cdId=t.cd_id left join TmpCdKdInfo k on k.id=c.kd_id"
            + " left join DevConnDevInfo di on di.devAdr=t.inDevAdr left join DevConnDevInfo do on do.devAdr=t.outDevAdr"
            + " left join Employments ei on ei.uCode=t.inUserCode left join Employments eo on eo.uCode=t.outUserCode";

        /// <summary>
        /// 临时车入场（区域内）记录
        /// </summary>
        public DataTable GetTmpCdInAreaTemp(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, out int RecordCount)
        {
            // Same filter and order as GetTmpCdInInfoTemp, read from the area table.
            return NowSql.Page(TmpCols, TmpAreaFrom, TmpInWhere(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm), "t.inTm desc,t.id desc", PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 临时车入场（区域内）导出（包含票记录）
        /// </summary>
        public DataTable GetTmpCdInAreaTempExportWithTck(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize)
        {
            // Area version of the with-ticket entry export: no TckCond, and a LIMIT taken from
            // NowSql.Limit.
            return NowSql.List(TmpCols, TmpAreaFrom, TmpInWhere(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm), "t.inTm desc,t.id desc" + NowSql.Limit(PageIndex, PageSize));
        }

        /// <summary>
        /// 临时车入场（区域内）导出（不包含票记录）
        /// </summary>
        public DataTable GetTmpCdInAreaTempExport(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize)
        {
            // Excludes rows with 20-digit or NULL cd_id, exactly as the non-area export does.
            NowWhere w = TmpInWhere(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm).Raw("not (" + TckCond + ")");
            return NowSql.List(TmpCols, TmpAreaFrom, w, "t.inTm desc,t.id desc" + NowSql.Limit(PageIndex, PageSize));
        }

        /// <summary>
        /// 临时车出场（区域）记录，表结构同 GetTmpCdOutInfoTemp
        /// </summary>
        public DataSet GetTmpCdOutAreaTemp(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            // Area version of the exit page. It returns the same five tables as
            // GetTmpCdOutInfoTemp, with no park or dealTag conditions.
            return TmpOutPage(TmpAreaFrom, TmpOutWhere(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, payTag, freetime), PageIndex, PageSize);
        }

        /// <summary>
        /// 临时车出场（区域）导出（不包含票记录）
        /// </summary>
        public DataSet GetTmpCdOutAreaTempExport(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            // Applies the ticket exclusion to the area exit query before TmpOutPage reorders its
            // tables.
            NowWhere w = TmpOutWhere(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, payTag, freetime).Raw("not (" + TckCond + ")");
            return TmpOutPage(TmpAreaFrom, w, PageIndex, PageSize);
        }

        /// <summary>
        /// 临时车出场（区域）导出（包含票记录）
        /// </summary>
        public DataSet GetTmpCdOutAreaTempExportWithTck(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            // With-ticket area exit query; identical to GetTmpCdOutAreaTemp.
            return TmpOutPage(TmpAreaFrom, TmpOutWhere(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, payTag, freetime), PageIndex, PageSize);
        }

        #endregion

        #region 商户优惠券

        /// <summary>
        /// Explicit column list for T_Trade_CouponInfo. The coupon queries read that table alone
        /// with no joins, so column names carry no prefix.
        /// </summary>
        private const string CouponCols = "id,serialNum,CarNo,ParkID,MerchantName,DiscountType,coupon_discount,coupon_amount,coupon_time,coupon_rateId,CanUseTmForFree,DisTimeType,c_time,"
            + "actual_coupon_amount,actual_coupon_discount,actual_coupon_time,UseState";

        /// <summary>
        /// 商户优惠券（json 为车牌，模糊）；返回 DataSet，Tables[0] 当页数据
        /// </summary>
        public DataSet T_Trade_Couponinfo(string json, int page, int pageSize, out int totalcount)
        {
            // Passes an empty ParkID, so this overload shares one code path with the ByParkID
            // version.
            return T_Trade_CouponinfoByParkID(json, page, pageSize, "", out totalcount);
        }

        /// <summary>
        /// 商户优惠券，按车场
        /// </summary>
        public DataSet T_Trade_CouponinfoByParkID(string json, int page, int pageSize, string ParkID, out int totalcount)
        {
            // json is matched with Like against CarNo as a plate fragment; it is not parsed.
            NowWhere w = new NowWhere().Like("CarNo", json).Eq("ParkID", ParkID);
            // Coupons are listed newest first by binding time c_time, with id desc breaking ties.
            DataSet ds = NowSql.PageWithCount(CouponCols, "T_Trade_CouponInfo", w, "c_time desc,id desc", page, pageSize);
            // Reads the total from the count table's first cell. Convert.ToInt32 accepts it
            // whether the driver returns it as a long or an int, so a count of 37 becomes 37.
            totalcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            // The whole DataSet is returned, so callers still find the count table at Tables[1].
            return ds;
        }

        /// <summary>
        /// 商户优惠券：车牌、绑券时间、商户名称、使用状态（tag -1 不限，0 未使用，1 已使用）
        /// </summary>
        public DataSet T_Trade_Couponinfo(string json, DateTime? bgnTmD, DateTime? endTmD, string merchantName, int tag, int PageIndex, int PageSize, out int RecordCount)
        {
            // This overload has no ParkID. bgnTmD and endTmD are nullable. tag -1 leaves UseState
            // unfiltered, while 0 and 1 select unused and used coupons.
            NowWhere w = new NowWhere().Like("CarNo", json).Range("c_time", bgnTmD, endTmD).Like("MerchantName", merchantName).Eq("UseState", tag, -1);
            DataSet ds = NowSql.PageWithCount(CouponCols, "T_Trade_CouponInfo", w, "c_time desc,id desc", PageIndex, PageSize);
            // RecordCount is read from the first cell of the count table, as in the other coupon
            // query.
            RecordCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }

        /// <summary>
        /// 商户长期免费券（json 为车牌，模糊）
        /// </summary>
        public DataSet T_Trade_Couponinfo_LTFreeinfo(string json, int page, int pageSize, out int totalcount)
        {
            return T_Trade_Couponinfo_LTFreeinfoByParkID(json, page, pageSize, "", out totalcount);
        }

        /// <summary>
        /// 商户长期免费券，按车场
        /// </summary>
        public DataSet T_Trade_Couponinfo_LTFreeinfoByParkID(string json, int page, int pageSize, string ParkID, out int totalcount)
        {
            // Long-term free coupons are filtered the same way, on plate and park.
            NowWhere w = new NowWhere().Like("CarNo", json).Eq("ParkID", ParkID);
            // Uses a different table and column list (StartTm and EndTm in place of the discount
            // fields), with the same newest-first order and paging.
            DataSet ds = NowSql.PageWithCount("id,CarNo,ParkID,MerchantName,StartTm,EndTm,c_time", "T_Trade_CouponInfo_LTFreeInfo", w, "c_time desc,id desc", page, pageSize);
            // Same count extraction as the other coupon queries.
            totalcount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds;
        }

        #endregion

        #region 开闸、交班、日结、本地优惠券记录

        /// <summary>
        /// 手动开闸记录：Tables[0] 当页数据，Tables[1] 记录总数（按开闸时间，操作员、设备为空不限）
        /// </summary>
        public DataSet GetGateRecord(DateTime timeS, DateTime timeE, string userCode, string devAdr, int page, int pageSize)
        {
            // userCode and devAdr are exact matches on codes stored in the record, not on names.
            // The time range is on f.dealTm.
            NowWhere w = new NowWhere().Range("f.dealTm", timeS, timeE).Eq("f.uCode", userCode).Eq("f.devAdr", devAdr);
            // gateName takes the current device name and falls back to f.devName, stored on the
            // record, when no DevConnDevInfo row matches the address.
            return NowSql.PageWithCount("f.*,ifnull(e.uName,'') as uName,ifnull(d.devName,f.devName) as gateName", "ForceOpenBanister f left join Employments e on e.uCode=f.uCode left join DevConnDevInfo d on d.devAdr=f.devAdr",
                w, "f.dealTm desc,f.id desc", page, pageSize);
        }

        /// <summary>
        /// 交班记录：Tables[0] 当页数据，Tables[1] 记录总数，Tables[2] 所有符合条件记录的实收合计（taxrateamount）
        /// </summary>
        public DataSet GetClassRecord(DateTime timeS, DateTime timeE, string userCode, string pcAdr, int page, int pageSize)
        {
            // Shift handovers are filtered on chgeTime, the operator code and the workstation
            // address pcAdr.
            NowWhere w = new NowWhere().Range("c.chgeTime", timeS, timeE).Eq("c.userCode", userCode).Eq("c.pcAdr", pcAdr);
            // Requesting "c.realPay" adds the sum table at Tables[2]. Here the DataSet is returned
            // as is, with no copying into the count table.
            return NowSql.PageWithCount("c.*,ifnull(e.uName,'') as userName", "ChgeUserInfo c left join Employments e on e.uCode=c.userCode", w, "c.chgeTime desc,c.id desc", page, pageSize, "c.realPay");
        }

        /// <summary>
        /// 日结记录：Tables[0] 当页数据（最近在前），Tables[1] 记录总数，Tables[2] 全部日结的实收合计（taxrateamount）
        /// </summary>
        public DataSet GetDailyRecord(int PageIndex, int PageSize)
        {
            // An empty NowWhere selects every daily closing, so the realPay sum covers all of
            // them.
            return NowSql.PageWithCount("s.*,ifnull(e.uName,'') as userName", "DayStatInfo s left join Employments e on e.uCode=s.userCode", new NowWhere(), "s.statTm desc,s.id desc", PageIndex, PageSize, "s.realPay");
        }

        /// <summary>
        /// 本地优惠券（打印券）使用记录：type 为券类型（CouponBscInfo.id），isUse 使用状态（-1 不限），按打印时间；Tables[0] 当页数据，Tables[1] 记录总数
        /// </summary>
        public DataSet LocalCouponRecord(int page, int pageSize, int type, int isUse, DateTime timeS, DateTime timeE)
        {
            // type also takes -1 as its skip value, like isUse. A type of 0 is therefore matched
            // literally as DiscountRateID=0.
            NowWhere w = new NowWhere().Eq("d.DiscountRateID", type, -1).Eq("d.isUsed", isUse, -1).Range("d.PrintTm", timeS, timeE);
            // Coupon name, issuer, price and time come from CouponBscInfo. Missing values become
            // '' or 0, so printed coupons whose type row is gone still list.
            return NowSql.PageWithCount("d.*,ifnull(c.name,'') as couponName,ifnull(c.SendCompany,'') as SendCompany,ifnull(c.Price,0) as Price,ifnull(c.Time,0) as Time",
                "DiscountInfo d left join CouponBscInfo c on c.id=d.DiscountRateID", w, "d.PrintTm desc,d.id desc", page, pageSize);
        }

        #endregion

        #region 储值卡出入场消费

        /// <summary>
        /// Stored-value card consumption records. The card kind joins on b.cdKdId, not on kd_id as
        /// it does for the monthly and count cards.
        /// </summary>
        private const string AddMonConFrom = "AddMonCdConsumeInfoPersonalTemp a left join AddMonCdBscInfo b on b.cdId=a.cdId left join AddMonCdKdInfo k on k.id=b.cdKdId"
            + " left join DevConnDevInfo di on di.devAdr=a.inDevAdr left join DevConnDevInfo do on do.devAdr=a.outDevAdr"
            + " left join Employments ei on ei.uCode=a.inUserCode left join Employments eo on eo.uCode=a.outUserCode";
        /// <summary>
        /// The card number comes from b.cdNum but is exposed as cdCode, so callers see the same
        /// column name as for the other card types. leftMon falls back to 0.
        /// </summary>
        private const string AddMonConCols = "a.*,ifnull(b.cdNum,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.uAddr,'') as uAddr,ifnull(b.carNum,'') as carNum,ifnull(b.leftMon,0) as leftMon,ifnull(k.name,'') as kdName,"
            + "ifnull(di.devName,'') as inDevName,ifnull(do.devName,'') as outDevName,ifnull(ei.uName,'') as inUName,ifnull(eo.uName,'') as outUName";

        /// <summary>
        /// Exit filter for stored-value consumption. cdCode is matched against b.cdNum and the time
        /// range is on a.outTm.
        /// </summary>
        private NowWhere AddMonOutWhere(string cdCode, string outDevName, string inDevName, string outUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm, int chargeError)
        {
            NowWhere w = new NowWhere().Like("b.cdNum", cdCode).Like("do.devName", outDevName).Like("di.devName", inDevName).Like("eo.uName", outUName).Eq("k.name", KindName)
                .Like("b.name", UserName).Like("b.uAddr", UserAddress).Like("b.carNum", carNum).Range("a.outTm", bgnTm, endTm);
            // chargeError 1 keeps records where less was taken than owed (realPay<payMon), and 2
            // keeps realPay>=payMon. With payMon 10 and realPay 8, a record matches 1 only. Any
            // other value, 0 included, adds nothing. This test is written inline rather than
            // through NowSql.ChargeError.
            if (chargeError == 1)
            {
                w.Raw("a.realPay<a.payMon");
            }
            else if (chargeError == 2)
            {
                w.Raw("a.realPay>=a.payMon");
            }
            return w;
        }

        /// <summary>
        /// Entry filter with a.dealTag=0 fixed. carNum is matched against the card's registered
        /// plate b.carNum, not against a plate captured on the record.
        /// </summary>
        private NowWhere AddMonInWhere(string cdCode, string inDevName, string inUName, string KindName, string UserName, string carNum, string userAddress, DateTime bgnTm, DateTime endTm)
        {
            return new NowWhere().Raw("a.dealTag=0").Like("b.cdNum", cdCode).Like("di.devName", inDevName).Like("ei.uName", inUName).Eq("k.name", KindName)
                .Like("b.name", UserName).Like("b.carNum", carNum).Like("b.uAddr", userAddress).Range("a.inTm", bgnTm, endTm);
        }

        /// <summary>
        /// 储值卡出场消费记录导出
        /// </summary>
        public DataTable GetAddMonCdIConsumeInfoPersonalTempOutOut(string cdCode, string outDevName, string inDevName, string outUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, string path)
        {
            // The export uses the same filter and order as the paged exit query but omits the
            // payWay column.
            DataTable dt = NowSql.List(AddMonConCols, AddMonConFrom, AddMonOutWhere(cdCode, outDevName, inDevName, outUName, KindName, UserName, UserAddress, carNum, bgnTm, endTm, chargeError), "a.outTm desc,a.id desc");
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 储值卡出场消费记录（LanguageName 为收费方式名称的语言；out RecordCountIn 为记录总数表，含应扣、实扣合计列）
        /// </summary>
        public DataTable GetAddMonCdIConsumeInfoPersonalTempOut(string cdCode, string outDevName, string inDevName, string outUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, string LanguageName, int index, int PageSize, out DataTable RecordCountIn)
        {
            // Applies the same language test as DealStyleName: null, empty or "zh..." selects
            // Chinese labels.
            bool zh = string.IsNullOrEmpty(LanguageName) || LanguageName.StartsWith("zh", StringComparison.OrdinalIgnoreCase);
            // Appends a CASE column in which isPerson=1 is labelled manual and every other value,
            // NULL included, automatic.
            string cols = AddMonConCols + ",case when a.isPerson=1 then '" + (zh ? "人工收费" : "Manual") + "' else '" + (zh ? "自动扣费" : "Auto") + "' end as payWay";
            // Two sums are requested: payMon's total lands in Tables[2] and realPay's in
            // Tables[3].
            DataSet ds = NowSql.PageWithCount(cols, AddMonConFrom, AddMonOutWhere(cdCode, outDevName, inDevName, outUName, KindName, UserName, UserAddress, carNum, bgnTm, endTm, chargeError),
                "a.outTm desc,a.id desc", index, PageSize, "a.payMon", "a.realPay");
            RecordCountIn = ds.Tables[1];
            // Both total columns are added before any value is written, so the out table's first
            // row carries the count, payMonSum and realPaySum together.
            RecordCountIn.Columns.Add("payMonSum", typeof(decimal));
            RecordCountIn.Columns.Add("realPaySum", typeof(decimal));
            // Needs the count table to have a first row, as with the monthly top-up totals.
            RecordCountIn.Rows[0]["payMonSum"] = Convert.ToDecimal(ds.Tables[2].Rows[0][0]);
            RecordCountIn.Rows[0]["realPaySum"] = Convert.ToDecimal(ds.Tables[3].Rows[0][0]);
            return ds.Tables[0];
        }

        /// <summary>
        /// 储值卡入场（场内）记录
        /// </summary>
        public DataTable GetAddMonCdIConsumeInfoPersonalTempIn(string cdCode, string inDevName, string inUName, string KindName, string UserName, string carNum, string userAddress, DateTime bgnTm, DateTime endTm, int index, int PageSize, out int RecordCountIn)
        {
            // Paged with an int out parameter, whereas the exit method's similarly named out
            // parameter is a table.
            return NowSql.Page(AddMonConCols, AddMonConFrom, AddMonInWhere(cdCode, inDevName, inUName, KindName, UserName, carNum, userAddress, bgnTm, endTm), "a.inTm desc,a.id desc", index, PageSize, out RecordCountIn);
        }

        /// <summary>
        /// 储值卡入场（场内）记录导出
        /// </summary>
        public DataTable GetAddMonCdIConsumeInfoPersonalTempInOut(string cdCode, string inDevName, string inUName, string KindName, string UserName, string carNum, string userAddress, DateTime bgnTm, DateTime endTm, string path)
        {
            // The in-park export uses the same filter and order as the paged entry query.
            DataTable dt = NowSql.List(AddMonConCols, AddMonConFrom, AddMonInWhere(cdCode, inDevName, inUName, KindName, UserName, carNum, userAddress, bgnTm, endTm), "a.inTm desc,a.id desc");
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        #endregion

        #region 储值卡充值记录

        /// <summary>
        /// Stored-value top-up records, with the cashier joined through a.cashierCode.
        /// </summary>
        private const string AddMonAddFrom = "AddMonCdAddMonInfoTemp a left join AddMonCdBscInfo b on b.cdId=a.cdId left join AddMonCdKdInfo k on k.id=b.cdKdId left join Employments e on e.uCode=a.cashierCode";
        /// <summary>
        /// b.st_tm and b.ov_tm are the card's validity dates. They have no ifnull, so they are NULL
        /// for a record whose card row is missing.
        /// </summary>
        private const string AddMonAddCols = "a.*,ifnull(b.cdNum,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.uAddr,'') as uAddr,ifnull(b.carNum,'') as carNum,b.st_tm,b.ov_tm,"
            + "ifnull(b.leftMon,0) as leftMon,ifnull(k.name,'') as kdName,ifnull(e.uName,'') as cashierName";

        /// <summary>
        /// Unlike the monthly top-up filter, validity is tested on the card (b.st_tm, b.ov_tm), and
        /// the time range is on a.addTm.
        /// </summary>
        private NowWhere AddMonAddWhere(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string lan)
        {
            NowWhere w = new NowWhere().Like("b.cdNum", cdCode).Like("e.uName", cashierName).Eq("k.name", KindName).Like("b.name", UserName)
                .Like("b.uAddr", UserAddress).Like("b.carNum", carNum).Range("a.addTm", bgnTm, endTm);
            if (validBgn.HasValue)
            {
                w.Raw("b.st_tm>={0}", validBgn.Value);
            }
            if (validEnd.HasValue)
            {
                w.Raw("b.ov_tm<={0}", validEnd.Value);
            }
            // lan carries the payment type. A value that parses as an integer, such as "1", adds
            // a.doTag=1, while null, "" or non-numeric text adds nothing. int.TryParse also
            // accepts surrounding spaces and a sign, so " -1 " filters on doTag=-1.
            int doTag;
            if (int.TryParse(lan, out doTag))
            {
                w.Raw("a.doTag={0}", doTag);
            }
            return w;
        }

        /// <summary>
        /// 储值卡充值记录（lan 为支付类型 doTag，现金为 1，空为不限；out RecordCountIn 为记录总数与实收合计表）
        /// </summary>
        public DataTable GetAddMonCdAddMonInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string lan, int index, int PageSize, out DataTable RecordCountIn)
        {
            // A single sum, realPay, is requested, so its total is in Tables[2].
            DataSet ds = NowSql.PageWithCount(AddMonAddCols, AddMonAddFrom, AddMonAddWhere(cdCode, cashierName, KindName, UserName, UserAddress, carNum, validBgn, validEnd, bgnTm, endTm, lan), "a.addTm desc,a.id desc", index, PageSize, "a.realPay");
            RecordCountIn = ds.Tables[1];
            RecordCountIn.Columns.Add("realPaySum", typeof(decimal));
            // Copies that total into the count table's first row, as GetMonCdAddInfoTemp does.
            RecordCountIn.Rows[0]["realPaySum"] = Convert.ToDecimal(ds.Tables[2].Rows[0][0]);
            return ds.Tables[0];
        }

        /// <summary>
        /// 储值卡充值记录导出
        /// </summary>
        public DataTable GetAddMonCdAddMonInfoTempOut(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string lan, string path)
        {
            // The export uses the same filter and order as the paged top-up query.
            DataTable dt = NowSql.List(AddMonAddCols, AddMonAddFrom, AddMonAddWhere(cdCode, cashierName, KindName, UserName, UserAddress, carNum, validBgn, validEnd, bgnTm, endTm, lan), "a.addTm desc,a.id desc");
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        #endregion

        #region 计次卡出入、充值、防潜回

        /// <summary>
        /// Count-card entry filter with n.dealTag=0 fixed. The plate is matched on n.inCarNo, the
        /// plate captured at entry.
        /// </summary>
        private NowWhere NumInWhere(string cdCode, string inDevName, string inUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm)
        {
            return new NowWhere().Raw("n.dealTag=0").Like("b.cdCode", cdCode).Like("di.devName", inDevName).Like("ei.uName", inUName).Eq("k.name", KindName)
                .Like("b.name", UserName).Like("b.uAddr", UserAddress).Like("n.inCarNo", carNum).Range("n.inTm", bgnTm, endTm);
        }

        /// <summary>
        /// 计次卡入场（场内）记录
        /// </summary>
        public DataTable GetNumCdInInfoTemp(string cdCode, string inDevName, string inUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm)
        {
            // Count-card queries are never paged; every matching row is returned at once.
            return NowSql.List(NumCols, NumFrom, NumInWhere(cdCode, inDevName, inUName, KindName, UserName, UserAddress, carNum, bgnTm, endTm), "n.inTm desc,n.id desc");
        }

        /// <summary>
        /// 计次卡入场记录导出查询
        /// </summary>
        public DataTable GetNumCdInInfoTempOut(string cdCode, string inDevName, string inUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm)
        {
            // Returns exactly the result of GetNumCdInInfoTemp.
            return GetNumCdInInfoTemp(cdCode, inDevName, inUName, KindName, UserName, UserAddress, carNum, bgnTm, endTm);
        }

        /// <summary>
        /// 计次卡入场记录导出，返回导出行数
        /// </summary>
        public int ExportNumCdInInfoTemp(string cdCode, string inDevName, string inUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm, string path)
        {
            // Writes the in-park result and returns WriteCsv's count.
            return NowSql.WriteCsv(GetNumCdInInfoTemp(cdCode, inDevName, inUName, KindName, UserName, UserAddress, carNum, bgnTm, endTm), path);
        }

        /// <summary>
        /// 计次卡出场记录（outArea/inArea 为出口/入口设备所属区域名称）
        /// </summary>
        public DataTable GetNumCdOutInfoTemp(string cdCode, string outArea, string inArea, string KindName, string UserName, string carNum, string UserAddress, DateTime bgnTm, DateTime endTm)
        {
            // Count-card exit filter. outArea and inArea are exact matches on the exit and entry
            // devices' area names, and the time range is on n.outTm.
            NowWhere w = new NowWhere().Like("b.cdCode", cdCode).Eq("do.areaName", outArea).Eq("di.areaName", inArea).Eq("k.name", KindName).Like("b.name", UserName)
                .Like("n.outCarNo", carNum).Like("b.uAddr", UserAddress).Range("n.outTm", bgnTm, endTm);
            return NowSql.List(NumCols, NumFrom, w, "n.outTm desc,n.id desc");
        }

        /// <summary>
        /// 计次卡出场记录导出查询
        /// </summary>
        public DataTable GetNumCdOutInfoTempOut(string cdCode, string outArea, string inArea, string KindName, string UserName, string carNum, string UserAddress, DateTime bgnTm, DateTime endTm)
        {
            // Returns exactly the result of GetNumCdOutInfoTemp.
            return GetNumCdOutInfoTemp(cdCode, outArea, inArea, KindName, UserName, carNum, UserAddress, bgnTm, endTm);
        }

        /// <summary>
        /// 计次卡出场记录导出，返回导出行数
        /// </summary>
        public int ExportNumCdOutInfoTemp(string cdCode, string outArea, string inArea, string KindName, string UserName, string carNum, string UserAddress, DateTime bgnTm, DateTime endTm, string path)
        {
            // Writes the exit result and returns WriteCsv's count.
            return NowSql.WriteCsv(GetNumCdOutInfoTemp(cdCode, outArea, inArea, KindName, UserName, carNum, UserAddress, bgnTm, endTm), path);
        }

        /// <summary>
        /// 计次卡充值记录
        /// </summary>
        public DataTable GetNumCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string LanguageType)
        {
            // Applies the same validity and time logic as MonAddWhere to count-card top-ups:
            // validity on a.st_tm/a.ov_tm and time on a.doTm. There is no car-type or
            // cashier-computer condition.
            NowWhere w = new NowWhere().Like("b.cdCode", cdCode).Like("e.uName", cashierName).Eq("k.name", KindName).Like("b.name", UserName)
                .Like("b.uAddr", UserAddress).Like("b.carNum", carNum).Range("a.doTm", bgnTm, endTm);
            if (validBgn.HasValue)
            {
                w.Raw("a.st_tm>={0}", validBgn.Value);
            }
            if (validEnd.HasValue)
            {
                w.Raw("a.ov_tm<={0}", validEnd.Value);
            }
            // Uses the same column shape as MonAddCols, including the language-dependent
            // dealStyleName, over the count-card tables.
            return NowSql.List("a.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.uAddr,'') as uAddr,ifnull(b.carNum,'') as carNum,ifnull(k.name,'') as kdName,ifnull(e.uName,'') as cashierName," + DealStyleName("a.", LanguageType),
                "NumCdAddMonInfoTemp a left join NumCdBscInfo b on b.cdId=a.cdId left join NumCdKdInfo k on k.id=b.kd_id left join Employments e on e.uCode=a.cashierCode", w, "a.doTm desc,a.id desc");
        }

        /// <summary>
        /// 某计次卡在某设备的防潜回记录，最近一次在前
        /// </summary>
        public DataTable GetNumCdPassbackInOutInfoTempByCdId(string cdId, string devAdr)
        {
            // Null keys become "", as in the monthly passback lookup, so they match only empty
            // stored values.
            MySqlParameter[] parameters = {
                new MySqlParameter("@cdId", cdId ?? ""),
                new MySqlParameter("@devAdr", devAdr ?? "")};
            // Rows come newest first, so Rows[0], when present, is the latest count-card event at
            // that device.
            return DbHelperMySQL.Query("select * from NumCdPassbackInOutInfoTemp where cdId=@cdId and dealDevAdr=@devAdr order by dealTm desc,id desc", parameters).Tables[0];
        }

        /// <summary>
        /// 计次卡防潜回记录
        /// </summary>
        public DataTable GetNumCdPassbackInOutInfoTemp(string cdCode, string devName, string uName, string pasKindName, string pasUserName, string pasCarNum, string pasAddr, DateTime dealTmBgTm, DateTime dealTmEndTm)
        {
            // Uses the same filter fields as PassWhere, written against the count-card passback
            // tables and returned unpaged.
            NowWhere w = new NowWhere().Like("b.cdCode", cdCode).Like("d.devName", devName).Like("e.uName", uName).Eq("k.name", pasKindName).Like("b.name", pasUserName)
                .Like("b.carNum", pasCarNum).Like("b.uAddr", pasAddr).Range("p.dealTm", dealTmBgTm, dealTmEndTm);
            return NowSql.List("p.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.carNum,'') as carNum,ifnull(b.uAddr,'') as uAddr,ifnull(k.name,'') as kdName,ifnull(d.devName,'') as devName,ifnull(e.uName,'') as uName",
                "NumCdPassbackInOutInfoTemp p left join NumCdBscInfo b on b.cdId=p.cdId left join NumCdKdInfo k on k.id=b.kd_id left join DevConnDevInfo d on d.devAdr=p.dealDevAdr left join Employments e on e.uCode=p.userCode",
                w, "p.dealTm desc,p.id desc");
        }

        #endregion

        #region 卡授权

        /// <summary>
        /// 卡授权信息（tag 为授权类别 impowerTag，空为不限；User 为授权操作员；入场/出场授权有效期区间）
        /// </summary>
        public DataTable GetCardInPowerInfo(string tag, string User, DateTime? invalidBgn, DateTime? invalidEnd, DateTime? outvalidBgn, DateTime? outvalidEnd)
        {
            // tag is an exact match on impowerTag, while User is a Like on the operator code, not
            // the name. Both validity ranges take nullable bounds.
            NowWhere w = new NowWhere().Eq("i.impowerTag", tag).Like("i.UserCode", User).Range("i.inValidTm", invalidBgn, invalidEnd).Range("i.outValidTm", outvalidBgn, outvalidEnd);
            // Ordered by id ascending, unlike the newest-first record queries.
            return NowSql.List("i.*,ifnull(e.uName,'') as userName", "CardImpowerInfo i left join Employments e on e.uCode=i.UserCode", w, "i.id");
        }

        /// <summary>
        /// 卡授权信息报表（Type 为卡类别 cdType，RoomNo 房号）
        /// </summary>
        public DataTable GetReportCardInPowerInfo(string Type, string User, DateTime? invalidBgn, DateTime? invalidEnd, string RoomNo)
        {
            // Type is an exact match on cdType and RoomNo a Like. Sorting by RoomNo and then id
            // keeps each room's authorisations together in the report.
            NowWhere w = new NowWhere().Eq("i.cdType", Type).Like("i.UserCode", User).Range("i.inValidTm", invalidBgn, invalidEnd).Like("i.RoomNo", RoomNo);
            return NowSql.List("i.*,ifnull(e.uName,'') as userName", "CardImpowerInfo i left join Employments e on e.uCode=i.UserCode", w, "i.RoomNo,i.id");
        }

        #endregion

        #region VIP、市民车辆出入

        /// <summary>
        /// VIP records link to their card through v.cd_id. Only the exit operator is joined, so no
        /// entry operator name is available.
        /// </summary>
        private const string VipFrom = "VIPCdInOutInfoTemp v left join VIPCdBscInfo b on b.cdId=v.cd_id left join DevConnDevInfo di on di.devAdr=v.inDevAdr"
            + " left join DevConnDevInfo do on do.devAdr=v.outDevAdr left join Employments eo on eo.uCode=v.outUserCode";
        private const string VipCols = "v.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName,ifnull(di.devName,'') as inDevName,ifnull(do.devName,'') as outDevName,ifnull(eo.uName,'') as outUName";

        /// <summary>
        /// VIP 卡入场（场内）记录
        /// </summary>
        public DataTable GetVIPCdInInfoTemp(string cdCode, string inDevName, string UserName, DateTime bgnTm, DateTime endTm)
        {
            // In-park VIP query with v.dealTag=0 fixed, returned unpaged.
            NowWhere w = new NowWhere().Raw("v.dealTag=0").Like("b.cdCode", cdCode).Like("di.devName", inDevName).Like("b.name", UserName).Range("v.inTm", bgnTm, endTm);
            return NowSql.List(VipCols, VipFrom, w, "v.inTm desc,v.id desc");
        }

        /// <summary>
        /// VIP 卡出场记录（AbNormal 0 不限 1 异常 2 正常；isCash 0 不限 1 收费 2 免费）
        /// </summary>
        public DataTable GetVIPCdOutInfoTemp(string cdCode, string outDevName, string UserName, string uName, DateTime bgnTm, DateTime endTm, int AbNormal, int isCash)
        {
            // uName is the exit operator's name and UserName the card holder's.
            NowWhere w = new NowWhere().Like("b.cdCode", cdCode).Like("do.devName", outDevName).Like("b.name", UserName).Like("eo.uName", uName).Range("v.outTm", bgnTm, endTm);
            // The abnormal and cash switches are applied by NowSql with the "v." prefix. Their
            // meanings are listed in this method's summary.
            NowSql.Abnormal(w, "v.", AbNormal);
            NowSql.Cash(w, "v.", isCash);
            return NowSql.List(VipCols, VipFrom, w, "v.outTm desc,v.id desc");
        }

        /// <summary>
        /// Citizen records have no card table; only the entry and exit devices and the exit
        /// operator are joined.
        /// </summary>
        private const string CitizenFrom = "CitizenInOutInfoTemp z left join DevConnDevInfo di on di.devAdr=z.inDevAdr left join DevConnDevInfo do on do.devAdr=z.outDevAdr left join Employments eo on eo.uCode=z.outUserCode";
        private const string CitizenCols = "z.*,ifnull(di.devName,'') as inDevName,ifnull(do.devName,'') as outDevName,ifnull(eo.uName,'') as outUName";

        /// <summary>
        /// 市民车辆入场（场内）记录
        /// </summary>
        public DataTable GetCitizenCdInInfoTemp(string inDevName, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, out int RecordCount)
        {
            // In-park citizen query with z.dealTag=0 fixed, paged with an int RecordCount.
            NowWhere w = new NowWhere().Raw("z.dealTag=0").Like("di.devName", inDevName).Range("z.inTm", bgnTm, endTm);
            return NowSql.Page(CitizenCols, CitizenFrom, w, "z.inTm desc,z.id desc", PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 市民车辆出场记录（chargeError 0 不限 1 少收 2 足额；cash 0 不限 1 收费 2 免费；out dt 为记录总数表）
        /// </summary>
        public DataTable GetCitizenCdOutInfoTemp(string outDevName, string outUerName, DateTime bgnTm, DateTime endTm, int chargeError, int cash, int PageIndex, int PageSize, out DataTable dt)
        {
            // outUerName is matched against the exit operator's name.
            NowWhere w = new NowWhere().Like("do.devName", outDevName).Like("eo.uName", outUerName).Range("z.outTm", bgnTm, endTm);
            // chargeError and cash are applied by the shared NowSql helpers with the "z." prefix.
            NowSql.ChargeError(w, "z.", chargeError);
            NowSql.Cash(w, "z.", cash);
            // No sums are requested, so the page is at Tables[0] and the count at Tables[1].
            DataSet ds = NowSql.PageWithCount(CitizenCols, CitizenFrom, w, "z.outTm desc,z.id desc", PageIndex, PageSize);
            dt = ds.Tables[1];
            return ds.Tables[0];
        }

        #endregion
    }
}
