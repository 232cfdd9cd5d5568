/*
 * Runs the same kind of photo queries as NowDealPhotoSqlHandle, but mostly passes a language
 * through so category names come back localized. It also adds paged lists, a per-plate history and
 * a lookup of other plates on a monthly order. Paged methods call NowSql.PageWithCount, which
 * returns the page and a total count in one DataSet. Several short overloads forward empty
 * operator and language strings to a fuller overload. GetInOutListByPlate and
 * GetOtherPlateInfoByPlate write SQL directly and run it through DbHelperMySQL.Query; the first
 * merges two filters' parameters under separate prefixes.
 */
using System;
using System.Data;
using MySqlConnector;

namespace MySqlDAL.nowParkMsg
{
    /// <summary>
    /// 数据访问类：当前出入场照片信息（客户端）。lan 为语言（zh 开头或空为中文），决定 cdKind 车辆类别名称；
    /// tag（入场列表）0 不限，1 场内，2 已出场；tagPlate 0 不限，1 有车牌，2 无车牌；outUserCode 为空时不限出场操作员。
    /// 各类车辆的入场/出场照片列相同（见 NowPhotoSql），可直接合并。
    /// </summary>
    public class NowDealPhotoSqlHandleClient : IDAL.nowParkMsg.INowDealPhotoSqlHandleClient
    {
        /// <summary>
        /// Reuses the other class's ticket condition so both classes treat the same rows as
        /// tickets.
        /// </summary>
        private const string TckCondX = NowDealPhotoSqlHandle.TckCondX;

        #region 月卡出入场照片
        /// <summary>
        /// 月租车入场照片
        /// </summary>
        public DataTable GetMonCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName, int tag, string lan)
        {
            // The entry filter is built first, then Tag adds the in-park or exited limit on top of
            // it before In runs.
            NowWhere w = NowPhotoSql.InWhere(PhotoSource.Mon, inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName);
            return NowPhotoSql.In(PhotoSource.Mon, NowPhotoSql.Tag(w, tag), lan);
        }

        /// <summary>
        /// 月租车出场照片
        /// </summary>
        public DataTable GetMonCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Forwards an empty operator code and an empty language to the fuller overload below.
            return GetMonCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, "", "");
        }

        /// <summary>
        /// 月租车出场照片（出场操作员）
        /// </summary>
        public DataTable GetMonCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string lan)
        {
            // The exit operator is matched with Eq on x.outUserCode.
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Eq("x.outUserCode", outUserCode);
            return NowPhotoSql.Out(PhotoSource.Mon, w, lan);
        }

        /// <summary>
        /// 收费异常（实收小于应收）的临时车出场记录及照片，带应收、实收
        /// </summary>
        public DataTable GetErrorPayInfo(DateTime inTmBgn, DateTime inTmEnd, DateTime outTmBgn, DateTime outTmEnd, string userCode, string languageName)
        {
            // Device names are passed empty, so the rows are limited only by the two time ranges,
            // the underpayment test and the operator. x.realPay<x.shouldPay keeps, for example,
            // shouldPay 10 with realPay 8, and drops rows with equal amounts. A null in either
            // column makes the test null, so that row is dropped too.
            NowWhere w = NowPhotoSql.OutWhere("", inTmBgn, inTmEnd, "", outTmBgn, outTmEnd).Raw("x.realPay<x.shouldPay").Eq("x.outUserCode", userCode);
            // Uses the Tmp out columns and FROM clause directly, instead of NowPhotoSql.Out, so
            // the two amounts and ptickets can be appended. Newest exit comes first, with id as a
            // tiebreak.
            return NowSql.List(NowPhotoSql.OutCols(PhotoSource.Tmp, languageName) + ",x.shouldPay,x.realPay,x.ptickets", PhotoSource.Tmp.From, w, "x.outTm desc,x.id desc");
        }
        #endregion

        #region 临时车出入场照片
        /// <summary>
        /// 临时车入场照片（含票记录）
        /// </summary>
        public DataTable GetTmpCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, int tag, string lan)
        {
            NowWhere w = NowPhotoSql.InWhere(PhotoSource.Tmp, inDevName, inTmBgTm, inTmEndTm, inCarNo, "", "");
            return NowPhotoSql.In(PhotoSource.Tmp, NowPhotoSql.Tag(w, tag), lan);
        }

        /// <summary>
        /// 临时车入场照片分页：Tables[0] 当页数据，Tables[1] 记录总数
        /// </summary>
        public DataSet GetTmpCdInPhotoInfo_ListByPage(string inDevName, DateTime? inTmBgTm, DateTime? inTmEndTm, string inCarNo, int tag, int tagPlate, int PageIndex, int PageSize, string lan, string ParkID)
        {
            // Nullable times go to an InWhere overload that takes DateTime?, and the ParkID
            // equality limits rows to one park.
            NowWhere w = NowPhotoSql.InWhere(PhotoSource.Tmp, inDevName, inTmBgTm, inTmEndTm, inCarNo, "", "").Eq("x.parkId", ParkID);
            // The return values of Tag and Plate are not kept; w, with whatever they add to it, is
            // what PageWithCount receives.
            NowPhotoSql.Plate(NowPhotoSql.Tag(w, tag), tagPlate);
            // Newest entry first, with id as a tiebreak so rows sharing an entry time keep a fixed
            // order across pages.
            return NowSql.PageWithCount(NowPhotoSql.InCols(PhotoSource.Tmp, lan), PhotoSource.Tmp.From, w, "x.inTm desc,x.id desc", PageIndex, PageSize);
        }

        /// <summary>
        /// 临时车入场照片分页，带出场信息（出场照片、出场时间）：Tables[0] 当页数据，Tables[1] 记录总数
        /// </summary>
        public DataSet GetTmpCdInOutPhotoInfo_ListContainOut(string inDevName, DateTime? inTmBgTm, DateTime? inTmEndTm, string inCarNo, int tag, int tagPlate, int pageIndex, int pageSize, string lan, string ParkID)
        {
            NowWhere w = NowPhotoSql.InWhere(PhotoSource.Tmp, inDevName, inTmBgTm, inTmEndTm, inCarNo, "", "").Eq("x.parkId", ParkID);
            NowPhotoSql.Plate(NowPhotoSql.Tag(w, tag), tagPlate);
            // Filters on entry fields but selects the out column set plus dealTag, so each row
            // also carries exit data. dealTag lets the caller tell open rows from exited ones;
            // GetOtherPlateInfoByPlate treats dealTag=0 as in park.
            return NowSql.PageWithCount(NowPhotoSql.OutCols(PhotoSource.Tmp, lan) + ",x.dealTag", PhotoSource.Tmp.From, w, "x.inTm desc,x.id desc", pageIndex, pageSize);
        }

        /// <summary>
        /// 临时车出场照片
        /// </summary>
        public DataTable GetTmpCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Forwards an empty operator and language to the overload below.
            return GetTmpCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, "", "");
        }

        /// <summary>
        /// 临时车出场照片（出场操作员）
        /// </summary>
        public DataTable GetTmpCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string LanguageName)
        {
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Eq("x.outUserCode", outUserCode);
            return NowPhotoSql.Out(PhotoSource.Tmp, w, LanguageName);
        }

        /// <summary>
        /// 临时车出场照片分页（tag 0 不限，1 收费出场，2 免费出场）：Tables[0] 当页数据（带应收、实收），Tables[1] 记录总数
        /// </summary>
        public DataSet GetTmpCdOutPhotoInfo_ListByPage(string inDevName, Nullable<DateTime> inTmBgTm, Nullable<DateTime> inTmEndTm, string outDevName, Nullable<DateTime> outTmBgTm, Nullable<DateTime> outTmEndTm, string outUserCode, string LanguageName, string outCarNo, int PageIndex, int PageSize, int tag, string ParkID)
        {
            // The exit plate is matched with Like, while operator and park are matched with Eq.
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Eq("x.outUserCode", outUserCode).Like("x.outCarNo", outCarNo).Eq("x.parkId", ParkID);
            // Cash adds the paid or free condition for tag to w; its return value is not kept.
            NowSql.Cash(w, "x.", tag);
            return NowSql.PageWithCount(NowPhotoSql.OutCols(PhotoSource.Tmp, LanguageName) + ",x.shouldPay,x.realPay", PhotoSource.Tmp.From, w, "x.outTm desc,x.id desc", PageIndex, PageSize);
        }

        /// <summary>
        /// 某车牌的全部当前进出记录（临时车、月租车），Tables[0]，最近入场在前
        /// </summary>
        public DataSet GetInOutListByPlate(string CarNo, string parkId, string lan)
        {
            // A row matches when the plate is either its entry or its exit plate, with the one
            // value used at both {0} places. A null CarNo becomes an empty string.
            NowWhere wt = new NowWhere().Raw("x.inCarNo={0} or x.outCarNo={0}", CarNo ?? "").Eq("x.parkId", parkId);
            // Second builder for the monthly half, which names the park column ParkID. MySQL
            // compares column names without regard to case.
            NowWhere wm = new NowWhere().Raw("x.inCarNo={0} or x.outCarNo={0}", CarNo ?? "").Eq("x.ParkID", parkId);
            // The code treats @p as the parameter prefix of both builders, so @p in the monthly
            // half's SQL text is changed to @q. Without this, a name such as @p0 would appear in
            // both halves for two values. UNION ALL keeps duplicates, each select adds dealTag to
            // its column set, and the outer query sorts the combined rows by inTm, newest first.
            string sql = "select * from (select " + NowPhotoSql.OutCols(PhotoSource.Tmp, lan) + ",x.dealTag from " + PhotoSource.Tmp.From + wt
                + " union all select " + NowPhotoSql.OutCols(PhotoSource.Mon, lan) + ",x.dealTag from " + PhotoSource.Mon.From + wm.ToString().Replace("@p", "@q")
                + ") r order by r.inTm desc";
            // The temporary half's parameters go unchanged at the front of the combined array.
            MySqlParameter[] pt = wt.Parameters;
            MySqlParameter[] pm = wm.Parameters;
            MySqlParameter[] all = new MySqlParameter[pt.Length + pm.Length];
            pt.CopyTo(all, 0);
            // Each monthly parameter is rebuilt under its @q name with the same value and placed
            // after the temporary ones. For example, two from wt and two from wm give four
            // entries, with the renamed ones at indexes 2 and 3. Only the name and value are
            // carried over.
            for (int i = 0; i < pm.Length; i++)
            {
                all[pt.Length + i] = new MySqlParameter(pm[i].ParameterName.Replace("@p", "@q"), pm[i].Value);
            }
            return DbHelperMySQL.Query(sql, all);
        }

        /// <summary>
        /// 一位多车：月卡订单 orderId 下除 CarNo 外的其他车牌及其是否在场（inPark 1 在场，inParkName 按语言），Tables[0]
        /// </summary>
        public DataSet GetOtherPlateInfoByPlate(string CarNo, string orderId, string Lan)
        {
            // Chinese when Lan is null, empty, or starts with "zh" in any case, such as "zh-CN" or
            // "ZH"; any other value, such as "en-US", gives English labels.
            bool zh = string.IsNullOrEmpty(Lan) || Lan.StartsWith("zh", StringComparison.OrdinalIgnoreCase);
            // True when the other plate has a record with dealTag 0 in either the monthly or the
            // temporary in/out table. The text is inlined twice below, once for the number and
            // once for the label.
            string inPark = "(exists(select 1 from MonCdInOutInfoTemp m where m.inCarNo=o.othercdId and m.dealTag=0) or exists(select 1 from TmpCdInOutInfoTemp t where t.inCarNo=o.othercdId and t.dealTag=0))";
            // Returns the order's plates other than the queried one, in id order. The labels are
            // fixed literals, and only orderId and CarNo are sent as parameters; a null for either
            // becomes an empty string.
            string sql = "select o.orderId,o.cdId,o.othercdId as carNo,o.Status,o.inStatus,o.ParkID,case when " + inPark + " then 1 else 0 end as inPark,"
                + "case when " + inPark + " then '" + (zh ? "场内" : "In park") + "' else '" + (zh ? "场外" : "Out of park") + "' end as inParkName"
                + " from MonCdOtherPlate o where o.orderId=@orderId and o.othercdId<>@CarNo order by o.id";
            return DbHelperMySQL.Query(sql, new MySqlParameter("@orderId", orderId ?? ""), new MySqlParameter("@CarNo", CarNo ?? ""));
        }
        #endregion

        #region 计时计次（票）出入场照片
        /// <summary>
        /// 票入场照片
        /// </summary>
        public DataTable GetTckBargainInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string lan)
        {
            // Restricts to ticket entries by appending TckCondX as a raw condition after the entry
            // filter.
            return NowPhotoSql.In(PhotoSource.Tck, NowPhotoSql.InWhere(PhotoSource.Tck, inDevName, inTmBgTm, inTmEndTm, inCarNo, "", "").Raw(TckCondX), lan);
        }

        /// <summary>
        /// 票出场照片
        /// </summary>
        public DataTable GetTckBargainOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Forwards an empty operator and language to the overload below.
            return GetTckBargainOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, "", "");
        }

        /// <summary>
        /// 票出场照片（出场操作员）
        /// </summary>
        public DataTable GetTckBargainOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string LanguageName)
        {
            // Ticket restriction plus the exit operator limit.
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Raw(TckCondX).Eq("x.outUserCode", outUserCode);
            return NowPhotoSql.Out(PhotoSource.Tck, w, LanguageName);
        }
        #endregion

        #region 储值卡（附加月卡）出入场照片
        /// <summary>
        /// 储值卡入场照片
        /// </summary>
        public DataTable GetAddMonCdPersonalTmpInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string lan)
        {
            // Address and owner are not inputs for this category, so they are passed empty.
            return NowPhotoSql.In(PhotoSource.AddMon, NowPhotoSql.InWhere(PhotoSource.AddMon, inDevName, inTmBgTm, inTmEndTm, inCarNo, "", ""), lan);
        }

        /// <summary>
        /// 储值卡出场照片
        /// </summary>
        public DataTable GetAddMonCdPersonalTmOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Forwards an empty operator and language to the overload below.
            return GetAddMonCdPersonalTmOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, "", "");
        }

        /// <summary>
        /// 储值卡出场照片（出场操作员）
        /// </summary>
        public DataTable GetAddMonCdPersonalTmOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string lan)
        {
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Eq("x.outUserCode", outUserCode);
            return NowPhotoSql.Out(PhotoSource.AddMon, w, lan);
        }
        #endregion

        #region 计次卡出入场照片
        /// <summary>
        /// 计次卡出场照片（出场操作员、地址、姓名、出场车牌）
        /// </summary>
        public DataTable GetNumCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string addr, string userName, string carNum, string lan)
        {
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Eq("x.outUserCode", outUserCode)
                .Like("b.uAddr", addr).Like("b.name", userName).Like("x.outCarNo", carNum);
            // Same filters as the other class's number-card exit query, with lan passed through to
            // Out.
            return NowPhotoSql.Out(PhotoSource.Num, w, lan);
        }

        /// <summary>
        /// 计次卡入场照片
        /// </summary>
        public DataTable GetNumCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName, string lan)
        {
            // Same filter as the other class's number-card entry query, with lan passed through.
            return NowPhotoSql.In(PhotoSource.Num, NowPhotoSql.InWhere(PhotoSource.Num, inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName), lan);
        }
        #endregion

        #region VIP 出入场照片
        /// <summary>
        /// VIP 卡入场照片
        /// </summary>
        public DataTable GetVIPCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string userName)
        {
            // Takes no language and passes an empty one to In.
            return NowPhotoSql.In(PhotoSource.VIP, NowPhotoSql.InWhere(PhotoSource.VIP, inDevName, inTmBgTm, inTmEndTm, "", "", userName), "");
        }

        /// <summary>
        /// VIP 卡出场照片（出场操作员、车主姓名）
        /// </summary>
        public DataTable GetVIPCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string userName)
        {
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Eq("x.outUserCode", outUserCode).Like("b.name", userName);
            // Also passes an empty language; this overload has no lan parameter.
            return NowPhotoSql.Out(PhotoSource.VIP, w, "");
        }
        #endregion

        #region 市民（按时次收费）车辆照片
        /// <summary>
        /// 市民车辆入场照片
        /// </summary>
        public DataTable GetCitizenInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string lan)
        {
            // Citizen entries are filtered by plate and by device and time ranges only.
            return NowPhotoSql.In(PhotoSource.Citizen, NowPhotoSql.InWhere(PhotoSource.Citizen, inDevName, inTmBgTm, inTmEndTm, inCarNo, "", ""), lan);
        }

        /// <summary>
        /// 市民车辆出场照片（出场操作员）
        /// </summary>
        public DataTable GetCitizenOutPhoeoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string lan)
        {
            // The exit operator is matched with Eq, and lan goes through to Out.
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Eq("x.outUserCode", outUserCode);
            return NowPhotoSql.Out(PhotoSource.Citizen, w, lan);
        }
        #endregion

        #region 包时车照片
        /// <summary>
        /// 包时车入场照片
        /// </summary>
        public DataTable GetRentCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo)
        {
            // Rental-car queries take no language and pass an empty one.
            return NowPhotoSql.In(PhotoSource.Rent, NowPhotoSql.InWhere(PhotoSource.Rent, inDevName, inTmBgTm, inTmEndTm, inCarNo, "", ""), "");
        }

        /// <summary>
        /// 包时车出场照片（出场操作员）
        /// </summary>
        public DataTable GetRentCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode)
        {
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Eq("x.outUserCode", outUserCode);
            // Empty language again; only the operator code is added to the exit filter.
            return NowPhotoSql.Out(PhotoSource.Rent, w, "");
        }
        #endregion
    }
}
