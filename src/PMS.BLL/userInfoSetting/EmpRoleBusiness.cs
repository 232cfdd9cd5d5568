/*
 * Forwards role operations to a data-access object from DALFactory: an existence check by name,
 * add, update, delete by id, list lookups and the Pmt value for a role.
 */
using System;
using System.Data;
using PMS.Model.userInfoSetting;

namespace PMS.BLL.userInfoSetting
{
    /// <summary>
    /// 业务逻辑类EmpRole 在此编写自定义的代码
    /// </summary>
    public class EmpRoleBusiness
    {
        private readonly IDAL.userInfoSetting.IEmpRoleSqlHandle dal = DALFactory.DataAccess.EmpRoleSqlHandle();
        public EmpRoleBusiness()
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
        public int Add(Model.userInfoSetting.EmpRole model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(Model.userInfoSetting.EmpRole model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// Delete returns the data layer's int result, not a bool as Update does.
        /// </summary>
        public int Delete(int id)
        {
            return dal.Delete(id);
        }

        /// <summary>
        /// There are three GetList overloads: by role name and pmtName, child roles of a role id,
        /// and the top rows for a filter and ordering.
        /// </summary>
        public DataSet GetList(string name, string pmtName)
        {
            return dal.GetList(name, pmtName);
        }

        /// <summary>
        /// 根据角色id获取所有子角色
        /// </summary>
        /// <param name="pmtId">角色id</param>
        /// <returns>角色列表</returns>
        public DataSet GetList(int pmtId)
        {
            return dal.GetList(pmtId);
        }

        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return dal.GetList(Top, strWhere, filedOrder);
        }

        /// <summary>
        /// Returns the Pmt text that the data layer holds for roleId.
        /// </summary>
        public String GetPmt(int roleId)
        {
            return dal.GetPmt(roleId);
        }

        #endregion  BasicMethod
    }
}
