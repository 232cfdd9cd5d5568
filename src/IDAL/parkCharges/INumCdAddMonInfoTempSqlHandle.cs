using System;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：计次卡充值记录 NumCdAddMonInfoTemp
    /// </summary>
    public interface INumCdAddMonInfoTempSqlHandle
    {
        /// <summary>
        /// 增加一条记录（st_tm、ov_tm 为本次缴费后的有效期），返回新记录的 id
        /// </summary>
        int Add(PMS.Model.parkCharges.NumCdAddMonInfoTemp model, DateTime st_tm, DateTime ov_tm);
    }
}
