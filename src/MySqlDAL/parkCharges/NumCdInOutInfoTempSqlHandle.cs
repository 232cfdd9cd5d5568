/*
 * Forwards Add, Update and GetModel for count-card entry and exit records to one
 * CardInOutRecordSql bound to the NumCdInOutInfoTemp table; this class holds no SQL of its own.
 */
namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：计次卡进出场记录 NumCdInOutInfoTemp（读写见 CardInOutRecordSql）
    /// </summary>
    public class NumCdInOutInfoTempSqlHandle : IDAL.parkCharges.INumCdInOutInfoTempSqlHandle
    {
        /// <summary>
        /// Static, so every instance shares this single helper and its table name.
        /// </summary>
        private static readonly CardInOutRecordSql<PMS.Model.parkCharges.NumCdInOutInfoTemp> records = new CardInOutRecordSql<PMS.Model.parkCharges.NumCdInOutInfoTemp>("NumCdInOutInfoTemp");

        public NumCdInOutInfoTempSqlHandle()
        { }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.NumCdInOutInfoTemp model)
        {
            return records.Add(model);
        }

        /// <summary>
        /// 按流水号更新出场信息
        /// </summary>
        public bool Update(PMS.Model.parkCharges.NumCdInOutInfoTemp model)
        {
            return records.Update(model);
        }

        /// <summary>
        /// 该卡在内（dealTag=0）的最近一条记录；没有时为 null
        /// </summary>
        public PMS.Model.parkCharges.NumCdInOutInfoTemp GetModel(string cdId)
        {
            return records.GetModel(cdId);
        }
    }
}
