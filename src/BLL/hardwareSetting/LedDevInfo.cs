using System.Data;
using IDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 车道LED显示文字（进场、出场、缴费等显示内容）
    /// </summary>
    public class LedDevInfo
    {
        private readonly ILedDevInfoSqlHandle dal = DALFactory.DataAccess.LedDevInfoSqlHandle();

        /// <summary>
        /// 按显示类型获得数据列表
        /// </summary>
        /// <param name="showType">显示类型</param>
        public DataSet GetList(string showType)
        {
            return dal.GetList(showType);
        }

        /// <summary>
        /// 按显示类型与停车场获得数据列表
        /// </summary>
        /// <param name="showType">显示类型</param>
        /// <param name="ParkID">停车场编号</param>
        public DataSet GetListByParkID(string showType, string ParkID)
        {
            return dal.GetListByParkID(showType, ParkID);
        }

        /// <summary>
        /// 保存显示文字（该显示类型与停车场无记录时新增）
        /// </summary>
        /// <param name="showType">显示类型</param>
        /// <param name="inWord">进场显示</param>
        /// <param name="outWord">出场显示</param>
        /// <param name="payWord">缴费显示</param>
        /// <param name="thirdWord">第三行显示</param>
        /// <param name="ParkID">停车场编号</param>
        /// <returns>是否成功</returns>
        public bool Update(string showType, string inWord, string outWord, string payWord, string thirdWord, string ParkID)
        {
            return dal.Update(showType, inWord, outWord, payWord, thirdWord, ParkID);
        }
    }
}
