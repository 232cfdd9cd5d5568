using System.Data;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层TckOutInfo（入口出票设备设置）
    /// </summary>
    public interface ITckOutInfo
    {
        /// <summary>
        /// 按设备地址得到一个对象实体
        /// </summary>
        PMS.Model.hardwareSetting.TckOutInfo GetModel(string devadr);
        /// <summary>
        /// 按设备地址更新一条数据
        /// </summary>
        bool Update(PMS.Model.hardwareSetting.TckOutInfo model);
        /// <summary>
        /// 获得入口设备列表
        /// </summary>
        DataSet GetListDevAdr();
        /// <summary>
        /// 按停车场获得入口设备列表（getType 为空时不按出票方式筛选）
        /// </summary>
        DataSet GetListDevAdrByParkID(string getType, string parkID);
    }
}
