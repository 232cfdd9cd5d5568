/*
 * Business layer for add_mon_to_cash_out_dev_info_tmp records. Most methods pass their arguments
 * straight to one add_mon_to_cash_out_dev_info_tmpSqlHandle and return its result, while
 * GetModelList turns the first table of the returned DataSet into model objects through
 * DataTableToList. GetModel looks a record up by device address and user code rather than by id.
 */
using System;
using System.Data;
using System.Collections.Generic;
using MySqlDAL.devInfo;
using PMS.Model.devInfo;

namespace PMS.BLL.devInfo
{
    /// <summary>
    /// add_mon_to_cash_out_dev_info_tmpBusiness (div class name)
    /// </summary>
    public class add_mon_to_cash_out_dev_info_tmpBusiness
    {
        /// <summary>
        /// Created together with the business object and used by every call, so each business
        /// instance has its own handle.
        /// </summary>
        private readonly MySqlDAL.devInfo.add_mon_to_cash_out_dev_info_tmpSqlHandle dal=new MySqlDAL.devInfo.add_mon_to_cash_out_dev_info_tmpSqlHandle();
        public add_mon_to_cash_out_dev_info_tmpBusiness()
        { }
        #region  BasicMethod

        /// <summary>
        /// 得到最大ID
        /// </summary>
        public int GetMaxId()
        {
            return dal.GetMaxId();
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return dal.Exists(id);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp model)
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
        public PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp GetModel(string devAdr, string userCode)
        {
            return dal.GetModel(devAdr, userCode);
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
            return dal.GetList(Top, strWhere, filedOrder);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp> GetModelList(string strWhere)
        {
            // Only Tables[0] is read; a DataSet with no tables makes the indexer throw.
            DataSet ds = dal.GetList(strWhere);
            return DataTableToList(ds.Tables[0]);
        }

        /// <summary>
        /// 数据表转实体定义类
        /// </summary>
        public List<PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp> DataTableToList(DataTable dt)
        {
            // An empty table gives an empty list, never null.
            List<PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp> modelList = new List<PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp();
                    // Numeric and date columns are parsed only when their text is non-empty, so
                    // DBNull leaves the model's default value; non-empty text that fails to parse
                    // throws, and no list is returned.
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    // Text columns are copied with ToString, so DBNull becomes an empty string.
                    // Every column named here must exist in the table, or the row indexer throws
                    // ArgumentException.
                    model.uCode = dt.Rows[n]["uCode"].ToString();
                    model.devAdr = dt.Rows[n]["devAdr"].ToString();
                    if (dt.Rows[n]["yuan_1"].ToString() != "")
                    {
                        model.yuan_1 = int.Parse(dt.Rows[n]["yuan_1"].ToString());
                    }
                    if (dt.Rows[n]["yuan_5"].ToString() != "")
                    {
                        model.yuan_5 = int.Parse(dt.Rows[n]["yuan_5"].ToString());
                    }
                    if (dt.Rows[n]["yuan_10"].ToString() != "")
                    {
                        model.yuan_10 = int.Parse(dt.Rows[n]["yuan_10"].ToString());
                    }
                    if (dt.Rows[n]["yuan_20"].ToString() != "")
                    {
                        model.yuan_20 = int.Parse(dt.Rows[n]["yuan_20"].ToString());
                    }
                    if (dt.Rows[n]["yuan_50"].ToString() != "")
                    {
                        model.yuan_50 = int.Parse(dt.Rows[n]["yuan_50"].ToString());
                    }
                    if (dt.Rows[n]["yuan_100"].ToString() != "")
                    {
                        model.yuan_100 = int.Parse(dt.Rows[n]["yuan_100"].ToString());
                    }
                    if (dt.Rows[n]["dealTm"].ToString() != "")
                    {
                        // DateTime.Parse and float.Parse follow the current culture, so stored
                        // dates and decimals must match the machine's formats.
                        model.dealTm = DateTime.Parse(dt.Rows[n]["dealTm"].ToString());
                    }
                    if (dt.Rows[n]["dealMon"].ToString() != "")
                    {
                        model.dealMon = float.Parse(dt.Rows[n]["dealMon"].ToString());
                    }
                    model.Add_msg = dt.Rows[n]["Add_msg"].ToString();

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
            // Same as GetList with an empty filter string.
            return GetList("");
        }

        #endregion  BasicMethod
    }
}
