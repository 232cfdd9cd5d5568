/*
 * Business-layer wrapper that passes configuration-record operations straight to a MySQL
 * data-access object it creates itself. It adds no checks or transformation of its own. Reads come
 * back as DataSets or a single model, and writes return an int from Add and a bool from Update
 * exactly as the DAL gives them.
 */
using System.Data;
using PMS.Model.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    public class ConfigurationInfo
    {
        /// <summary>
        /// Created directly from the MySQL implementation rather than through DALFactory, so this
        /// class stays bound to that backend whatever the factory is set to return.
        /// </summary>
        private readonly MySqlDAL.hardwareSetting.ConfigurationInfo dal = new MySqlDAL.hardwareSetting.ConfigurationInfo();

        public ConfigurationInfo()
        { }

        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.hardwareSetting.ConfigurationInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.ConfigurationInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.hardwareSetting.ConfigurationInfo GetModel()
        {
            // Takes no key, so which single record comes back is decided entirely by the DAL.
            return dal.GetModel();
        }
        #endregion  BasicMethod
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
        public DataSet GetEmailinfoList(int Top, string strWhere, string filedOrder)
        {

            return dal.GetEmailinfoList(Top, strWhere, filedOrder);

        }


        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetLeddevinfoList(string showType, string ParkID)
        {

            return dal.GetLeddevinfoList(showType, ParkID);

        }


        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {

            return dal.GetList(Top, strWhere, filedOrder);

        }


        /// <summary>
        /// 获取全部数据列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllList()
        {
            // Calls GetList(string) with an empty condition instead of calling the DAL itself, so
            // any change to that overload also changes this method.
            return GetList("");
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            return dal.GetRecordCount(strWhere);
        }
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            // startIndex and endIndex are passed on unchecked; their range and whether the ends
            // are inclusive are set by the DAL.
            return dal.GetListByPage(strWhere, orderby, startIndex, endIndex);
        }
    }
}
