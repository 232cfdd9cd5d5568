/*
 * Business layer for pay stations: every method except the two cache helpers forwards its
 * arguments unchanged to one MySQL data-access object and returns its result, covering station
 * records, ticket info, extra payments, status and currency lists. GetModelByCache adds a cached
 * lookup: the whole station list is loaded once, turned into a dictionary by DataTableToDic and
 * kept under a fixed cache key for thirty minutes, and a lookup miss forces one reload before
 * giving up. That cache entry is shared by every caller that reads the same key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Common;
using PMS.Model.hardwareSetting;
namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 付费计算器
    /// </summary>
    public partial class PayStationBussiness
    {
        /// <summary>
        /// Created directly from the MySQL data-access class instead of through the DataAccess
        /// factory used by PSPayDetil and PcInfo, so every call here goes to that implementation.
        /// </summary>
        private readonly MySqlDAL.hardwareSetting.PayStation dal = new MySqlDAL.hardwareSetting.PayStation();

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exits(string SerialNumber)
        {
            return dal.Exits(SerialNumber);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add_Cloud(PMS.Model.hardwareSetting.PayStation model)
        {
            return dal.Add_Cloud(model);
        }
        /// <summary>
        /// 新增票据信息
        /// </summary>
        public int AddTckInInfo(PMS.Model.hardwareSetting.PayStation model)
        {
            return dal.AddTckInInfo(model);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add_ExtraPayment(PMS.Model.hardwareSetting.ExtraPayment model)
        {
            return dal.Add_ExtraPayment(model);
        }
        /// <summary>
        /// 增加一条缴费明细
        /// </summary>
        public int Add_ExtraPaymentSubmit(string devAdr, string paymentId, string price, string userCode)
        {
            // Price arrives and is forwarded as a string; this layer does no conversion or
            // validation of it.
            return dal.Add_ExtraPaymentSubmit(devAdr, paymentId, price, userCode);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList_ExtraPayment(string name, int page, int pageSize)
        {
            // Page and pageSize are passed through unchanged, with no range checks here, so paging
            // rules are whatever the data-access query applies.
            return dal.GetList_ExtraPayment(name, page, pageSize);
        }
        /// <summary>
        /// 得到缴费设备的状态信息
        /// </summary>
        public DataSet GetStatusOfPayStation(string devId, int page, int pageSize)
        {
            return dal.GetStatusOfPayStation(devId, page, pageSize);
        }
        /// <summary>
        /// 缴费机主界面使用的币种
        /// </summary>
        public DataSet PayStationByCurrency(string devId)
        {
            return dal.PayStationByCurrency(devId);
        }


        /// <summary>
        /// 获得缴费记录
        /// </summary>
        public DataSet GetRecord_ExtraPayment(string userCode, string devAdr, int page, int pageSize)
        {
            return dal.GetRecord_ExtraPayment(userCode, devAdr, page, pageSize);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string name, string SerialNumber, string ParkingAreaID, string Type)
        {
            return dal.GetList(name, SerialNumber, ParkingAreaID, Type);
        }
        /// <summary>
        /// 得到按停车场ID获得数据
        /// </summary>
        public DataSet GetListByParkID(string name, string SerialNumber, string ParkingAreaID, string Type,string ParkID)
        {
            return dal.GetListByParkID(name, SerialNumber, ParkingAreaID,Type, ParkID);
        }
        /// <summary>
        /// 更新票据信息
        /// </summary> 
        public int UpdateTckInInfo(PMS.Model.hardwareSetting.PayStation model)
        {
            return dal.UpdateTckInInfo(model);
        }
        /// <summary>
        /// 删除票据信息
        /// </summary>
        public bool DeleteTckInInfo(string id)
        {
            return dal.DeleteTckInInfo(id);
        }

        /// <summary> 
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.hardwareSetting.PayStation GetModel(string PaystationID)
        {
            return dal.GetModel(PaystationID);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <returns></returns>
        public PMS.Model.hardwareSetting.PayStation GetModel(string devAdr,int isCenter)
        {
            // Overload that finds the station by device address plus an isCenter flag instead of
            // by station ID.
            return dal.GetModel(devAdr, isCenter);
        }
        /// <summary>
        /// 缴费机心跳
        /// </summary>
        public int Update(string PaystationID)
        {
            // Heartbeat update keyed only by station ID; no timestamp or state is passed from this
            // layer.
            return dal.Update(PaystationID);
        }
        /// <summary>
        /// 缴费机状态
        /// </summary>
        public int UpdateState(string PaystationID,string state)
        {
            return dal.UpdateState(PaystationID, state);
        }
        /// <summary>
        /// Finds a station by device IP; unlike GetModelByCache this queries the data-access layer
        /// on every call.
        /// </summary>
        public PMS.Model.hardwareSetting.PayStation GetPayStationInfo(string DevIP)
        {
            return dal.GetPayStationInfo(DevIP);
        }

        public PMS.Model.hardwareSetting.PayStation GetModelByCache(string devAdr)
        {
            // A null address returns null at once, before any cache or database access.
            if (devAdr == null)
            {
                return null;
            }
            // The upper-cased address is what gets compared with the PayStationID keys, using the
            // dictionary's default case-sensitive string comparison.
            devAdr = devAdr.ToUpper();
            //如果没取不到，则从数据库中查询一遍进行更新。
            PMS.Model.hardwareSetting.PayStation mModel = null;
            string cacheKey = "PayStationBussiness";
            // The cached value is the whole station dictionary, not a single model, stored under a
            // fixed key.
            object objModel = WebDataCache.GetCache(cacheKey);
            if (objModel == null)
            {
                //数据库查询数据
                DataSet ds = dal.GetList("", "","","");
                objModel = DataTableToDic(ds.Tables[0]);
                // DataTableToDic always returns a dictionary, possibly empty, so this check always
                // passes and even an empty result is cached.
                if (objModel != null)
                {
                    // Absolute expiry thirty minutes after storing with a zero sliding window, so
                    // frequent reads do not extend the entry's life.
                    WebDataCache.SetCache(cacheKey, objModel, DateTime.Now.AddMinutes(30), TimeSpan.Zero);
                }
            }
            if (objModel != null)
            {
                Dictionary<string, PMS.Model.hardwareSetting.PayStation> mm = objModel as Dictionary<string, PMS.Model.hardwareSetting.PayStation>;
                if (mm.ContainsKey(devAdr))
                {
                    mModel = mm[devAdr];
                }
                // A miss may mean the station was added after the cache was built, so the full
                // list is reloaded once; an address that is still not found returns null, and
                // every such call repeats the full query.
                if (mModel == null)
                {//缓存中未获取到数据，查询数据库
                    DataSet ds = dal.GetList("", "", "", "");
                    objModel = DataTableToDic(ds.Tables[0]);
                    if (objModel != null)
                    {//将查询到的数据更新到缓存
                        // Replaces the cached dictionary and restarts its thirty-minute expiry.
                        WebDataCache.SetCache(cacheKey, objModel, DateTime.Now.AddMinutes(30), TimeSpan.Zero);
                        mm = objModel as Dictionary<string, PMS.Model.hardwareSetting.PayStation>;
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
        public Dictionary<string, PMS.Model.hardwareSetting.PayStation> DataTableToDic(DataTable dt)
        {
            // Always returns a dictionary; an empty table yields an empty one, never null.
            Dictionary<string, PMS.Model.hardwareSetting.PayStation> mResoultTable = new Dictionary<string, PMS.Model.hardwareSetting.PayStation>();

            int rows = dt.Rows.Count;
            if (rows > 0)
            {
                PMS.Model.hardwareSetting.PayStation model;
                for (int n = 0; n < rows; n++)
                {
                    // Rows for which DataRowToModel returns null are skipped.
                    model = dal.DataRowToModel(dt.Rows[n]);

                    if (model != null)
                    {
                        // On a duplicate PayStationID the first row wins and later rows are
                        // dropped instead of throwing; for example IDs A1, A1, B2 give two
                        // entries, A1 from the first row and B2.
                        if (!mResoultTable.ContainsKey(model.PayStationID))
                        {
                            mResoultTable.Add(model.PayStationID, model);
                        }
                    }
                }
            }
            return mResoultTable;
        }
    }
}
