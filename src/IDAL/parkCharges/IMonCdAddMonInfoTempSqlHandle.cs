using System;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：月卡开卡/续费记录 MonCdAddMonInfoTemp
    /// </summary>
    public interface IMonCdAddMonInfoTempSqlHandle
    {
        /// <summary>
        /// 增加一条记录（st_tm、ov_tm 为本次缴费后的有效期），返回新记录的 id
        /// </summary>
        int Add(PMS.Model.parkCharges.MonCdAddMonInfoTemp model, DateTime st_tm, DateTime ov_tm);
    }
}
