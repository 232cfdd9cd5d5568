/*
 * Exposes monthly-card kind records. Most methods forward to a factory-supplied DAL handler, while
 * GetModelList reads the handler's full list and converts its first table into model objects
 * through DataTableToList. GetAllList is a second route to the same parameterless list.
 */
using System.Data;
using System.Collections.Generic;

namespace PMS.BLL.businessSetting
{
    public class AddMonCdKdInfoBusiness
    {
        private readonly IDAL.businessSetting.IAddMonCdKdInfoSqlHandle dal = DALFactory.DataAccess.AddMonCdKdInfoSqlHandle();

        public AddMonCdKdInfoBusiness()
        { }
        #region  BasicMethod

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
        public int Add(PMS.Model.businessSetting.AddMonCdKdInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(PMS.Model.businessSetting.AddMonCdKdInfo model)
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
        public PMS.Model.businessSetting.AddMonCdKdInfo GetModel(int id)
        {

            return dal.GetModel(id);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            return dal.GetList();
        }

        /// <summary>
        /// This language overload and the three-argument one below are passed through unchanged;
        /// any filtering is done by the handler.
        /// </summary>
        public DataSet GetList(string LanguageName)
        {
            return dal.GetList(LanguageName);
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
        public List<PMS.Model.businessSetting.AddMonCdKdInfo> GetModelList()
        {
            // Only the first table of the returned DataSet is read, so the handler must return a
            // DataSet with at least one table.
            DataSet ds = dal.GetList();
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// 把DataTable转换为列表
        /// </summary>
        public List<PMS.Model.businessSetting.AddMonCdKdInfo> DataTableToList(DataTable dt)
        {
            List<PMS.Model.businessSetting.AddMonCdKdInfo> modelList = new List<PMS.Model.businessSetting.AddMonCdKdInfo>();
            // An empty table yields an empty list, never null.
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.businessSetting.AddMonCdKdInfo model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.businessSetting.AddMonCdKdInfo();
                    // A database null becomes an empty string through ToString, so this check
                    // leaves id at its default. Any other non-numeric text makes int.Parse throw
                    // and stops the whole conversion.
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    // name is copied without a check, so a null in the column arrives as an empty
                    // string rather than null.
                    model.name = dt.Rows[n]["name"].ToString();
                    if (dt.Rows[n]["psbkSta"].ToString() != "")
                    {
                        model.psbkSta = int.Parse(dt.Rows[n]["psbkSta"].ToString());
                    }
                    if (dt.Rows[n]["feteDaySta"].ToString() != "")
                    {
                        model.feteDaySta = int.Parse(dt.Rows[n]["feteDaySta"].ToString());
                    }
                    if (dt.Rows[n]["restDaySta"].ToString() != "")
                    {
                        model.restDaySta = int.Parse(dt.Rows[n]["restDaySta"].ToString());
                    }
                    if (dt.Rows[n]["getDiscount"].ToString() != "")
                    {
                        // decimal.Parse uses the current culture, so a stored value such as 0.8 is
                        // read according to the running thread's decimal separator.
                        model.getDiscount = decimal.Parse(dt.Rows[n]["getDiscount"].ToString());
                    }

                    modelList.Add(model);
                }
            }
            return modelList;
        }

        public DataSet GetList(string userName, string cardNum, string LanguageType)
        {
            return dal.GetList(userName, cardNum, LanguageType);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetAllList()
        {
            // Calls the parameterless GetList, so it returns exactly what the handler's GetList()
            // returns.
            return GetList();
        }

        #endregion  BasicMethod
    }
}
