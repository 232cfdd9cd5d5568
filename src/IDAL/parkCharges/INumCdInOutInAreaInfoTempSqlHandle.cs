using System;
using System.Data;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：计次卡内嵌区域进出记录 NumCdInOutInAreaInfoTemp
    /// </summary>
    public interface INumCdInOutInAreaInfoTempSqlHandle
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        bool Add(PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp model);
        /// <summary>
        /// 按流水号更新出区域信息
        /// </summary>
        bool Update(PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp model);
        /// <summary>
        /// 该卡区域内的最近一条记录
        /// </summary>
        PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp GetModel(string cdId);
    }
}
