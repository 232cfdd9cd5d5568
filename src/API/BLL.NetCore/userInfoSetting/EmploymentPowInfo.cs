/*
 * Wraps the personnel permission data layer with no logic of its own. Update and GetModel forward
 * straight to the DAL that the DataAccess factory supplies.
 */
using DALFactory;
namespace PMS.BLL.userInfoSetting
{
    /// <summary>
    /// 本表存储人员模块权限信息
    /// </summary>
    public class EmploymentPowInfo
    {
        /// <summary>
        /// Each instance gets its DAL from the factory when it is created.
        /// </summary>
        private readonly  IDAL.userInfoSetting.IEmploymentPowInfo dal = DataAccess.EmploymentPowInfo();
        public EmploymentPowInfo()
        { }
        #region  BasicMethod

     

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.userInfoSetting.EmploymentPowInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.userInfoSetting.EmploymentPowInfo GetModel(string uCode)
        {

            // The record is looked up by the personnel code uCode.
            return dal.GetModel(uCode);
        }

        #endregion  BasicMethod
    }
}
