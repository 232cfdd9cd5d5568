/*
 * Wraps one data-access handle and exposes queries and exports over parking pass records. These
 * cover monthly-card entries and exits, temporary-vehicle entries and exits, renewals, coupons,
 * gate, shift and daily records, VIP and citizen passes, and card permission lookups. Almost every
 * public method forwards its arguments, in declaration order, to the same-named method on that
 * handle and returns its result, so filtering, paging and file output are decided in the data
 * layer. The five coupon methods differ only in that they unwrap a DataSet and return its first
 * table. GetCardInPowerInfo alone has its own logic: it picks between one combined query and
 * separate per-tag queries whose results it merges. The handle is the only state kept, so calls
 * need no particular order.
 */
using System;
using System.Data;
using IDAL.nowParkMsg;
using DALFactory;

namespace PMS.BLL.nowParkMsg
{
    /// <summary>
    /// Business-layer facade over the current-deal data access. It holds no data of its own between
    /// calls, so one instance can serve any sequence of queries, exports and deletes.
    /// </summary>
    public class NowCdDealBusiness
    {
        /// <summary>
        /// Obtained from the factory once per instance, when the object is built. Because it is
        /// readonly, every method on one instance goes through the same handle. A failure inside
        /// the factory call is thrown from the constructor rather than from a later query.
        /// </summary>
        private readonly INowCdDealSqlHandle dal = DataAccess.NowCdDealSqlHandle();
        #region 1、月租卡出入查询
        /// <summary>
        /// 月租卡出场数据查询
        /// </summary>
        /// <param name="cdType">卡类型</param>
        /// <param name="cdCode">月租卡编号</param>
        /// <param name="outArea">场内区域</param>
        /// <param name="inArea">场外区域</param>
        /// <param name="outUserName">通道名</param>
        /// <param name="outCarNo">车牌号</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页数据量</param>
        /// <param name="Abnormal">是否异常</param>
        public DataTable GetMonCdOutInfoTemp(string cdType, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, int Abnormal, string GateNo, int PageIndex, int PageSize, out DataTable dt, string ParkID = "", int dealTag = -1)
        {           
            // Forwards all sixteen arguments in declaration order, including outAddr and GateNo,
            // which the summary does not describe. If the caller omits the last two, the data
            // layer receives ParkID as an empty string and dealTag as -1. The second result comes
            // back through the out table dt, which the data-layer call sets.
            return dal.GetMonCdOutInfoTemp( cdType,  cdCode,  outArea,  inArea,  outUserName,  outCarNo,  outAddr,  bgnTm,  endTm,  Abnormal, GateNo,  PageIndex,  PageSize,out dt, ParkID, dealTag);
        }
        /// <summary>
        /// Overload that takes only a json filter and paging. The data layer returns a DataSet, and
        /// only its first table is handed back, with the total delivered through totalcount. The
        /// same-named overload further down is chosen when dates, merchant name and tag are also
        /// passed.
        /// </summary>
        public DataTable T_Trade_Couponinfo(string json, int page, int pageSize, out int totalcount)
        {
            // Indexing Tables[0] throws IndexOutOfRangeException when the returned set holds no
            // tables, so an empty result has to arrive as a set with one empty table. Any tables
            // after the first are not returned.
            return dal.T_Trade_Couponinfo(json, page, pageSize, out totalcount).Tables[0];
        }

        /// <summary>
        /// Same as the json overload above, but narrowed by ParkID. ParkID sits between pageSize
        /// and the out count, matching the data-layer signature.
        /// </summary>
        public DataTable T_Trade_CouponinfoByParkID(string json, int page, int pageSize, string ParkID, out int totalcount)
        {
            // Same first-table rule as the unscoped version: only Tables[0] reaches the caller,
            // and totalcount is whatever the data layer assigned.
            return dal.T_Trade_CouponinfoByParkID(json, page, pageSize, ParkID, out totalcount).Tables[0];
        }
        /// <summary>
        /// Variant for the temporary-parking free-info coupons, with the same json, paging and
        /// out-count shape as T_Trade_Couponinfo.
        /// </summary>
        public DataTable T_Trade_Couponinfo_LTFreeinfo(string json, int page, int pageSize, out int totalcount)
        {
            // Returns only the first table of the set, so any summary the data layer puts in a
            // later table is not visible to callers of this method.
            return dal.T_Trade_Couponinfo_LTFreeinfo(json, page, pageSize, out totalcount).Tables[0];
        }
        /// <summary>
        /// Park-scoped form of the free-info coupon query. ParkID is placed just before the out
        /// count.
        /// </summary>
        public DataTable T_Trade_Couponinfo_LTFreeinfoByParkID(string json, int page, int pageSize, string ParkID, out int totalcount)
        {
            // Throws if the returned set has no tables, as with the other coupon wrappers.
            return dal.T_Trade_Couponinfo_LTFreeinfoByParkID(json, page, pageSize, ParkID, out totalcount).Tables[0];
        }
        /// <summary>
        /// 月租卡出场数据查询(区域)
        /// </summary>
        /// <param name="cdType">卡类型</param>
        /// <param name="cdCode">月租卡编号</param>
        /// <param name="outArea">出场区域</param>
        /// <param name="inArea">入场区域</param>
        /// <param name="outUserName">通道名</param>
        /// <param name="outCarNo">车牌号</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页数据量</param>
        /// <param name="Abnormal">异常类型</param>
        public DataTable GetMonCdOutInAreaInfoTemp(string cdType, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, int Abnormal, string GateNo, int PageIndex, int PageSize, out DataTable dt)
        {
            // Region variant of the monthly exit query. It has neither ParkID nor dealTag, so park
            // and deal filtering cannot be set through this method. All fourteen arguments go
            // through unchanged, and dt is filled by the data-layer call.
            return dal.GetMonCdOutInAreaInfoTemp(cdType, cdCode, outArea, inArea, outUserName, outCarNo,outAddr, bgnTm, endTm, Abnormal, GateNo, PageIndex, PageSize, out dt);
        }
        /// <summary>
        /// 月租卡出场数据导出查询
        /// </summary>
        /// <param name="cdType">卡类型</param>
        /// <param name="cdCode">月租卡编号</param>
        /// <param name="outArea">场内区域</param>
        /// <param name="inArea">场外区域</param>
        /// <param name="outUserName">通道名</param>
        /// <param name="outCarNo">车牌号</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        public DataTable GetMonCdOutInfoTempOut(string cdType, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm)
        {
            // Export query that takes no page index, page size, Abnormal or GateNo. Any limit on
            // the number of returned rows therefore comes from the data layer alone.
            return dal.GetMonCdOutInfoTempOut(cdType, cdCode, outArea, inArea, outUserName, outCarNo,outAddr, bgnTm, endTm);
        }
        /// <summary>
        /// 月租卡出场数据导出实现
        /// </summary>
        /// <param name="cdTypes">卡类型</param>
        /// <param name="cdCode">月租卡编号</param>
        /// <param name="outArea">场内区域</param>
        /// <param name="inArea">场外区域</param>
        /// <param name="outUserName">通道名</param>
        /// <param name="outCarNo">车牌号</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="path">路径</param>
        public  int ExportMonCdOutInfoTempOut(string cdTypes, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, string path, int Abnormal, string carType)
        {
            // Returns the data layer's integer unchanged. This method does nothing with path
            // itself; it is forwarded for the data layer to use. Abnormal and carType trail path
            // here, whereas the paged query places Abnormal before GateNo.
            return dal.ExportMonCdOutInfoTempOut( cdTypes,  cdCode,  outArea,  inArea,  outUserName,  outCarNo,outAddr,  bgnTm,  endTm, path, Abnormal, carType);
        }
        /// <summary>
        /// 月租卡出场数据导出实现(区域)
        /// </summary>
        /// <param name="cdTypes">卡类型</param>
        /// <param name="cdCode">月租卡编号</param>
        /// <param name="outArea">出场区域</param>
        /// <param name="inArea">入场区域</param>
        /// <param name="outUserName">通道名</param>
        /// <param name="outCarNo">车牌号</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="path">路径</param>
        /// <param name="Abnormal">异常类型</param>
        public int ExportMonCdOutInAreaInfoTempOut(string cdTypes, string cdCode, string outArea, string inArea, string outUserName, string outCarNo, string outAddr, DateTime bgnTm, DateTime endTm, string path, int Abnormal, string carType)
        {
            // Region counterpart of the export above, with identical argument order. The integer
            // result is passed back as received.
            return dal.ExportMonCdOutInAreaInfoTempOut(cdTypes, cdCode, outArea, inArea, outUserName, outCarNo,outAddr, bgnTm, endTm, path, Abnormal, carType);
        }
        /// <summary>
        /// 月租卡入场数据查询
        /// </summary>
        /// <param name="cdTypes">卡类型</param>
        /// <param name="cdCode">月卡编号</param>
        /// <param name="inDevName">入场通道</param>
        /// <param name="inUName">入场员</param>
        /// <param name="userName">月卡车主</param>
        /// <param name="carNo">车牌号</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="PageIndex">当前页数</param>
        /// <param name="PageSize">每页数据量</param>
        /// <param name="RecordCount">总数据量</param>
        public DataTable GetMonCdInInfoTemp(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string GateNo, int PageIndex, int PageSize, out int RecordCount)
        {
            // Unlike the exit queries, this entry query reports its total through an int out
            // parameter. aDdr, which the summary does not list, is passed between userName and
            // carNo.
            return dal.GetMonCdInInfoTemp( cdTypes,  cdCode, inDevName, inUName, userName,aDdr, carNo, bgnTm, endTm, GateNo, PageIndex, PageSize,out  RecordCount);
        }
        /// <summary>
        /// Park-scoped form of the monthly entry query. ParkID sits just before the out count.
        /// infoType defaults to 0 and is forwarded as is.
        /// </summary>
        public DataTable GetMonCdInInfoTempByParkID(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string GateNo, int PageIndex, int PageSize,string ParkID,out int RecordCount,int infoType=0)
        {
            // All fifteen arguments are forwarded in the order declared, so the data-layer
            // signature must keep the same positions.
            return dal.GetMonCdInInfoTempByParkID(cdTypes, cdCode, inDevName, inUName, userName, aDdr, carNo, bgnTm, endTm, GateNo, PageIndex, PageSize,ParkID, out RecordCount, infoType);
        }
        /// <summary>
        /// 月租卡入场数据查询(区域）
        /// </summary>
        /// <param name="cdTypes">卡类型</param>
        /// <param name="cdCode">月卡编号</param>
        /// <param name="inDevName">入场通道</param>
        /// <param name="inUName">入场员</param>
        /// <param name="userName">月卡车主</param>
        /// <param name="carNo">车牌号</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="PageIndex">当前页数</param>
        /// <param name="PageSize">每页数据量</param>
        /// <param name="RecordCount">总数据量</param>
        public DataTable GetMonCdInInAreaInfoTemp(string cdTypes, string cdCode, string inDevName,string inUName, string userName,string aDdr, string carNo, DateTime bgnTm, DateTime endTm,string carType, int PageIndex, int PageSize, out int RecordCount)
        {
            // The region entry query takes carType in the slot after endTm, where the non-region
            // version takes GateNo. Callers switching between the two must supply a different
            // value there.
            return dal.GetMonCdInInAreaInfoTemp(cdTypes, cdCode, inDevName, inUName, userName,aDdr, carNo, bgnTm, endTm,carType, PageIndex, PageSize,out  RecordCount);
        }
        /// <summary>
        /// 月租卡入场数据导出
        /// </summary>
        /// <param name="cdTypes">卡类型</param>
        /// <param name="cdCode">月卡编号</param>
        /// <param name="inDevName">入场通道</param>
        /// <param name="inUName">入场员</param>
        /// <param name="userName">月卡车主</param>
        /// <param name="carNo">车牌号</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="path">导出路径</param>
        public int ExportMonCdInInfoTemp(string cdTypes, string cdCode, string inDevName, string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string path,string carType)
        {
            // Entry export passes path and then carType last. The integer returned is whatever the
            // data layer reports.
            return dal.ExportMonCdInInfoTemp(cdTypes, cdCode, inDevName, inUName, userName,aDdr, carNo, bgnTm, endTm, path,carType);
        }
        /// <summary>
        /// 月租卡入场数据导出(区域)
        /// </summary>
        /// <param name="cdTypes">卡类型</param>
        /// <param name="cdCode">月卡编号</param>
        /// <param name="inDevName">入场通道</param>
        /// <param name="inUName">入场员</param>
        /// <param name="userName">月卡车主</param>
        /// <param name="carNo">车牌号</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="path">导出路径</param>
        public int ExportMonCdInInAreaInfoTemp(string cdTypes, string cdCode, string inDevName,string inUName, string userName, string aDdr, string carNo, DateTime bgnTm, DateTime endTm, string path,string carType)
        {
            // Region entry export, with the same argument order as the plain entry export above
            // it.
            return dal.ExportMonCdInInAreaInfoTemp(cdTypes, cdCode, inDevName, inUName, userName,aDdr, carNo, bgnTm, endTm, path,carType);
        }

        /// <summary>
        /// 获取现金月租续租数据
        /// </summary>
        public DataTable GetMonCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string LanguageType, string GateNo, int PageIndex, int PageSize, out DataTable dt)
        {
            // validBgn and validEnd are nullable and are forwarded unchanged, null included. What
            // a missing validity bound means is therefore settled by the data layer. LanguageType
            // and GateNo sit between endTm and the paging pair.
            return dal.GetMonCdAddInfoTemp(cdCode, cashierName, KindName, UserName, UserAddress, carNum,  validBgn,  validEnd,  bgnTm,  endTm, LanguageType,  GateNo, PageIndex, PageSize, out dt);
        }
        /// <summary>
        /// 月租卡充值记录导出
        /// </summary>
        /// <param name="cdCode">月租卡编号</param>
        /// <param name="cashierName">操作员</param>
        /// <param name="KindName">类型名称</param>
        /// <param name="UserName">姓名</param>
        /// <param name="UserAddress">地址</param>
        /// <param name="carNum">车牌号</param>
        /// <param name="validBgn">有效期（起）</param>
        /// <param name="validEnd">有效期（止）</param>
        /// <param name="bgnTm">开始日期</param>
        /// <param name="endTm">截止日期</param>
        /// <param name="path">导出路径</param>
        /// <returns>数据集合</returns>
        public DataTable ExportMonCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string LanguageType, string path,string carType)
        {
            // This renewal export returns a DataTable, while the monthly entry and exit exports
            // return an int. carType comes last, after path.
            return dal.ExportMonCdAddInfoTemp(cdCode, cashierName, KindName, UserName, UserAddress, carNum, validBgn, validEnd, bgnTm, endTm, LanguageType, path,carType);
        }
     
        /// <summary>
        /// 月租卡入出记录回潮溯源
        /// </summary>
        /// <param name="cdCode">卡号</param>
        /// <param name="KindName">类型</param>
        /// <param name="devName">设备名称</param>
        /// <param name="uName">用户名称</param>
        /// <param name="pasUserName">用户姓名</param>
        /// <param name="pasCarNum">车牌号码</param>
        /// <param name="pasAddr">地址</param>
        /// <param name="dealTmBgTm">开始时间</param>
        /// <param name="dealTmEndTm">截止时间</param>
        public DataTable ExportMonCdPassbackInOutInfoTemp(string cdCode, string KindName, string devName, string uName, string pasUserName, string pasCarNum, string pasAddr, DateTime dealTmBgTm, DateTime dealTmEndTm, string path)
        {
            // Takes no page index or size. path is forwarded for the data layer to use; the method
            // itself writes nothing.
            return dal.ExportMonCdPassbackInOutInfoTemp(cdCode, KindName, devName, uName, pasUserName, pasCarNum, pasAddr, dealTmBgTm, dealTmEndTm, path);
        }
        /// <summary>
        /// 月租卡入出记录回潮溯源
        /// </summary>
        /// <param name="cdCode">卡号</param>
        /// <param name="KindName">类型</param>
        /// <param name="devName">设备名称</param>
        /// <param name="uName">用户名称</param>
        /// <param name="pasUserName">用户姓名</param>
        /// <param name="pasCarNum">车牌号码</param>
        /// <param name="pasAddr">地址</param>
        /// <param name="dealTmBgTm">开始时间</param>
        /// <param name="dealTmEndTm">截止时间</param>
        /// <param name="PageIndex">页数</param>
        /// <param name="PageSize">页面记录数</param>
        /// <param name="RecordCount">记录总数</param>
        public DataTable GetMonCdPassbackInOutInfoTemp(string cdCode, string KindName, string devName, string uName, string pasUserName, string pasCarNum, string pasAddr, 
            DateTime dealTmBgTm, DateTime dealTmEndTm, int PageIndex, int PageSize, out int RecordCount)
        {
            // Paged form of the passback query, with the same filters as the export above. The
            // total is set through RecordCount.
            return dal.GetMonCdPassbackInOutInfoTemp(cdCode, KindName, devName, uName, pasUserName, pasCarNum, pasAddr, dealTmBgTm, dealTmEndTm, PageIndex, PageSize, out RecordCount);
        }
        /// <summary>
        /// 月租卡入出记录回溯，查看单条数据
        /// </summary>
        /// <param name="cdId">卡ID</param>
        /// <param name="devAdr">设备地址</param>
        public DataTable GetMonCdPassbackInOutInfoTempByCdId(string cdId, string devAdr)
        {
            // Looks up a single record by cdId and devAdr, both passed as strings with no
            // conversion or validation here.
            return dal.GetMonCdPassbackInOutInfoTempByCdId(cdId, devAdr);
        }
        /// <summary>
        /// 删除月租卡续充记录
        /// </summary>
        public bool DeleteMonAddInfoTemp_LY(int Id)
        {
            // Returns the data layer's bool unchanged. Id is not checked here, so zero or negative
            // values reach the data layer as given.
            return dal.DeleteMonAddInfoTemp_LY( Id);
        }
        #endregion

        #region 2、临时卡出入查询

        /// <summary>
        /// 临时车入场信息查询
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="inDevName">入口名称</param>
        /// <param name="carNum">车牌</param>
        /// <param name="inUName">操作员</param>
        /// <param name="chargeError">收费系统</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页条数</param>
        /// <param name="RecordCount">总条数</param>
        #region 临时入场条数查询
        public DataTable GetTmpCdInInfoTemp(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, out int RecordCount)
        {
            // chargeError is an int filter placed between inUName and bgnTm. RecordCount is set by
            // the data layer, not computed here.
            return dal.GetTmpCdInInfoTemp(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm, PageIndex, PageSize, out RecordCount);
        }
        /// <summary>
        /// 查询临时入场信息(包含平台类型数据)、条数查询
        /// </summary>
        /// <param name="infoType">0查询全部，其他值按平台类型查询</param>
        public DataTable GetTmpCdInInfoTempByParkID(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, string ParkID, out int RecordCount,int infoType=0)
        {
            // ParkID and infoType follow the paging pair. When infoType is omitted, the data layer
            // receives 0.
            return dal.GetTmpCdInInfoTempByParkID(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm, PageIndex, PageSize, ParkID, out RecordCount, infoType);
        }
        /// <summary>
        /// 兼用临停卡优惠券
        /// </summary>
        public DataTable T_Trade_Couponinfo(string json, DateTime? bgnTmD, DateTime? endTmD, string merchantName, int tag, int PageIndex, int PageSize, out int RecordCount)
        {
            // Second overload of T_Trade_Couponinfo, selected by its eight arguments. The nullable
            // dates are forwarded as given, and, as with the json-only overload, only the first
            // table of the returned set is passed back.
            return dal.T_Trade_Couponinfo(json,bgnTmD,endTmD,merchantName,tag,PageIndex,PageSize,out RecordCount).Tables[0];
        }
        /// <summary>
        /// 临时车入场导出Excel查询
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="inDevName">入口名称</param>
        /// <param name="carNum">车牌</param>
        /// <param name="inUName">操作员</param>
        /// <param name="chargeError">收费系统</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页条数</param>
        public DataTable GetTmpCdInInfoTempExportWithTck(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize)
        {
            // Export variants still take a page index and size but have no out count. A caller
            // therefore cannot learn from this call how many rows exist beyond the returned page.
            return dal.GetTmpCdInInfoTempExportWithTck(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm, PageIndex, PageSize);
        }
        /// <summary>
        /// 临时车入场导出Excel查询(不包含Tck卡信息)
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="inDevName">入口名称</param>
        /// <param name="carNum">车牌</param>
        /// <param name="inUName">操作员</param>
        /// <param name="chargeError">收费系统</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页条数</param>
        public DataTable GetTmpCdInInfoTempExport(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize)
        {
            // Same ten arguments as the WithTck export above. The two differ only in which
            // data-layer method they call.
            return dal.GetTmpCdInInfoTempExport(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm, PageIndex, PageSize);
        }
        #endregion

        #region 临时车入场区域表
        /// <summary>
        /// 查询临时车入场表区域查询
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="inDevName">入口名称</param>
        /// <param name="carNum">车牌</param>
        /// <param name="inUName">操作员</param>
        /// <param name="chargeError">收费系统</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页条数</param>
        /// <param name="RecordCount">总条数</param>
        public DataTable GetTmpCdInAreaTemp(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, out int RecordCount)
        {
            // Region entry query, with the same filters and out count as GetTmpCdInInfoTemp.
            return dal.GetTmpCdInAreaTemp(cdKdName, cdCode, inDevName, carNum, inUName,chargeError, bgnTm, endTm, PageIndex, PageSize, out RecordCount);
        }
        /// <summary>
        /// 临时入场导出Excel(包含Tck卡)
        /// </summary>
        public DataTable GetTmpCdInAreaTempExportWithTck(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize)
        {
            // Region export including Tck cards. It takes paging arguments but returns no total.
            return dal.GetTmpCdInAreaTempExportWithTck(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm, PageIndex, PageSize);
        }
        /// <summary>
        /// 临时入场导出Excel(不包含Tck卡)
        /// </summary>
        public DataTable GetTmpCdInAreaTempExport(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize)
        {
            // Region export without Tck cards, with an argument list identical to the WithTck form
            // above.
            return dal.GetTmpCdInAreaTempExport(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm, PageIndex, PageSize);
        }
        #endregion


        /// <summary>
        /// 查询临时车入场信息
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="inDevName">入口名称</param>
        /// <param name="carNum">车牌</param>
        /// <param name="inUName">操作员</param>
        /// <param name="chargeError">收费系统</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        public DataTable GetTmpCdInInfoTemp_ZT(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm)
        {
            // Unpaged entry query that takes only the eight filters. It returns no count and no
            // out table.
            return dal.GetTmpCdInInfoTemp_ZT(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm);
        }

        /// <summary>
        /// 临时车入场信息导出
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="inDevName">入口名称</param>
        /// <param name="carNum">车牌</param>
        /// <param name="inUName">操作员</param>
        /// <param name="chargeError">收费系统</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="path">导出路径</param>
        public DataTable GetTmpCdInInfoTempOut(string cdKdName, string cdCode, string inDevName, string carNum, string inUName, int chargeError, DateTime bgnTm, DateTime endTm, string path)
        {
             // Passes path to the data layer and returns the table it produces. No file handling
             // happens in this method.
             return dal.GetTmpCdInInfoTempOut(cdKdName, cdCode, inDevName, carNum, inUName, chargeError, bgnTm, endTm, path);
        }
        /// <summary>
        /// 查询临时车出场信息
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="outDevName">出口名称</param>
        /// <param name="outUName">操作员</param>
        /// <param name="carNum">车牌</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="chargeError">计费系统</param>
        /// <param name="abnormal">出入状态</param>
        /// <param name="PCName">出场时区分传统卡还是无卡（传统卡：YES,无卡：NO）</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页条数</param>
        public DataSet GetTmpCdOutInfoTemp(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime,string ParkID="",int dealTag =-1)
        {
            // Returns the whole DataSet rather than a single table, so callers choose which tables
            // to read. PCName is forwarded as a string. payTag and freetime come before the
            // optional ParkID (default "") and dealTag (default -1).
            return dal.GetTmpCdOutInfoTemp(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, PageIndex, PageSize, payTag, freetime,ParkID, dealTag);
        }
        /// <summary>
        /// 查询临时车出场信息(导出询)
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="outDevName">出口名称</param>
        /// <param name="outUName">操作员</param>
        /// <param name="carNum">车牌</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="chargeError">计费系统</param>
        /// <param name="abnormal">出入状态</param>
        /// <param name="PCName">出场时区分传统卡还是无卡（传统卡：YES,无卡：NO）</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页条数</param>
        public DataSet GetTmpCdOutInfoTempExport(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            // Export form of the exit query, without ParkID or dealTag. The other fourteen
            // arguments follow the same order as the paged query.
            return dal.GetTmpCdOutInfoTempExport(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, PageIndex, PageSize, payTag, freetime);
        }
        /// <summary>
        /// 导出Excel包含兼用卡
        /// </summary>
        public DataSet GetTmpCdOutInfoTempExportWhithTck(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            // Same arguments as the export above, routed to the WhithTck data-layer method, whose
            // name is kept as spelled.
            return dal.GetTmpCdOutInfoTempExportWhithTck(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, PageIndex, PageSize, payTag, freetime);
        }
        #region 临时出场区域

        /// <summary>
        /// 查询临时车出场数据（区域）
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="outDevName">出口名称</param>
        /// <param name="outUName">操作员</param>
        /// <param name="carNum">车牌</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="chargeError">计费系统</param>
        /// <param name="abnormal">出入状态</param>
        /// <param name="PCName">出场时区分传统卡还是无卡（传统卡：YES,无卡：NO）</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页条数</param>
        public DataSet GetTmpCdOutAreaTemp(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            // Region exit query. It returns the full DataSet, like the non-region exit query, but
            // has no ParkID or dealTag.
            return dal.GetTmpCdOutAreaTemp(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, PageIndex, PageSize, payTag, freetime);
        }
        /// <summary>
        /// 查询临时车出场数据(导出，区域)
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="outDevName">出口名称</param>
        /// <param name="outUName">操作员</param>
        /// <param name="carNum">车牌</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="chargeError">计费系统</param>
        /// <param name="abnormal">出入状态</param>
        /// <param name="PCName">出场时区分传统卡还是无卡（传统卡：YES,无卡：NO）</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页条数</param>
        public DataSet GetTmpCdOutAreaTempExport(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            // Region exit export, with arguments identical to the region query.
            return dal.GetTmpCdOutAreaTempExport(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, PageIndex, PageSize, payTag, freetime);
        }
        /// <summary>
        /// 查询临时出场数据(导出，区域,带Tck卡)
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="outDevName">出口名称</param>
        /// <param name="outUName">操作员</param>
        /// <param name="carNum">车牌</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="chargeError">计费系统</param>
        /// <param name="abnormal">出入状态</param>
        /// <param name="PCName">出场时区分传统卡还是无卡（传统卡：YES,无卡：NO）</param>
        /// <param name="PageIndex">当前页码</param>
        /// <param name="PageSize">每页条数</param>
        public DataSet GetTmpCdOutAreaTempExportWithTck(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            // Region exit export that also includes Tck cards. Its signature matches the two
            // region methods above it.
            return dal.GetTmpCdOutAreaTempExportWithTck(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, PageIndex, PageSize, payTag, freetime);
        }
        #endregion

        /// <summary>
        /// 查询临时车出场信息
        /// </summary>
        public DataTable GetTmpCdOutInfoTemp_ZT(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, int abnormal, string PCName, int PageIndex, int PageSize,out DataTable dt)
        {
            // This exit query drops payTag and freetime. It returns one table and fills dt through
            // the out parameter.
            return dal.GetTmpCdOutInfoTemp_ZT(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, abnormal, PCName, PageIndex, PageSize, out dt);
        }

        /// <summary>
        /// 查询临时车出场信息(导出)
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="outDevName">出口名称</param>
        /// <param name="outUName">操作员</param>
        /// <param name="carNum">车牌</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="chargeError">计费系统</param>
        /// <param name="path">导出路径</param>
        public DataTable GetTmpCdOutInfoTempOut(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, string path,int pagTag)
        {
            // pagTag is the final argument, after path, and is forwarded under that name.
            return dal.GetTmpCdOutInfoTempOut(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError, path,pagTag);
        }
       /// <summary>
       /// 查询临时车出场信息(导出)
       /// </summary>
        public DataTable GetTmpCdOutInfoTempOut_HFH(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError, string path)
        {
            // Same as the export above but without pagTag, calling the _HFH data-layer method.
            return dal.GetTmpCdOutInfoTempOut_HFH(cdKdName, cdCode,  outDevName,  outUName,  carNum,  bgnTm,  endTm,  chargeError, path);
        }
        /// <summary>
        /// 临时车出场导出
        /// </summary>
        /// <param name="cdKdName">临停卡分类名称</param>
        /// <param name="cdCode">临时车编码</param>
        /// <param name="outDevName">出口名称</param>
        /// <param name="outUName">操作员</param>
        /// <param name="carNum">车牌</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">截止时间</param>
        /// <param name="chargeError">计费系统</param>
        public DataTable GetTmpCdOutInfoTempOut_ZT(string cdKdName, string cdCode, string outDevName, string outUName, string carNum, DateTime bgnTm, DateTime endTm, int chargeError)
        {
            // Unpaged exit export with no path argument. The resulting table is returned directly.
            return dal.GetTmpCdOutInfoTempOut_ZT(cdKdName, cdCode, outDevName, outUName, carNum, bgnTm, endTm, chargeError);
        }
        /// <summary>
        /// 临停出场数据删除
        /// </summary>
        public bool DeleteTmpCdOutInfoTempOut_LY(string serialNum)
        {
            // Deletes by serialNum, a string, and returns the data layer's bool. No check on the
            // value is made here.
            return dal.DeleteTmpCdOutInfoTempOut_LY(serialNum);
        }
        #endregion

        /// <summary>
        /// Takes the time window first, then the userCode and devAdr filters, then page and
        /// pageSize. The DataSet comes back exactly as the data layer built it.
        /// </summary>
        public DataSet GetGateRecord(DateTime timeS,DateTime timeE,string userCode,string devAdr,int page,int pageSize)
        {
            return dal.GetGateRecord(timeS, timeE, userCode, devAdr, page, pageSize);
        }

        /// <summary>
        /// Shift record query in the same shape as the gate record query, with pcAdr in place of
        /// devAdr.
        /// </summary>
        public DataSet GetClassRecord(DateTime timeS, DateTime timeE, string userCode,string pcAdr, int page, int pageSize)
        {
            return dal.GetClassRecord(timeS, timeE, userCode,pcAdr, page, pageSize);
        }

        /// <summary>
        /// Daily records are filtered by paging alone. No time window or user is passed.
        /// </summary>
        public DataSet GetDailyRecord(int PageIndex,int PageSize)
        {
            return dal.GetDailyRecord(PageIndex, PageSize);
        }


        /// <summary>
        /// Argument order differs from the other record queries: paging comes first, then the type
        /// and isUse ints, then the time window.
        /// </summary>
        public DataSet LocalCouponRecord(int page, int pageSize, int type, int isUse, DateTime timeS, DateTime timeE)
        {
            return dal.LocalCouponRecord(page, pageSize, type, isUse, timeS, timeE);
        }
        /// <summary>
        /// 月租卡出入场记录导出
        /// </summary>
        public DataTable GetAddMonCdIConsumeInfoPersonalTempOutOut(string cdCode, string outDevName, string inDevName, string outUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm,
                                           int chargeError, string path)
        {
            // Export of monthly-card entry and exit records. inDevName is passed before outUName,
            // as declared, and path comes last after chargeError.
            return dal.GetAddMonCdIConsumeInfoPersonalTempOutOut(cdCode, outDevName, inDevName,outUName, KindName, UserName, UserAddress, carNum, bgnTm, endTm, chargeError, path);
        }
        /// <summary>
        /// 月租卡出入场记录查询
        /// </summary>
        public DataTable GetAddMonCdIConsumeInfoPersonalTempOut(string cdCode, string outDevName, string inDevName, string outUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm,
                                           int chargeError, string LanguageName, int index, int PageSize, out DataTable RecordCountIn)
        {
            // RecordCountIn is a DataTable here, filled by the data layer, despite its name.
            // LanguageName and the index/PageSize pair follow chargeError.
            return dal.GetAddMonCdIConsumeInfoPersonalTempOut(cdCode, outDevName, inDevName, outUName, KindName, UserName, UserAddress, carNum, bgnTm, endTm, chargeError, LanguageName, index, PageSize, out RecordCountIn);
        }
        /// <summary>
        ///月租卡入出记录查询入场
        /// </summary>
        public DataTable GetAddMonCdIConsumeInfoPersonalTempIn(string cdCode, string inDevName, string inUName, string KindName, string UserName, string carNum, string userAddress, DateTime bgnTm, DateTime endTm,int index, int PageSize, out int RecordCountIn)
        {
            // In this entry form, RecordCountIn is an int. carNum is passed before userAddress,
            // the reverse of the exit form.
            return dal.GetAddMonCdIConsumeInfoPersonalTempIn(cdCode, inDevName, inUName, KindName, UserName, carNum, userAddress, bgnTm, endTm, index, PageSize, out RecordCountIn);
        }

        /// <summary>
        /// 月租卡入出记录查询入场(导出)
        /// </summary>
        public DataTable GetAddMonCdIConsumeInfoPersonalTempInOut(string cdCode, string inDevName, string inUName, string KindName, string UserName, string carNum, string userAddress, DateTime bgnTm, DateTime endTm,
            string path)
        {
            // Unpaged export of the entry records. path is appended after endTm.
            return dal.GetAddMonCdIConsumeInfoPersonalTempInOut(cdCode, inDevName, inUName, KindName, UserName, carNum, userAddress, bgnTm, endTm, path);
        }
        /// <summary>
        /// 月租卡充值记录
        /// </summary>
        /// <param name="cdCode">月租卡编号</param>
        /// <param name="cashierName">操作员</param>
        /// <param name="KindName">类型名称</param>
        /// <param name="UserName">姓名</param>
        /// <param name="UserAddress">地址</param>
        /// <param name="carNum">车牌号</param>
        /// <param name="validBgn">有效期（起）</param>
        /// <param name="validEnd">有效期（止）</param>
        /// <param name="bgnTm">开始日期</param>
        /// <param name="endTm">截止日期</param>
        /// <param name="lan">支付类型(现金为1)</param>
        /// <returns>数据集合</returns>
        public DataTable GetAddMonCdAddMonInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm,
                                           string lan, int index, int PageSize, out DataTable RecordCountIn)
        {
            // lan is forwarded as a string after endTm. The second result comes back through the
            // out table RecordCountIn.
            return dal.GetAddMonCdAddMonInfoTemp(cdCode, cashierName, KindName, UserName, UserAddress, carNum,  validBgn,  validEnd,  bgnTm,  endTm, lan, index, PageSize, out  RecordCountIn);
        }
        /// <summary>
        /// 月租卡充值记录(导出）
        /// </summary>
        /// <param name="cdCode">月租卡编号</param>
        /// <param name="cashierName">操作员</param>
        /// <param name="KindName">类型名称</param>
       /// <param name="UserName">姓名</param>
        /// <param name="UserAddress">地址</param>
        /// <param name="carNum">车牌号</param>
        /// <param name="validBgn">有效期（起）</param>
        /// <param name="validEnd">有效期（止）</param>
        /// <param name="bgnTm">开始日期</param>
        /// <param name="endTm">截止日期</param>
        /// <param name="lan">支付类型(现金为1)</param>
        /// <returns>数据集合</returns>
        public DataTable GetAddMonCdAddMonInfoTempOut(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm, string lan,string path)
        {
            // Export form of the renewal query above: paging and the out table are dropped and
            // path is appended after lan.
            return dal.GetAddMonCdAddMonInfoTempOut(cdCode, cashierName, KindName, UserName, UserAddress, carNum, validBgn, validEnd, bgnTm, endTm,lan, path);
        }

        /// <summary>
        /// Unpaged entry query that takes nine filters and returns one table.
        /// </summary>
        public DataTable GetNumCdInInfoTemp(string cdCode, string inDevName, string inUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm)
        {
            // Arguments go through in declared order, with KindName, UserName and UserAddress
            // before carNum.
            return dal.GetNumCdInInfoTemp(cdCode, inDevName, inUName, KindName, UserName, UserAddress, carNum, bgnTm, endTm);
        }
        /// <summary>
        /// Same signature as GetNumCdInInfoTemp; the two differ only in which data-layer method
        /// they call.
        /// </summary>
        public DataTable GetNumCdInInfoTempOut(string cdCode, string inDevName, string inUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm)
        {
            // Returns the data layer's table unchanged, with no paging or count.
            return dal.GetNumCdInInfoTempOut(cdCode, inDevName, inUName, KindName, UserName, UserAddress, carNum, bgnTm, endTm);
        }
        /// <summary>
        /// Entry export that adds path and returns the data layer's integer.
        /// </summary>
        public int ExportNumCdInInfoTemp(string cdCode, string inDevName, string inUName, string KindName, string UserName, string UserAddress, string carNum, DateTime bgnTm, DateTime endTm, string path)
        {
            // path is the tenth and final argument, forwarded after endTm.
            return dal.ExportNumCdInInfoTemp(cdCode, inDevName, inUName, KindName, UserName, UserAddress, carNum, bgnTm, endTm, path);
        }
        /// <summary>
        /// In the exit form, carNum precedes UserAddress, unlike the entry form, and outArea and
        /// inArea replace the device and user filters.
        /// </summary>
        public DataTable GetNumCdOutInfoTemp(string cdCode, string outArea, string inArea, string KindName, string UserName, string carNum, string UserAddress, DateTime bgnTm, DateTime endTm)
        {
            // The nine arguments are forwarded unchanged. The result is a single table with no
            // count.
            return dal.GetNumCdOutInfoTemp(cdCode, outArea, inArea, KindName, UserName, carNum, UserAddress, bgnTm, endTm);
        }
        /// <summary>
        /// Same signature as GetNumCdOutInfoTemp, routed to the data layer's Out method.
        /// </summary>
        public DataTable GetNumCdOutInfoTempOut(string cdCode, string outArea, string inArea, string KindName, string UserName, string carNum, string UserAddress, DateTime bgnTm, DateTime endTm)
        {
            // Returns whatever table the data layer produces for these filters.
            return dal.GetNumCdOutInfoTempOut(cdCode, outArea, inArea, KindName, UserName, carNum, UserAddress, bgnTm, endTm);
        }
        /// <summary>
        /// Exit export that appends path and returns an integer, mirroring ExportNumCdInInfoTemp.
        /// </summary>
        public int ExportNumCdOutInfoTemp(string cdCode, string outArea, string inArea, string KindName, string UserName, string carNum, string UserAddress, DateTime bgnTm, DateTime endTm, string path)
        {
            // The integer from the data layer is returned as is.
            return dal.ExportNumCdOutInfoTemp(cdCode, outArea, inArea, KindName, UserName, carNum, UserAddress, bgnTm, endTm, path);
        }


        /// <summary>
        /// 月租卡充值记录
        /// </summary>
        /// <param name="cdCode">月租卡编号</param>
        /// <param name="cashierName">操作员</param>
        /// <param name="KindName">类型名称</param>
        /// <param name="UserName">姓名</param>
        /// <param name="UserAddress">地址</param>
        /// <param name="carNum">车牌号</param>
        /// <param name="validBgn">有效期（起）</param>
        /// <param name="validEnd">有效期（止）</param>
        /// <param name="bgnTm">开始日期</param>
        /// <param name="endTm">截止日期</param>
        /// <returns>数据集合</returns>
        public DataTable GetNumCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAddress, string carNum, DateTime? validBgn, DateTime? validEnd, DateTime bgnTm, DateTime endTm,
        string LanguageType)
        {
            // The nullable validity bounds are forwarded as given, null included, and LanguageType
            // comes last. No paging is applied.
            return dal.GetNumCdAddInfoTemp(cdCode, cashierName, KindName, UserName, UserAddress, carNum, validBgn, validEnd, bgnTm, endTm, LanguageType);
        }
        /// <summary>
        /// 月租卡出入记录回潮，查看单条数据
        /// </summary>
        /// <param name="cdId">卡ID</param>
        /// <param name="devAdr">设备地址</param>
        public DataTable GetNumCdPassbackInOutInfoTempByCdId(string cdId, string devAdr)
        {
            // Single-record lookup keyed by cdId and devAdr, both strings.
            return dal.GetNumCdPassbackInOutInfoTempByCdId(cdId, devAdr);
        }
        /// <summary>
        /// 月租卡入出记录回溯
        /// </summary>
        /// <param name="cdCode">卡号</param>
        /// <param name="devName">设备名称</param>
        /// <param name="uName">用户名称</param>
        /// <param name="pasKindName">类型</param>
        /// <param name="pasUserName">用户姓名</param>
        /// <param name="pasCarNum">车牌号码</param>
        /// <param name="pasAddr">地址</param>
        /// <param name="dealTmBgTm">开始时间</param>
        /// <param name="dealTmEndTm">截止时间</param>
        public DataTable GetNumCdPassbackInOutInfoTemp(string cdCode, string devName, string uName, string pasKindName, string pasUserName, string pasCarNum, string pasAddr,
            DateTime dealTmBgTm, DateTime dealTmEndTm)
        {
            // Unpaged passback query. pasKindName sits after uName, unlike the monthly passback
            // methods, which put KindName second.
            return dal.GetNumCdPassbackInOutInfoTemp(cdCode, devName, uName, pasKindName, pasUserName, pasCarNum, pasAddr, dealTmBgTm, dealTmEndTm);
        }

        /// <summary>
        /// 查询C/AC/D/S类卡权限信息
        /// </summary>
        public DataTable GetCardInPowerInfo(string Type, string User, DateTime? invalidBgn, DateTime? invalidEnd, DateTime? outvalidBgn, DateTime? outvalidEnd,string tagin,string tagout,string taggoon)
        {
            // dt starts as an empty table with no columns. In the split branch it is the merge
            // target, so its columns come from the first non-empty tag result merged into it.
            DataTable dt = new DataTable();
            // A tag that is not set leaves its table empty and column-less. Merging such a table
            // into dt adds neither columns nor rows, so a skipped tag leaves nothing in the
            // result.
            DataTable dt1 = new DataTable();
            DataTable dt2 = new DataTable();
            DataTable dt3 = new DataTable();
         // Tags are compared only with "", so a null tag counts as set. For example, tagin null
         // with the other two empty reaches the split branch and calls the data layer with null as
         // its first argument. When all three tags are empty, one query runs with "" as the first
         // argument.
         if (tagin == ""   && tagout == ""  && taggoon == "")
            {
                dt = dal.GetCardInPowerInfo("", User, invalidBgn, invalidEnd, outvalidBgn, outvalidEnd);
            }
         else if (tagin != "" && tagout != "" && taggoon != "")
         {
             // All three tags set gives the same single query as none set. Selecting every tag is
             // therefore handled as no tag filter, not as three separate queries.
             dt = dal.GetCardInPowerInfo("", User, invalidBgn, invalidEnd, outvalidBgn, outvalidEnd);
         }
         else
         {
             // This branch runs only when one or two tags are set, so it issues one or two queries
             // and never three. For example, tagin "x", tagout "" and taggoon "y" runs two
             // queries, first with "x" and then with "y", and dt2 stays empty.
             if (tagin != "")
             {
                 dt1 = dal.GetCardInPowerInfo(tagin, User, invalidBgn, invalidEnd, outvalidBgn, outvalidEnd);
             }
             if (tagout != "")
             {
             dt2 = dal.GetCardInPowerInfo(tagout, User, invalidBgn, invalidEnd, outvalidBgn, outvalidEnd);
             }
             if (taggoon != "")
             {
                 dt3 = dal.GetCardInPowerInfo(taggoon, User, invalidBgn, invalidEnd, outvalidBgn, outvalidEnd);
             }
            // The merges run in the fixed order dt1, dt2, dt3, so rows from the tagin query come
            // first, then tagout, then taggoon. Since dt is still empty here, the first non-empty
            // table supplies the columns.
            dt.Merge(dt1);
            dt.Merge(dt2);
            dt.Merge(dt3);
         }
         // Every branch returns dt. The single-query branches return the data layer's own table,
         // while the split branch returns a new table holding the merged rows.
         return dt;
        }

        /// <summary>
        /// Report form of the permission lookup. It forwards Type directly, adds RoomNo, and makes
        /// a single data-layer call with no tag splitting or merging.
        /// </summary>
        public DataTable GetReportCardInPowerInfo(string Type, string User, DateTime? invalidBgn, DateTime? invalidEnd,string RoomNo)
        {
            // The nullable validity bounds and RoomNo are passed through unchanged.
            return dal.GetReportCardInPowerInfo( Type, User, invalidBgn, invalidEnd,RoomNo);
        }

        /// <summary>
        /// 查询VIP入场信息
        /// </summary>
        public DataTable GetVIPCdInInfoTemp(string cdCode, string inDevName, string UserName, DateTime bgnTm, DateTime endTm)
        {
            // Unpaged VIP entry query that filters by card code, entry device, user name and time
            // window.
            return dal.GetVIPCdInInfoTemp(cdCode, inDevName,UserName, bgnTm, endTm);

        }

        /// <summary>
        /// VIP exit query with no paging. AbNormal and isCash are int filters forwarded after the
        /// time window.
        /// </summary>
        public DataTable GetVIPCdOutInfoTemp(string cdCode, string outDevName, string UserName, string uName, DateTime bgnTm, DateTime endTm, int AbNormal, int isCash)
        {

            // The eight arguments reach the data layer in declared order, and its table is
            // returned directly.
            return dal.GetVIPCdOutInfoTemp(cdCode, outDevName, UserName, uName, bgnTm, endTm, AbNormal, isCash);
        }

        /// <summary>
        /// 查询市民免费通行入场信息
        /// </summary>
        public DataTable GetCitizenCdInInfoTemp(string inDevName, DateTime bgnTm, DateTime endTm, int PageIndex, int PageSize, out int RecordCount)
        {
            // Filters by entry device and time window only, and reports the total through the int
            // RecordCount.
            return dal.GetCitizenCdInInfoTemp( inDevName, bgnTm, endTm,  PageIndex, PageSize, out RecordCount);

        }

        /// <summary>
        /// Unlike the citizen entry query's int count, this exit query returns its second result
        /// through the out table dt. chargeError and cash come before the paging pair.
        /// </summary>
        public DataTable GetCitizenCdOutInfoTemp(string outDevName, string outUerName, DateTime bgnTm, DateTime endTm, int chargeError, int cash, int PageIndex, int PageSize, out DataTable dt)
        {

            // Forwards all nine arguments unchanged; dt is assigned by the data-layer call.
            return dal.GetCitizenCdOutInfoTemp(outDevName, outUerName, bgnTm, endTm, chargeError, cash, PageIndex, PageSize, out  dt);
        }
    }
}
