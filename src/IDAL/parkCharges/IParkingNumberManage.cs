using System.Data;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：一级区域实时车位数 ParkingNumberManage
    /// </summary>
    public interface IParkingNumberManage
    {
        /// <summary>
        /// 得到最大ID（下一个可用编号）
        /// </summary>
        int GetMaxId();
        /// <summary>
        /// 是否存在该区域的记录
        /// </summary>
        bool Exists(int AreaKd1Id);
        /// <summary>
        /// 增加一个区域的记录（车辆数按当前在场记录统计），返回记录 id
        /// </summary>
        int Add(int AreaID);
        /// <summary>
        /// 按区域更新车辆数，返回影响行数
        /// </summary>
        int Update(PMS.Model.parkCharges.ParkingNumberManage model);
        /// <summary>
        /// 删除区域的记录，返回影响行数
        /// </summary>
        int Delete(int AreaKd1Id);
        /// <summary>
        /// 得到区域的记录
        /// </summary>
        PMS.Model.parkCharges.ParkingNumberManage GetModel(int AreaKd1Id);
        /// <summary>
        /// 获得数据列表
        /// </summary>
        DataSet GetList(string strWhere);
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        DataSet GetList(int Top, string strWhere, string filedOrder);
    }
}
