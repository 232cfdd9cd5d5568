/*
 * Reads and updates the global settings through a DAL handler from the factory; GetList and
 * UpdateCus return the handler's results untouched.
 */
using System.Data;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 获取全局设置
    /// </summary>
    public class ICInitInfoBusiness
    {
        private readonly IDAL.businessSetting.IICInitInfoSqlHandle dal = DALFactory.DataAccess.ICInitInfoSqlHandle();

        public ICInitInfoBusiness()
        { }
        #region  BasicMethod

        public DataSet GetList()
        {
            return dal.GetList();
        }
        #endregion  BasicMethod

        public int UpdateCus(PMS.Model.businessSetting.ICInitInfoBusModel ICInitInfoBusModel)
        {
            return dal.UpdateCus(ICInitInfoBusModel);
        }
    }
}
