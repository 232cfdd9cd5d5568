using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 IC 卡初始化全局设置
    /// </summary>
    public interface IICInitInfoSqlHandle
    {
        DataSet GetList();
        int UpdateCus(PMS.Model.businessSetting.ICInitInfoBusModel model);
    }
}
