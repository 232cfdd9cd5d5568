using PMS.Model.parkCharges;
using System;
using System.Data;

namespace PMS.BLL.hisParkMsg
{
    public class HisPhotoBusiness
    {
        /// <summary>
        /// Every method forwards its arguments positionally to the DAL with no checks. Several take
        /// two DateTime ranges and many strings, so swapped arguments still compile and query the
        /// wrong window.
        /// </summary>
        private readonly IDAL.hisParkMsg.IHisPhotoSqlHandle dal = DALFactory.DataAccess.HisPhotoSqlHandle();

        #region 临时车场
        /// <summary>
        /// 获取所有临时刷卡出场信息图片
        /// </summary>
        /// <returns></returns>
        public DataTable GetTmpCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string tikcodehis)
        {
            // Order is card code, entry device, entry range, exit device, exit range, with
            // tikcodehis last.
            return dal.GetTmpCdInOutInfoHisPhotoInfo(cdCode,inDevName,inTmBgTm,inTmEndTm,outDevName,outTmBgTm,outTmEndTm, tikcodehis);
        }

        /// <summary>
        /// 获取所有临时车进入区域的信息
        /// </summary>
        /// <param name="cdCode"></param>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <param name="tikcodehis"></param>
        /// <returns></returns>
        public DataTable GetTmpCdInOutInfoHisPhotoInAreaInfo(string cdCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string tikcodehis)
        {
            // Same parameter list and order as GetTmpCdInOutInfoHisPhotoInfo; only the DAL query
            // differs.
            return dal.GetTmpCdInOutInfoHisPhotoInAreaInfo(cdCode, inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, tikcodehis);
        }
        #endregion

        #region 月租车
        /// <summary>
        /// 获取所有月租车出场历史图片信息
        /// </summary>
        /// <param name="cdCode"></param>
        /// <param name="inDevName"></param>
        /// <param name="addr"></param>
        /// <param name="userName"></param>
        /// <param name="carNo"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <returns></returns>
        public DataTable GetMonCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, string addr, string userName, string carNo, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // addr, userName and carNo come between inDevName and the entry range.
            return dal.GetMonCdInOutInfoHisPhotoInfo(cdCode, inDevName, addr, userName, carNo, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }

        /// <summary>
        /// 获取所有月租车进入区域信息
        /// </summary>
        /// <param name="cdCode"></param>
        /// <param name="inDevName"></param>
        /// <param name="addr"></param>
        /// <param name="userName"></param>
        /// <param name="carNo"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <returns></returns>
        public DataTable GetMonCdInOutInAreaInfoHisPhotoInfo(string cdCode, string inDevName, string addr, string userName, string carNo, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Same parameter list and order as GetMonCdInOutInfoHisPhotoInfo.
            return dal.GetMonCdInOutInAreaInfoHisPhotoInfo(cdCode, inDevName, addr, userName, carNo, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }

        /// <summary>
        /// 获取特停卡押金出场的图片
        /// </summary>
        /// <param name="tckCode"></param>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <returns></returns>
        public DataTable GetTckBargainInfoHisPhotoInfo(string tckCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Keyed by tckCode, with no address, user or plate filters.
            return dal.GetTckBargainInfoHisPhotoInfo(tckCode, inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }
        #endregion

        #region 计时计次车场/收费路段
        /// <summary>
        /// 获取追加月租车出场图片
        /// </summary>
        /// <param name="cdCode"></param>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <returns></returns>
        public DataTable GetAddMonCdPersonalHisPhotoInfo(string cdCode, string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Same order as the temporary-car query, but without tikcodehis.
            return dal.GetAddMonCdPersonalHisPhotoInfo(cdCode, inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }

        /// <summary>
        /// 获取计时计次车路段收费图片信息
        /// </summary>
        /// <param name="cdCode"></param>
        /// <param name="inDevName"></param>
        /// <param name="addr"></param>
        /// <param name="userName"></param>
        /// <param name="carNo"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <returns></returns>
        public DataTable GetNumCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, string addr, string userName, string carNo, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Same parameter order as GetMonCdInOutInfoHisPhotoInfo.
            return dal.GetNumCdInOutInfoHisPhotoInfo(cdCode, inDevName, addr, userName, carNo, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }
        #endregion

        #region 路段收费/路段通行费
        /// <summary>
        /// 获取路段收费包月车图片
        /// </summary>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="inCarNo"></param>
        /// <returns></returns>
        public DataTable GetMonPsCdInOutInfoHisPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            // Takes only an entry range, with no exit device or exit range. inCarNo comes before
            // addr and userName, unlike the queries above where the plate follows them.
            return dal.GetMonPsCdInOutInfoHisPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo,addr,userName);
        }

        /// <summary>
        /// 获取路段收费包次车图片
        /// </summary>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="inCarNo"></param>
        /// <returns></returns>
        public DataTable GetNumPsCdInOutInfoHisPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName)
        {
            // Same parameter order as GetMonPsCdInOutInfoHisPhotoInfo.
            return dal.GetNumPsCdInOutInfoHisPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo,addr,userName);
        }
        #endregion

        #region VIP车场
        /// <summary>
        /// 获取VIP车场图片
        /// </summary>
        /// <param name="cdCode"></param>
        /// <param name="inDevName"></param>
        /// <param name="userName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <returns></returns>
        public DataTable GetVIPCdInOutInfoHisPhotoInfo(string cdCode, string inDevName, string userName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // userName sits directly after inDevName, and there is no addr or carNo.
            return dal.GetVIPCdInOutInfoHisPhotoInfo(cdCode, inDevName, userName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }
        #endregion
    }
}
