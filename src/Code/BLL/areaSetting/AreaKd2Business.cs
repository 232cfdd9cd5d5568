/*
 * Business-layer wrapper for AreaKd2 area records that forwards calls to an IAreaKd2SqlHandle from
 * DALFactory.DataAccess. GetModelList is the only member with logic of its own: it builds a WHERE
 * fragment on areaKd1_id, sends it to the handler's GetListByWhere and maps each row back with
 * DataRowToModel. Every other member passes its arguments straight through, from existence checks
 * to updates by id, park id, car count or leave time.
 */
using IDAL.areaSetting;
using PMS.Model.areaSetting;
using System;
using System.Collections.Generic;
using System.Data;

namespace PMS.BLL.areaSetting
{
    public class AreaKd2Business
    {
        /// <summary>
        /// Created by the field initializer on each construction; every method of the instance goes
        /// through this one handler.
        /// </summary>
        private readonly IAreaKd2SqlHandle dal = DALFactory.DataAccess.AreaKd2SqlHandle();
        public AreaKd2Business()
        { }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string name ,string  area1Name)
        {
            return dal.Exists(name, area1Name);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.areaSetting.AreaKd2 model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.areaSetting.AreaKd2 model)
        {
            return dal.Update(model);
        }


        /// <summary>
        /// 以parkid为传参更新一条数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateByParkID(PMS.Model.areaSetting.AreaKd2 model)
        {
            return dal.UpdateByParkID(model);
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool UpdateCar(int id, int carnum)
        {
            return dal.UpdateCar(id, carnum);
        }
        /// <summary>
        /// 更新离开时间
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateLeaveTm(PMS.Model.ThirdService.ZXDZ.sendTime model)
        {
            return dal.UpdateLeaveTm(model);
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
        public PMS.Model.areaSetting.AreaKd2 GetModel(int id)
        {
            return dal.GetModel(id);
        }


        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string area1Name)
        {
            return dal.GetList(area1Name);
        }
        public DataSet GetAreaKd2List(short flag)
        {
            return dal.GetAreaKd2List(flag);
        }

        public int GetOwnerId(int area2Id)
        {
            return dal.GetOwnerId(area2Id);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <param name="areaKd1Id">区域1编号</param>
        /// <returns></returns>
        public List<PMS.Model.areaSetting.AreaKd2> GetModelList(string areaKd1Id)
        {
            // Returns a list on every path, never null; no matching rows or an empty DataSet give
            // an empty list.
            List<PMS.Model.areaSetting.AreaKd2> modelList = new List<PMS.Model.areaSetting.AreaKd2>();
            PMS.Model.areaSetting.AreaKd2 model = null;
            // A null id is swapped for an empty string, then backslashes and single quotes are
            // each doubled, so an id of A'1 produces the filter areaKd1_id='A''1'.
            DataSet ds = dal.GetListByWhere("areaKd1_id='" + (areaKd1Id ?? "").Replace("\\", "\\\\").Replace("'", "''") + "'");
            // Each level is tested before the next is indexed, so a DataSet with no tables or a
            // null first table also yields an empty list.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
            {
                for (int n = 0; n < ds.Tables[0].Rows.Count; n++)
                {
                    // A null from DataRowToModel drops that row from the result.
                    model = dal.DataRowToModel(ds.Tables[0].Rows[n]);
                    if (model != null)
                    {
                        modelList.Add(model);
                    }
                }
            }
            return modelList;
        }

        /// <summary>
        /// strWhere reaches the handler exactly as given, with none of the quoting GetModelList
        /// applies to its own filter.
        /// </summary>
        public DataSet GetListByWhere(string strWhere)
        {
            return dal.GetListByWhere(strWhere);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public System.Data.DataTable GetCarPort(int areaKd1_id)
        {
            return dal.GetCarPort(areaKd1_id);
        }

        public bool UpdateAreaCarNum()
        {
            return dal.UpdateAreaCarNum();
        }
    }
}
