/*
 * Business layer for PC device records: most methods pass their arguments straight to a
 * data-access object from the DataAccess factory and return its result, covering add, update,
 * lookups by address, park or IP, and LED display queries. GetModelByCache keeps the full PC list
 * as a dictionary keyed by pcAdr under a fixed cache key for thirty minutes, reloading it once
 * when a lookup misses. DataTableToDic builds that dictionary, keeping the first row for each
 * pcAdr.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DALFactory;
using IDAL.hardwareSetting;
using PMS.Model.hardwareSetting;
using Common;


namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// PC设备建立
    /// </summary>
    public partial class PcInfo
    {
        /// <summary>
        /// Obtained from the DataAccess factory, so the concrete data source is chosen there, not
        /// in this class.
        /// </summary>
        private readonly IPcInfo dal = DataAccess.PcInfo();
        public PcInfo()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.hardwareSetting.PcInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.hardwareSetting.PcInfo GetModel(string pcAdr, string parkId)
        {
            return dal.GetModel(pcAdr, parkId);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.PcInfo model)
        {
            return dal.Update(model);
        }
        /// <summary>
        /// 获得PC列表
        /// </summary>
        public DataSet GetListPcAdr()
        {
            return dal.GetListPcAdr();
        }
        /// <summary>
        /// 按停车场ID查询PC列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetListPcAdrByParkID(string ParkID="")
        {
            // The empty-string default is forwarded as is; how an empty park ID filters is decided
            // by the data-access call.
            return dal.GetListPcAdrByParkID(ParkID);
        }
        /// <summary>
        /// 通过IP查看ID
        /// </summary>
        public PMS.Model.hardwareSetting.PcInfo GetTypeByIP(string devIP)
        {
            return dal.GetTypeByIP(devIP);
        }


        /// <summary>
        /// 获取对象实体
        /// </summary>
        public DataTable GetLEDIPModel(string devAdr)
        {
            return dal.GetLEDIPModel(devAdr);
        }
        /// <summary> 
        /// LED实时信息通知
        /// </summary>
        /// <returns></returns>
        public DataTable GetCurNumByIP(string IP, out DataTable direction)
        {
            // The direction table is filled by the same data-access call that produces the
            // returned table; this method adds nothing between the two results.
            return dal.GetCurNumByIP(IP, out direction);
        }
        /// <summary>
        /// LED摘要信息接口
        /// </summary>
        /// <returns></returns>
        public DataTable GetSummaryLED(out DataTable LeftCarNumDt)
        {
            // LeftCarNumDt is a second result table filled by the same call as the returned
            // summary table.
            return dal.GetSummaryLED(out LeftCarNumDt);
        }

        public PMS.Model.hardwareSetting.PcInfo GetModelByCache(string devAdr)
        {
            // Null returns null without touching the cache.
            if (devAdr == null)
            {
                return null;
            }
            //如果没取不到，则从数据库中查询一遍进行更新。
            PMS.Model.hardwareSetting.PcInfo mModel = null;
            string cacheKey = "PcInfoBussiness";
            object objModel = WebDataCache.GetCache(cacheKey);
            if (objModel == null)
            {
                //数据库查询数据
                DataSet ds = dal.GetListPcAdr();
                objModel = DataTableToDic(ds.Tables[0]);
                // DataTableToDic never returns null, so the result, even when empty, is always
                // cached for thirty minutes.
                if (objModel != null)
                {
                    WebDataCache.SetCache(cacheKey, objModel, DateTime.Now.AddMinutes(30), TimeSpan.Zero);
                }
            }
            if (objModel != null)
            {
                Dictionary<string, PMS.Model.hardwareSetting.PcInfo> mm = objModel as Dictionary<string, PMS.Model.hardwareSetting.PcInfo>;
                // Unlike the pay-station lookup the address is not upper-cased, so it must match
                // the stored pcAdr exactly, case included.
                if (mm.ContainsKey(devAdr))
                {
                    mModel = mm[devAdr];
                }
                // A miss triggers one full reload and re-cache; an unknown address returns null
                // afterwards and repeats the reload on every call.
                if (mModel == null)
                {//缓存中未获取到数据，查询数据库
                    DataSet ds = dal.GetListPcAdr();
                    objModel = DataTableToDic(ds.Tables[0]);
                    if (objModel != null)
                    {//将查询到的数据更新到缓存
                        WebDataCache.SetCache(cacheKey, objModel, DateTime.Now.AddMinutes(30), TimeSpan.Zero);
                        mm = objModel as Dictionary<string, PMS.Model.hardwareSetting.PcInfo>;
                        if (mm.ContainsKey(devAdr))
                        {
                            mModel = mm[devAdr];
                        }
                    }
                }
            }
            return mModel;
        }
        /// <summary>
        /// 将表中的数据转换为字典集合，便于系统更快的查找
        /// </summary>
        public Dictionary<string, PMS.Model.hardwareSetting.PcInfo> DataTableToDic(DataTable dt)
        {
            // Never null: an empty table gives an empty dictionary.
            Dictionary<string, PMS.Model.hardwareSetting.PcInfo> mResoultTable = new Dictionary<string, PMS.Model.hardwareSetting.PcInfo>();

            int rows = dt.Rows.Count;
            if (rows > 0)
            {
                PMS.Model.hardwareSetting.PcInfo model;
                for (int n = 0; n < rows; n++)
                {
                    model = dal.DataRowToModel(dt.Rows[n]);

                    if (model != null)
                    {
                        // Keyed by pcAdr; a repeated pcAdr keeps the first row's model and ignores
                        // later ones instead of throwing.
                        if (!mResoultTable.ContainsKey(model.pcAdr))
                        {
                            mResoultTable.Add(model.pcAdr, model);
                        }
                    }
                }
            }
            return mResoultTable;
        }
        #endregion  BasicMethod
    }
}
