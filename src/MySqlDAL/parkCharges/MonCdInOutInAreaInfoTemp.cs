/*
 * Reads and writes monthly cars' inner-area entry and exit records. Add, Update and GetModel
 * delegate to one static CardInOutRecordSql instance that every instance of this class shares. The
 * other lookups pass their own where-and-order text to its First method or query the table
 * directly. Several lookups accept either the card number or the entry plate in the same argument.
 */
using System;
using System.Data;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：月租车内嵌区域进出记录 MonCdInOutInAreaInfoTemp（dealTag 0 区域内，1 已出区域），记录以流水号 serialNum 识别
    /// </summary>
    public class MonCdInOutInAreaInfoTemp : IDAL.parkCharges.IMonCdInOutInAreaInfoTemp
    {
        private static readonly CardInOutRecordSql<PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp> records = new CardInOutRecordSql<PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp>("MonCdInOutInAreaInfoTemp");

        public MonCdInOutInAreaInfoTemp()
        { }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp model)
        {
            return records.Add(model);
        }

        /// <summary>
        /// 按流水号更新出区域信息（出区域时间、设备、操作员、照片、车牌、停留时长、处理标记、备注）
        /// </summary>
        public bool Update(PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp model)
        {
            return records.Update(model);
        }

        /// <summary>
        /// 该卡区域内（dealTag=0）的最近一条记录；没有时为 null
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModel(string cdId)
        {
            return records.GetModel(cdId);
        }

        /// <summary>
        /// 卡号或入场车牌为 cdId、区域内（dealTag=0）的最近一条记录
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModelTY(string cdId)
        {
            // One value is tried against both the card and the plate; the latest entry time wins,
            // then the highest id.
            return records.First("(cdId=@cdId or inCarNo=@cdId) and dealTag=0 order by inTm desc,id desc", P("@cdId", cdId ?? ""));
        }

        /// <summary>
        /// 该卡最近（id 最大）的一条记录，不论是否已出区域
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModelDescId(string cdId)
        {
            // Ordering by id rather than inTm means the last inserted row wins, even if its entry
            // time is earlier.
            return records.First("cdId=@cdId order by id desc", P("@cdId", cdId ?? ""));
        }

        /// <summary>
        /// 该卡入区域时间为 inTm 的记录
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetInAreaModelByInTm(string cdId, DateTime inTm)
        {
            // There is no dealTag filter, so a record that has already left the area is also
            // found.
            return records.First("cdId=@cdId and inTm=@inTm order by id desc",
                new MySqlParameter("@cdId", cdId ?? ""), DateParameter("@inTm", inTm));
        }

        /// <summary>
        /// 车牌（入场车牌或卡号）为 inCarNo、在 InTm 及之后进入内嵌区域的记录，按入区域时间排序（表名 MonCdInOutInAreaInfoTemp；
        /// 列 cdId、inTm、inDevAdr、outTm、outDevAdr、dealTag、inCarNo、outCarNo 等）
        /// </summary>
        public DataTable GetModelNew(string inCarNo, DateTime InTm)
        {
            // The lower bound is inclusive, so a record entering exactly at InTm is listed, and
            // rows come oldest first.
            DataSet ds = DbHelperMySQL.Query("select * from MonCdInOutInAreaInfoTemp where (inCarNo=@inCarNo or cdId=@inCarNo) and inTm>=@inTm order by inTm,id",
                new MySqlParameter("@inCarNo", inCarNo ?? ""), DateParameter("@inTm", InTm));
            return Named(ds, "MonCdInOutInAreaInfoTemp").Tables[0];
        }
    }
}
