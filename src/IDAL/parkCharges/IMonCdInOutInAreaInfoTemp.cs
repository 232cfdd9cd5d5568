using System;
using System.Data;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：月租车内嵌区域进出记录 MonCdInOutInAreaInfoTemp
    /// </summary>
    public interface IMonCdInOutInAreaInfoTemp
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        bool Add(PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp model);
        /// <summary>
        /// 按流水号更新出区域信息
        /// </summary>
        bool Update(PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp model);
        /// <summary>
        /// 该卡区域内的最近一条记录
        /// </summary>
        PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModel(string cdId);
        /// <summary>
        /// 卡号或入场车牌为 cdId、区域内的最近一条记录
        /// </summary>
        PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModelTY(string cdId);
        /// <summary>
        /// 该卡最近一条记录（不论是否已出区域）
        /// </summary>
        PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModelDescId(string cdId);
        /// <summary>
        /// 该卡入区域时间为 inTm 的记录
        /// </summary>
        PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetInAreaModelByInTm(string cdId, DateTime inTm);
        /// <summary>
        /// 该车牌在 InTm 及之后进入内嵌区域的记录（按入区域时间排序）
        /// </summary>
        DataTable GetModelNew(string inCarNo, DateTime InTm);
    }
}
