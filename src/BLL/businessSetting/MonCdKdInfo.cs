/*
 * Business-layer wrapper over a MySQL handler for records with an integer id, their area links and
 * area rules, time-limit lists and a blacklist insert. Almost every method forwards its arguments
 * to dal and returns the result unchanged. The paged queries return only the first table and pass
 * totalcount through by reference. GetModelByCache and DataTableToDic add a shared cache: the full
 * list is loaded, turned into a dictionary keyed by the id as text, and stored under a fixed key.
 * Area-link and rule methods come as add and delete pairs, but nothing here sequences them, so
 * callers decide the order.
 */
namespace PMS.BLL.businessSetting
{
    using System.Data;
    using DALFactory;
    using PMS.Model.businessSetting;
    using System.Collections.Generic;
    using Common;

    public class MonCdKdInfoBusiness
    {
        /// <summary>
        /// Created directly as the MySQL implementation, as in MonCdBscInfoBusiness, instead of
        /// through DALFactory as MonCdLimitTmInfo does.
        /// </summary>
        private readonly MySqlDAL.businessSetting.MonCdKdInfoSqlHandle dal = new MySqlDAL.businessSetting.MonCdKdInfoSqlHandle();
        /// <summary>
        /// 获取列表，使用存储过程过滤
        /// </summary>
        /// <param name="json"></param>
        /// <param name="pageSize"></param>
        /// <param name="page"></param>
        /// <param name="totalcount"></param>
        /// <returns></returns>
        internal DataTable GetListByPage(string json, int pageSize, int page, ref string totalcount)
        {
            // Only Tables[0] of the handler's DataSet is returned. totalcount is passed by
            // reference, so the handler's count reaches the caller, and a DataSet without tables
            // makes the indexer throw.
            return dal.GetListByPage(json, pageSize, page, ref totalcount).Tables[0];
        }

        internal DataTable GetListByPage_ParkID(string json, string ParkID, int pageSize, int page, ref string totalcount)
        {
            // Same as GetListByPage with ParkID added to the forwarded arguments.
            return dal.GetListByPage_ParkID(json, ParkID, pageSize, page, ref totalcount).Tables[0];
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdKdInfo model)
        {
            return dal.Add(model);
        }

        internal DataSet GetListKdToArea(string MonKdId)
        {
            return dal.GetListKdToArea(MonKdId);
        }

        internal DataSet GetListAreaRule(string v)
        {
            return dal.GetListAreaRule("");
        }

        /// <summary>
        /// 根据停车场查询规则列表
        /// </summary>
        /// <param name="ParkID"></param>
        /// <returns></returns>
        public DataSet GetListAreaRuleByParkID(string ParkID)
        {
            //增加停车场ID条件过滤
            return dal.GetListAreaRuleByParkID(ParkID);
        }


        public int GetMonKdIDModel(string monKdID)
        {
            return dal.GetMonKdIDModel(monKdID);
        }
        internal DataSet GetListKdToAreaRule(string packageId)
        {
            return dal.GetListKdToAreaRule(packageId);
        }

        public int Add_Cloud(MonCdKdInfo model, PMS.Model.businessSetting.MonCdLimitTmInfo model2)
        {
            // The record and its MonCdLimitTmInfo model reach the handler together in a single
            // call.
            return dal.Add_Cloud(model, model2);
        }

        public int Add_Qf_MonCardType(Newtonsoft.Json.Linq.JObject obj)
        {
            return dal.Add_Qf_MonCardType(obj);
        }
        #region  BasicMethod

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.MonCdKdInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int id)
        {
            return dal.Delete(id);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.MonCdKdInfo GetModel(int id, int color)
        {
            return dal.GetModel(id, color);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.MonCdKdInfo GetModel(string name)
        {
            return dal.GetModel(name);
        }

        /// <summary>
        /// 删除月卡类型对应的区域关系表信息
        /// </summary>
        /// <param name="MonKdID"></param>
        /// <returns></returns>
        public int MonKd_Area_Delete_Cloud(string MonKdID)
        {
            return dal.MonKd_Area_Delete_Cloud(MonKdID);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string LanguageType)
        {
            return dal.GetList(LanguageType);
        }

        public DataSet GetList(string userName, string cardNum, string LanguageType)
        {
            return dal.GetList(userName, cardNum, LanguageType);
        }

        public DataTable GetLimList(int kd_id)
        {
            return dal.GetLimList(kd_id);
        }
        #endregion  BasicMethod
        #region  ExtensionMethod




        #endregion  ExtensionMethod
        /// <summary>
        /// 获取对象模型使用缓存
        /// </summary>
        /// <returns></returns>
        public PMS.Model.businessSetting.MonCdKdInfo GetModelByCache(int id)
        {

            // Stays null when id is absent both from the cached dictionary and from a fresh load.
            PMS.Model.businessSetting.MonCdKdInfo _model = null;

            //缓存名称
            string CacheKey = "MonCdKdInfoBusiness";

            // The key is fixed, so one dictionary of every record is shared by all calls. It
            // differs from the key used by MonCdBscInfoBusiness, so the two cache entries never
            // overwrite each other.
            object objModel = global::Common.WebDataCache.GetCache(CacheKey);
            if (objModel == null)
            {
                // This calls the handler's parameterless GetList, while the public GetList methods
                // here take a LanguageType. The dictionary is built from that full list.
                DataSet ds = dal.GetList();
                objModel = DataTableToDic(ds.Tables[0], id.ToString());
                if (objModel != null)
                {
                    // Uses the two-argument SetCache, so no expiry is given here, unlike the
                    // two-hour expiry in MonCdBscInfoBusiness. How long the entry lives is left to
                    // WebDataCache.
                    global::Common.WebDataCache.SetCache(CacheKey, objModel);
                }
            }
            if (objModel != null)
            {
                Dictionary<string, PMS.Model.businessSetting.MonCdKdInfo> tmpModelDic = objModel as Dictionary<string, PMS.Model.businessSetting.MonCdKdInfo>;
                // Keys are id.ToString(), so id 12 is looked up as "12"; DataTableToDic must
                // convert ids in the same way or no lookup will match.
                if (tmpModelDic.ContainsKey(id.ToString()))
                {
                    _model = tmpModelDic[id.ToString()];
                }
                else
                {
                    // On a miss the full list is reloaded and searched. The rebuilt dictionary is
                    // not written back, so the cached copy stays unchanged.
                    DataSet ds = dal.GetList();
                    objModel = DataTableToDic(ds.Tables[0], id.ToString());
                    if (objModel != null)
                    {
                        tmpModelDic = objModel as Dictionary<string, PMS.Model.businessSetting.MonCdKdInfo>;
                        if (tmpModelDic.ContainsKey(id.ToString()))
                        {
                            _model = tmpModelDic[id.ToString()];
                        }
                    }
                }
            }
            return _model;
        }

        /// <summary>
        /// 获取区域规则对象
        /// </summary>
        /// <param name="areaId"></param>
        /// <param name="monKdId"></param>
        /// <returns></returns>
        public T_PAK_MonthPackageInfo_AreaRule GetAreaRule(string areaId, string monKdId)
        {
            return dal.GetAreaRule(areaId, monKdId);
        }

        /// <summary>
        /// 获取白名单字典
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="cdId"></param>
        /// <returns></returns>
        public Dictionary<string, PMS.Model.businessSetting.MonCdKdInfo> DataTableToDic(DataTable dt, string cdId)
        {
            // Never returns null; an empty table gives an empty dictionary.
            Dictionary<string, PMS.Model.businessSetting.MonCdKdInfo> dicModel = new Dictionary<string, PMS.Model.businessSetting.MonCdKdInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                for (int n = 0; n < rowsCount; n++)
                {
                    // Rows that DataRowToModel maps to null are left out.
                    PMS.Model.businessSetting.MonCdKdInfo model = dal.DataRowToModel(dt.Rows[n]);
                    if (model != null)
                    {
                        // The key is the id as text. A second row with the same id is skipped, so
                        // the first one wins.
                        if (!dicModel.ContainsKey(model.id.ToString()))
                        {
                            dicModel.Add(model.id.ToString(), model);
                        }
                    }
                }
            }
            return dicModel;
        }

        /// <summary>
        /// 查询月卡类型的规则设置信息By MonKdID
        /// </summary>
        /// <param name="ruleId"></param>
        /// <returns></returns>
        public DataTable GetLimList_AreaRule(string ruleId)
        {
            return dal.GetLimList_AreaRule(ruleId);
        }

        /// <summary>
        /// 添加月卡类型对应的区域关系
        /// </summary>
        /// <param name="MonKdID"></param>
        public int MonKd_Area_Add_Cloud(string MonKdID,string AreaId)
        {
            return dal.MonKd_Area_Add_Cloud(MonKdID, AreaId);
        }

        /// <summary>
        /// 月卡规则设置保存数据
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="monCdLimitTmInfoModel"></param>
        public void AddAreaRule(DataRow dataRow, Model.businessSetting.MonCdLimitTmInfo monCdLimitTmInfoModel)
        {
            dal.AddAreaRule(dataRow, monCdLimitTmInfoModel);
        }


        /// <summary>
        /// 添加月卡类型规则表信息到区域关系表中
        /// </summary>
        /// <param name="dataRow"></param>
        public void AddMonToAreaRule(DataRow dataRow)
        {
            dal.AddMonToAreaRule(dataRow);
        }

        /// <summary>
        /// 删除关系表中规则对应的月卡类型信息
        /// </summary>
        /// <param name="packageId"></param>
        public void DeleteMonToAreaRule(string packageId)
        {
            dal.DeleteMonToAreaRule(packageId);
        }

        /// <summary>
        /// 删除对应月卡类型的绑定的月卡号
        /// </summary>
        /// <param name="monKdID"></param>
        /// <returns></returns>
        internal bool DeleteMonByMonKd(string monKdID)
        {
            return dal.DeleteMonByMonKd(monKdID);
        }

        public int CarkitBlackList_Add(PMS.Model.Park_Carkit.T_PAK_CarkitBlackList model)
        {
            return dal.CarkitBlackList_Add(model);
        }
    }
}
