using System.Data;
using PMS.Model.userInfoSetting;

namespace IDAL.userInfoSetting
{
    /// <summary>
    /// 接口层 员工角色
    /// </summary>
    public interface IEmpRoleSqlHandle
    {
        /// <summary>
        /// 是否存在该名称的角色
        /// </summary>
        bool Exists(string name);
        /// <summary>
        /// 增加一条数据，返回新角色id
        /// </summary>
        int Add(EmpRole model);
        /// <summary>
        /// 更新一条数据
        /// </summary>
        bool Update(EmpRole model);
        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        int Delete(int id);
        /// <summary>
        /// 按角色名称、权限组名称获得角色列表（表名 EmpRole）
        /// </summary>
        DataSet GetList(string name, string pmtName);
        /// <summary>
        /// 获得权限组下的所有角色
        /// </summary>
        DataSet GetList(int pmtId);
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        DataSet GetList(int Top, string strWhere, string filedOrder);
        /// <summary>
        /// 获得角色所属权限组名称
        /// </summary>
        string GetPmt(int roleId);
    }
}
