/*
 * Business layer for device connection records, mostly passing add, update, delete, fault-log and
 * lookup calls straight to a MySQL data-access object. Two lookups add an in-memory cache. Every
 * device row is loaded with GetAllDevAdr and turned into a dictionary keyed either by device
 * address or by AlarmIP. The two dictionaries are stored in WebDataCache under separate names,
 * with expiry times 30 and 60 minutes ahead. On a miss the dictionary is reloaded from the
 * database once and searched again before null is returned. No write in this class clears either
 * cache entry.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PMS.Model.hardwareSetting;
using System.Data.Common;
using Common;
using IDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    public class DevConnDevInfo
    {
        /// <summary>
        /// Created directly as the MySQL implementation, not through DALFactory. The dictionary
        /// builders also call its DataRowToModel, so they depend on this concrete type.
        /// </summary>
        private readonly MySqlDAL.hardwareSetting.DevConnDevInfo dal = new MySqlDAL.hardwareSetting.DevConnDevInfo();

        public DevConnDevInfo()
        { }

        #region 云平台新增的IoT模式

        /// <summary>
        /// 云平台IOT页面专用的添加设备操作
        /// </summary>
        /// <param name="model">更改过的相关内容</param>
        /// <returns></returns>
        public bool Add_Cloud(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            return dal.Add_Cloud(model);
        }
        #endregion

        #region  BasicMethod

        /// <summary>
        /// 添加出场设备信息
        /// </summary>
        public bool AddTckOutInfo(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            return dal.AddTckOutInfo(model);
        }

        /// <summary>
        /// 获取设备地址列表
        /// </summary>
        public DataSet GetDevAdr_TKK()
        {
            return dal.GetDevAdr_TKK();
        }

        /// <summary>
        /// 添加入场设备信息
        /// </summary>
        public bool AddTckInInfo(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            return dal.AddTckInInfo(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="devAdr">设备编号</param>
        /// <param name="status">状态：0 表示 开启状态 ； 1 表示 关闭状态 </param>
        public void UpdateStatus(string devAdr, int status)
        {
            // status is passed on without any range check.
            dal.UpdateStatus(devAdr,status);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool DeleteTckOutInfo(string devAdr)
        {

            return dal.DeleteTckOutInfo(devAdr);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool DeleteTckInInfo(string devAdr)
        {

            return dal.DeleteTckInInfo(devAdr);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.hardwareSetting.DevConnDevInfo GetModel(string devAdr)
        {
            return dal.GetModel(devAdr);
        }
        #endregion  BasicMethod
        /// <summary>
        /// 获得特停卡出场设备数据列表
        /// </summary>
        public DataSet GetAllDevAdrInTck()
        {
            return dal.GetAllDevAdrInTck();
        }

        /// <summary>
        /// 获得所有设备数据列表
        /// </summary>
        public DataSet GetAllDevAdr()
        {
            return dal.GetAllDevAdr();
        }

        /// <summary>
        /// 获得所有设备数据列表
        /// </summary>
        public DataSet GetAllDevAdrByParkID(string ParkID="")
        {
            return dal.GetAllDevAdrByParkID(ParkID);
        }

        /// <summary>
        /// 获得所有状态为启用的设备列表
        /// </summary>
        public DataSet GetDevAdrIsIn()
        {
            return dal.GetDevAdrIsIn();
        }

        #region 添加故障信息

        /// <summary>
        /// 添加故障信息
        /// </summary>
        /// <param name="model">故障信息</param>
        /// <returns></returns>
        public bool AddFaultInfo(FaultMsg model)
        {
            return dal.AddFaultInfo(model);
        }

        /// <summary>
        /// 获取故障信息
        /// </summary>
        /// <returns></returns>
        public DataSet GetFaultInfo(string devAdr, DateTime bgnTm, DateTime endTm, int index, int PageSize, out int RecordCountIn)
        {
            // RecordCountIn is filled by the DAL; index and PageSize are passed through unchanged.
            return dal.GetFaultInfo(devAdr, bgnTm, endTm, index, PageSize, out RecordCountIn);
        }

        #endregion

        #region 摄像头识别

        /// <summary>
        /// 获取抓拍机器，设备地址
        /// </summary>
        /// <param name="AlarmIP">IP地址</param>
        /// <returns></returns>
        public string GetPlateIP(string AlarmIP)
        {
            return dal.GetPlateIP(AlarmIP);
        }
        #endregion

        public DataTable  GetParkIdByDev(string devAdr)
        {
            return dal.GetParkIdByDev(devAdr);

        }
        /// <summary>
        /// 通过设备ID，进行线路查找
        /// </summary>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        public Model.hardwareSetting.TckOutInfo TckOutInfo_GetLine(string devAdr)
        {
            return dal.TckOutInfo_GetLine(devAdr);
        }


        #region 设备缓存
        //用于优化程序执行效率使用

        /// <summary>
        /// 获取缓存中的设备信息
        /// </summary>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        public PMS.Model.hardwareSetting.DevConnDevInfo GetModelByCache(string devAdr)
        {
            // A null address returns null at once, before any cache or database work.
            if (devAdr == null)
            {
                return null;
            }
            // The lookup uses the upper-cased address, so "a01" is searched as "A01". Dictionary
            // keys compare case-sensitively, so a device whose devAdr is not stored in upper case
            // is never found and sends every call down the reload path.
            devAdr = devAdr.ToUpper();

            PMS.Model.hardwareSetting.DevConnDevInfo ischx = null;

            // Cache entry name for the address-keyed dictionary. It differs from the AlarmIP entry
            // below, so the two caches are filled and expire independently.
            string TimeIpStatus = "DevConnDevInfoBLL";
            Object mstimechx = global::Common.WebDataCache.GetCache(TimeIpStatus);
            if (mstimechx == null)
            {
                // Cold cache: loads every device row, not only the one requested.
                DataSet ds = dal.GetAllDevAdr();
                mstimechx = DataTableToDic(ds.Tables[0]);
                if (mstimechx != null)
                {
                    // The null check above always passes, because DataTableToDic never returns
                    // null.
                    global::Common.WebDataCache.SetCache(TimeIpStatus, mstimechx, DateTime.Now.AddMinutes(30), TimeSpan.Zero);
                }
            }
            if (mstimechx != null)
            {
                // The as-cast gives null if something of another type is stored under this name,
                // and the ContainsKey call would then throw NullReferenceException.
                Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo> _dic = mstimechx as Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo>;
                if (_dic.ContainsKey(devAdr))
                {
                    ischx = _dic[devAdr];
                }
                //如果没有找到，就重新加载一次！
                if (ischx == null)
                {
                    DataSet ds1 = dal.GetAllDevAdr();
                    mstimechx = DataTableToDic(ds1.Tables[0]);
                    if (mstimechx != null)
                    {
                        global::Common.WebDataCache.SetCache(TimeIpStatus, mstimechx, DateTime.Now.AddMinutes(30), TimeSpan.Zero);
                        _dic = mstimechx as Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo>;
                        if (_dic.ContainsKey(devAdr))
                        {
                            ischx = _dic[devAdr];
                        }
                    }
                }
            }
            // Null when the address is still unknown after the reload.
            return ischx;
        }


        /// <summary>
        /// 将结果集转为字典对象
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo> DataTableToDic(DataTable dt)
        {
            // Always returns a dictionary, never null; it is empty when the table has no rows.
            Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo> ischx = new Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo>();
            int contJ = dt.Rows.Count;
            if (contJ > 0)
            {
                PMS.Model.hardwareSetting.DevConnDevInfo m;
                for (int j = 0; j < contJ; j++)
                {
                    // Rows that DataRowToModel turns into null are skipped.
                    m = dal.DataRowToModel(dt.Rows[j]);
                    if (m != null)
                    {
                        // The first row wins for a duplicate devAdr and later rows with that
                        // address are ignored. A row with a null devAdr makes ContainsKey throw
                        // ArgumentNullException, which stops the whole build.
                        if (!ischx.ContainsKey(m.devAdr))
                        {
                            ischx.Add(m.devAdr, m);
                        }
                    }
                }
            }
            return ischx;
        }
        #endregion

        #region

        /// <summary>
        /// 获取缓存中的设备信息
        /// </summary>
        /// <param name="AlarmIP"></param>
        /// <returns></returns>
        public PMS.Model.hardwareSetting.DevConnDevInfo GetModelByCache_AlarmIP(string AlarmIP)
        {
            // Same cache-then-reload pattern as GetModelByCache, but keyed by AlarmIP with its own
            // entry name and a 60-minute expiry time. There is no null guard and no upper-casing:
            // the key must match exactly, and a null AlarmIP makes ContainsKey throw
            // ArgumentNullException.
            PMS.Model.hardwareSetting.DevConnDevInfo ischx = null;

            string TimeIpStatus = "DevConnDevInfoBLL_AlarmIP";
            Object mstimechx = global::Common.WebDataCache.GetCache(TimeIpStatus);
            if (mstimechx == null)
            {
                DataSet ds = dal.GetAllDevAdr();
                mstimechx = DataTableToDic_AlarmIP(ds.Tables[0]);
                if (mstimechx != null)
                {
                    global::Common.WebDataCache.SetCache(TimeIpStatus, mstimechx, DateTime.Now.AddMinutes(60), TimeSpan.Zero);
                }
            }
            if (mstimechx != null)
            {
                Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo> _dic = mstimechx as Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo>;
                if (_dic.ContainsKey(AlarmIP))
                {
                    ischx = _dic[AlarmIP];
                }
                //如果没有找到，就重新加载一次！
                if (ischx == null)
                {
                    DataSet ds1 = dal.GetAllDevAdr();
                    mstimechx = DataTableToDic_AlarmIP(ds1.Tables[0]);
                    if (mstimechx != null)
                    {
                        global::Common.WebDataCache.SetCache(TimeIpStatus, mstimechx, DateTime.Now.AddMinutes(60), TimeSpan.Zero);
                        _dic = mstimechx as Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo>;
                        if (_dic.ContainsKey(AlarmIP))
                        {
                            ischx = _dic[AlarmIP];
                        }
                    }
                }
            }
            return ischx;
        }

        /// <summary>
        /// Works like DataTableToDic but keys on AlarmIP. Devices that share one AlarmIP collapse
        /// to the first row, so only that device can be found by IP. A row with a null AlarmIP
        /// throws inside ContainsKey and stops the build.
        /// </summary>
        private Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo> DataTableToDic_AlarmIP(DataTable dt)
        {
            Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo> ischx = new Dictionary<string, PMS.Model.hardwareSetting.DevConnDevInfo>();
            int contJ = dt.Rows.Count;
            if (contJ > 0)
            {
                PMS.Model.hardwareSetting.DevConnDevInfo m;
                for (int j = 0; j < contJ; j++)
                {
                    m = dal.DataRowToModel(dt.Rows[j]);
                    if (m != null)
                    {
                        if (!ischx.ContainsKey(m.AlarmIP))
                        {
                            ischx.Add(m.AlarmIP, m);
                        }
                    }
                }
            }
            return ischx;
        }


        /// <summary>
        /// 通过内置4G模组平台ID获取设备信息
        /// </summary>
        /// <param name="iP"></param>
        /// <returns></returns>
        public PMS.Model.hardwareSetting.DevConnDevInfo GetModelByInternetModule(string iP)
        {
            return dal.GetModelByInternetModule(iP);
        }

        /// <summary>
        /// 获取Info视频通讯设备地址设置
        /// </summary>
        /// <returns></returns>
        public DataTable GetDevAdrInfo()
        {
            return dal.GetDevAdrInfo();
        }

        #endregion

        #region 读取区域信息

        /// <summary>
        /// 通过DevAdr获取区域信息
        /// </summary>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        public string GetAreaIDByDevAdr(string devAdr)
        {
            return dal.GetAreaIDByDevAdr(devAdr);
        }
        #endregion

        #region 定制功能
        /// <summary>
        /// 获取同一区域内的设备
        /// </summary>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        public DataTable GetDevInSameArea(string devAdr)
        {
            return dal.GetDevInSameArea(devAdr);
        }
        #endregion
    }
}
