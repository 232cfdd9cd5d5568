/*
 * Business-layer wrapper for AreaKd1 area records. Each call is forwarded to an IAreaKd1SqlHandle
 * obtained from DALFactory.DataAccess, and the result comes back unchanged, with one exception.
 * GetModelList has its own logic: it reads the DataSet from this class's GetList and turns each
 * row into a model through the handler's DataRowToModel. The other members cover existence checks,
 * adds (one taking an AreaKd2 model, one taking a ParkingSpace and an area id), updates, deletes,
 * and lookups by device address, park, area or charge point. The handler is the only state, so
 * calls need no particular order.
 */
using IDAL.areaSetting;
using PMS.Model.areaSetting;
using System.Collections.Generic;
using System.Data;

namespace PMS.BLL.areaSetting
{
    public class AreaKd1Business
    {


        /// <summary>
        /// Set by the field initializer, which runs on each construction, so every instance makes
        /// one factory call and all its methods then share this handler.
        /// </summary>
        private readonly IAreaKd1SqlHandle dal = DALFactory.DataAccess.AreaKd1SqlHandle();
        public AreaKd1Business()
        { }
        #region  Method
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
        public int Add(PMS.Model.areaSetting.AreaKd1 model)
        {
            return dal.Add(model);
        }


        /// <summary>
        /// 获取区域ID
        /// </summary>
        /// <param name="cdDevAdr"></param>
        /// <returns></returns>
        public int GetModelAreaID(string cdDevAdr, string parkId)
        {
            return dal.GetModelAreaID(cdDevAdr, parkId);
        }

        public int AreaKd_ADD_Cloud_Tao(PMS.Model.areaSetting.AreaKd1 model, PMS.Model.areaSetting.AreaKd2 model2)
        {
            return dal.AreaKd_ADD_Cloud_Tao(model, model2);
        }

        public int AreaByParkingSpace_ADD_Cloud_WBM(PMS.Model.areaSetting.ParkingSpace model, int areaID)
        {
            return dal.AreaByParkingSpace_ADD_Cloud_WBM(model, areaID);
        }

        public PMS.Model.areaSetting.ParkingSpace GetAreaByParkingSpace(string areaID)
        {
            return dal.GetAreaByParkingSpace(areaID);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.areaSetting.AreaKd1 model)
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
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string ParkID = "")
        {
            // ParkID is optional so that GetModelList can call this with no argument; whatever
            // value arrives is handed to the handler as is.
            return dal.GetList(ParkID);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<PMS.Model.areaSetting.AreaKd1> GetModelList()
        {
            // Returns a new list that is never null; the list is empty when the DataSet is null or
            // its first table has no rows.
            List<PMS.Model.areaSetting.AreaKd1> modelList = new List<PMS.Model.areaSetting.AreaKd1>();
            PMS.Model.areaSetting.AreaKd1 model = null;
            // Uses GetList's default ParkID, so the rows are whatever the handler returns for that
            // default.
            DataSet ds = this.GetList();
            // The null test runs before Tables[0] is read, so a null DataSet skips the loop
            // instead of throwing.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                for (int n = 0; n < ds.Tables[0].Rows.Count; n++)
                {
                    model = dal.DataRowToModel(ds.Tables[0].Rows[n]);
                    // Rows for which DataRowToModel returns null are skipped, so with 5 rows and
                    // one null result the list holds 4 models.
                    if (model != null)
                    {
                        modelList.Add(model);
                    }
                }
            }
            return modelList;
        }

        public int GetId(string name)
        {
            return dal.GetId(name);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.areaSetting.AreaKd1 GetModel(int id)
        {
            return dal.GetModel(id);
        }
        #endregion  

        public System.Data.DataTable GetCarPort()
        {
            return dal.GetCarPort();
        }


        /// <summary>
        /// 缴费时更新区域信息
        /// </summary>
        /// <param name="DevAdr"></param>
        /// <returns></returns>
        public bool AreaCurNum_Update_Tao(string DevAdr)
        {
            return dal.AreaCurNum_Update_Tao(DevAdr);
        }

        /// <summary>
        /// 获取区域名称
        /// </summary>
        /// <returns></returns>
        public DataTable GetSpaceList()
        {
            return dal.GetSpaceList();
        }

        public DataTable GetDevByArea1(int id)
        {
            return dal.GetDevByArea1(id);
        }

        /// <summary>
        /// 获得对应区域中，收费点类型为临时卡类型的剩余车位数
        /// </summary>
        /// <param name="areaKd2ID">二级区域ID</param>
        /// <returns></returns>
        public int GetCurTempCarNum_InArea(string areaKd2ID)
        {
            return dal.GetCurTempCarNum_InArea(areaKd2ID);
        }


        /// <summary>
        /// 根据月卡收费设备的收费点号，求得其停车场所在区域1、区域2的ID
        /// </summary>
        /// <param name="monKdID">月卡收费设备的收费点号</param>
        /// <returns></returns>
        public DataTable GetParkArea(string monKdID)
        {
            return dal.GetParkArea(monKdID);
        }

    }
}
