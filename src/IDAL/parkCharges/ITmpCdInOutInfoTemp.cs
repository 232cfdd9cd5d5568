using System;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：临时车进出场记录 TmpCdInOutInfoTemp（kind 2 时读写月租车进出场记录 MonCdInOutInfoTemp）
    /// </summary>
    public interface ITmpCdInOutInfoTemp
    {
        /// <summary>
        /// 该票号/卡号在场（未出场）的最近一条记录
        /// </summary>
        PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModel(string code);
        /// <summary>
        /// 该卡号在停车场内（未出场）的最近一条记录；parkId 为空时不限停车场
        /// </summary>
        PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModel(string cdId, string parkId);
        /// <summary>
        /// 按卡号与入场时间（容差 60 秒，取最接近的）获取记录
        /// </summary>
        PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByCardIDAndInTime(string cardId, DateTime inTm);
        /// <summary>
        /// 设备上最近一辆车：way 0 按入口设备（入场时间），1 按出口设备（出场时间）
        /// </summary>
        PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByIndevice(string devAdr, int way);
        /// <summary>
        /// 该票号/卡号的最近一条记录（含已出场）
        /// </summary>
        PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByCode(string code);
        /// <summary>
        /// 按流水号获取记录：先月租车在场记录，再临时车在场记录，都没有时取该流水号最近的记录
        /// </summary>
        PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelBySerialNum(string serialNum);
        /// <summary>
        /// 该卡在场（未出场）的最近一条记录：kind 2 查月租车记录，其他查临时车记录；parkId 为空时不限停车场
        /// </summary>
        PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelDescId(string cdId, int kind, string parkId);
        /// <summary>
        /// 该车牌在场（未出场）的最近一条记录
        /// </summary>
        PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByLPN(string plate);
        /// <summary>
        /// 该卡号在内嵌区域内（未出区域）的最近一条记录
        /// </summary>
        PMS.Model.parkCharges.TmpCdInOutInfoTemp GetInArea(string cdId);
        /// <summary>
        /// 是否有该票号/卡号的记录
        /// </summary>
        bool Exists(string code);
        /// <summary>
        /// 该票号/卡号是否已使用过该优惠券
        /// </summary>
        bool ExistCoupon(string couponCode, string cdId);
        /// <summary>
        /// 增加一条入场记录
        /// </summary>
        bool Add(PMS.Model.parkCharges.TmpCdInOutInfoTemp model);
        /// <summary>
        /// 增加一条内嵌区域入场记录
        /// </summary>
        bool AddInArea(PMS.Model.parkCharges.TmpCdInOutInfoTemp model);
        /// <summary>
        /// 更新一条临时车记录
        /// </summary>
        bool Update(PMS.Model.parkCharges.TmpCdInOutInfoTemp model);
        /// <summary>
        /// 更新一条记录（kind 2 为月租车记录，其他为临时车记录）
        /// </summary>
        bool Update(PMS.Model.parkCharges.TmpCdInOutInfoTemp model, int kind);
        bool UpdateOne(PMS.Model.parkCharges.TmpCdInOutInfoTemp model);
        /// <summary>
        /// 更新记录的费率编号
        /// </summary>
        bool UpdateRateID(PMS.Model.parkCharges.TmpCdInOutInfoTemp model);
        /// <summary>
        /// 清除停在该区域出口的在场车辆的出口信息（grade 0 外场，大于0 内嵌区域）
        /// </summary>
        bool ClearExitInfoByArea(string areaId, string grade);
        /// <summary>
        /// 该车牌是否有未上报的 ETC 停车场消费请求
        /// </summary>
        bool GetCarParkConsumptionReqNoUpload(string plate);
        /// <summary>
        /// 按流水号删除在场记录（tag 2 月租车，其他临时车），并把该卡置为离场
        /// </summary>
        bool AllCdInfo_DeleteBySerialNum(string serialNum, int tag);
    }
}
