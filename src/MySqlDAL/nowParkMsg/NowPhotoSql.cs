/*
 * Builds the photo-list queries for each vehicle category. A PhotoSource holds the FROM clause and
 * the per-category column expressions. InCols and OutCols turn it into a select list, InWhere,
 * OutWhere, Tag and Plate add filters to a NowWhere, and In and Out pass everything to NowSql.List
 * with the newest records first. Every source aliases its record table as x and its device joins
 * as di and do, so one set of column and filter strings fits every category. UpdatePic writes a
 * photo value back to a named table by serial number.
 */
using System;
using System.Data;

namespace MySqlDAL.nowParkMsg
{
    /// <summary>
    /// 照片查询的记录来源（别名 x 为进出记录，b 为卡资料，di/do 为入口/出口设备）
    /// </summary>
    internal class PhotoSource
    {
        /// <summary>
        /// Holds the whole FROM clause with its joins, so callers place it straight after "from".
        /// </summary>
        public string From;
        /// <summary>
        /// Card-number column expression; the tables differ between cdId and cd_id, e.g. Tmp uses
        /// x.cd_id.
        /// </summary>
        public string CdId;
        /// <summary>
        /// An SQL expression. Sources without a card-info join use the literal '' so the userName
        /// column still exists; InWhere compares against "''" to detect this.
        /// </summary>
        public string UserName;
        /// <summary>
        /// Null when the source has no address column; InWhere then skips the address filter.
        /// </summary>
        public string Addr;
        public string KindZh;
        public string KindEn;

        internal PhotoSource(string table, string join, string cdId, string userName, string addr, string kindZh, string kindEn)
        {
            // The join text must be empty or start with a space because it follows " x" directly,
            // e.g. for Tmp: "TmpCdInOutInfoTemp x left join DevConnDevInfo di on ... left join
            // DevConnDevInfo do on ...".
            From = table + " x" + join + " left join DevConnDevInfo di on di.devAdr=x.inDevAdr left join DevConnDevInfo do on do.devAdr=x.outDevAdr";
            CdId = cdId;
            UserName = userName;
            Addr = addr;
            KindZh = kindZh;
            KindEn = kindEn;
        }

        public static readonly PhotoSource Mon = new PhotoSource("MonCdInOutInfoTemp", " left join MonCdBscInfo b on b.cdId=x.cdId", "x.cdId", "ifnull(b.name,'')", "b.uAddr", "月租车", "Monthly");
        public static readonly PhotoSource MonArea = new PhotoSource("MonCdInOutInAreaInfoTemp", " left join MonCdBscInfo b on b.cdId=x.cdId", "x.cdId", "ifnull(b.name,'')", "b.uAddr", "月租车", "Monthly");
        public static readonly PhotoSource Tmp = new PhotoSource("TmpCdInOutInfoTemp", "", "x.cd_id", "''", null, "临时车", "Temporary");
        public static readonly PhotoSource TmpArea = new PhotoSource("TmpCdInOutInAreaInfoTemp", "", "x.cd_id", "''", null, "临时车", "Temporary");
        /// <summary>
        /// Reads the same table as Tmp and differs only in its kind labels.
        /// </summary>
        public static readonly PhotoSource Tck = new PhotoSource("TmpCdInOutInfoTemp", "", "x.cd_id", "''", null, "票", "Ticket");
        public static readonly PhotoSource Num = new PhotoSource("NumCdInOutInfoTemp", " left join NumCdBscInfo b on b.cdId=x.cdId", "x.cdId", "ifnull(b.name,'')", "b.uAddr", "计次车", "Count card");
        public static readonly PhotoSource AddMon = new PhotoSource("AddMonCdConsumeInfoPersonalTemp", " left join AddMonCdBscInfo b on b.cdId=x.cdId", "x.cdId", "ifnull(b.name,'')", "b.uAddr", "储值车", "Prepaid");
        /// <summary>
        /// VIP joins the card table on x.cd_id and exposes a name but no address (Addr is null).
        /// </summary>
        public static readonly PhotoSource VIP = new PhotoSource("VIPCdInOutInfoTemp", " left join VIPCdBscInfo b on b.cdId=x.cd_id", "x.cd_id", "ifnull(b.name,'')", null, "VIP车", "VIP");
        public static readonly PhotoSource Citizen = new PhotoSource("CitizenInOutInfoTemp", "", "x.cd_id", "''", null, "市民车", "Citizen");
        public static readonly PhotoSource Rent = new PhotoSource("RentCdInOutInfoTemp", "", "x.cd_id", "''", null, "包时车", "Rental");

        /// <summary>
        /// 车辆类别名称列（按语言：zh 开头或空为中文，否则英文）
        /// </summary>
        public string Kind(string lan)
        {
            // Null, empty or any "zh..." value in any letter case picks the Chinese label.
            // Kind("en") on Mon gives 'Monthly' as cdKind, a quoted literal built into the SQL
            // text.
            bool zh = string.IsNullOrEmpty(lan) || lan.StartsWith("zh", StringComparison.OrdinalIgnoreCase);
            return "'" + (zh ? KindZh : KindEn) + "' as cdKind";
        }
    }

    /// <summary>
    /// 出入场照片列表的公用查询。各类车辆的入场照片列相同（serialNum,cdId,inCarNo,inTm,inDevAdr,inDevName,inPic,userName,cdKind），
    /// 出场照片列相同（另有 outCarNo,outTm,outDevAdr,outDevName,outPic,outUserCode），可直接 Merge 成一张表。
    /// </summary>
    internal static class NowPhotoSql
    {
        public static string InCols(PhotoSource s, string lan)
        {
            // The column order is the same for every source, so tables from different sources line
            // up column for column.
            return "x.serialNum," + s.CdId + " as cdId,x.inCarNo,x.inTm,x.inDevAdr,ifnull(di.devName,'') as inDevName,x.inPic," + s.UserName + " as userName," + s.Kind(lan);
        }

        public static string OutCols(PhotoSource s, string lan)
        {
            return "x.serialNum," + s.CdId + " as cdId,x.inCarNo,x.outCarNo,x.inTm,x.outTm,x.inDevAdr,ifnull(di.devName,'') as inDevName,x.outDevAdr,ifnull(do.devName,'') as outDevName,"
                + "x.inPic,x.outPic,x.outUserCode," + s.UserName + " as userName," + s.Kind(lan);
        }

        /// <summary>
        /// 入场照片条件：入口名称、入场时间、车牌、地址、姓名
        /// </summary>
        public static NowWhere InWhere(PhotoSource s, string inDevName, DateTime? inTmBgTm, DateTime? inTmEndTm, string inCarNo, string addr, string userName)
        {
            // Each Like or Range adds a clause only for a non-empty value, so null inputs leave
            // that field unfiltered.
            NowWhere w = new NowWhere().Like("di.devName", inDevName).Range("x.inTm", inTmBgTm, inTmEndTm).Like("x.inCarNo", inCarNo);
            if (s.Addr != null)
            {
                w.Like(s.Addr, addr);
            }
            // Sources whose UserName is the literal '' have an empty join and so no b alias; the
            // name filter is dropped for them.
            if (s.UserName != "''")
            {
                w.Like("b.name", userName);
            }
            return w;
        }

        /// <summary>
        /// 出场照片条件：入口名称、入场时间、出口名称、出场时间（只含已出场记录）
        /// </summary>
        public static NowWhere OutWhere(string inDevName, DateTime? inTmBgTm, DateTime? inTmEndTm, string outDevName, DateTime? outTmBgTm, DateTime? outTmEndTm)
        {
            // The outTm check comes first so only exited records return even when no exit time
            // range is given.
            return new NowWhere().Raw("x.outTm is not null").Like("di.devName", inDevName).Range("x.inTm", inTmBgTm, inTmEndTm)
                .Like("do.devName", outDevName).Range("x.outTm", outTmBgTm, outTmEndTm);
        }

        /// <summary>
        /// 场内状态：0 不限，1 场内（dealTag=0），2 已出场（dealTag=1）
        /// </summary>
        public static NowWhere Tag(NowWhere w, int tag)
        {
            // Any other tag adds nothing; the same NowWhere is changed and returned so calls can
            // chain.
            if (tag == 1)
            {
                w.Raw("x.dealTag=0");
            }
            else if (tag == 2)
            {
                w.Raw("x.dealTag=1");
            }
            return w;
        }

        /// <summary>
        /// 车牌识别：0 不限，1 有车牌，2 无车牌
        /// </summary>
        public static NowWhere Plate(NowWhere w, int tagPlate)
        {
            // An empty inCarNo counts as no plate; a NULL inCarNo matches neither condition in
            // SQL.
            if (tagPlate == 1)
            {
                w.Raw("x.inCarNo<>''");
            }
            else if (tagPlate == 2)
            {
                w.Raw("x.inCarNo=''");
            }
            return w;
        }

        public static DataTable In(PhotoSource s, NowWhere w, string lan)
        {
            // The id tiebreak gives records with the same entry time a fixed order.
            return NowSql.List(InCols(s, lan), s.From, w, "x.inTm desc,x.id desc");
        }

        public static DataTable Out(PhotoSource s, NowWhere w, string lan)
        {
            return NowSql.List(OutCols(s, lan), s.From, w, "x.outTm desc,x.id desc");
        }

        /// <summary>
        /// 更新一条记录的照片（按流水号），返回影响行数
        /// </summary>
        public static int UpdatePic(string table, string column, string serialNum, string pic)
        {
            // Table and column are joined into the SQL text, while the values go in as parameters.
            // A null pic or serialNum is sent as an empty string.
            return DbHelperMySQL.ExecuteSql("update " + table + " set " + column + "=@pic where serialNum=@serialNum",
                new MySqlConnector.MySqlParameter("@pic", pic ?? ""), new MySqlConnector.MySqlParameter("@serialNum", serialNum ?? ""));
        }
    }
}
