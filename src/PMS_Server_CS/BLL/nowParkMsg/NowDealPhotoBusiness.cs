/*
 * Forwards photo list queries for entries, exits and in-area records to an INowDealPhotoSqlHandle,
 * grouped by card kind: monthly, temporary, timed ticket, additional monthly, digital monthly and
 * VIP. Each method passes its arguments unchanged and in the same order to the same-named dal
 * method and returns that result directly, so no filtering, paging or validation happens here. Two
 * update methods at the end forward a serial number and a picture name and return the dal's int
 * result.
 */
using IDAL.nowParkMsg;
using System;
using System.Data;

namespace PMS.BLL.nowParkMsg
{
    /// <summary>
    /// 实时处理照片信息
    /// </summary>
    public class NowDealPhotoBusiness
    {
        /// <summary>
        /// Created once per instance by the DALFactory.DataAccess factory and never reassigned, so
        /// all queries on one instance share it.
        /// </summary>
        private readonly INowDealPhotoSqlHandle dal = DALFactory.DataAccess.NowDealPhotoSqlHandle();
 
        #region 月卡出入场照片列表查询
        /// <summary>
        /// Entry query filtered by device name, a time window from inTmBgTm to inTmEndTm, the
        /// plate, and the addr and userName strings.
        /// </summary>
        public DataTable GetMonCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            return dal.GetMonCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName);
        }
        /// <summary>
        /// Same filters as GetMonCdInPhotoInfo plus an abnormal integer, passed to the dal's
        /// in-area variant.
        /// </summary>
        public DataTable GetMonCdInInAreaPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName, int abnormal)
        {
            return dal.GetMonCdInInAreaPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName, abnormal);
        }
        /// <summary>
        /// Takes separate entry and exit windows, each a device name with a start and end time,
        /// followed by addr, userName and carNum in that order.
        /// </summary>
        public DataTable GetMonCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, 
            string addr, string userName, string carNum)
        {
            return dal.GetMonCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, addr, userName,carNum);
        }
        /// <summary>
        /// In-area form of GetMonCdOutPhotoInfo with an identical argument list. Keep the order
        /// aligned, because adjacent parameters share a type and a swap would not be caught by the
        /// compiler.
        /// </summary>
        public DataTable GetMonCdOutPhotoInAreaInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, 
            string addr, string userName, string carNum)
        {
            return dal.GetMonCdOutPhotoInAreaInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, addr, userName, carNum);
        }
        /// <summary>
        /// Uses the same argument list as the monthly entry query but routes to the dal's passback
        /// query.
        /// </summary>
        public DataTable GetMonCdPassbackPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            return dal.GetMonCdPassbackPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName);
        }
        #endregion

        #region 临时车卡出入场照片列表查询
        /// <summary>
        /// Temporary entries filtered by device, time window, plate and a cdid string.
        /// </summary>
        public DataTable GetTmpCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string cdid)
        {
            return dal.GetTmpCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, cdid);
        }
        /// <summary>
        /// Export form that takes exactly the same arguments as GetTmpCdInPhotoInfo.
        /// </summary>
        public DataTable GetTmpCdInPhotoInfoExport(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string cdid)
        {
            return dal.GetTmpCdInPhotoInfoExport(inDevName, inTmBgTm, inTmEndTm, inCarNo, cdid);
        }
        /// <summary>
        /// A second export form with the same arguments, routed to the dal's WithTck method.
        /// </summary>
        public DataTable GetTmpCdInPhotoInfoExportWithTck(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo,   string cdid)
        {
            return dal.GetTmpCdInPhotoInfoExportWithTck(inDevName, inTmBgTm, inTmEndTm, inCarNo, cdid);
        }
        /// <summary>
        /// Here abnormal comes before cdid, which is the reverse of the monthly in-area method,
        /// where abnormal is last.
        /// </summary>
        public DataTable GetTmpCdInPhotoInAreaInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, int abnormal, string cdid)
        {
            return dal.GetTmpCdInPhotoInAreaInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, abnormal, cdid);
        }
        /// <summary>
        /// Temporary exit query with entry and exit windows plus the exit plate and the outticcode
        /// string.
        /// </summary>
        public DataTable GetTmpCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outCarNum,
            string outticcode)
        {
            return dal.GetTmpCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outCarNum, outticcode);
        }
        /// <summary>
        /// In-area form of GetTmpCdOutPhotoInfo with the same eight arguments.
        /// </summary>
        public DataTable GetTmpCdOutPhotoInAreaInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outCarNum,
            string outticcode)
        {
            return dal.GetTmpCdOutPhotoInAreaInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outCarNum, outticcode);
        }
        /// <summary>
        /// Takes only the two device names and the two time windows, with no plate or ticket
        /// argument.
        /// </summary>
        public DataTable GetTmpCdOutAllPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            return dal.GetTmpCdOutAllPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }
        #endregion

        #region 计时计次的计费查询
        /// <summary>
        /// Timed ticket entries filtered by device, window, plate and tckCode.
        /// </summary>
        public DataTable GetTckBargainInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string tckCode)
        {
            return dal.GetTckBargainInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, tckCode);
        }
        /// <summary>
        /// Timed ticket exits filtered by both windows and tckCode, with no plate argument.
        /// </summary>
        public DataTable GetTckBargainOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string tckCode)
        {
            return dal.GetTckBargainOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, tckCode);
        }
        #endregion

        #region 附加月卡非经营临时时间车入场照片信息查询
        /// <summary>
        /// Additional monthly entry query that takes a plate but no addr or userName.
        /// </summary>
        public DataTable GetAddMonCdPersonalTmpInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo)
        {
            return dal.GetAddMonCdPersonalTmpInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo);
        }
        #endregion

        #region 附加月卡非经营临时时间车出场照片信息查询
        /// <summary>
        /// The exit counterpart, which takes only devices and windows.
        /// </summary>
        public DataTable GetAddMonCdPersonalTmOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            return dal.GetAddMonCdPersonalTmOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }
        #endregion

        #region 数字月卡出场图片管理
        /// <summary>
        /// Digital monthly exits add outUserCode before addr, userName and carNum.
        /// </summary>
        public DataTable GetNumCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm,
            string outUserCode,string addr, string userName, string carNum)
        {
            return dal.GetNumCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode, addr, userName,carNum);
        }
        #endregion

        #region 数字月卡入场图片管理
        /// <summary>
        /// Its argument list matches the monthly entry query exactly.
        /// </summary>
        public DataTable GetNumCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            return dal.GetNumCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName);
        }
        #endregion

        #region 数字月卡防回传管理
        /// <summary>
        /// Digital monthly passback query with the same argument list as its entry query.
        /// </summary>
        public DataTable GetNumCdPassbackPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            return dal.GetNumCdPassbackPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName);
        }
        #endregion

        #region VIP出场照片管理
        /// <summary>
        /// VIP entries take a userName but no plate.
        /// </summary>
        public DataTable GetVIPCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string userName)
        {
            return dal.GetVIPCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm,  userName);
        }
        /// <summary>
        /// VIP出场照片管理
        /// </summary>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <param name="outUserCode"></param>
        /// <param name="userName"></param>
        /// <returns></returns>
        public DataTable GetVIPCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode,string userName)
        {
            // Same shape as the monthly exit query but with outUserCode instead of addr and
            // carNum.
            return dal.GetVIPCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode, userName);
        }
        #endregion

        #region 更新临时车入场场内图片

        /// <summary>
        /// 更新临时车入场场内图片
        /// </summary>
        /// <param name="sernum">进场流水号</param>
        /// <param name="cdcode">场内图片名</param>
        /// <returns></returns>
        public int UpdateTmpInInareaInfo(string sernum, string cdcode)
        {
            // Returns the dal's int unchanged. Any meaning of that number is defined by the dal,
            // not here.
            return dal.UpdateTmpInInareaInfo(sernum, cdcode);
        }

        /// <summary>
        /// [特殊补录车牌] 专用照片
        /// </summary>
        /// <param name="sernum"></param>
        /// <param name="cdcode"></param>
        /// <returns></returns>
        public int UpdateTmpInCarNoInfo(string sernum, string cdcode)
        {
            // Takes the same pair of arguments as UpdateTmpInInareaInfo but calls a different dal
            // update.
            return dal.UpdateTmpInCarNoInfo(sernum, cdcode);
        }

        #endregion

    }
}
