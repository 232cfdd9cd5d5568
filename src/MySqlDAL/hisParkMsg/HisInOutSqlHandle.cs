/*
 * Queries archived parking records from the …His tables: monthly, area, temporary and ticket,
 * stored-value, count-based, anti-passback, VIP and citizen exits, plus recharge records read from
 * current tables. Each query method puts three pieces together: a column list, a FROM clause of
 * left joins built from the constants below, and a NowWhere condition built by a helper for each
 * category. These go to NowSql.Page, NowSql.PageWithCount or NowSql.List, and the export methods
 * hand the resulting table to NowSql.WriteCsv. Recharge queries are forwarded to the
 * NowCdDealSqlHandle instance held in now, and apart from that instance the class keeps no state.
 */
using System;
using System.Data;
using MySqlConnector;
using MySqlDAL.nowParkMsg;

namespace MySqlDAL.hisParkMsg
{
    /// <summary>
    /// 数据访问类：历史出入场记录（日结归档的 …His 表，按出场时间）。充值记录不归档，取当前表（同 NowCdDealSqlHandle）。
    /// 字符串条件为空、时间为 DateTime.MinValue 时不限；分页 PageIndex 从 1 起，PageSize 不大于 0 不分页；path 非空时导出 UTF-8 CSV 文件
    /// </summary>
    public class HisInOutSqlHandle : IDAL.hisParkMsg.IHisInOutSqlHandle
    {
        /// <summary>
        /// Used only by the recharge and deletion methods that delegate to the current-table
        /// handler.
        /// </summary>
        private readonly NowCdDealSqlHandle now = new NowCdDealSqlHandle();

        // 记录表 x 及卡资料 b、卡类型 k、入/出口设备 di/do、入/出场操作员 ei/eo
        private static string From(string table, string card, string kd, string kdKey)
        {
            // From("NumCdInOutInfoHis","NumCdBscInfo","NumCdKdInfo","kd_id") yields
            // "NumCdInOutInfoHis x left join NumCdBscInfo b on b.cdId=x.cdId left join NumCdKdInfo
            // k on k.id=b.kd_id", followed by the Dev joins. kdKey is a parameter because the
            // stored-value card table links its kind through cdKdId rather than kd_id.
            return table + " x left join " + card + " b on b.cdId=x.cdId left join " + kd + " k on k.id=b." + kdKey + Dev;
        }

        /// <summary>
        /// All joins are left joins, so a record whose device address or operator code has no match
        /// still appears. Its name columns come back empty through DevCols.
        /// </summary>
        private const string Dev = " left join DevConnDevInfo di on di.devAdr=x.inDevAdr left join DevConnDevInfo do on do.devAdr=x.outDevAdr"
            + " left join Employments ei on ei.uCode=x.inUserCode left join Employments eo on eo.uCode=x.outUserCode";
        /// <summary>
        /// Missing device or operator names come back as '' rather than NULL.
        /// </summary>
        private const string DevCols = "ifnull(di.devName,'') as inDevName,ifnull(do.devName,'') as outDevName,ifnull(ei.uName,'') as inUName,ifnull(eo.uName,'') as outUName";
        /// <summary>
        /// x.* returns every archived column, followed by the card owner fields and the kind name.
        /// These are '' when the joined card row is missing.
        /// </summary>
        private const string CardCols = "x.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.uAddr,'') as uAddr,ifnull(b.carNum,'') as carNum,ifnull(k.name,'') as kdName," + DevCols;
        /// <summary>
        /// These are static readonly rather than const because they come from a method call; each
        /// is built once, when the type is initialized.
        /// </summary>
        private static readonly string MonFrom = From("MonCdInOutInfoHis", "MonCdBscInfo", "MonCdKdInfo", "kd_id");
        private static readonly string MonAreaFrom = From("MonCdInOutInAreaInfoHis", "MonCdBscInfo", "MonCdKdInfo", "kd_id");
        private static readonly string NumFrom = From("NumCdInOutInfoHis", "NumCdBscInfo", "NumCdKdInfo", "kd_id");
        private static readonly string AddMonFrom = From("AddMonCdConsumeInfoPersonalHis", "AddMonCdBscInfo", "AddMonCdKdInfo", "cdKdId");
        private const string TmpCols = "x.*,ifnull(c.cdCode,'') as cdCode,ifnull(k.name,'') as cdKdName," + DevCols;
        /// <summary>
        /// Temporary records link through x.cd_id and use alias c for the card table, so temporary
        /// filters must refer to c.cdCode, not b.cdCode.
        /// </summary>
        private const string TmpFrom = "TmpCdInOutInfoHis x left join TmpCdBscInfo c on c.cdId=x.cd_id left join TmpCdKdInfo k on k.id=c.kd_id" + Dev;
        private const string TmpAreaFrom = "TmpCdInOutInAreaInfoHis x left join TmpCdBscInfo c on c.cdId=x.cd_id left join TmpCdKdInfo k on k.id=c.kd_id" + Dev;
        /// <summary>
        /// Ticket records are those whose cd_id is exactly twenty digits. "12345678901234567890"
        /// matches; a 19-digit value, or one containing a letter, does not.
        /// </summary>
        private const string TckCond = "x.cd_id regexp '^[0-9]{20}$'";
        /// <summary>
        /// Newest exit first. x.id breaks ties between records with the same exit time, so the
        /// split between pages stays stable.
        /// </summary>
        private const string Order = "x.outTm desc,x.id desc";

        /// <summary>
        /// PageWithCount returns the page in Tables[0] and the total-count table in Tables[1]. The
        /// page is returned, and the count table comes out through dt.
        /// </summary>
        private static DataTable Page(string cols, string from, NowWhere w, string order, int PageIndex, int PageSize, out DataTable dt)
        {
            DataSet ds = NowSql.PageWithCount(cols, from, w, order, PageIndex, PageSize);
            dt = ds.Tables[1];
            return ds.Tables[0];
        }

        #region 月租车

        private static NowWhere MonWhere(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType, int Abnormal, string GateNo)
        {
            // Every filter names its alias explicitly, so the joins in MonFrom and MonAreaFrom
            // must keep the aliases b, k, do and eo.
            NowWhere w = new NowWhere().Like("b.cdCode", cdCode).Like("do.devName", outDevName).Like("eo.uName", outUName).Like("b.uAddr", aDdr).Like("b.name", userName)
                .Like("x.outCarNo", carNum).Range("x.outTm", outTmBgn, outTmEnd).Eq("k.name", cdType).Eq("x.outDevAdr", GateNo);
            // Abnormal 0 adds no condition; NowSql turns 1 and 2 into a condition on the x.
            // columns.
            NowSql.Abnormal(w, "x.", Abnormal);
            return w;
        }

        /// <summary>
        /// 月租车历史出场记录（cdType 月卡类型名，Abnormal 0 不限 1 异常 2 正常，GateNo 出口设备地址；out dt 为记录总数表）
        /// </summary>
        public DataTable GetMonCdInOutInfoHis(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType, int Abnormal, int PageIndex, int PageSize, out DataTable dt, string GateNo)
        {
            return Page(CardCols, MonFrom, MonWhere(cdCode, outDevName, outUName, aDdr, userName, carNum, outTmBgn, outTmEnd, cdType, Abnormal, GateNo), Order, PageIndex, PageSize, out dt);
        }

        /// <summary>
        /// 月租车区域历史出场记录
        /// </summary>
        public DataTable GetMonCdInOutInAreaInfoHis(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType, int Abnormal, int PageIndex, int PageSize, out DataTable dt, string GateNo)
        {
            return Page(CardCols, MonAreaFrom, MonWhere(cdCode, outDevName, outUName, aDdr, userName, carNum, outTmBgn, outTmEnd, cdType, Abnormal, GateNo), Order, PageIndex, PageSize, out dt);
        }

        /// <summary>
        /// 月租车历史出场记录（不分页）
        /// </summary>
        public DataTable GetMonCdInOutInfoHisOut(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType)
        {
            // Passes Abnormal 0 and an empty GateNo, so this list is never narrowed by abnormal
            // state or exit device.
            return NowSql.List(CardCols, MonFrom, MonWhere(cdCode, outDevName, outUName, aDdr, userName, carNum, outTmBgn, outTmEnd, cdType, 0, ""), Order);
        }

        /// <summary>
        /// 月租车历史出场记录导出，返回行数
        /// </summary>
        public int ExportMonCdInOutInfoHisOut(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType, string path, int Abnormal, string GateNo)
        {
            // WriteCsv's return value, the row count, is passed back to the caller.
            return NowSql.WriteCsv(NowSql.List(CardCols, MonFrom, MonWhere(cdCode, outDevName, outUName, aDdr, userName, carNum, outTmBgn, outTmEnd, cdType, Abnormal, GateNo), Order), path);
        }

        /// <summary>
        /// 月租车区域历史出场记录导出，返回行数
        /// </summary>
        public int ExportMonCdInOutInAreaInfoHis(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType, string path, int Abnormal, string GateNo)
        {
            return NowSql.WriteCsv(NowSql.List(CardCols, MonAreaFrom, MonWhere(cdCode, outDevName, outUName, aDdr, userName, carNum, outTmBgn, outTmEnd, cdType, Abnormal, GateNo), Order), path);
        }

        #endregion

        #region 临时车、票

        private static NowWhere TmpWhere(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string pcName, int payTag, int freetime)
        {
            NowWhere w = new NowWhere().Like("c.cdCode", cdCode).Like("do.devName", outDevName).Like("eo.uName", outUName).Range("x.outTm", outTmBgn, outTmEnd)
                .Eq("k.name", cdKdName).Like("x.outCarNo", carNum);
            NowSql.ChargeError(w, "x.", chargeError);
            // YES and NO are compared without regard to case, so "yes" or "No" also filter. Any
            // other value, including empty, adds no card condition.
            if (string.Equals(pcName, "YES", StringComparison.OrdinalIgnoreCase) || string.Equals(pcName, "NO", StringComparison.OrdinalIgnoreCase))
            {
                // YES keeps records whose cd_id matched a temporary card row; NO keeps those with
                // no match in TmpCdBscInfo.
                w.Raw(pcName.ToUpper() == "YES" ? "c.cdId is not null" : "c.cdId is null");
            }
            if (payTag > 0)
            {
                // payTag is an int, placed into the condition through the {0} placeholder.
                w.Raw("x.payTag={0}", payTag);
            }
            if (freetime == 1 || freetime == 2)
            {
                // freetime 1 keeps records with nothing due, and 2 keeps those with shouldPay
                // above zero; 0 or any other value adds nothing.
                w.Raw(freetime == 1 ? "x.shouldPay=0" : "x.shouldPay>0");
            }
            return w;
        }

        /// <summary>
        /// 出场查询结果：Tables[0] 当页，[1] 应收合计，[2] 实收合计，[3] 优惠合计，[4] 记录总数（同当前临时车出场查询）
        /// </summary>
        private static DataSet TmpPage(string from, NowWhere w, int PageIndex, int PageSize)
        {
            // Besides the count, PageWithCount is asked for sums of shouldPay, realPay and
            // ptickets over all matching rows, not just the current page.
            DataSet ds = NowSql.PageWithCount(TmpCols, from, w, Order, PageIndex, PageSize, "x.shouldPay", "x.realPay", "x.ptickets");
            DataTable count = ds.Tables[1];
            // Moving the count table to the end turns the order page, count, three sums into page,
            // three sums, count. The count that arrived in Tables[1] ends up in Tables[4], and the
            // shouldPay sum moves from Tables[2] to Tables[1].
            ds.Tables.Remove(count);
            ds.Tables.Add(count);
            return ds;
        }

        /// <summary>
        /// 临时车历史出场记录（pcName YES 有卡/NO 无卡；payTag 大于 0 按缴费方式；freetime 1 免费 2 收费），表结构见 TmpPage
        /// </summary>
        public DataSet GetTmpCdInOutInfoHis(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string pcName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            return TmpPage(TmpFrom, TmpWhere(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum, pcName, payTag, freetime), PageIndex, PageSize);
        }

        /// <summary>
        /// 临时车区域历史出场记录，表结构见 TmpPage
        /// </summary>
        public DataSet GetTmpCdInOutAreaHis(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string pcName, int PageIndex, int PageSize, int payTag)
        {
            // Area records always pass freetime 0, so they cannot be narrowed to free or paid
            // exits.
            return TmpPage(TmpAreaFrom, TmpWhere(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum, pcName, payTag, 0), PageIndex, PageSize);
        }

        /// <summary>
        /// 临时车历史出场记录（out dt 为记录总数表）
        /// </summary>
        public DataTable GetTmpCdInOutInfoHis_ZT(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string pcName, int PageIndex, int PageSize, out DataTable dt)
        {
            // payTag and freetime are fixed at 0 here, which leaves only the card, device,
            // operator, time, charge, kind and card-presence filters.
            return Page(TmpCols, TmpFrom, TmpWhere(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum, pcName, 0, 0), Order, PageIndex, PageSize, out dt);
        }

        /// <summary>
        /// 临时车历史出场记录导出
        /// </summary>
        public DataTable GetTmpCdInOutInfoHisOut(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string path, int payTag)
        {
            // pcName is passed empty, so the export never filters by whether a card record exists;
            // the CSV and the returned table hold the same rows.
            DataTable dt = NowSql.List(TmpCols, TmpFrom, TmpWhere(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum, "", payTag, 0), Order);
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 临时车历史出场记录导出（精简列）
        /// </summary>
        public DataTable GetTmpCdInOutInfoHisOut_HFH(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string path)
        {
            // Only these columns are selected, so the CSV has no card code or kind name. The entry
            // and exit device names and the exit operator name still come from the Dev joins.
            DataTable dt = NowSql.List("x.serialNum,x.cd_id,x.inCarNo,x.outCarNo,x.inTm,x.outTm,x.leaveTm,x.shouldPay,x.realPay,x.ptickets,x.payTm,ifnull(di.devName,'') as inDevName,ifnull(do.devName,'') as outDevName,ifnull(eo.uName,'') as outUName",
                TmpFrom, TmpWhere(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum, "", 0, 0), Order);
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 临时车历史出场记录（不分页）
        /// </summary>
        public DataTable GetTmpCdInOutInfoHisOut_ZT(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum)
        {
            return NowSql.List(TmpCols, TmpFrom, TmpWhere(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum, "", 0, 0), Order);
        }

        /// <summary>
        /// 票（卡号为 20 位数字）历史出场记录
        /// </summary>
        public DataTable GetTckBargainInfoHis(string tckCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError)
        {
            // cdCode is left empty, so the card-code filter is skipped. Instead, TckCond keeps
            // only twenty-digit cd_id values, and tckCode is matched with LIKE against cd_id
            // itself. The chain works because Raw returns a NowWhere that Like can be called on.
            return NowSql.List(TmpCols, TmpFrom, TmpWhere("", outDevName, outUName, outTmBgn, outTmEnd, chargeError, "", "", "", 0, 0).Raw(TckCond).Like("x.cd_id", tckCode), Order);
        }

        /// <summary>
        /// 票历史出场记录导出
        /// </summary>
        public DataTable ExportTckBargainInfoHis(string tckCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string path)
        {
            // The export reuses the query above, so the file and the returned table carry the same
            // rows.
            DataTable dt = GetTckBargainInfoHis(tckCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError);
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 历史记录中的全部票号（列 tckCode）
        /// </summary>
        public DataTable GetAllTckCode()
        {
            // Reads every twenty-digit cd_id in the temporary history table, once each, in
            // ascending order, with no time limit.
            return DbHelperMySQL.Query("select distinct x.cd_id as tckCode from TmpCdInOutInfoHis x where " + TckCond + " order by x.cd_id").Tables[0];
        }

        /// <summary>
        /// 删除一条临时车历史记录（按流水号）
        /// </summary>
        public bool DeleteTmpCdOutInfoTempOutHis_LY(string serialNum)
        {
            // A null serialNum is bound as empty text. Returns true only when a row was removed.
            return DbHelperMySQL.ExecuteSql("delete from TmpCdInOutInfoHis where serialNum=@serialNum", new MySqlParameter("@serialNum", serialNum ?? "")) > 0;
        }

        #endregion

        #region 储值车、计次车、防潜回

        private static NowWhere CardWhere(string cdCol, string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, DateTime outTmBgn, DateTime outTmEnd)
        {
            // cdCol is the column matched against cdCode: stored-value cards pass b.cdNum, and
            // count-based cards pass b.cdCode.
            return new NowWhere().Like(cdCol, cdCode).Like("do.devName", outDevName).Like("eo.uName", outUName).Eq("k.name", KindName).Like("b.name", UserName)
                .Like("b.uAddr", UserAdr).Like("b.carNum", CarNum).Range("x.outTm", outTmBgn, outTmEnd);
        }

        private static NowWhere AddMonWhere(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, DateTime outTmBgn, DateTime outTmEnd, int chargeError)
        {
            NowWhere w = CardWhere("b.cdNum", cdCode, outDevName, outUName, KindName, UserName, UserAdr, CarNum, outTmBgn, outTmEnd);
            if (chargeError == 1 || chargeError == 2)
            {
                // chargeError 1 keeps consumptions where realPay is below payMon, and 2 keeps
                // those where it reaches or exceeds payMon; other values add nothing.
                w.Raw(chargeError == 1 ? "x.realPay<x.payMon" : "x.realPay>=x.payMon");
            }
            return w;
        }

        /// <summary>
        /// leftMon defaults to 0. The card code is taken from b.cdNum but exposed under the name
        /// cdCode, like the other categories.
        /// </summary>
        private const string AddMonCols = "x.*,ifnull(b.cdNum,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.uAddr,'') as uAddr,ifnull(b.carNum,'') as carNum,ifnull(b.leftMon,0) as leftMon,ifnull(k.name,'') as kdName," + DevCols;

        /// <summary>
        /// 储值车历史消费记录（chargeError 1 少扣 2 足额；lan 为收费方式名称的语言；out dt 为记录总数表）
        /// </summary>
        public DataTable GetAddMonCdConsumeInfoPersonalHis(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string lan, int PageIndex, int PageSize, out DataTable dt)
        {
            // A null or empty lan, or one starting with "zh" such as "zh-CN", gives Chinese
            // labels; anything else, such as "en-US", gives English.
            bool zh = string.IsNullOrEmpty(lan) || lan.StartsWith("zh", StringComparison.OrdinalIgnoreCase);
            // payWay is a computed label: isPerson 1 shows the manual-charge text, and every other
            // value, including NULL, shows the automatic-deduction text. The export below does not
            // add this column.
            string cols = AddMonCols + ",case when x.isPerson=1 then '" + (zh ? "人工收费" : "Manual") + "' else '" + (zh ? "自动扣费" : "Auto") + "' end as payWay";
            return Page(cols, AddMonFrom, AddMonWhere(cdCode, outDevName, outUName, KindName, UserName, UserAdr, CarNum, outTmBgn, outTmEnd, chargeError), Order, PageIndex, PageSize, out dt);
        }

        /// <summary>
        /// 储值车历史消费记录导出
        /// </summary>
        public DataTable GetAddMonCdConsumeInfoPersonalHisOut(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string path)
        {
            DataTable dt = NowSql.List(AddMonCols, AddMonFrom, AddMonWhere(cdCode, outDevName, outUName, KindName, UserName, UserAdr, CarNum, outTmBgn, outTmEnd, chargeError), Order);
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 计次车历史出场记录
        /// </summary>
        public DataTable GetNumCdInOutInfoHis(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, DateTime outTmBgn, DateTime outTmEnd)
        {
            // Count-based cards are matched by b.cdCode; this list has no paging and no charge
            // filter.
            return NowSql.List(CardCols, NumFrom, CardWhere("b.cdCode", cdCode, outDevName, outUName, KindName, UserName, UserAdr, CarNum, outTmBgn, outTmEnd), Order);
        }

        /// <summary>
        /// 计次车历史出场记录导出，返回行数
        /// </summary>
        public int ExportNumCdInOutInfoHis(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, DateTime outTmBgn, DateTime outTmEnd, string path)
        {
            return NowSql.WriteCsv(GetNumCdInOutInfoHis(cdCode, outDevName, outUName, KindName, UserName, UserAdr, CarNum, outTmBgn, outTmEnd), path);
        }

        private static string PassFrom(string table, string card, string kd)
        {
            // A passback record carries a single device and operator (dealDevAdr, userCode), so it
            // joins one device and one employee, under aliases d and e, instead of using the Dev
            // joins.
            return table + " x left join " + card + " b on b.cdId=x.cdId left join " + kd + " k on k.id=b.kd_id left join DevConnDevInfo d on d.devAdr=x.dealDevAdr left join Employments e on e.uCode=x.userCode";
        }

        private const string PassCols = "x.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.carNum,'') as carNum,ifnull(b.uAddr,'') as uAddr,ifnull(k.name,'') as kdName,ifnull(d.devName,'') as devName,ifnull(e.uName,'') as uName";

        private static NowWhere PassWhere(string cdCode, string devName, string uName, string addr, string userName, string carNum, string kind, DateTime dealTmBgn, DateTime dealTmEnd)
        {
            return new NowWhere().Like("b.cdCode", cdCode).Like("d.devName", devName).Like("e.uName", uName).Like("b.uAddr", addr).Like("b.name", userName).Like("b.carNum", carNum)
                .Eq("k.name", kind).Range("x.dealTm", dealTmBgn, dealTmEnd);
        }

        /// <summary>
        /// 月租车历史防潜回记录（按刷卡时间）
        /// </summary>
        public DataTable GetMonCdPassbackInOutInfoHis(string cdCode, string devName, string uName, string pasAddr, string pasUserName, string pasCarNum, DateTime dealTmBgn, DateTime dealTmEnd, string cdType, int PageIndex, int PageSize, out int RecordCount)
        {
            // Filtered and ordered by the swipe time dealTm rather than by exit time. cdType
            // filters by kind name through PassWhere's kind argument, and the total count comes
            // back as an int.
            return NowSql.Page(PassCols, PassFrom("MonCdPassbackInOutInfoHis", "MonCdBscInfo", "MonCdKdInfo"), PassWhere(cdCode, devName, uName, pasAddr, pasUserName, pasCarNum, cdType, dealTmBgn, dealTmEnd),
                "x.dealTm desc,x.id desc", PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 计次车历史防潜回记录
        /// </summary>
        public DataTable GetNumCdPassbackInOutInfoHis(string cdCode, string devName, string uName, string UserName, string Address, string CarNo, string KindName, DateTime dealTmBgn, DateTime dealTmEnd)
        {
            return NowSql.List(PassCols, PassFrom("NumCdPassbackInOutInfoHis", "NumCdBscInfo", "NumCdKdInfo"), PassWhere(cdCode, devName, uName, Address, UserName, CarNo, KindName, dealTmBgn, dealTmEnd), "x.dealTm desc,x.id desc");
        }

        #endregion

        #region 充值记录（当前表）

        /// <summary>
        /// Reads MonCdAddMonInfoTemp, a current table, under alias a, with the cashier joined
        /// through cashierCode.
        /// </summary>
        private const string MonAddFrom = "MonCdAddMonInfoTemp a left join MonCdBscInfo b on b.cdId=a.cdId left join MonCdKdInfo k on k.id=b.kd_id left join Employments e on e.uCode=a.cashierCode";

        private static string MonAddCols(string LanguageType)
        {
            // Same language rule as for payWay: null, empty or "zh"-prefixed selects Chinese
            // labels.
            bool zh = string.IsNullOrEmpty(LanguageType) || LanguageType.StartsWith("zh", StringComparison.OrdinalIgnoreCase);
            // dealStyle 0 is labelled as opening a card; any other value is labelled as a renewal.
            return "a.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName,ifnull(b.phone,'') as phone,ifnull(b.uAddr,'') as uAddr,ifnull(b.carNum,'') as carNum,ifnull(k.name,'') as kdName,"
                + "ifnull(e.uName,'') as cashierName,case when a.dealStyle=0 then '" + (zh ? "开卡" : "New") + "' else '" + (zh ? "续费" : "Renewal") + "' end as dealStyleName";
        }

        private static NowWhere MonAddWhere(string cdType, string userName, string concact, string carNumber, string cdCode, string cashierCode, DateTime bgnTm, DateTime endTm, string GateNo)
        {
            // cashierCode and GateNo are exact matches, and GateNo is compared with payPcAdr.
            return new NowWhere().Eq("k.name", cdType).Like("b.name", userName).Like("b.phone", concact).Like("b.carNum", carNumber).Like("b.cdCode", cdCode)
                .Eq("a.cashierCode", cashierCode).Range("a.doTm", bgnTm, endTm).Eq("a.payPcAdr", GateNo);
        }

        /// <summary>
        /// 月租卡开卡/续费记录（concact 车主电话，cashierCode 收费员编号，GateNo 收费电脑；out dt 为记录总数表）
        /// </summary>
        public DataTable GetMonCdAddInfoTemp(string cdType, string userName, string concact, string carNumber, string cdCode, string cashierCode, DateTime bgnTm, DateTime endTm, string LanguageType, int PageIndex, int PageSize, out DataTable dt, string GateNo)
        {
            return Page(MonAddCols(LanguageType), MonAddFrom, MonAddWhere(cdType, userName, concact, carNumber, cdCode, cashierCode, bgnTm, endTm, GateNo), "a.doTm desc,a.id desc", PageIndex, PageSize, out dt);
        }

        /// <summary>
        /// 月租卡开卡/续费记录导出
        /// </summary>
        public DataTable ExportMonCdAddInfoTemp(string cdType, string userName, string concact, string carNumber, string cdCode, string cashierCode, DateTime bgnTm, DateTime endTm, string LanguageType, string path, string GateNo)
        {
            DataTable dt = NowSql.List(MonAddCols(LanguageType), MonAddFrom, MonAddWhere(cdType, userName, concact, carNumber, cdCode, cashierCode, bgnTm, endTm, GateNo), "a.doTm desc,a.id desc");
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 删除一条月租卡开卡/续费记录
        /// </summary>
        public bool DeleteMonAddInfoTempHis_LY(int Id)
        {
            // Deletion is done by the current-table handler, because these records are not
            // archived.
            return now.DeleteMonAddInfoTemp_LY(Id);
        }

        /// <summary>
        /// 储值卡充值记录导出
        /// </summary>
        public DataTable GetAddMonCdPrepareHisOut(string cdCode, string cashierName, string KindName, string UserName, string UserAdr, string CarNum, DateTime bgnTm, DateTime endTm, string LanguageType, string path)
        {
            // Two of the handler's filters are passed as null, and the export path is forwarded so
            // that the handler writes the file.
            return now.GetAddMonCdAddMonInfoTempOut(cdCode, cashierName, KindName, UserName, UserAdr, CarNum, null, null, bgnTm, endTm, LanguageType, path);
        }

        /// <summary>
        /// 计次卡充值记录
        /// </summary>
        public DataTable GetNumCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAdr, string CarNum, DateTime bgnTm, DateTime endTm, string LanguageType)
        {
            return now.GetNumCdAddInfoTemp(cdCode, cashierName, KindName, UserName, UserAdr, CarNum, null, null, bgnTm, endTm, LanguageType);
        }

        /// <summary>
        /// 储值卡充值记录（out dt 为记录总数与实收合计表）
        /// </summary>
        public DataTable GetAddMonCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAdr, string CarNum, DateTime bgnTm, DateTime endTm, string LanguageType, int PageIndex, int PageSize, out DataTable dt)
        {
            // Both the paging and the count-and-sum table come unchanged from the current-table
            // handler.
            return now.GetAddMonCdAddMonInfoTemp(cdCode, cashierName, KindName, UserName, UserAdr, CarNum, null, null, bgnTm, endTm, LanguageType, PageIndex, PageSize, out dt);
        }

        #endregion

        #region VIP、市民车

        /// <summary>
        /// VIP 车历史出场记录（AbNormal 0 不限 1 异常 2 正常；isCash 0 不限 1 收费 2 免费）
        /// </summary>
        public DataTable GetVIPCdOutInfoTemp(string cdCode, string outDevName, string UserName, string uName, DateTime bgnTm, DateTime endTm, int AbNormal, int isCash)
        {
            // VIP records link through x.cd_id and have no kind join, so there is no card-kind
            // filter.
            NowWhere w = new NowWhere().Like("b.cdCode", cdCode).Like("do.devName", outDevName).Like("b.name", UserName).Like("eo.uName", uName).Range("x.outTm", bgnTm, endTm);
            NowSql.Abnormal(w, "x.", AbNormal);
            // For both the Abnormal and the Cash helpers, 0 adds no condition.
            NowSql.Cash(w, "x.", isCash);
            return NowSql.List("x.*,ifnull(b.cdCode,'') as cdCode,ifnull(b.name,'') as userName," + DevCols, "VIPCdInOutInfoHis x left join VIPCdBscInfo b on b.cdId=x.cd_id" + Dev, w, Order);
        }

        /// <summary>
        /// 市民车历史出场记录（chargeError 1 少收 2 足额；cash 1 收费 2 免费；out dt 为记录总数表）
        /// </summary>
        public DataTable GetCitizenCdOutInfoHis(string outDevName, string outUerName, DateTime bgnTm, DateTime endTm, int chargeError, int cash, int PageIndex, int PageSize, out DataTable dt)
        {
            // Citizen records are joined only to devices and operators, so there are no card
            // filters.
            NowWhere w = new NowWhere().Like("do.devName", outDevName).Like("eo.uName", outUerName).Range("x.outTm", bgnTm, endTm);
            NowSql.ChargeError(w, "x.", chargeError);
            NowSql.Cash(w, "x.", cash);
            return Page("x.*," + DevCols, "CitizenInOutInfoHis x" + Dev, w, Order, PageIndex, PageSize, out dt);
        }

        #endregion
    }
}
