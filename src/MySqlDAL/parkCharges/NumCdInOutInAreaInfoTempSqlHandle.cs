/*
 * Forwards Add, Update and GetModel for count-card inner-area records to one CardInOutRecordSql
 * bound to the NumCdInOutInAreaInfoTemp table; this class adds no SQL of its own.
 */
namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：计次卡内嵌区域进出记录 NumCdInOutInAreaInfoTemp（读写见 CardInOutRecordSql）
    /// </summary>
    public class NumCdInOutInAreaInfoTempSqlHandle : IDAL.parkCharges.INumCdInOutInAreaInfoTempSqlHandle
    {
        /// <summary>
        /// Static, so every instance shares this single helper and its table name.
        /// </summary>
        private static readonly CardInOutRecordSql<PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp> records = new CardInOutRecordSql<PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp>("NumCdInOutInAreaInfoTemp");

        public NumCdInOutInAreaInfoTempSqlHandle()
        { }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp model)
        {
            return records.Add(model);
        }

        /// <summary>
        /// 按流水号更新出场信息
        /// </summary>
        public bool Update(PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp model)
        {
            return records.Update(model);
        }

        /// <summary>
        /// 该卡在内（dealTag=0）的最近一条记录；没有时为 null
        /// </summary>
        public PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp GetModel(string cdId)
        {
            return records.GetModel(cdId);
        }
    }
}
