/*
 * Business layer for card master data. Most methods forward to the IAllCdInfo handler from
 * DataAccess, covering lookups, in/out status updates, ETC and blacklist checks. GetModelByCache
 * adds an in-process cache: on a miss it loads every card, indexes them by cdId in a dictionary
 * stored in WebDataCache for ModelCache seconds, and serves single lookups from that dictionary.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PMS.Model.parkCharges;
using DALFactory;
using Newtonsoft.Json.Linq;
using Common;
using PMS.Model.businessSetting;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 车卡基本信息
    /// </summary>
    public class AllCdInfo
    {
        private readonly IDAL.parkCharges.IAllCdInfo dal = DataAccess.AllCdInfo();
        /// <summary>
        /// Lifetime in seconds of the cached card dictionary: 1800 seconds is 30 minutes of
        /// absolute expiry. Card changes reach GetModelByCache only after the cache expires.
        /// </summary>
        private int ModelCache = 1800;
        public AllCdInfo()
        { }

        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string cdId)
        {
            return dal.Exists(cdId);
        }

        /// <summary>
        /// 描述：通过卡ID获取车卡基本信息
        /// </summary>
        /// <param name="cdId">卡ID</param>
        /// <param name="parkId">区域ID</param>
        /// <returns>车卡基本信息实体</returns>
        public PMS.Model.parkCharges.AllCdInfo GetModel(string cdId,string parkId)
        {
            return dal.GetModel(cdId, parkId);
        }
        /// <summary>
        /// 判断黑名单
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public bool T_PAK_CarkitBlackList(DataRow dr)
        {
            // The blacklist check receives a whole DataRow and returns the handler's bool.
            return dal.T_PAK_CarkitBlackList(dr);
        }
        /// <summary>
        /// 修改车卡状态
        /// </summary>
        /// <param name="cdId">卡ID</param>
        /// <param name="tag">卡状态，in入，out出</param>
        /// <param name="ParkingAreaID">区域ID</param>
        /// <returns>修改成功返回true,反之返回false</returns>
        public bool UpdateAllCdInfo(string cdId, string tag,string ParkingAreaID)
        {
            return dal.UpdateAllCdInfo(cdId, tag, ParkingAreaID);
        }

        //获取IC卡信息
        public DataSet GetOnICCardInfo(string cardCdId, string name, string carNum)
        {
            // Forwards to the handler's GetOneIcCardInfo with card ID, name and plate.
            return dal.GetOneIcCardInfo(cardCdId, name, carNum);
        }

        public void UpdateAllCdInfoKd(string cdID,int Kd)
        {
            dal.UpdateAllCdInfoKd(cdID, Kd);
        }
        public bool AutoCheckOut()
        {
            return dal.AutoCheckOut(); ;
        }

        public int Update(PMS.Model.parkCharges.AllCdInfo model)
        {
            return dal.Update(model);
        }
        public int UpdateExit(PMS.Model.parkCharges.AllCdInfo model)
        {
            return dal.UpdateExit(model);
        }

        public int UpdateExtension(PMS.Model.parkCharges.AllCdInfo model, string oldRoomNo)
        {

            return dal.UpdateExtension(model, oldRoomNo);
        }

        /// <summary>
        /// Internal, so it is visible only inside this assembly; returns the handler's JObject for
        /// the plate and park.
        /// </summary>
        internal JObject GetObject_SpecialCard(string inCarNo, string ParkID)
        {
            return dal.GetObject_SpecialCard(inCarNo, ParkID);
        }
         

        /// <summary>
        /// status and cTm are strings passed as given, together with the park ID.
        /// </summary>
        public bool OpreateETCList(string cdId, string status, string cTm,string ParkID)
        {
            return dal.OpreateETCList(cdId, status, cTm, ParkID);
        }

        public int UpdateTmpExit(int isCheck, string cdId)
        {
            return dal.UpdateTmpExit(isCheck, cdId);
        }

        #endregion  BasicMethod

        /// <summary>
        /// 通过cdId获取车卡基本信息实体(带缓存处理,如果没有缓存，则缓存全部的车卡缓存信息)
        /// </summary>
        /// <param name="cdId"></param>
        /// <returns></returns>
        public PMS.Model.parkCharges.AllCdInfo GetModelByCache(string cdId)
        {
            PMS.Model.parkCharges.AllCdInfo model = null;
            // The key is shared by every instance, so one load serves all AllCdInfo objects until
            // it expires.
            string cacheKey = "AllCdInfoBusiness";
            Object objModel = WebDataCache.GetCache(cacheKey);
            if (objModel == null)
            {
                // A miss reads every card, not only the requested one.
                DataSet ds = dal.GetAllCardInfo();
                if (ds != null && ds.Tables.Count > 0)
                {
                    objModel = DataTableToDic(ds.Tables[0], cdId);
                    // DataTableToDic never returns null, so even an empty dictionary is cached;
                    // until it expires, every lookup returns null.
                    if (objModel != null)
                    {
                        WebDataCache.SetCache(cacheKey, objModel, DateTime.Now.AddSeconds(ModelCache), TimeSpan.Zero);
                    }
                }
            }

            if (objModel != null)
            {
                Dictionary<string, PMS.Model.parkCharges.AllCdInfo> dicAllCdInfo = objModel as Dictionary<string, PMS.Model.parkCharges.AllCdInfo>;
                // A cdId missing from the cached dictionary returns null without falling back to
                // the database.
                if (dicAllCdInfo.ContainsKey(cdId))
                {
                    model = dicAllCdInfo[cdId];
                }
            }

            return model;
        }

        /// <summary>
        /// 将所有卡信息载入缓存
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="cdId"></param>
        /// <returns></returns>
        public Dictionary<string, PMS.Model.parkCharges.AllCdInfo> DataTableToDic(DataTable dt, string cdId)
        {
            // Rows the handler maps to null are skipped, and when two rows share a cdId the first
            // is kept. An empty table gives an empty dictionary.
            Dictionary<string, PMS.Model.parkCharges.AllCdInfo> dic = new Dictionary<string, PMS.Model.parkCharges.AllCdInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.parkCharges.AllCdInfo allCdInfoModel;
                for (int i = 0; i < rowsCount; i++)
                {
                    allCdInfoModel = dal.DataRowToModel(dt.Rows[i]);
                    if (allCdInfoModel != null && !dic.ContainsKey(allCdInfoModel.cdId))
                    {
                        dic.Add(allCdInfoModel.cdId, allCdInfoModel);
                    }
                }
            }

            return dic;
        }


        /// <summary>
        /// 验证法院车重新入场：通过车牌号获取
        /// </summary>
        /// <param name="strplateno"></param>
        /// <returns></returns>
        public PMS.Model.parkCharges.AllCdInfo GetRealPlate(string strplateno,string ParkID)
        {
            // Looks up a card by plate within the given park and returns the handler's model.
            return dal.GetRealPlate(strplateno, ParkID);
        }

        /// <summary>
        ///根据车牌往车卡基本信息表中查一条ETC车牌数据
        /// </summary>
        /// <param name="strplateno"></param>
        /// <returns></returns>
        public bool ExistsETC(string strplateno, string ParkID)
        {
            return dal.ExistsETC(strplateno, ParkID);
        }

        /// <summary>
        /// 黑名单是否限制入口区域
        /// </summary>
        /// <param name="devAdr"></param>
        /// <param name="cdId"></param>
        /// <returns></returns>
        public bool CheckBlackListLimitArea(string devAdr, string cdId)
        {
            // Returns the handler's bool for the device address and card ID.
            return dal.CheckBlackListLimitArea(devAdr, cdId);
        }

        /// <summary>
        /// 获取黑名单信息
        /// </summary>
        /// <param name="strplateno"></param>
        /// <param name="devAdr"></param>
        /// <param name="SpecialClass"></param>
        /// <param name="ParkID"></param>
        /// <returns></returns>
        public string GetBlacklist(string strplateno, string devAdr, int SpecialClass, string ParkID)
        {
            // Returns the handler's string for plate, device, SpecialClass and park.
            return dal.GetBlacklist(strplateno, devAdr, SpecialClass, ParkID);
        }

        /// <summary>
        /// 是否内遍道车黑名单
        /// </summary>
        /// <param name="strplateno"></param>
        /// <param name="ParkID"></param>
        /// <returns></returns>
        public int GetCatc_t_road_within_special_vehicle(string strplateno, string ParkID)
        {
            // Returns the handler's int for the plate and park.
            return dal.GetCatc_t_road_within_special_vehicle(strplateno, ParkID);
        }
    }
}
