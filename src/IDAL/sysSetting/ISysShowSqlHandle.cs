using System.Data;
using PMS.Model.sysSetting;

namespace IDAL.sysSetting
{
    /// <summary>
    /// 接口层SysShow
    /// </summary>
    public interface ISysShowSqlHandle
    {
        /// <summary>
        /// 按SysID更新一条数据
        /// </summary>
        bool Update(SysShow model);
        /// <summary>
        /// 按ParkID更新一条数据
        /// </summary>
        bool UpdateByParkID(SysShow model);
        /// <summary>
        /// 获得第一条记录的对象实体
        /// </summary>
        SysShow GetModel();
        /// <summary>
        /// 根据ParkID获得一个对象实体
        /// </summary>
        SysShow GetModelByParkID(string ParkID);
        /// <summary>
        /// 获得数据列表
        /// </summary>
        DataSet GetList();
        /// <summary>
        /// 添加一条记录
        /// </summary>
        int ADD(SysShow model);
    }
}
