/*
 * Declares query and export methods over the current records for each card kind, covering entries,
 * exits, top-ups, passback, coupons, gate openings, shift handover and day-end. Methods come in
 * families that share one filter list. A family usually has a paged Get, an Export or ...Out
 * variant that takes a file path, and often an InArea or ByParkID twin with different trailing
 * arguments. Extra results come back through an out int, an out int next to a DataSet, or a second
 * out DataTable, depending on the method. Read each signature before wiring up paging.
 */
using System;
using System.Data;

namespace IDAL.nowParkMsg
{
    /// <summary>
    /// 接口层：当前（临时表）出入场、充值、优惠券、开闸、交班、日结记录查询
    /// </summary>
    public interface INowCdDealSqlHandle
    {
        /// <summary>
        /// This method has the longest filter list of the monthly exit queries, ending with ParkID
        /// and dealTag. Besides the returned table, a second DataTable comes back through the out
        /// parameter dt.
        /// </summary>
        DataTable GetMonCdOutInfoTemp(string cdType, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, int Abnormal, string GateNo, int PageIndex, int PageSize, out DataTable dt, string ParkID, int dealTag);
        /// <summary>
        /// The four json coupon queries take their filters as one json string instead of typed
        /// parameters. They page through page and pageSize and report totalcount through an out
        /// int. The ByParkID forms insert a park id just before that out parameter.
        /// </summary>
        DataSet T_Trade_Couponinfo(string json, int page, int pageSize, out int totalcount);
        DataSet T_Trade_CouponinfoByParkID(string json, int page, int pageSize, string ParkID, out int totalcount);
        DataSet T_Trade_Couponinfo_LTFreeinfo(string json, int page, int pageSize, out int totalcount);
        DataSet T_Trade_Couponinfo_LTFreeinfoByParkID(string json, int page, int pageSize, string ParkID, out int totalcount);
        /// <summary>
        /// This method has the same filters as GetMonCdOutInfoTemp but without the trailing ParkID
        /// and dealTag. A call to one cannot be moved to the other without changing its arguments.
        /// </summary>
        DataTable GetMonCdOutInAreaInfoTemp(string cdType, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, int Abnormal, string GateNo, int PageIndex, int PageSize, out DataTable dt);
        /// <summary>
        /// This method takes no paging arguments and no out parameter.
        /// </summary>
        DataTable GetMonCdOutInfoTempOut(string cdType, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm);
        /// <summary>
        /// This method returns an int instead of rows and takes a path. Its first parameter is
        /// cdTypes, and it adds a carType filter that the paged Get form does not take.
        /// </summary>
        int ExportMonCdOutInfoTempOut(string cdTypes, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, string path, int Abnormal, string carType);
        int ExportMonCdOutInAreaInfoTempOut(string cdTypes, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, string path, int Abnormal, string carType);
        /// <summary>
        /// This method reports its total through out int RecordCount rather than through an out
        /// table like the monthly exit queries above.
        /// </summary>
        DataTable GetMonCdInInfoTemp(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string GateNo, int PageIndex, int PageSize, out int RecordCount);
        /// <summary>
        /// ParkID comes before the out RecordCount and infoType comes after it. Callers passing
        /// arguments by position must keep that order.
        /// </summary>
        DataTable GetMonCdInInfoTempByParkID(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string GateNo, int PageIndex, int PageSize, string ParkID, out int RecordCount, int infoType);
        /// <summary>
        /// Compared with GetMonCdInInfoTemp, the InArea form has carType in the slot where GateNo
        /// sits.
        /// </summary>
        DataTable GetMonCdInInAreaInfoTemp(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string carType, int PageIndex, int PageSize, out int RecordCount);
        int ExportMonCdInInfoTemp(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string path, string carType);
        int ExportMonCdInInAreaInfoTemp(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string path, string carType);
        /// <summary>
        /// validBgn and validEnd are nullable, so a caller may pass null for the validity bounds
        /// while bgnTm and endTm stay required.
        /// </summary>
        DataTable GetMonCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string LanguageType, string GateNo, int PageIndex, int PageSize, out DataTable dt);
        /// <summary>
        /// Despite its Export name, this method returns a DataTable rather than an int, while still
        /// taking a path.
        /// </summary>
        DataTable ExportMonCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string LanguageType, string path, string carType);
        DataTable ExportMonCdPassbackInOutInfoTemp(string cdCode, string KindName, string devName, string uName, string pasUserName, string pasCarNum, string pasAddr, DateTime dealTmBgTm, DateTime dealTmEndTm, string path);
        /// <summary>
        /// The paged passback query takes a single deal-time window, from dealTmBgTm to
        /// dealTmEndTm, instead of separate entry and exit windows.
        /// </summary>
        DataTable GetMonCdPassbackInOutInfoTemp(string cdCode, string KindName, string devName, string uName, string pasUserName, string pasCarNum, string pasAddr, DateTime dealTmBgTm, DateTime dealTmEndTm, int PageIndex, int PageSize, out int RecordCount);
        /// <summary>
        /// This lookup uses a card id and a device address and takes no time window.
        /// </summary>
        DataTable GetMonCdPassbackInOutInfoTempByCdId(string cdId, string devAdr);
        /// <summary>
        /// Both delete methods in this interface report their result as a bool. This one is keyed
        /// by an int id, and DeleteTmpCdOutInfoTempOut_LY is keyed by a string serial number.
        /// </summary>
        bool DeleteMonAddInfoTemp_LY(int Id);
        /// <summary>
        /// The temporary-card entry and exit queries from here down all take chargeError as an int
        /// filter.
        /// </summary>
        DataTable GetTmpCdInInfoTemp(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, out int RecordCount);
        /// <summary>
        /// This method uses the same split as GetMonCdInInfoTempByParkID: ParkID comes before the
        /// out RecordCount and infoType after it.
        /// </summary>
        DataTable GetTmpCdInInfoTempByParkID(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, string ParkID, out int RecordCount, int infoType);
        /// <summary>
        /// This overload of T_Trade_Couponinfo adds nullable date bounds, a merchant name and an
        /// int tag. It reports RecordCount through an out int next to the returned DataSet.
        /// Overload resolution picks it by these extra arguments.
        /// </summary>
        DataSet T_Trade_Couponinfo(string json, DateTime? bgnTmD, DateTime? endTmD, string merchantName, int tag, int PageIndex, int PageSize, out int RecordCount);
        /// <summary>
        /// The Export and ExportWithTck forms still take PageIndex and PageSize but have no out
        /// count, so the caller gets no total from them.
        /// </summary>
        DataTable GetTmpCdInInfoTempExportWithTck(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize);
        DataTable GetTmpCdInInfoTempExport(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize);
        DataTable GetTmpCdInAreaTemp(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, out int RecordCount);
        DataTable GetTmpCdInAreaTempExportWithTck(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize);
        DataTable GetTmpCdInAreaTempExport(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize);
        /// <summary>
        /// The _ZT form takes no paging arguments.
        /// </summary>
        DataTable GetTmpCdInInfoTemp_ZT(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm);
        /// <summary>
        /// Like the Export methods, this method takes a path, but it returns a DataTable.
        /// </summary>
        DataTable GetTmpCdInInfoTempOut(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, string path);
        /// <summary>
        /// The temporary-card exit queries return a DataSet and add abnormal, a PC name, payTag and
        /// freetime to the shared filters. Only this first one also takes ParkID and dealTag.
        /// </summary>
        DataSet GetTmpCdOutInfoTemp(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime, string ParkID, int dealTag);
        DataSet GetTmpCdOutInfoTempExport(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime);
        DataSet GetTmpCdOutInfoTempExportWhithTck(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime);
        DataSet GetTmpCdOutAreaTemp(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime);
        DataSet GetTmpCdOutAreaTempExport(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime);
        DataSet GetTmpCdOutAreaTempExportWithTck(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime);
        /// <summary>
        /// The _ZT exit form returns a DataTable plus a second out DataTable and drops payTag and
        /// freetime.
        /// </summary>
        DataTable GetTmpCdOutInfoTemp_ZT(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, out DataTable dt);
        DataTable GetTmpCdOutInfoTempOut(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, string path, int pagTag);
        DataTable GetTmpCdOutInfoTempOut_HFH(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, string path);
        DataTable GetTmpCdOutInfoTempOut_ZT(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError);
        bool DeleteTmpCdOutInfoTempOut_LY(string serialNum);
        /// <summary>
        /// The gate-opening and shift record queries take a time window, a user code and a device
        /// or PC address, then page and pageSize. They return a DataSet with no out total.
        /// </summary>
        DataSet GetGateRecord(DateTime timeS, DateTime timeE, string userCode, string devAdr, int page, int pageSize);
        DataSet GetClassRecord(DateTime timeS, DateTime timeE, string userCode, string pcAdr, int page, int pageSize);
        /// <summary>
        /// Day-end records are only paged; no other filter is taken.
        /// </summary>
        DataSet GetDailyRecord(int PageIndex, int PageSize);
        /// <summary>
        /// Here page and pageSize come first and the time window comes last, the reverse of
        /// GetGateRecord and GetClassRecord.
        /// </summary>
        DataSet LocalCouponRecord(int page, int pageSize, int type, int isUse, DateTime timeS, DateTime timeE);
        /// <summary>
        /// The Out-suffixed consumption and top-up forms in this group take a path and no paging
        /// arguments.
        /// </summary>
        DataTable GetAddMonCdIConsumeInfoPersonalTempOutOut(string cdCode, string outDevName, string inDevName, string outUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, string path);
        /// <summary>
        /// RecordCountIn is an out DataTable here and in GetAddMonCdAddMonInfoTemp, while
        /// GetAddMonCdIConsumeInfoPersonalTempIn declares it as an out int.
        /// </summary>
        DataTable GetAddMonCdIConsumeInfoPersonalTempOut(string cdCode, string outDevName, string inDevName, string outUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, string LanguageName, int index, int PageSize, out DataTable RecordCountIn);
        DataTable GetAddMonCdIConsumeInfoPersonalTempIn(string cdCode, string inDevName, string inUName, string KindName, string UserName, string carNum, string userAddress, DateTime bgnTm, DateTime endTm, int index, int PageSize, out int RecordCountIn);
        DataTable GetAddMonCdIConsumeInfoPersonalTempInOut(string cdCode, string inDevName, string inUName, string KindName, string UserName, string carNum, string userAddress, DateTime bgnTm, DateTime endTm, string path);
        DataTable GetAddMonCdAddMonInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string lan, int index, int PageSize, out DataTable RecordCountIn);
        DataTable GetAddMonCdAddMonInfoTempOut(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string lan, string path);
        /// <summary>
        /// The Num card queries below are unpaged. Each Get and GetOut pair shares one parameter
        /// list, and the matching int-returning Export adds only a path.
        /// </summary>
        DataTable GetNumCdInInfoTemp(string cdCode, string inDevName, string inUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm);
        DataTable GetNumCdInInfoTempOut(string cdCode, string inDevName, string inUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm);
        int ExportNumCdInInfoTemp(string cdCode, string inDevName, string inUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm, string path);
        DataTable GetNumCdOutInfoTemp(string cdCode, string outArea, string inArea, string KindName, string UserName, string carNum, string UserAddress, DateTime bgnTm, DateTime endTm);
        DataTable GetNumCdOutInfoTempOut(string cdCode, string outArea, string inArea, string KindName, string UserName, string carNum, string UserAddress, DateTime bgnTm, DateTime endTm);
        int ExportNumCdOutInfoTemp(string cdCode, string outArea, string inArea, string KindName, string UserName, string carNum, string UserAddress, DateTime bgnTm, DateTime endTm, string path);
        /// <summary>
        /// This query has the same nullable validity bounds as the monthly top-up query. It takes
        /// no paging arguments.
        /// </summary>
        DataTable GetNumCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string LanguageType);
        DataTable GetNumCdPassbackInOutInfoTempByCdId(string cdId, string devAdr);
        DataTable GetNumCdPassbackInOutInfoTemp(string cdCode, string devName, string uName, string pasKindName, string pasUserName, string pasCarNum, string pasAddr, DateTime dealTmBgTm, DateTime dealTmEndTm);
        /// <summary>
        /// Every date bound here is nullable, so the caller may pass null for any end of the entry
        /// or exit validity window. tag is a string, not an int.
        /// </summary>
        DataTable GetCardInPowerInfo(string tag, string User, DateTime? invalidBgn, DateTime? invalidEnd, DateTime? outvalidBgn, DateTime? outvalidEnd);
        DataTable GetReportCardInPowerInfo(string Type, string User, DateTime? invalidBgn, DateTime? invalidEnd, string RoomNo);
        DataTable GetVIPCdInInfoTemp(string cdCode, string inDevName, string UserName, DateTime bgnTm, DateTime endTm);
        /// <summary>
        /// AbNormal and isCash are int filters, and the method takes no paging arguments.
        /// </summary>
        DataTable GetVIPCdOutInfoTemp(string cdCode, string outDevName, string UserName, string uName, DateTime bgnTm, DateTime endTm, int AbNormal, int isCash);
        /// <summary>
        /// The citizen entry query reports out int RecordCount. The citizen exit query returns a
        /// second out DataTable dt instead.
        /// </summary>
        DataTable GetCitizenCdInInfoTemp(string inDevName, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, out int RecordCount);
        DataTable GetCitizenCdOutInfoTemp(string outDevName, string outUerName, DateTime bgnTm, DateTime endTm, int chargeError, int cash, int PageIndex, int PageSize, out DataTable dt);
    }
}
