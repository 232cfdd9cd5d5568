/*
 * Declares the contract for querying historical entry and exit photo records. Each result comes
 * back as an untyped DataTable, so callers read its columns by name. The filters are device names,
 * text filters and begin/end DateTime pairs. Callers hold only this interface, and an implementing
 * class supplies the queries.
 */
using System;
using System.Data;

namespace IDAL.hisParkMsg
{
    /// <summary>
    /// 接口层 历史出入场照片查询
    /// </summary>
    public interface IHisPhotoSqlHandle
    {
        /// <summary>
        /// GetTmpCdInOutInfoHisPhotoInfo and GetTmpCdInOutInfoHisPhotoInAreaInfo share one
        /// parameter list, so a caller can switch between them without changing its arguments.
        /// </summary>
        DataTable GetTmpCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string tikcodehis);
        DataTable GetTmpCdInOutInfoHisPhotoInAreaInfo(string cdCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string tikcodehis);
        DataTable GetMonCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, string addr, string userName, string carNo, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        DataTable GetMonCdInOutInAreaInfoHisPhotoInfo(string cdCode, string inDevName, string addr, string userName, string carNo, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        DataTable GetTckBargainInfoHisPhotoInfo(string tckCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        DataTable GetAddMonCdPersonalHisPhotoInfo(string cdCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        DataTable GetNumCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, string addr, string userName, string carNo, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        /// <summary>
        /// Unlike most methods here, this one takes only an entry window, so no exit device or exit
        /// time can be given. GetNumPsCdInOutInfoHisPhotoInfo has the same shape.
        /// </summary>
        DataTable GetMonPsCdInOutInfoHisPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName);
        DataTable GetNumPsCdInOutInfoHisPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName);
        DataTable GetVIPCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, string userName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
    }
}
