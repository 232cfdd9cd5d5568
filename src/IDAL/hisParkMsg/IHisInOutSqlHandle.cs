/*
 * Declares history queries over in/out, bargain, top-up, passback and consumption records for
 * monthly, temporary, stored-value, count, VIP and citizen cards. Most calls take text filters
 * plus a DateTime range, and export calls also take a path. Paged calls take PageIndex and
 * PageSize, and many also return a second DataTable or an int count through an out parameter. Two
 * LY calls delete single history rows.
 */
using System;
using System.Data;

namespace IDAL.hisParkMsg
{
    /// <summary>
    /// 接口层 历史出入场记录查询
    /// </summary>
    public interface IHisInOutSqlHandle
    {
        /// <summary>
        /// This call is paged. It returns one DataTable directly and a second through out dt, which
        /// C# requires every implementation to assign. Abnormal is an int filter, and GateNo comes
        /// last, after the out parameter.
        /// </summary>
        DataTable GetMonCdInOutInfoHis(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType, int Abnormal, int PageIndex, int PageSize, out DataTable dt, string GateNo);
        /// <summary>
        /// Takes the same parameter list as GetMonCdInOutInfoHis.
        /// </summary>
        DataTable GetMonCdInOutInAreaInfoHis(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType, int Abnormal, int PageIndex, int PageSize, out DataTable dt, string GateNo);
        /// <summary>
        /// Unpaged form with no Abnormal or GateNo filter and no out parameter.
        /// </summary>
        DataTable GetMonCdInOutInfoHisOut(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType);
        /// <summary>
        /// Takes the monthly filters plus a path, Abnormal and GateNo, and returns an int rather
        /// than rows.
        /// </summary>
        int ExportMonCdInOutInfoHisOut(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType, string path, int Abnormal, string GateNo);
        /// <summary>
        /// Has the same shape as ExportMonCdInOutInfoHisOut.
        /// </summary>
        int ExportMonCdInOutInAreaInfoHis(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum, DateTime outTmBgn, DateTime outTmEnd, string cdType, string path, int Abnormal, string GateNo);
        /// <summary>
        /// Returns everything in a DataSet instead of through an out parameter. payTag and freetime
        /// are extra int filters.
        /// </summary>
        DataSet GetTmpCdInOutInfoHis(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string pcName, int PageIndex, int PageSize, int payTag, int freetime);
        /// <summary>
        /// Like GetTmpCdInOutInfoHis, but without freetime.
        /// </summary>
        DataSet GetTmpCdInOutAreaHis(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string pcName, int PageIndex, int PageSize, int payTag);
        /// <summary>
        /// Returns one DataTable directly and dt through an out parameter, instead of a DataSet.
        /// </summary>
        DataTable GetTmpCdInOutInfoHis_ZT(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string pcName, int PageIndex, int PageSize, out DataTable dt);
        /// <summary>
        /// Takes a path and payTag and returns a DataTable.
        /// </summary>
        DataTable GetTmpCdInOutInfoHisOut(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string path, int payTag);
        /// <summary>
        /// Takes a path but no payTag.
        /// </summary>
        DataTable GetTmpCdInOutInfoHisOut_HFH(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum, string path);
        /// <summary>
        /// Takes neither a path nor payTag.
        /// </summary>
        DataTable GetTmpCdInOutInfoHisOut_ZT(string cdCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string cdKdName, string carNum);
        /// <summary>
        /// Filters by ticket code, device, user, time range and chargeError.
        /// </summary>
        DataTable GetTckBargainInfoHis(string tckCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError);
        /// <summary>
        /// Takes the same filters as GetTckBargainInfoHis plus a path.
        /// </summary>
        DataTable ExportTckBargainInfoHis(string tckCode, string outDevName, string outUName, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string path);
        /// <summary>
        /// Takes no filter.
        /// </summary>
        DataTable GetAllTckCode();
        /// <summary>
        /// This call is paged with out dt. lan is a string filter.
        /// </summary>
        DataTable GetAddMonCdConsumeInfoPersonalHis(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string lan, int PageIndex, int PageSize, out DataTable dt);
        /// <summary>
        /// Unpaged form that takes a path.
        /// </summary>
        DataTable GetAddMonCdConsumeInfoPersonalHisOut(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, DateTime outTmBgn, DateTime outTmEnd, int chargeError, string path);
        /// <summary>
        /// This call is paged, but it returns an int RecordCount through out instead of a
        /// DataTable.
        /// </summary>
        DataTable GetMonCdPassbackInOutInfoHis(string cdCode, string devName, string uName, string pasAddr, string pasUserName, string pasCarNum, DateTime dealTmBgn, DateTime dealTmEnd, string cdType, int PageIndex, int PageSize, out int RecordCount);
        /// <summary>
        /// GetMonCdAddInfoTemp: paged, with GateNo placed after the out dt parameter, as in
        /// GetMonCdInOutInfoHis.
        /// </summary>
        DataTable GetMonCdAddInfoTemp(string cdType, string userName, string concact, string carNumber, string cdCode, string cashierCode, DateTime bgnTm, DateTime endTm, string LanguageType, int PageIndex, int PageSize, out DataTable dt, string GateNo);
        /// <summary>
        /// Unpaged, and takes a path.
        /// </summary>
        DataTable GetAddMonCdPrepareHisOut(string cdCode, string cashierName, string KindName, string UserName, string UserAdr, string CarNum, DateTime bgnTm, DateTime endTm, string LanguageType, string path);
        /// <summary>
        /// Unpaged form of GetMonCdAddInfoTemp that takes a path and keeps GateNo.
        /// </summary>
        DataTable ExportMonCdAddInfoTemp(string cdType, string userName, string concact, string carNumber, string cdCode, string cashierCode, DateTime bgnTm, DateTime endTm, string LanguageType, string path, string GateNo);
        DataTable GetNumCdInOutInfoHis(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, DateTime outTmBgn, DateTime outTmEnd);
        /// <summary>
        /// Takes the GetNumCdInOutInfoHis filters plus a path and returns an int.
        /// </summary>
        int ExportNumCdInOutInfoHis(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, DateTime outTmBgn, DateTime outTmEnd, string path);
        /// <summary>
        /// Unpaged, and takes no path.
        /// </summary>
        DataTable GetNumCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAdr, string CarNum, DateTime bgnTm, DateTime endTm, string LanguageType);
        /// <summary>
        /// This call is paged with out dt.
        /// </summary>
        DataTable GetAddMonCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAdr, string CarNum, DateTime bgnTm, DateTime endTm, string LanguageType, int PageIndex, int PageSize, out DataTable dt);
        /// <summary>
        /// Unpaged; filters by kind name and a deal-time range.
        /// </summary>
        DataTable GetNumCdPassbackInOutInfoHis(string cdCode, string devName, string uName, string UserName, string Address, string CarNo, string KindName, DateTime dealTmBgn, DateTime dealTmEnd);
        /// <summary>
        /// Deletes by a serial number string and returns a bool.
        /// </summary>
        bool DeleteTmpCdOutInfoTempOutHis_LY(string serialNum);
        /// <summary>
        /// Deletes by an int Id and returns a bool.
        /// </summary>
        bool DeleteMonAddInfoTempHis_LY(int Id);
        /// <summary>
        /// AbNormal and isCash are int filters. No paging.
        /// </summary>
        DataTable GetVIPCdOutInfoTemp(string cdCode, string outDevName, string UserName, string uName, DateTime bgnTm, DateTime endTm, int AbNormal, int isCash);
        /// <summary>
        /// This call is paged with out dt. cash is an int filter.
        /// </summary>
        DataTable GetCitizenCdOutInfoHis(string outDevName, string outUerName, DateTime bgnTm, DateTime endTm, int chargeError, int cash, int PageIndex, int PageSize, out DataTable dt);
    }
}
