using System.Data;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：区域车辆信息（在场记录按区域统计）
    /// </summary>
    public interface IAreaCarInfo
    {
        /// <summary>
        /// 一级区域的在场车辆
        /// </summary>
        DataSet GetAreaOneCarInfo(int areaOneId);
        /// <summary>
        /// 各一级区域的车位与在场车辆数（LED 显示）
        /// </summary>
        DataSet GetAreaOneCarInfoLed();
        /// <summary>
        /// 二级区域的在场车辆
        /// </summary>
        DataSet GetInAreaCarInfo(int areaTwoId);
    }
}
