/*
 * Business-layer pass-through for history queries, exports and deletions: every method hands its
 * arguments unchanged to the same-named method of one IHisInOutSqlHandle and returns that method's
 * result. The handle comes from DALFactory.DataAccess when the object is built, so each instance
 * keeps its own. Nothing here validates, filters or reshapes data, so how null filters, paging
 * values, paths and out tables behave depends entirely on the data layer.
 */
using System.Data;

namespace PMS.BLL.hisParkMsg
{
    public class HisInOutBusiness
    {
        /// <summary>
        /// Created once per instance by the factory and shared by all methods; no method replaces
        /// it.
        /// </summary>
        private readonly IDAL.hisParkMsg.IHisInOutSqlHandle dal = DALFactory.DataAccess.HisInOutSqlHandle();


        /// <summary>
        /// Returns two tables from the data layer, one as the result and one through dt. PageIndex,
        /// PageSize, Abnormal and GateNo are passed through untouched.
        /// </summary>
        public DataTable GetMonCdInOutInfoHis(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum,
            System.DateTime outTmBgn, System.DateTime outTmEnd, string cdType, int Abnormal, int PageIndex, int PageSize, out DataTable dt, string GateNo)
        {
            return dal.GetMonCdInOutInfoHis(cdCode, outDevName, outUName, aDdr, userName, carNum, outTmBgn, outTmEnd, cdType, Abnormal, PageIndex, PageSize, out dt, GateNo);
        }

        /// <summary>
        /// Takes the same arguments as GetMonCdInOutInfoHis but calls the data layer's InArea
        /// variant.
        /// </summary>
        public DataTable GetMonCdInOutInAreaInfoHis(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum,
            System.DateTime outTmBgn, System.DateTime outTmEnd, string cdType, int Abnormal, int PageIndex, int PageSize, out DataTable dt, string GateNo)
        {
            return dal.GetMonCdInOutInAreaInfoHis(cdCode, outDevName, outUName, aDdr, userName, carNum, outTmBgn, outTmEnd, cdType, Abnormal, PageIndex, PageSize, out dt, GateNo);
        }

        /// <summary>
        /// Unlike the two queries above, this one passes no paging, Abnormal or GateNo values and
        /// has no out table.
        /// </summary>
        public DataTable GetMonCdInOutInfoHisOut(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum,
            System.DateTime outTmBgn, System.DateTime outTmEnd, string cdType)
        {
            return dal.GetMonCdInOutInfoHisOut(cdCode, outDevName, outUName, aDdr, userName, carNum, outTmBgn, outTmEnd, cdType);

        }

        /// <summary>
        /// Passes path along with the filters, Abnormal and GateNo, and returns the data layer's
        /// integer result.
        /// </summary>
        public int ExportMonCdInOutInfoHisOut(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum,
            System.DateTime outTmBgn, System.DateTime outTmEnd, string cdType, string path, int Abnormal, string GateNo)
        {
            return dal.ExportMonCdInOutInfoHisOut(cdCode, outDevName, outUName, aDdr, userName, carNum
                , outTmBgn, outTmEnd, cdType, path, Abnormal, GateNo);
        }

        /// <summary>
        /// Takes the same filters as GetMonCdInOutInAreaInfoHis minus paging, plus path, and
        /// returns the data layer's integer result.
        /// </summary>
        public int ExportMonCdInOutInAreaInfoHis(string cdCode, string outDevName, string outUName, string aDdr, string userName, string carNum,
            System.DateTime outTmBgn, System.DateTime outTmEnd, string cdType, string path, int Abnormal, string GateNo)
        {
            return dal.ExportMonCdInOutInAreaInfoHis(cdCode, outDevName, outUName, aDdr, userName, carNum
                , outTmBgn, outTmEnd, cdType, path, Abnormal, GateNo);
        }

        /// <summary>
        /// Returns a DataSet rather than a DataTable, and is the only TmpCd query here that
        /// forwards freetime.
        /// </summary>
        public DataSet GetTmpCdInOutInfoHis(string cdCode, string outDevName, string outUName, System.DateTime outTmBgn, System.DateTime outTmEnd, int chargeError
            , string cdKdName, string carNum, string pcName, int PageIndex, int PageSize, int payTag, int freetime)
        {
            return dal.GetTmpCdInOutInfoHis(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum, pcName, PageIndex, PageSize, payTag,freetime);
        }

        /// <summary>
        /// Same as GetTmpCdInOutInfoHis without freetime, calling the data layer's Area variant.
        /// </summary>
        public DataSet GetTmpCdInOutAreaHis(string cdCode, string outDevName, string outUName, System.DateTime outTmBgn, System.DateTime outTmEnd, int chargeError
           , string cdKdName, string carNum, string pcName, int PageIndex, int PageSize, int payTag)
        {
            return dal.GetTmpCdInOutAreaHis(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum, pcName, PageIndex, PageSize, payTag);
        }


        /// <summary>
        /// The _ZT variant takes no payTag and returns a second table through dt.
        /// </summary>
        public DataTable GetTmpCdInOutInfoHis_ZT(string cdCode, string outDevName, string outUName, System.DateTime outTmBgn, System.DateTime outTmEnd, int chargeError
           , string cdKdName, string carNum, string pcName, int PageIndex, int PageSize, out DataTable dt)
        {
            return dal.GetTmpCdInOutInfoHis_ZT(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum, pcName, PageIndex, PageSize, out dt);
        }


        /// <summary>
        /// Takes path yet returns the data layer's DataTable; payTag is the last argument
        /// forwarded.
        /// </summary>
        public DataTable GetTmpCdInOutInfoHisOut(string cdCode, string outDevName, string outUName, System.DateTime outTmBgn, System.DateTime outTmEnd, int chargeError
            , string cdKdName, string carNum, string path, int payTag)
        {
            return dal.GetTmpCdInOutInfoHisOut(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum,path, payTag);
        }

        /// <summary>
        /// Same as GetTmpCdInOutInfoHisOut but without payTag.
        /// </summary>
        public DataTable GetTmpCdInOutInfoHisOut_HFH(string cdCode, string outDevName, string outUName, System.DateTime outTmBgn, System.DateTime outTmEnd, int chargeError
            , string cdKdName, string carNum, string path)
        {
            return dal.GetTmpCdInOutInfoHisOut_HFH(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum, path);
        }

        /// <summary>
        /// Takes neither path nor payTag and has no out table.
        /// </summary>
        public DataTable GetTmpCdInOutInfoHisOut_ZT(string cdCode, string outDevName, string outUName, System.DateTime outTmBgn, System.DateTime outTmEnd, int chargeError
            , string cdKdName, string carNum)
        {
            return dal.GetTmpCdInOutInfoHisOut_ZT(cdCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, cdKdName, carNum);
        }
        /// <summary>
        /// Filters by tckCode, time range and chargeError, with no paging.
        /// </summary>
        public DataTable GetTckBargainInfoHis(string tckCode, string outDevName, string outUName, System.DateTime outTmBgn, System.DateTime outTmEnd, int chargeError)
        {
            return dal.GetTckBargainInfoHis(tckCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError);
        }

        /// <summary>
        /// Same filters as GetTckBargainInfoHis, plus path.
        /// </summary>
        public DataTable ExportTckBargainInfoHis(string tckCode, string outDevName, string outUName, System.DateTime outTmBgn, System.DateTime outTmEnd, int chargeError, string path)
        {
            return dal.ExportTckBargainInfoHis(tckCode, outDevName, outUName, outTmBgn, outTmEnd, chargeError, path);
        }



        /// <summary>
        /// Takes no filters; the result is exactly what the data layer returns.
        /// </summary>
        public DataTable GetAllTckCode()
        {
            return dal.GetAllTckCode();
        }
        /// <summary>
        /// A paged query that also forwards lan and returns a second table through dt.
        /// </summary>
        public DataTable GetAddMonCdConsumeInfoPersonalHis(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum,
                System.DateTime outTmBgn, System.DateTime outTmEnd, int chargeError, string lan, int PageIndex, int PageSize, out DataTable dt)
        {
            return dal.GetAddMonCdConsumeInfoPersonalHis(cdCode, outDevName, outUName, KindName, UserName, UserAdr, CarNum, outTmBgn, outTmEnd, chargeError, lan, PageIndex, PageSize, out dt);
        }
        /// <summary>
        /// Takes the same filters as GetAddMonCdConsumeInfoPersonalHis, with path in place of lan
        /// and paging.
        /// </summary>
        public DataTable GetAddMonCdConsumeInfoPersonalHisOut(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum,
                System.DateTime outTmBgn, System.DateTime outTmEnd, int chargeError, string path)
        {
            return dal.GetAddMonCdConsumeInfoPersonalHisOut(cdCode, outDevName, outUName, KindName, UserName, UserAdr, CarNum, outTmBgn, outTmEnd, chargeError, path);
        }


        /// <summary>
        /// Reports the total through the out int RecordCount instead of an out table.
        /// </summary>
        public DataTable GetMonCdPassbackInOutInfoHis(string cdCode, string devName, string uName, string pasAddr, string pasUserName, string pasCarNum,
                System.DateTime dealTmBgn, System.DateTime dealTmEnd, string cdType, int PageIndex, int PageSize, out int RecordCount)
        {
            return dal.GetMonCdPassbackInOutInfoHis(cdCode, devName, uName, pasAddr, pasUserName, pasCarNum, dealTmBgn, dealTmEnd, cdType, PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// Forwards LanguageType and GateNo along with paging, and returns a second table through
        /// dt.
        /// </summary>
        public DataTable GetMonCdAddInfoTemp(string cdType, string userName, string concact, string carNumber, string cdCode, string cashierCode
            , System.DateTime bgnTm, System.DateTime endTm, string LanguageType, int PageIndex, int PageSize, out DataTable dt, string GateNo)
        {
            return dal.GetMonCdAddInfoTemp(cdType, userName, concact, carNumber, cdCode, cashierCode, bgnTm, endTm, LanguageType, PageIndex, PageSize, out dt, GateNo);
        }
        /// <summary>
        /// Unpaged, with path as the last argument.
        /// </summary>
        public DataTable GetAddMonCdPrepareHisOut(string cdCode, string cashierName, string KindName, string UserName, string UserAdr, string CarNum,
            System.DateTime bgnTm, System.DateTime endTm, string LanguageType, string path)
        {
            return dal.GetAddMonCdPrepareHisOut(cdCode, cashierName, KindName, UserName, UserAdr, CarNum, bgnTm, endTm, LanguageType, path);
        }
        /// <summary>
        /// Takes the same filters and GateNo as GetMonCdAddInfoTemp, with path in place of paging.
        /// </summary>
        public DataTable ExportMonCdAddInfoTemp(string cdType, string userName, string concact, string carNumber, string cdCode, string cashierCode
            , System.DateTime bgnTm, System.DateTime endTm, string LanguageType, string path, string GateNo)
        {

            return dal.ExportMonCdAddInfoTemp(cdType, userName, concact, carNumber, cdCode, cashierCode
                , bgnTm, endTm, LanguageType, path, GateNo);
        }

        /// <summary>
        /// Nine filter arguments, with no paging or out values.
        /// </summary>
        public DataTable GetNumCdInOutInfoHis(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, System.DateTime outTmBgn, System.DateTime outTmEnd)
        {
            return dal.GetNumCdInOutInfoHis(cdCode, outDevName, outUName, KindName, UserName, UserAdr, CarNum, outTmBgn, outTmEnd);
        }

        /// <summary>
        /// Same filters as GetNumCdInOutInfoHis plus path, and returns the data layer's integer
        /// result.
        /// </summary>
        public int ExportNumCdInOutInfoHis(string cdCode, string outDevName, string outUName, string KindName, string UserName, string UserAdr, string CarNum, System.DateTime outTmBgn, System.DateTime outTmEnd, string path)
        {
            return dal.ExportNumCdInOutInfoHis(cdCode, outDevName, outUName, KindName, UserName, UserAdr, CarNum, outTmBgn, outTmEnd, path);
        }

        /// <summary>
        /// Unpaged, with LanguageType as the last argument.
        /// </summary>
        public DataTable GetNumCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAdr, string CarNum,
            System.DateTime bgnTm, System.DateTime endTm, string LanguageType)
        {
            return dal.GetNumCdAddInfoTemp(cdCode, cashierName, KindName, UserName, UserAdr, CarNum, bgnTm, endTm, LanguageType);
        }

        /// <summary>
        /// The paged form of the GetNumCdAddInfoTemp filter set, returning a second table through
        /// dt.
        /// </summary>
        public DataTable GetAddMonCdAddInfoTemp(string cdCode, string cashierName, string KindName, string UserName, string UserAdr, string CarNum,
            System.DateTime bgnTm, System.DateTime endTm, string LanguageType, int PageIndex, int PageSize, out DataTable dt)
        {
            return dal.GetAddMonCdAddInfoTemp(cdCode, cashierName, KindName, UserName, UserAdr, CarNum, bgnTm, endTm, LanguageType, PageIndex, PageSize, out dt);
        }

        /// <summary>
        /// The date range is named dealTm here, and all filters are forwarded in order.
        /// </summary>
        public DataTable GetNumCdPassbackInOutInfoHis(string cdCode, string devName, string uName, string UserName, string Address, string CarNo, string KindName,
                System.DateTime dealTmBgn, System.DateTime dealTmEnd)
        {
            return dal.GetNumCdPassbackInOutInfoHis(cdCode, devName, uName, UserName, Address, CarNo, KindName, dealTmBgn, dealTmEnd);
        }
        /// <summary>
        /// 临停车辆离场监控模式激活后，进行临停、计次车辆出场操作
        /// </summary>
        public bool DeleteTmpCdOutInfoTempOutHis_LY(string serialNum)
        {
            // Keyed by serialNum; the bool is the data layer's result, returned unchanged.
            return dal.DeleteTmpCdOutInfoTempOutHis_LY(serialNum);
        }
        /// <summary>
        /// Keyed by an integer Id rather than a serial number; the bool comes straight from the
        /// data layer.
        /// </summary>
        public bool DeleteMonAddInfoTempHis_LY(int Id)
        {
            return dal.DeleteMonAddInfoTempHis_LY(Id);
        }

        /// <summary>
        /// AbNormal and isCash are plain ints, forwarded as given, and there is no paging.
        /// </summary>
        public DataTable GetVIPCdOutInfoTemp(string cdCode, string outDevName, string UserName, string uName, System.DateTime bgnTm, System.DateTime endTm, int AbNormal, int isCash)
        {
            return dal.GetVIPCdOutInfoTemp(cdCode, outDevName, UserName, uName, bgnTm, endTm, AbNormal, isCash);
        }

        #region 市民卡记录
        /// <summary>
        /// Takes no card code; cash, paging and the out table dt go straight to the data layer.
        /// </summary>
        public DataTable GetCitizenCdOutInfoHis(string outDevName, string outUerName, System.DateTime bgnTm, System.DateTime endTm, int chargeError, int cash, int PageIndex, int PageSize, out DataTable dt)
        {
            return dal.GetCitizenCdOutInfoHis(outDevName, outUerName, bgnTm, endTm, chargeError, cash, PageIndex, PageSize, out dt);
        }
        #endregion
    }
}
