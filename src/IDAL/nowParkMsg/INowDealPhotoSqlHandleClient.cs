/*
 * Declares the client-side contract for current entry and exit photo lookups. Several card kinds
 * have a short overload with only devices and time windows and a longer one that adds an exit user
 * code and a language string, and callers choose between them by argument count. The _ListByPage
 * and _ListContainOut methods return a DataSet page, take nullable time bounds and end with a
 * ParkID. The plate methods look up by plate together with a park id or an order id.
 */
using System;
using System.Data;

namespace IDAL.nowParkMsg
{
    /// <summary>
    /// 接口层：当前出入场照片信息（客户端）
    /// </summary>
    public interface INowDealPhotoSqlHandleClient
    {
        DataTable GetMonCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName, int tag, string lan);
        /// <summary>
        /// This short overload takes only devices and windows. The later GetMonCdOutPhotoInfo adds
        /// outUserCode and lan.
        /// </summary>
        DataTable GetMonCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        /// <summary>
        /// This method takes four required bounds, two for entry and two for exit, plus a user code
        /// and a language name.
        /// </summary>
        DataTable GetErrorPayInfo(DateTime inTmBgn, DateTime inTmEnd, DateTime outTmBgn, DateTime outTmEnd, string userCode, string languageName);
        DataTable GetMonCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string lan);
        DataTable GetTmpCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, int tag, string lan);
        /// <summary>
        /// Either end of the entry window may be null. tag and tagPlate are separate int filters,
        /// and paging uses PageIndex and PageSize before lan and ParkID.
        /// </summary>
        DataSet GetTmpCdInPhotoInfo_ListByPage(string inDevName, DateTime? inTmBgTm, DateTime? inTmEndTm, string inCarNo, int tag, int tagPlate, int PageIndex, int PageSize, string lan, string ParkID);
        DataTable GetTmpCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        /// <summary>
        /// GetInOutListByPlate and GetOtherPlateInfoByPlate take a plate, then a park id or an
        /// order id, then a language string, and return a DataSet.
        /// </summary>
        DataSet GetInOutListByPlate(string CarNo, string parkId, string lan);
        DataSet GetOtherPlateInfoByPlate(string CarNo, string orderId, string Lan);
        DataTable GetTmpCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string LanguageName);
        /// <summary>
        /// Nullable&lt;DateTime&gt; is the same type as DateTime?, so all four bounds accept null.
        /// Here the paging arguments sit after outCarNo and before tag and ParkID.
        /// </summary>
        DataSet GetTmpCdOutPhotoInfo_ListByPage(string inDevName, Nullable<DateTime> inTmBgTm, Nullable<DateTime> inTmEndTm, string outDevName, Nullable<DateTime> outTmBgTm, Nullable<DateTime> outTmEndTm, string outUserCode, string LanguageName, string outCarNo, int PageIndex, int PageSize, int tag, string ParkID);
        DataTable GetTckBargainInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string lan);
        /// <summary>
        /// This method takes the same argument types in the same order as
        /// GetTmpCdInPhotoInfo_ListByPage, so one call can be switched to the other without
        /// changing its arguments.
        /// </summary>
        DataSet GetTmpCdInOutPhotoInfo_ListContainOut(string inDevName, Nullable<DateTime> inTmBgTm, Nullable<DateTime> inTmEndTm, string inCarNo, int tag, int tagPlate, int pageIndex, int pageSize, string lan, string ParkID);
        DataTable GetTckBargainOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        /// <summary>
        /// This overload adds outUserCode and LanguageName to the preceding
        /// GetTckBargainOutPhotoInfo.
        /// </summary>
        DataTable GetTckBargainOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string LanguageName);
        DataTable GetAddMonCdPersonalTmpInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string lan);
        DataTable GetAddMonCdPersonalTmOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        DataTable GetAddMonCdPersonalTmOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string lan);
        DataTable GetNumCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string addr, string userName, string carNum, string lan);
        DataTable GetNumCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName, string lan);
        /// <summary>
        /// The VIP and rent lookups take no language argument, unlike most of the lookups around
        /// them.
        /// </summary>
        DataTable GetVIPCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string userName);
        DataTable GetVIPCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string userName);
        DataTable GetCitizenInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string lan);
        DataTable GetCitizenOutPhoeoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string lan);
        DataTable GetRentCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo);
        DataTable GetRentCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode);
    }
}
