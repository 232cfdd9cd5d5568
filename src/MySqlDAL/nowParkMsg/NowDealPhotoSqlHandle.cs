/*
 * Builds read-only queries over current car entry and exit photo records for several vehicle
 * categories, and provides two updates that write a photo name by serial number. Each public query
 * picks a PhotoSource and builds a NowWhere filter through NowPhotoSql.InWhere or OutWhere. It
 * then chains further conditions onto that filter and hands the source and filter to
 * NowPhotoSql.In or Out; every In and Out call here passes an empty language. Anti-passback
 * queries skip that path and build their own join through Passback and NowSql.List. Ticket records
 * are told apart from other temporary records only by TckCondX.
 */
using System;
using System.Data;

namespace MySqlDAL.nowParkMsg
{
    /// <summary>
    /// 数据访问类：当前出入场照片信息（服务端）。入场照片按入场时间，出场照片只含已出场记录；
    /// 列见 NowPhotoSql（各类车辆列相同，可合并）。票记录为卡号是 20 位数字的临时车记录。
    /// </summary>
    public class NowDealPhotoSqlHandle : IDAL.nowParkMsg.INowDealPhotoSqlHandle
    {
        /// <summary>
        /// MySQL REGEXP condition on alias x that holds only when cd_id is exactly 20 decimal
        /// digits. For example, 20 digits match, while a 19-digit id or an id containing a letter
        /// does not. NowDealPhotoSqlHandleClient reuses this constant, so changing it changes which
        /// rows count as tickets in both classes.
        /// </summary>
        internal const string TckCondX = "x.cd_id regexp '^[0-9]{20}$'";

        #region 月卡出入场照片
        /// <summary>
        /// 月租车入场照片（入口名称、入场时间、车牌、地址、车主姓名）
        /// </summary>
        public DataTable GetMonCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            // Passes the Mon source to both the filter builder and the query, as every in-photo
            // method here does with its own source.
            return NowPhotoSql.In(PhotoSource.Mon, NowPhotoSql.InWhere(PhotoSource.Mon, inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName), "");
        }

        /// <summary>
        /// 月租车区域入场照片（abnormal 0 不限，1 异常，2 正常）
        /// </summary>
        public DataTable GetMonCdInInAreaPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName, int abnormal)
        {
            NowWhere w = NowPhotoSql.InWhere(PhotoSource.MonArea, inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName);
            // Abnormal receives w and its return value is not kept, so its condition reaches the
            // query only through w. The "x." argument is the prefix for the record alias.
            NowSql.Abnormal(w, "x.", abnormal);
            return NowPhotoSql.In(PhotoSource.MonArea, w, "");
        }

        /// <summary>
        /// 月租车出场照片（地址、车主姓名、出场车牌）
        /// </summary>
        public DataTable GetMonCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string addr, string userName, string carNum)
        {
            // Adds to OutWhere's device and time ranges filters on the card's address and owner
            // name (alias b) and on the plate recorded at exit rather than at entry.
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Like("b.uAddr", addr).Like("b.name", userName).Like("x.outCarNo", carNum);
            return NowPhotoSql.Out(PhotoSource.Mon, w, "");
        }

        /// <summary>
        /// 月租车区域出场照片
        /// </summary>
        public DataTable GetMonCdOutPhotoInAreaInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string addr, string userName, string carNum)
        {
            // Same filters as the non-area version; only the MonArea source passed to Out differs.
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Like("b.uAddr", addr).Like("b.name", userName).Like("x.outCarNo", carNum);
            return NowPhotoSql.Out(PhotoSource.MonArea, w, "");
        }

        /// <summary>
        /// 月租车防潜回记录照片：刷卡时间、刷卡设备，照片取同流水号的进出记录
        /// </summary>
        public DataTable GetMonCdPassbackPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            // Passes the passback, record and card table names for monthly cards. The number-card
            // version passes its own tables in the same order, so the parameter order of Passback
            // matters.
            return Passback("MonCdPassbackInOutInfoTemp", "MonCdInOutInfoTemp", "MonCdBscInfo", inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName);
        }

        /// <summary>
        /// Shared anti-passback query. It joins a passback table to its in/out record table by
        /// serial number, to its card table by card id, and to the device table by device address,
        /// then filters and sorts through NowSql.List.
        /// </summary>
        private static DataTable Passback(string passTable, string recordTable, string cardTable, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            // All joins are left joins, so a passback row stays in the result even when no record,
            // card or device row matches. The ifnull wrappers in the column list then give empty
            // strings instead of nulls.
            string from = passTable + " p left join " + recordTable + " x on x.serialNum=p.serialNum left join " + cardTable + " b on b.cdId=p.cdId left join DevConnDevInfo d on d.devAdr=p.dealDevAdr";
            // The plate filter uses the record's entry plate and falls back to the card's plate
            // when the record side is null, which is the same expression returned as inCarNo. The
            // time range applies to the passback time p.dealTm, not to entry time.
            NowWhere w = new NowWhere().Like("d.devName", inDevName).Range("p.dealTm", inTmBgTm, inTmEndTm).Like("ifnull(x.inCarNo,b.carNum)", inCarNo).Like("b.uAddr", addr).Like("b.name", userName);
            // Newest passback first, with p.id breaking ties between rows that share a dealTm.
            return NowSql.List("p.id,p.serialNum,p.cdId,p.dealTm,p.dealDevAdr,ifnull(d.devName,'') as devName,ifnull(x.inCarNo,ifnull(b.carNum,'')) as inCarNo,ifnull(x.inPic,'') as inPic,ifnull(x.outPic,'') as outPic,ifnull(b.name,'') as userName",
                from, w, "p.dealTm desc,p.id desc");
        }
        #endregion

        #region 临时车出入场照片
        /// <summary>
        /// Temporary-car entry filter: passes an empty address and owner name to InWhere, then adds
        /// a card or ticket number filter on x.cd_id. Both the Tmp and TmpArea sources use it.
        /// </summary>
        private static NowWhere TmpIn(PhotoSource s, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string cdid)
        {
            return NowPhotoSql.InWhere(s, inDevName, inTmBgTm, inTmEndTm, inCarNo, "", "").Like("x.cd_id", cdid);
        }

        /// <summary>
        /// 临时车入场照片（含票记录；cdid 卡号/票号）
        /// </summary>
        public DataTable GetTmpCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string cdid)
        {
            return NowPhotoSql.In(PhotoSource.Tmp, TmpIn(PhotoSource.Tmp, inDevName, inTmBgTm, inTmEndTm, inCarNo, cdid), "");
        }

        /// <summary>
        /// 临时车入场照片导出（不含票记录）
        /// </summary>
        public DataTable GetTmpCdInPhotoInfoExport(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string cdid)
        {
            // Drops ticket rows by negating TckCondX. Under SQL three-valued logic, a null cd_id
            // makes both the condition and its negation null, so such a row is left out here as
            // well.
            return NowPhotoSql.In(PhotoSource.Tmp, TmpIn(PhotoSource.Tmp, inDevName, inTmBgTm, inTmEndTm, inCarNo, cdid).Raw("not (" + TckCondX + ")"), "");
        }

        /// <summary>
        /// 临时车入场照片导出（含票记录）
        /// </summary>
        public DataTable GetTmpCdInPhotoInfoExportWithTck(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string cdid)
        {
            // Adds no ticket condition, so ticket and non-ticket temporary rows both come back.
            // The query is the same one GetTmpCdInPhotoInfo builds.
            return NowPhotoSql.In(PhotoSource.Tmp, TmpIn(PhotoSource.Tmp, inDevName, inTmBgTm, inTmEndTm, inCarNo, cdid), "");
        }

        /// <summary>
        /// 临时车区域入场照片（abnormal 0 不限，1 异常，2 正常）
        /// </summary>
        public DataTable GetTmpCdInPhotoInAreaInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, int abnormal, string cdid)
        {
            // Built with TmpArea, the same source that In reads below.
            NowWhere w = TmpIn(PhotoSource.TmpArea, inDevName, inTmBgTm, inTmEndTm, inCarNo, cdid);
            NowSql.Abnormal(w, "x.", abnormal);
            return NowPhotoSql.In(PhotoSource.TmpArea, w, "");
        }

        /// <summary>
        /// 临时车出场照片（出场车牌、票号/卡号 outticcode）
        /// </summary>
        public DataTable GetTmpCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outCarNum, string outticcode)
        {
            // outticcode filters x.cd_id, so it matches ticket numbers and card numbers alike.
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Like("x.outCarNo", outCarNum).Like("x.cd_id", outticcode);
            return NowPhotoSql.Out(PhotoSource.Tmp, w, "");
        }

        /// <summary>
        /// 临时车区域出场照片
        /// </summary>
        public DataTable GetTmpCdOutPhotoInAreaInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outCarNum, string outticcode)
        {
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Like("x.outCarNo", outCarNum).Like("x.cd_id", outticcode);
            return NowPhotoSql.Out(PhotoSource.TmpArea, w, "");
        }

        /// <summary>
        /// 临时车全部出场照片（场内记录与区域记录）
        /// </summary>
        public DataTable GetTmpCdOutAllPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // One query per source, each with its own newly built OutWhere.
            DataTable dt = NowPhotoSql.Out(PhotoSource.Tmp, NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm), "");
            // DataTable.Merge adds the area rows to the first table. Rows are matched by primary
            // key if the table has one; otherwise they are appended. No combined sort follows, so
            // each source keeps only its own order.
            dt.Merge(NowPhotoSql.Out(PhotoSource.TmpArea, NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm), ""));
            return dt;
        }
        #endregion

        #region 计时计次（票）出入场照片
        /// <summary>
        /// 票入场照片（tckCode 票号）
        /// </summary>
        public DataTable GetTckBargainInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string tckCode)
        {
            // TckCondX keeps only rows whose cd_id is a 20-digit number, and tckCode then narrows
            // the result to matching ticket numbers among them.
            NowWhere w = NowPhotoSql.InWhere(PhotoSource.Tck, inDevName, inTmBgTm, inTmEndTm, inCarNo, "", "").Raw(TckCondX).Like("x.cd_id", tckCode);
            return NowPhotoSql.In(PhotoSource.Tck, w, "");
        }

        /// <summary>
        /// 票出场照片（tckCode 票号）
        /// </summary>
        public DataTable GetTckBargainOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string tckCode)
        {
            // Same ticket restriction as the entry query, applied to exit records.
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Raw(TckCondX).Like("x.cd_id", tckCode);
            return NowPhotoSql.Out(PhotoSource.Tck, w, "");
        }
        #endregion

        #region 储值卡（附加月卡）出入场照片
        /// <summary>
        /// 储值卡入场照片
        /// </summary>
        public DataTable GetAddMonCdPersonalTmpInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo)
        {
            // This category has no address or owner inputs, so both are passed empty.
            return NowPhotoSql.In(PhotoSource.AddMon, NowPhotoSql.InWhere(PhotoSource.AddMon, inDevName, inTmBgTm, inTmEndTm, inCarNo, "", ""), "");
        }

        /// <summary>
        /// 储值卡出场照片
        /// </summary>
        public DataTable GetAddMonCdPersonalTmOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            return NowPhotoSql.Out(PhotoSource.AddMon, NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm), "");
        }
        #endregion

        #region 计次卡出入场照片
        /// <summary>
        /// 计次卡出场照片（出场操作员、地址、姓名、出场车牌）
        /// </summary>
        public DataTable GetNumCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string addr, string userName, string carNum)
        {
            // The operator code goes through Eq, so it is compared as a whole value, while
            // address, name and exit plate go through Like.
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Eq("x.outUserCode", outUserCode)
                .Like("b.uAddr", addr).Like("b.name", userName).Like("x.outCarNo", carNum);
            return NowPhotoSql.Out(PhotoSource.Num, w, "");
        }

        /// <summary>
        /// 计次卡入场照片
        /// </summary>
        public DataTable GetNumCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            return NowPhotoSql.In(PhotoSource.Num, NowPhotoSql.InWhere(PhotoSource.Num, inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName), "");
        }

        /// <summary>
        /// 计次卡防潜回记录照片
        /// </summary>
        public DataTable GetNumCdPassbackPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            // Same Passback query, run on the number-card tables.
            return Passback("NumCdPassbackInOutInfoTemp", "NumCdInOutInfoTemp", "NumCdBscInfo", inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName);
        }
        #endregion

        #region VIP 出入场照片
        /// <summary>
        /// VIP 卡入场照片（车主姓名）
        /// </summary>
        public DataTable GetVIPCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string userName)
        {
            // VIP entry filtering uses only owner name plus device and time ranges; plate and
            // address are passed empty.
            return NowPhotoSql.In(PhotoSource.VIP, NowPhotoSql.InWhere(PhotoSource.VIP, inDevName, inTmBgTm, inTmEndTm, "", "", userName), "");
        }

        /// <summary>
        /// VIP 卡出场照片（出场操作员、车主姓名）
        /// </summary>
        public DataTable GetVIPCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string userName)
        {
            NowWhere w = NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Eq("x.outUserCode", outUserCode).Like("b.name", userName);
            return NowPhotoSql.Out(PhotoSource.VIP, w, "");
        }
        #endregion

        #region 更新临时车入场照片
        /// <summary>
        /// 更新临时车区域入场（场内）照片：按进场流水号 sernum 把照片名 cdcode 写入区域记录的 inPic，返回影响行数
        /// </summary>
        public int UpdateTmpInInareaInfo(string sernum, string cdcode)
        {
            // Writes cdcode into inPic of the temporary-car area table, matched by sernum. The
            // count from UpdatePic is returned as is.
            return NowPhotoSql.UpdatePic("TmpCdInOutInAreaInfoTemp", "inPic", sernum, cdcode);
        }

        /// <summary>
        /// [特殊补录车牌] 专用照片：按进场流水号把照片名写入临时车记录的 inPic，返回影响行数
        /// </summary>
        public int UpdateTmpInCarNoInfo(string sernum, string cdcode)
        {
            // Same update as above, but on the main temporary-car table instead of the area table.
            return NowPhotoSql.UpdatePic("TmpCdInOutInfoTemp", "inPic", sernum, cdcode);
        }
        #endregion
    }
}
