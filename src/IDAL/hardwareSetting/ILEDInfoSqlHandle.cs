using System.Data;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层LEDInfo（LED车位显示屏分区）
    /// </summary>
    public interface ILEDInfoSqlHandle
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        bool Add(PMS.Model.hardwareSetting.LEDInfo model);
        /// <summary>
        /// 按编号更新一条数据
        /// </summary>
        bool Update(PMS.Model.hardwareSetting.LEDInfo model);
        /// <summary>
        /// 按编号删除一条数据，成功返回0
        /// </summary>
        int Delete(string id);
        /// <summary>
        /// 按控制卡地址获得分区列表
        /// </summary>
        DataTable GetListByCardAdr(int cardAdr);
        /// <summary>
        /// 获得各分区及其区域车位数
        /// </summary>
        DataTable GetSpaces_LED();
    }
}
