/*
 * Wraps the push-history table: existence checks, insert, update and delete by PushID,
 * single-record and list queries, and conversion of query results into model objects. Each basic
 * method forwards to one MySQL data-access object created with the instance. Only GetModelList and
 * DataTableToList add work, by mapping the first table of a query to models. The mapping mirrors
 * the pending-push mapping in PushInfoDetail but also reads PushTm.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PMS.Model.PushInfo;

namespace PMS.BLL.ThirdService
{
    /// <summary>
    ///  业务逻辑类PushInfoDetailHis 在此编写自定义的代码
    /// </summary>
    public class PushInfoDetailHis
    {
        private readonly MySqlDAL.ThirdService.PushInfoDetailHis dal = new MySqlDAL.ThirdService.PushInfoDetailHis();
        public PushInfoDetailHis()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string PushID)
        {
            return dal.Exists(PushID);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(PMS.Model.PushInfo.PushInfoDetailHis model)
        {
            // Returns nothing, so a caller cannot tell from this call whether a row was written.
            dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.PushInfo.PushInfoDetailHis model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string PushID)
        {
            // Removes by PushID, the same key that Exists and GetModel use.
            return dal.Delete(PushID);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.PushInfo.PushInfoDetailHis GetModel(string PushID)
        {
            return dal.GetModel(PushID);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // Top and filedOrder are passed through unchanged; the data layer interprets them as
            // the row count and ordering text.
            return dal.GetList(Top, strWhere, filedOrder);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<PMS.Model.PushInfo.PushInfoDetailHis> GetModelList(string strWhere)
        {
            DataSet ds = dal.GetList(strWhere);
            // Reads Tables[0] without a check, so the data layer must return a dataset with at
            // least one table.
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// 将<see cref="DataTable"/>转换成泛型List
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <returns>泛型List</returns>
        public List<PMS.Model.PushInfo.PushInfoDetailHis> DataTableToList(DataTable dt)
        {
            List<PMS.Model.PushInfo.PushInfoDetailHis> modelList = new List<PMS.Model.PushInfo.PushInfoDetailHis>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.PushInfo.PushInfoDetailHis model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.PushInfo.PushInfoDetailHis();
                    // Empty cells, which is how database nulls print, leave id, InsertTm, PushTm
                    // and PushType at their defaults; other unparsable text throws.
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    model.AddMessage3 = dt.Rows[n]["AddMessage3"].ToString();
                    model.ServerID = dt.Rows[n]["ServerID"].ToString();
                    model.ParkID = dt.Rows[n]["ParkID"].ToString();
                    model.PushID = dt.Rows[n]["PushID"].ToString();
                    if (dt.Rows[n]["InsertTm"].ToString() != "")
                    {
                        model.InsertTm = DateTime.Parse(dt.Rows[n]["InsertTm"].ToString());
                    }
                    if (dt.Rows[n]["PushTm"].ToString() != "")
                    {
                        model.PushTm = DateTime.Parse(dt.Rows[n]["PushTm"].ToString());
                    }
                    model.PushTableName = dt.Rows[n]["PushTableName"].ToString();
                    if (dt.Rows[n]["PushType"].ToString() != "")
                    {
                        model.PushType = int.Parse(dt.Rows[n]["PushType"].ToString());
                    }
                    model.PushKey = dt.Rows[n]["PushKey"].ToString();
                    model.AddMessage1 = dt.Rows[n]["AddMessage1"].ToString();
                    model.AddMessage2 = dt.Rows[n]["AddMessage2"].ToString();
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
            // Passes an empty filter to the one-argument GetList.
            return GetList("");
        }

        #endregion  BasicMethod
    }
}
