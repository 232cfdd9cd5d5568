/*
 * Manages monthly-card basic records. Plain reads and writes go straight to a factory-supplied DAL
 * handler, and GetModelList turns the handler's filtered list into model objects through
 * DataTableToList. The extension methods act on data tied to one card id, such as its device
 * links, paid amount and status.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class AddMonCdBscInfoBusiness
    {
        private readonly IDAL.businessSetting.IAddMonCdBscInfoSqlHandle dal = DALFactory.DataAccess.AddMonCdBscInfoSqlHandle();

        public AddMonCdBscInfoBusiness()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string cdId, string cdCode)
        {
            // Existence is checked on card id and card code together; both are passed to the
            // handler.
            return dal.Exists(cdId, cdCode);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.AddMonCdBscInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(PMS.Model.businessSetting.AddMonCdBscInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string cdId,string cashierCode)
        {
            // Deletes by card id and cashier code rather than by a numeric id.
            return dal.Delete(cdId,cashierCode);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdBscInfo GetModel(string cdId)
        {
            return dal.GetModel(cdId);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            // Unfiltered overload; GetAllList does not use it.
            return dal.GetList();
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
        public List<PMS.Model.businessSetting.AddMonCdBscInfo> GetModelList(string strWhere)
        {
            // Reads the first table of the filtered result, so the handler must return at least
            // one table.
            DataSet ds = dal.GetList(strWhere);
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// 把DataTable转换为列表
        /// </summary>
        public List<PMS.Model.businessSetting.AddMonCdBscInfo> DataTableToList(DataTable dt)
        {
            List<PMS.Model.businessSetting.AddMonCdBscInfo> modelList = new List<PMS.Model.businessSetting.AddMonCdBscInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.businessSetting.AddMonCdBscInfo model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.businessSetting.AddMonCdBscInfo();
                    // Text columns are copied through ToString, so a database null arrives as an
                    // empty string.
                    model.cdId = dt.Rows[n]["cdId"].ToString();
                    if (dt.Rows[n]["cdKdId"].ToString() != "")
                    {
                        model.cdKdId = int.Parse(dt.Rows[n]["cdKdId"].ToString());
                    }
                    model.cdNum = dt.Rows[n]["cdNum"].ToString();
                    model.name = dt.Rows[n]["name"].ToString();
                    model.uIdCdNum = dt.Rows[n]["uIdCdNum"].ToString();
                    model.phone = dt.Rows[n]["phone"].ToString();
                    model.uAddr = dt.Rows[n]["uAddr"].ToString();
                    model.carNum = dt.Rows[n]["carNum"].ToString();
                    // Start and end times are parsed only when non-empty, and otherwise keep the
                    // default DateTime. DateTime.Parse follows the current culture, so stored text
                    // in a format that culture cannot read throws.
                    if (dt.Rows[n]["st_tm"].ToString() != "")
                    {
                        model.st_tm = DateTime.Parse(dt.Rows[n]["st_tm"].ToString());
                    }
                    if (dt.Rows[n]["ov_tm"].ToString() != "")
                    {
                        model.ov_tm = DateTime.Parse(dt.Rows[n]["ov_tm"].ToString());
                    }
                    model.cdStatus = dt.Rows[n]["cdStatus"].ToString();
                    // The three money totals are parsed with decimal.Parse under the current
                    // culture; an empty value leaves the field at its default.
                    if (dt.Rows[n]["allAddMon"].ToString() != "")
                    {
                        model.allAddMon = decimal.Parse(dt.Rows[n]["allAddMon"].ToString());
                    }
                    if (dt.Rows[n]["allPayMon"].ToString() != "")
                    {
                        model.allPayMon = decimal.Parse(dt.Rows[n]["allPayMon"].ToString());
                    }
                    if (dt.Rows[n]["leftMon"].ToString() != "")
                    {
                        model.leftMon = decimal.Parse(dt.Rows[n]["leftMon"].ToString());
                    }
                    modelList.Add(model);
                }
            }
            // Returns an empty list for an empty table.
            return modelList;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetAllList()
        {
            // Forwards an empty filter string to GetList(string), not to the parameterless
            // GetList.
            return GetList("");
        }

        #endregion  BasicMethod

        #region  ExtensionMethod

        /// <summary>
        ///  删除查询到的所有月卡cdId的关联设置
        /// </summary>
        /// <returns></returns>
        public int DeleteAllDev(string cdId)
        {
            // Hands the card id to the handler to remove its device links and returns the
            // handler's int result.
            return dal.DeleteAllDev(cdId);
        }
        /// <summary>
        /// 更新已付金额
        /// </summary>
        /// <param name="payMon"></param>
        /// <param name="cdId"></param>
        /// <returns></returns>
        public int UpdateAddMonCdBscInfoMon(decimal payMon, string cdId)
        {
            // Forwards the paid amount and card id in the same order.
            return dal.UpdateAddMonCdBscInfoMon(payMon, cdId);
        }
        /// <summary>
        /// Status is passed as a string, and the handler's bool result is returned as is.
        /// </summary>
        public bool UpdateCdStatus(string cdId, string status)
        {
            return dal.UpdateCdStatus(cdId, status);
        }

        #endregion  ExtensionMethod
    }
}
