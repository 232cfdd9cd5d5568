using System.Data;
using PMS.Model.userInfoSetting;

namespace IDAL.userInfoSetting
{
    /// <summary>
    /// 接口层 权限组及网页权限表
    /// </summary>
    public interface IParkPmtSqlHandle
    {
        /// <summary>
        /// 是否存在该名称的权限组
        /// </summary>
        bool Exists(string name);
        /// <summary>
        /// 增加一条数据，返回新权限组id
        /// </summary>
        int Add(ParkPmt model);
        /// <summary>
        /// 更新一条数据
        /// </summary>
        bool Update(ParkPmt model);
        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        int Delete(int id);
        /// <summary>
        /// 获取所有功能权限
        /// </summary>
        DataTable GetWebFunctionPower();
        /// <summary>
        /// 获取收费员平台的全部菜单
        /// </summary>
        DataTable GetWebPower_Cashier();
        /// <summary>
        /// 获取收费员平台的全部角色
        /// </summary>
        DataTable GetWebPower_Role_Cashier();
        /// <summary>
        /// 按名称获得权限组id，不存在时为0
        /// </summary>
        int GetPmtId(string pmtName);
        /// <summary>
        /// 按名称获得权限组列表（表名 ParkPmt）
        /// </summary>
        DataSet GetList(string pmtName);
        /// <summary>
        /// 增加一条功能权限
        /// </summary>
        bool AddWebFunctionPower(DataRow dataRow);
        /// <summary>
        /// 增加一条网页角色
        /// </summary>
        bool AddWebPower_Role(DataRow dataRow);
        /// <summary>
        /// 增加一条网页菜单
        /// </summary>
        bool AddWebPower(DataRow dataRow);
    }
}
