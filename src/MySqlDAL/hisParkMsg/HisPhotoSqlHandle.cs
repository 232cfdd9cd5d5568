/*
 * Queries archived entry and exit photo records for each card type. Each PhotoSource holds a
 * history table, an optional owner-table join, its card column, an owner-name expression, an
 * address column and two type labels. A public method picks a source and builds a NowWhere filter.
 * That filter starts from the shared exit or entry conditions and adds fuzzy matches. Both go to
 * NowPhotoSql.Out or NowPhotoSql.In, which returns the DataTable. The sources are static and
 * read-only, so every call uses the same instances.
 */
using System;
using System.Data;
using MySqlDAL.nowParkMsg;

namespace MySqlDAL.hisParkMsg
{
    /// <summary>
    /// 数据访问类：历史出入场照片（日结归档后的 …His 表）。列同当前照片查询（NowPhotoSql），出场照片只含已出场记录
    /// </summary>
    public class HisPhotoSqlHandle : IDAL.hisParkMsg.IHisPhotoSqlHandle
    {
        /// <summary>
        /// Tmp and TmpArea differ only in their table; neither has an owner table, so the owner
        /// name is the literal empty string and the address column is null.
        /// </summary>
        private static readonly PhotoSource Tmp = new PhotoSource("TmpCdInOutInfoHis", "", "x.cd_id", "''", null, "临时车", "Temporary");
        private static readonly PhotoSource TmpArea = new PhotoSource("TmpCdInOutInAreaInfoHis", "", "x.cd_id", "''", null, "临时车", "Temporary");
        /// <summary>
        /// Tck reads the same table as Tmp. Its rows are told apart only by the labels and by the
        /// extra ticket condition that GetTckBargainInfoHisPhotoInfo adds.
        /// </summary>
        private static readonly PhotoSource Tck = new PhotoSource("TmpCdInOutInfoHis", "", "x.cd_id", "''", null, "票", "Ticket");
        /// <summary>
        /// The monthly, count and prepaid sources left-join their owner table on x.cdId, so records
        /// without an owner row are still returned, with the name turned into '' by ifnull.
        /// </summary>
        private static readonly PhotoSource Mon = new PhotoSource("MonCdInOutInfoHis", " left join MonCdBscInfo b on b.cdId=x.cdId", "x.cdId", "ifnull(b.name,'')", "b.uAddr", "月租车", "Monthly");
        private static readonly PhotoSource MonArea = new PhotoSource("MonCdInOutInAreaInfoHis", " left join MonCdBscInfo b on b.cdId=x.cdId", "x.cdId", "ifnull(b.name,'')", "b.uAddr", "月租车", "Monthly");
        private static readonly PhotoSource Num = new PhotoSource("NumCdInOutInfoHis", " left join NumCdBscInfo b on b.cdId=x.cdId", "x.cdId", "ifnull(b.name,'')", "b.uAddr", "计次车", "Count card");
        private static readonly PhotoSource AddMon = new PhotoSource("AddMonCdConsumeInfoPersonalHis", " left join AddMonCdBscInfo b on b.cdId=x.cdId", "x.cdId", "ifnull(b.name,'')", "b.uAddr", "储值车", "Prepaid");

        /// <summary>
        /// VIP joins on x.cd_id rather than x.cdId and has no address column, which is why
        /// GetVIPCdInOutInfoHisPhotoInfo has no address filter.
        /// </summary>
        private static readonly PhotoSource VIP = new PhotoSource("VIPCdInOutInfoHis", " left join VIPCdBscInfo b on b.cdId=x.cd_id", "x.cd_id", "ifnull(b.name,'')", null, "VIP车", "VIP");

        /// <summary>
        /// Reuses the current-data exit filter, so history queries apply the same device and time
        /// conditions as the current ones; only the table in the source differs.
        /// </summary>
        private static NowWhere Out(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            return NowPhotoSql.OutWhere(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }

        /// <summary>
        /// 临时车历史出场照片（cdCode、tikcodehis 为卡号/票号模糊匹配）
        /// </summary>
        public DataTable GetTmpCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string tikcodehis)
        {
            // cdCode and tikcodehis are both matched against x.cd_id, so the card number and the
            // ticket number search the same column.
            return NowPhotoSql.Out(Tmp, Out(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Like("x.cd_id", cdCode).Like("x.cd_id", tikcodehis), "");
        }

        /// <summary>
        /// 临时车区域历史出场照片
        /// </summary>
        public DataTable GetTmpCdInOutInfoHisPhotoInAreaInfo(string cdCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string tikcodehis)
        {
            return NowPhotoSql.Out(TmpArea, Out(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Like("x.cd_id", cdCode).Like("x.cd_id", tikcodehis), "");
        }

        /// <summary>
        /// Shared by the owner-card sources. cdCol names the owner-table card column (b.cdCode or
        /// b.cdNum). The address and name filters refer to alias b and the plate filter to
        /// x.outCarNo, so s must join its owner table as b.
        /// </summary>
        private static DataTable Card(PhotoSource s, string cdCol, string cdCode, string inDevName, string addr, string userName, string carNo, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            NowWhere w = Out(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Like(cdCol, cdCode).Like("b.uAddr", addr).Like("b.name", userName).Like("x.outCarNo", carNo);
            return NowPhotoSql.Out(s, w, "");
        }

        /// <summary>
        /// 月租车历史出场照片（卡编号、地址、车主姓名、出场车牌）
        /// </summary>
        public DataTable GetMonCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, string addr, string userName, string carNo, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            return Card(Mon, "b.cdCode", cdCode, inDevName, addr, userName, carNo, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }

        /// <summary>
        /// 月租车区域历史出场照片
        /// </summary>
        public DataTable GetMonCdInOutInAreaInfoHisPhotoInfo(string cdCode, string inDevName, string addr, string userName, string carNo, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            return Card(MonArea, "b.cdCode", cdCode, inDevName, addr, userName, carNo, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }

        /// <summary>
        /// 票（卡号为 20 位数字）历史出场照片
        /// </summary>
        public DataTable GetTckBargainInfoHisPhotoInfo(string tckCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // TckCondX is inserted as raw SQL before the fuzzy ticket match; it is the only thing
            // that separates ticket rows from temporary-car rows in the shared table.
            return NowPhotoSql.Out(Tck, Out(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Raw(NowDealPhotoSqlHandle.TckCondX).Like("x.cd_id", tckCode), "");
        }

        /// <summary>
        /// 储值车历史出场照片（cdCode 为储值卡编号）
        /// </summary>
        public DataTable GetAddMonCdPersonalHisPhotoInfo(string cdCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Prepaid cards are looked up by b.cdNum, and the address, owner-name and plate
            // filters receive empty strings because this method has no such parameters.
            return Card(AddMon, "b.cdNum", cdCode, inDevName, "", "", "", inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }

        /// <summary>
        /// 计次车历史出场照片
        /// </summary>
        public DataTable GetNumCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, string addr, string userName, string carNo, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            return Card(Num, "b.cdCode", cdCode, inDevName, addr, userName, carNo, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }

        /// <summary>
        /// 路段收费包月车历史入场照片（月租车历史记录，按入口、入场时间、车牌、地址、姓名）
        /// </summary>
        public DataTable GetMonPsCdInOutInfoHisPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            // The entry query passes the source to InWhere as well as to In, so the entry filter
            // is built against the same table and join as the select.
            return NowPhotoSql.In(Mon, NowPhotoSql.InWhere(Mon, inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName), "");
        }

        /// <summary>
        /// 路段收费包次车历史入场照片（计次车历史记录）
        /// </summary>
        public DataTable GetNumPsCdInOutInfoHisPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            return NowPhotoSql.In(Num, NowPhotoSql.InWhere(Num, inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName), "");
        }

        /// <summary>
        /// VIP 车历史出场照片（卡编号、车主姓名）
        /// </summary>
        public DataTable GetVIPCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, string userName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Filters on b.cdCode and b.name only; unlike Card, no plate filter is added.
            return NowPhotoSql.Out(VIP, Out(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm).Like("b.cdCode", cdCode).Like("b.name", userName), "");
        }
    }
}
