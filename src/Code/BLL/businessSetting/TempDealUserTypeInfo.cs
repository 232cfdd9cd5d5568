/*
 * Business layer for TempDealUserTypeInfo records. Basic operations forward to an
 * ITempDealUserTypeInfo from DALFactory.DataAccess, while the list path runs through this class.
 * GetModelList fetches a DataSet by filter and hands its first table to DataTableToList, which
 * builds models by column name. GetModelBySerialNum sits on top of that path, building an escaped
 * serialNum filter and taking the first model. The model type shares the class name, so it is
 * written with its full namespace.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PMS.Model.businessSetting;
using IDAL.businessSetting;
namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 业务模块：特殊计费用户类型设置
    /// 业务说明：封装了列表返回等处理。
    /// </summary>
    public class TempDealUserTypeInfo
    {
        private readonly ITempDealUserTypeInfo dal = DALFactory.DataAccess.CreateTempDealUserTypeInfo();
        public TempDealUserTypeInfo()
        { }
        #region  BasicMethod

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
        public int Add(PMS.Model.businessSetting.TempDealUserTypeInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.TempDealUserTypeInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {

            return dal.Delete(id);
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public bool DeleteList(string idlist)
        {
            return dal.DeleteList(idlist);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.TempDealUserTypeInfo GetModel(string serialNum)
        {

            return dal.GetModel(serialNum);
        }
        /// <summary>
        /// Returns null when nothing matches. GetModel passes the serial number to the handler, but
        /// this method builds its own filter and maps the rows here.
        /// </summary>
        public PMS.Model.businessSetting.TempDealUserTypeInfo GetModelBySerialNum(string SerialNum)
        {
            PMS.Model.businessSetting.TempDealUserTypeInfo model = null;
            // Null becomes an empty string, and backslashes and single quotes are doubled, so a
            // serial number of 12'A gives the filter serialNum='12''A'.
            string strWhere = "serialNum='" + (SerialNum ?? "").Replace("\\", "\\\\").Replace("'", "''") + "'";
            List<PMS.Model.businessSetting.TempDealUserTypeInfo> modelList = GetModelList(strWhere);
            if (modelList != null && modelList.Count > 0)
            {
                // With several matches, only the first row's model is returned, in whatever order
                // the handler's list comes back.
                model = modelList[0];
            }
            return model;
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
        public List<PMS.Model.businessSetting.TempDealUserTypeInfo> GetModelList(string strWhere)
        {
            DataSet ds = dal.GetList(strWhere);
            // Reads Tables[0] directly, so the handler's DataSet must be non-null and hold at
            // least one table.
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// Builds one model per row in row order. The table must have the id, cd_id, serialNum,
        /// userType and value columns, plus AddMsg1 to AddMsg3.
        /// </summary>
        public List<PMS.Model.businessSetting.TempDealUserTypeInfo> DataTableToList(DataTable dt)
        {
            List<PMS.Model.businessSetting.TempDealUserTypeInfo> modelList = new List<PMS.Model.businessSetting.TempDealUserTypeInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.businessSetting.TempDealUserTypeInfo model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.businessSetting.TempDealUserTypeInfo();
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    model.cd_id = dt.Rows[n]["cd_id"].ToString();
                    model.serialNum = dt.Rows[n]["serialNum"].ToString();
                    // A blank or DBNull userType leaves the field at its default; other text must
                    // parse as an int.
                    if (dt.Rows[n]["userType"].ToString() != "")
                    {
                        model.userType = int.Parse(dt.Rows[n]["userType"].ToString());
                    }
                    model.value = dt.Rows[n]["value"].ToString();
                    model.AddMsg1 = dt.Rows[n]["AddMsg1"].ToString();
                    model.AddMsg2 = dt.Rows[n]["AddMsg2"].ToString();
                    model.AddMsg3 = dt.Rows[n]["AddMsg3"].ToString();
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
            // Delegates to GetList(string) with an empty filter string.
            return GetList("");
        }


        #endregion  BasicMethod
    }
}
