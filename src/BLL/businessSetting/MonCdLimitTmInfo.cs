/*
 * Business layer for time-limit records, each tied to a kd_id and holding one text value per
 * weekday. The handler comes from DALFactory.DataAccess through the IMonCdLimitTmInfo interface,
 * so the storage implementation is chosen there. Most methods forward to it. GetModelByKdId and
 * Exists_KdId build on GetModelList, which runs GetList with a filter and maps the first table
 * through DataTableToList by column name.
 */
using IDAL.businessSetting;
using System.Collections.Generic;
using System.Data;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// MonCdLimitTmInfo
    /// </summary>
    public class MonCdLimitTmInfo
    {
        /// <summary>
        /// Chosen by the factory, so this class depends only on the interface.
        /// </summary>
        private readonly IMonCdLimitTmInfo dal = DALFactory.DataAccess.MonCdLimitTmInfo();
        public MonCdLimitTmInfo()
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
        /// 是否存在该记录
        /// </summary>
        public bool Exists_KdId(int KdId)
        {
            bool result = false;
            // Existence is derived by loading the record for KdId: the result is true exactly when
            // GetModelByKdId finds one, at the cost of a full row query.
            if (GetModelByKdId(KdId) != null)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdLimitTmInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(PMS.Model.businessSetting.MonCdLimitTmInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int id)
        {

            dal.Delete(id);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.MonCdLimitTmInfo GetModel(int id)
        {

            return dal.GetModel(id);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.MonCdLimitTmInfo GetModelByKdId(int KdId)
        {

            PMS.Model.businessSetting.MonCdLimitTmInfo model = null;
            // The filter is built as text; KdId 5 gives "kd_id=5". Because KdId is an int, only
            // digits and a minus sign can enter the string.
            List<PMS.Model.businessSetting.MonCdLimitTmInfo> limitList = GetModelList("kd_id=" + KdId.ToString());
            if (limitList != null && limitList.Count > 0)
            {
                // When several rows share the kd_id only the first returned is used, in whatever
                // order the handler gives.
                model = limitList[0];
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
        public List<PMS.Model.businessSetting.MonCdLimitTmInfo> GetModelList(string strWhere)
        {
            DataSet ds = dal.GetList(strWhere);
            // Only the first table of the result is mapped.
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<PMS.Model.businessSetting.MonCdLimitTmInfo> DataTableToList(DataTable dt)
        {
            List<PMS.Model.businessSetting.MonCdLimitTmInfo> modelList = new List<PMS.Model.businessSetting.MonCdLimitTmInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.businessSetting.MonCdLimitTmInfo model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.businessSetting.MonCdLimitTmInfo();
                    // An empty id or kd_id, which is what a database null prints as, leaves the
                    // model's default value instead of reaching int.Parse. Any other non-numeric
                    // text still throws.
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    if (dt.Rows[n]["kd_id"].ToString() != "")
                    {
                        model.kd_id = int.Parse(dt.Rows[n]["kd_id"].ToString());
                    }
                    // Weekday values are copied as raw strings with no parsing or checking; a null
                    // column becomes an empty string.
                    model.Sunday = dt.Rows[n]["Sunday"].ToString();
                    model.Monday = dt.Rows[n]["Monday"].ToString();
                    model.Tuesday = dt.Rows[n]["Tuesday"].ToString();
                    model.Wednesday = dt.Rows[n]["Wednesday"].ToString();
                    model.Thursday = dt.Rows[n]["Thursday"].ToString();
                    model.Friday = dt.Rows[n]["Friday"].ToString();
                    model.Saturday = dt.Rows[n]["Saturday"].ToString();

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
            // Passes an empty filter string to the handler's GetList.
            return GetList("");
        }

        #endregion  BasicMethod
    }
}
