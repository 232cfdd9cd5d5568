/*
 * Keeps the per-car-park settings used to push data to external platforms: identifiers, token,
 * encryption type, decryption key and validity time. Most methods forward to one MySQL data-access
 * object. GetModelList and DataTableToList turn the first table of a query into models, and
 * GetParkList and GetMonCdBscInfoList return single car-park and monthly-card objects that the
 * data layer builds from a filter.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PMS.Model.ThirdService.PELTERA;

namespace PMS.BLL.ThirdService
{
    /// <summary>
    /// 业务逻辑类PushParkInfo 在此编写自定义的代码
    /// </summary>
    public class PushParkInfo
    {
        private readonly MySqlDAL.ThirdService.PushParkInfo dal = new MySqlDAL.ThirdService.PushParkInfo();
        public PushParkInfo()
        { }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string parkid)
        {
            return dal.Exists(parkid);
        }

        /// <summary>
        /// Checks a parking-lot id together with a server id, whereas Exists checks a car-park id
        /// alone.
        /// </summary>
        public bool ExistsPS(string parkinglotid, string serverid)
        {
            return dal.ExistsPS(parkinglotid, serverid);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.PushInfo.PushParkInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.PushInfo.PushParkInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>		
        public bool Delete(string PushParkID)
        {
            return dal.Delete(PushParkID);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.PushInfo.PushParkInfo GetModel(string PushParkID)
        {
            // A record can be fetched by PushParkID, or by the ParkID and ServerID pair in the
            // next overload.
            return dal.GetModel(PushParkID);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.PushInfo.PushParkInfo GetModel(string ParkID, string ServerID)
        {
            return dal.GetModel(ParkID, ServerID);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string name)
        {
            // The same one-argument data-layer GetList also receives the filter text from
            // GetModelList and the empty string from GetAllList.
            return dal.GetList(name);
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return dal.GetList(Top, strWhere, filedOrder);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<PMS.Model.PushInfo.PushParkInfo> GetModelList(string strWhere)
        {
            DataSet ds = dal.GetList(strWhere);
            // Tables[0] is read without a check, so the data layer must return at least one table.
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// 将<see cref="DataTable"/>转换成泛型List
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <returns>泛型List</returns>
        public List<PMS.Model.PushInfo.PushParkInfo> DataTableToList(DataTable dt)
        {
            List<PMS.Model.PushInfo.PushParkInfo> modelList = new List<PMS.Model.PushInfo.PushParkInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.PushInfo.PushParkInfo model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.PushInfo.PushParkInfo();
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    model.AddMessage1 = dt.Rows[n]["AddMessage1"].ToString();
                    model.AddMessage2 = dt.Rows[n]["AddMessage2"].ToString();
                    model.AddMessage3 = dt.Rows[n]["AddMessage3"].ToString();
                    model.PushParkID = dt.Rows[n]["PushParkID"].ToString();
                    model.ParkID = dt.Rows[n]["ParkID"].ToString();
                    model.ServerID = dt.Rows[n]["ServerID"].ToString();
                    model.ParkinglotId = dt.Rows[n]["ParkinglotId"].ToString();
                    model.Token = dt.Rows[n]["Token"].ToString();
                    // EncryptionType and ValidTime are parsed only when the cell prints non-empty.
                    // A database null prints empty and leaves the default, while other unparsable
                    // text throws.
                    if (dt.Rows[n]["EncryptionType"].ToString() != "")
                    {
                        model.EncryptionType = int.Parse(dt.Rows[n]["EncryptionType"].ToString());
                    }
                    // Token and DecryptionKey are copied as plain text with no transformation
                    // here.
                    model.DecryptionKey = dt.Rows[n]["DecryptionKey"].ToString();
                    if (dt.Rows[n]["ValidTime"].ToString() != "")
                    {
                        model.ValidTime = DateTime.Parse(dt.Rows[n]["ValidTime"].ToString());
                    }
                    modelList.Add(model);
                }
            }
            return modelList;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetAllList()
        {
            // An empty filter is passed to GetList(name).
            return GetList("");
        }

        /// <summary>
        /// 获取车厂信息
        /// </summary>
        /// <param name="strWhere">过滤条件</param>
        /// <returns>车厂信息</returns>
        public Park GetParkList(string strWhere)
        {
            return dal.GetParkList(strWhere);
        }

        public MonCdBscInfo GetMonCdBscInfoList(string strWhere)
        {
            return dal.GetMonCdBscInfoList(strWhere);
        }
    }
}
