using System.Data;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层TckInInfo（出口收票设备设置）
    /// </summary>
    public interface ITckInInfo
    {
        /// <summary>
        /// 按设备地址更新一条数据
        /// </summary>
        bool Update(PMS.Model.hardwareSetting.TckInInfo model);
        /// <summary>
        /// 获得出口设备列表
        /// </summary>
        DataSet GetListDevAdr();
    }
}
