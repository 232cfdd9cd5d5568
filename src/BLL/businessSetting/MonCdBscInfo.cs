/*
 * Wraps a MySQL data handler for records keyed by cdId, most of them also scoped by a ParkID, and
 * exposes its queries and writes to the rest of the business layer. Nearly every method forwards
 * its arguments unchanged to the handler held in dal and returns its result, so behaviour on
 * missing rows or bad input is whatever that handler does. A few methods add logic of their own.
 * GetPlateAreaStatus turns one table row into a small struct, and GetDownLoadWhiteList turns rows
 * into models. GetModelByCache keeps every record in a shared cache entry, as a dictionary built
 * by DataTableToDic. No call order is required, and besides dal the only state that outlives a
 * call is that cache entry.
 */
namespace PMS.BLL.businessSetting
{
	using System;
	using System.Data;
    using Common;
    using DALFactory;
    using System.Collections.Generic;
    using Newtonsoft.Json.Linq;


    /// <summary>
    /// The class holds no state of its own beyond dal and the ModelCache lifetime. Writes through
    /// Add, Update or Delete do not touch the GetModelByCache entry, so a cached dictionary keeps
    /// its old contents until it expires.
    /// </summary>
    public class MonCdBscInfoBusiness
    {
        /// <summary>
        /// The concrete MySQL handler is created with each business object instead of being taken
        /// from DALFactory, so this class is bound to that one implementation, and every query
        /// below goes through this instance.
        /// </summary>
        private readonly MySqlDAL.businessSetting.MonCdBscInfoSqlHandle dal = new MySqlDAL.businessSetting.MonCdBscInfoSqlHandle();
        /// <summary>
        /// This is the lifetime in seconds of the dictionary cached by GetModelByCache; 7200 s
        /// means an entry filled at time T is dropped at T plus two hours.
        /// </summary>
        private readonly int ModelCache = 7200;//秒
        public MonCdBscInfoBusiness()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string cdId, string cdCode)
        {
            return dal.Exists(cdId, cdCode);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo GetModel(string cdId,string parkID)
        {
            return dal.GetModel(cdId, parkID);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return dal.Add(model);
        }
        public int AddByParkID(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return dal.AddByParkID(model);
        }

        public int Add_Cloud(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return dal.Add_Cloud(model);
        }

        internal System.Data.DataTable GetListByPage(string json, int pageSize, int page, ref string totalcount)
        {
            // The handler returns a DataSet and only its first table is handed back. totalcount is
            // passed by reference, so whatever count the handler writes reaches the caller. A
            // DataSet with no tables makes Tables[0] throw.
            return dal.GetListByPage(json, pageSize, page, ref totalcount).Tables[0];
        }

        public System.Data.DataTable GetListByPageByParkID(string json, string ParkID, int pageSize, int page, int isExpired, string cdId, string kd_id, ref string totalcount)
        {
            // This has the same shape as GetListByPage, with the park, isExpired, cdId and kd_id
            // filters passed straight through. Only the first table is returned.
            return dal.GetListByPageByParkID(json, ParkID, pageSize, page,  isExpired,cdId, kd_id, ref totalcount).Tables[0];
        }

        /// <summary>
        /// This plate lookup also passes the park ID. The overload at the end of the class sends
        /// only the plate.
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo GetModel_ExpireDate(string strplateno, string ParkID)
        {
            //增加停车场ID条件过滤
            return dal.GetModel_ExpireDate(strplateno,ParkID);
        }

        internal System.Data.DataTable t_pak_carkitblacklistByPage(string json, int pageSize, int page, ref string totalcount)
        {
            return dal.t_pak_carkitblacklistByPage(json, pageSize, page, ref totalcount).Tables[0];
        }

        public System.Data.DataTable t_pak_carkitblacklistByPage_ParkID(string json, string ParkID, int pageSize, int page, int Status, int Extend1, ref string totalcount)
        {
            // Status and Extend1 go to the handler as given, and only Tables[0] comes back.
            return dal.t_pak_carkitblacklistByPage_ParkID(json, ParkID, pageSize, page, Status, Extend1, ref totalcount  ).Tables[0];
        }

        #endregion  BasicMethod

        #region  ExtensionMethod

        
        /// <summary>
        /// 更新n条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return dal.Update(model);
        }
        public bool UpdateByParkID(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return dal.UpdateByParkID(model);
        }
        /// <summary>
        /// 更新n条数据
        /// </summary>
        public bool UpdateDate(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return dal.UpdateDate(model);
        }
        public bool UpdateDateD(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return dal.UpdateDateD(model);
        }
      
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string cdId, string cashierCode)
        {
            
            return dal.Delete(cdId, cashierCode);
        }

        /// <summary>
        /// Unlike Delete, this adds the park ID to the arguments sent to the handler.
        /// </summary>
        public int DeleteByParkID(string cdId, string cashierCode,string ParkID)
        {
            //增加停车场ID条件
            return dal.DeleteByParkID(cdId, cashierCode,ParkID);
        }
        /// <summary>
        /// 删除所有数据
        /// </summary>
        public void deleteAllMon()
        {
            // This returns nothing, so the caller cannot tell from here how many records were
            // removed.
            dal.deleteAllMon();
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            return dal.GetList();
        }

        public int AddDevConn(string cdId, string devAdr, short tag)
        {
            // tag is a short here but an int in AddDevConn_AddMon; the two forward to separate
            // handler methods.
            return dal.AddDevConn(cdId, devAdr, tag);
        }

        public int DeleteDevConn(string cdId, string devAdr)
        {
            return dal.DeleteDevConn(cdId, devAdr);
        }

        public int DeleteAllDev(string cdId)
        {
            return dal.DeleteAllDev(cdId);
        }

        public parkingStatus GetPlateAreaStatus(string cdId, string devAdr)
        {
            // Starts from the default struct, so all three fields stay null when the handler
            // returns no rows, and callers must cope with null strings.
            parkingStatus parkstatus = new parkingStatus();
            DataTable dt = dal.GetPlateAreaStatus(cdId, devAdr);
            // Only the first row is read; any further rows are ignored.
            if (dt.Rows.Count > 0)
            {
                // Columns are read by position, not by name: 0 fills OutStatus, 1 fills InStatus
                // and 2 fills CurParkStatus. Reordering the handler's select would swap the values
                // silently.
                parkstatus.OutStatus = dt.Rows[0][0].ToString();
                parkstatus.InStatus = dt.Rows[0][1].ToString();
                parkstatus.CurParkStatus = dt.Rows[0][2].ToString();
            }
            // The struct is returned by value, so the caller gets its own copy.
            return parkstatus;
        }
        /// <summary>
        /// Value type carrying the three positional columns of GetPlateAreaStatus as unparsed
        /// strings.
        /// </summary>
        public struct parkingStatus
        {
            /// <summary>
            /// 出口剩余车位
            /// </summary>
            public string OutStatus;

            /// <summary>
            /// 入口剩余车位
            /// </summary>
            public string InStatus;

            /// <summary>
            /// 当前车场剩余车位
            /// </summary>
            public string CurParkStatus;
        }

        public int GetPlateAreaStayTime(string cdId, string devAdr, string orderId)
        {
            return dal.GetPlateAreaStayTime(cdId, devAdr, orderId);
        }
        public int AddOtherPlate(string cdId, string othercdId)
        {
            return dal.AddOtherPlate(cdId, othercdId);
        }
        /// <summary>
        /// 记录一车多位记录
        /// </summary>
        /// <param name="cdId"></param>
        /// <param name="othercdId"></param>
        /// <param name="parkId"></param>
        /// <returns></returns>
        public int AddOtherPlate_Cloud(string cdId, string othercdId,string parkId)
        {
            //增加停车场ID
            return dal.AddOtherPlate_Cloud(cdId, othercdId, parkId);
        }

        public int DeleteOtherPlate(string cdId)
        {
            return dal.DeleteOtherPlate(cdId);
        }

        public DataSet GetOtherPlateList(string orderId)
        {
            return dal.GetOtherPlateList(orderId);
        }
        public string GetcdIdbyOtherId(string othercdId)
        {
            return dal.GetcdIdbyOtherId(othercdId);
        }

        //根据控制板ID加载查询设备列表
        public DataSet GetDevConnList(string MonKdId,short IsArea)
        {
            return dal.GetDevConnList(MonKdId, IsArea);
        }

        //是否存在（控制板ID 设备地址）记录
        public bool ExistsConn(string MonKdID, string devAdr)
        {
            return dal.ExistsConn(MonKdID, devAdr);
        }

        public bool UpdateCdStatus(string cdId, string status,string tag)
        {
            return dal.UpdateCdStatus(cdId, status, tag);
        }

        public DataSet GetMonIDByCarNo(string PrCarNo)
        {
            return dal.GetMonIDByCarNo(PrCarNo);
        }

        /// <summary>
        /// 获取拉黑记录表数据对象根据条件
        /// </summary>
        /// <param name="cdID"></param>
        /// <param name="cdCode"></param>
        /// <param name="Name"></param>
        /// <param name="CarNo"></param>
        /// <returns></returns>
        public DataSet GetModelByCode(string cdID, string cdCode, string Name, string CarNo,string parkInfoID)
        {
            return dal.GetModelByCode(cdID, cdCode, Name, CarNo, parkInfoID);
        }

        /// <summary>
        /// 获取特定月卡ID下的记录
        /// </summary>
        /// <param name="cdId"></param>
        /// <returns></returns>
        public DataSet GetInfoByCdId(string cdId)
        {
            return dal.GetInfoBycdId(cdId);
        }

        public DataSet GetMonCdBscInfoListByPage(DateTime? tmS, DateTime? tmE, int sIndex, int eIndex)
        {
            return dal.GetMonCdBscInfoListByPage(tmS, tmE, sIndex, eIndex);
        }

        public DataSet GetIDCardList()
        {
            return dal.GetIDCardList();
        }

        public DataSet GetMonNumList()
        {
            return dal.GetMonNumList();
        }

        public int DeleteMonNum(string deleCardId, string cashierCode)
        {
            return dal.DeleteMonNum(deleCardId, cashierCode);
        }

        //对月卡会员信息进行新增
        public int AddMonFromMon(PMS.Model.businessSetting.MonCdBscInfo monCdBscInfoModel)
        {
            return dal.AddMonFromMon(monCdBscInfoModel);
        }

        public DataSet ExportMonBasInfo(string path, string carType)
        {
            return dal.ExportMonBasInfo(path, carType);
        }

        #endregion  ExtensionMethod

        /// <summary>
        /// 获取最新需要下载的车牌
        /// </summary>
        /// <returns></returns>
        public List<PMS.Model.businessSetting.MonCdBscInfo> GetDownLoadWhiteList()
        {
            // This always returns a list, never null. It is empty when the handler gives no data
            // set, no table or no rows.
            List<PMS.Model.businessSetting.MonCdBscInfo> list = new List<PMS.Model.businessSetting.MonCdBscInfo>();
            PMS.Model.businessSetting.MonCdBscInfo newRecord;
            DataSet ds = dal.GetDownLoadWhiteList();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // DataRowToModelNew is used here, unlike DataTableToDic, which calls
                    // DataRowToModel. Rows mapped to null are skipped, so the list can be shorter
                    // than the table.
                    newRecord = dal.DataRowToModelNew(dr);
                    if (newRecord != null)
                    {
                        list.Add(newRecord);
                    }
                }
            }
            return list;
        }

        public DataSet GetAllCarNoByCarNo(string carNo)
        {
            return dal.GetAllCarNoByCarNo(carNo);
        }

        public bool IsMorethanSpaces(string cdId, string orderId, ref string othercdId, string devAdr, string parkId)
        {
            // othercdId is passed by reference, so the handler can hand back a second id alongside
            // the boolean.
            return dal.IsMorethanSpaces(cdId, orderId, ref othercdId, devAdr, parkId);
        }



        /// <summary>
        /// 获取对象模型使用缓存
        /// </summary>
        /// <returns></returns>
        public PMS.Model.businessSetting.MonCdBscInfo GetModelByCache(string cdId)
        {
            // Stays null when cdId is found neither in the cached dictionary nor in a fresh load.
            PMS.Model.businessSetting.MonCdBscInfo _model = null;

            //缓存名称
            string CacheKey = "MonCdBscInfoBusiness";

            // The key is fixed, so one dictionary holding every record is shared by all calls,
            // whatever cdId they ask for.
            object objModel = global::Common.WebDataCache.GetCache(CacheKey);
            if (objModel == null)
            {
                // On a cold cache the whole list is loaded and indexed by cdId. DataTableToDic
                // never returns null, so the check below always passes and even an empty
                // dictionary is cached.
                DataSet ds = dal.GetList();
                objModel = DataTableToDic(ds.Tables[0], cdId);
                if (objModel != null)
                {
                    // Stored with an absolute expiry of now plus ModelCache seconds. After that
                    // the next call rebuilds it from the database.
                    global::Common.WebDataCache.SetCache(CacheKey, objModel, DateTime.Now.AddSeconds(ModelCache), TimeSpan.Zero);
                }
            }
            if (objModel != null)
            {
                Dictionary<string, PMS.Model.businessSetting.MonCdBscInfo> tmpModelDic = objModel as Dictionary<string, PMS.Model.businessSetting.MonCdBscInfo>;
                // On a hit the stored model object itself is returned, so every caller asking for
                // this cdId receives the same instance, and a change made by one is seen by the
                // others.
                if (tmpModelDic.ContainsKey(cdId))
                {
                    _model = tmpModelDic[cdId];
                }
                else
                {
                    // On a miss with a warm cache, a record added after the dictionary was built
                    // is found by reloading the full list. The rebuilt dictionary is used only for
                    // this call and is not written back, so each later miss for the same cdId
                    // reloads again until the entry expires.
                    DataSet ds = dal.GetList();
                    objModel = DataTableToDic(ds.Tables[0], cdId);
                    if (objModel != null)
                    {
                        tmpModelDic = objModel as Dictionary<string, PMS.Model.businessSetting.MonCdBscInfo>;
                        if (tmpModelDic.ContainsKey(cdId))
                        {
                            _model = tmpModelDic[cdId];
                        }
                    }
                }
            }
            return _model;
        }

        /// <summary>
        /// 获取白名单字典
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="cdId"></param>
        /// <returns></returns>
        public Dictionary<string, PMS.Model.businessSetting.MonCdBscInfo> DataTableToDic(DataTable dt, string cdId)
        {
            // Builds one entry per mappable row, keyed by the model's own cdId. The result is
            // never null, and an empty table gives an empty dictionary.
            Dictionary<string, PMS.Model.businessSetting.MonCdBscInfo> dicModel = new Dictionary<string, PMS.Model.businessSetting.MonCdBscInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                for (int n = 0; n < rowsCount; n++)
                {
                    // Rows that DataRowToModel maps to null are left out.
                    PMS.Model.businessSetting.MonCdBscInfo model = dal.DataRowToModel(dt.Rows[n]);
                    if (model != null)
                    {
                        // When cdIds repeat, the first row wins. With rows A1 and A2 both carrying
                        // cdId "A", only A1 is stored and A2 is skipped without error.
                        if (!dicModel.ContainsKey(model.cdId))
                        {
                            dicModel.Add(model.cdId, model);
                        }
                    }
                }
            }
            return dicModel;
        }

        public int AddDevConn_AddMon(string cdId, string devAdr, int tag)
        {
            return dal.AddDevConn_AddMon(cdId, devAdr, tag);
        }

        //是否存在（控制板ID 设备地址）记录
        public bool ExistsConn_AddMon(string cdId, string devAdr)
        {
            return dal.ExistsConn_AddMon(cdId, devAdr);
        }

        internal int Add_Qf_MonCardOpenInfo(JObject obj1)
        {
            return dal.Add_Qf_MonCardOpenInfo(obj1);
        }

        public int Add_Cloud_New(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return dal.Add_Cloud_New(model);
        }

        public int AddOtherPlate_Cloud_New(string orderId, string othercdId, int Status, string parkId)
        {
            return dal.AddOtherPlate_Cloud_New(orderId, othercdId, Status, parkId);
        }

        public PMS.Model.businessSetting.MonCdBscInfo GetModelById(string curMonId)
        {
            return dal.GetModelById(curMonId);
        }

        public PMS.Model.businessSetting.MonCdBscInfo GetModelHaveParkIDById(string curMonId)
        {
            return dal.GetModelHaveParkIDById(curMonId);
        }

        public bool IsMorethanSpaces_New(string cdId, string orderId, ref string othercdId, string devAdr, int PaytmType, string serialNum, string parkId,bool isExit=false)
        {
            // Extended form of IsMorethanSpaces. isExit defaults to false, and othercdId again
            // comes back by reference.
            return dal.IsMorethanSpaces_New(cdId, orderId, ref othercdId, devAdr, PaytmType, serialNum, parkId, isExit);
        }

        public void UpdateMorethanSpacesNeedPay(string cdId, string orderId, string devAdr, ref string othercdId, string inUserCode,string serialNum, string parkId)
        {
            // Returns nothing; its only output to the caller is the othercdId written back by
            // reference.
            dal.UpdateMorethanSpacesNeedPay(cdId, orderId, devAdr, ref othercdId, inUserCode, serialNum, parkId);
        }

        /// <summary>
        /// 根据车牌获取有效期
        /// </summary>
        /// <param name="strplateno"></param>
        /// <returns></returns>
        public PMS.Model.businessSetting.MonCdBscInfo GetModel_ExpireDate(string strplateno)
        {
            // This overload sends only the plate, while the two-argument GetModel_ExpireDate above
            // also passes the park ID.
            return dal.GetModel_ExpireDate(strplateno);
        }
    }
}
