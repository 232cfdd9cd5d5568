using System.Data;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层LedDevInfo（车道LED显示文字）
    /// </summary>
    public interface ILedDevInfoSqlHandle
    {
        /// <summary>
        /// 按显示类型获得数据列表
        /// </summary>
        DataSet GetList(string showType);
        /// <summary>
        /// 按显示类型与停车场获得数据列表
        /// </summary>
        DataSet GetListByParkID(string showType, string ParkID);
        /// <summary>
        /// 保存显示文字（按显示类型与停车场，无记录时新增）
        /// </summary>
        bool Update(string showType, string inWord, string outWord, string payWord, string thirdWord, string ParkID);
    }
}
