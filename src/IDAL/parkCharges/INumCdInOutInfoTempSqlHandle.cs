using System;
using System.Data;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：计次卡进出场记录 NumCdInOutInfoTemp
    /// </summary>
    public interface INumCdInOutInfoTempSqlHandle
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        bool Add(PMS.Model.parkCharges.NumCdInOutInfoTemp model);
        /// <summary>
        /// 按流水号更新出场信息
        /// </summary>
        bool Update(PMS.Model.parkCharges.NumCdInOutInfoTemp model);
        /// <summary>
        /// 该卡场内的最近一条记录
        /// </summary>
        PMS.Model.parkCharges.NumCdInOutInfoTemp GetModel(string cdId);
    }
}
