/*
 * Declares the server-side contract for looking up photos of current entries and exits by card
 * kind, plus two update methods. Entry lookups take an entry device and an entry time window with
 * plate, address or user filters. Exit lookups add an exit device and a separate exit window. All
 * lookups return DataTables.
 */
using System;
using System.Data;

namespace IDAL.nowParkMsg
{
    /// <summary>
    /// 接口层：当前出入场照片信息（服务端）
    /// </summary>
    public interface INowDealPhotoSqlHandle
    {
        DataTable GetMonCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName);
        /// <summary>
        /// Only the InArea entry lookups, this one and GetTmpCdInPhotoInAreaInfo, take an int
        /// abnormal filter.
        /// </summary>
        DataTable GetMonCdInInAreaPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName, int abnormal);
        DataTable GetMonCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string addr, string userName, string carNum);
        DataTable GetMonCdOutPhotoInAreaInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string addr, string userName, string carNum);
        DataTable GetMonCdPassbackPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName);
        /// <summary>
        /// Temporary-card entry lookups filter by cdid. The Export and ExportWithTck forms take
        /// exactly the same parameters.
        /// </summary>
        DataTable GetTmpCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string cdid);
        DataTable GetTmpCdInPhotoInfoExport(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string cdid);
        DataTable GetTmpCdInPhotoInfoExportWithTck(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string cdid);
        DataTable GetTmpCdInPhotoInAreaInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, int abnormal, string cdid);
        /// <summary>
        /// The entry window and the exit window are independent begin/end pairs. outticcode narrows
        /// the result to a ticket code.
        /// </summary>
        DataTable GetTmpCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outCarNum, string outticcode);
        DataTable GetTmpCdOutPhotoInAreaInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outCarNum, string outticcode);
        /// <summary>
        /// This lookup takes only the two devices and the two windows, with no plate or ticket
        /// filter.
        /// </summary>
        DataTable GetTmpCdOutAllPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        DataTable GetTckBargainInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string tckCode);
        DataTable GetTckBargainOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string tckCode);
        DataTable GetAddMonCdPersonalTmpInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo);
        DataTable GetAddMonCdPersonalTmOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm);
        DataTable GetNumCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string addr, string userName, string carNum);
        DataTable GetNumCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName);
        DataTable GetNumCdPassbackPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName);
        DataTable GetVIPCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string userName);
        DataTable GetVIPCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string userName);
        /// <summary>
        /// Both update methods are keyed by a serial number and a card code and return an int
        /// rather than a bool.
        /// </summary>
        int UpdateTmpInInareaInfo(string sernum, string cdcode);
        int UpdateTmpInCarNoInfo(string sernum, string cdcode);
    }
}
