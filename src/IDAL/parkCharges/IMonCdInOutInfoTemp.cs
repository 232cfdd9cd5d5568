/*
 * Declares access to monthly-card in/out records. Inserts and updates are keyed by serial number,
 * and lookups go by device, card and time, URL, serial number, or plate and date. The AsTmp
 * members read or rewrite a serial-number record through the temporary-card model instead of the
 * monthly one.
 */
using System;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：月租车进出场记录 MonCdInOutInfoTemp
    /// </summary>
    public interface IMonCdInOutInfoTemp
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        bool Add(PMS.Model.parkCharges.MonCdInOutInfoTemp model);
        /// <summary>
        /// 按流水号更新出场、缴费信息
        /// </summary>
        bool Update(PMS.Model.parkCharges.MonCdInOutInfoTemp model);
        /// <summary>
        /// 按流水号更新所有字段
        /// </summary>
        bool UpdateAll(PMS.Model.parkCharges.MonCdInOutInfoTemp model);
        /// <summary>
        /// 按流水号用临时车进出模型更新所有字段
        /// </summary>
        bool UpdateAllAsTmp(PMS.Model.parkCharges.TmpCdInOutInfoTemp model);
        PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByIndevice(string devAdr, int way);
        /// <summary>
        /// GetModelByInTm and GetModelByNotInTm take the same card id and entry time, so the caller
        /// chooses between them by method, not by arguments.
        /// </summary>
        PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByInTm(string cdId, DateTime InTm);
        PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByOutTm(string cd_id, DateTime outTm);
        PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByUrl(string url);
        PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByNotInTm(string cdId, DateTime InTm);
        PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelBySerialNum(string serialNum);
        /// <summary>
        /// Returns the temporary-card model for a serial number, pairing with UpdateAllAsTmp.
        /// </summary>
        PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelBySerialNumAsTmp(string serialNum);
        /// <summary>
        /// 该卡在场（未出场）的最近一条记录
        /// </summary>
        PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelDesc(string cdId, string parkId);
        /// <summary>
        /// 该车牌某日（yyyy-MM-dd）入场、已出场的最近一条记录
        /// </summary>
        PMS.Model.parkCharges.MonCdInOutInfoTemp GetModel_NowDate(string plateNo, string Date, string parkId);
        /// <summary>
        /// 一车多位：本车离场后，同订单中车位满时入场（按临时车收费）的在场车停止收费
        /// </summary>
        bool UpdateMorethanSpaces(string orderId, string strplateno, DateTime outTm, ref string cdId, string serialNum);
        /// <summary>
        /// AddTransfer and GetTransferModelBySerialNum form a separate pair for transfer records,
        /// read back by serial number.
        /// </summary>
        bool AddTransfer(PMS.Model.parkCharges.MonCdInOutInfoTemp monCdInOutInfoTempModel);
        PMS.Model.parkCharges.MonCdInOutInfoTemp GetTransferModelBySerialNum(string serialNum);
    }
}
