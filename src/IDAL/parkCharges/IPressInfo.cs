using System.Data;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：车道压车数据 PressInfo、地感线圈状态 PressLoopInfo、压车标记 PressVehicles
    /// </summary>
    public interface IPressInfo
    {
        /// <summary>
        /// 得到最大ID（下一个可用编号）
        /// </summary>
        int GetMaxId();
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        bool Exists(int id);
        /// <summary>
        /// 增加一条数据，返回新记录的 id
        /// </summary>
        int Add(PMS.Model.parkCharges.PressInfo model);
        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        void Update(PMS.Model.parkCharges.PressInfo model);
        /// <summary>
        /// 删除一条数据
        /// </summary>
        void Delete(int id);
        /// <summary>
        /// 删除设备的压车数据
        /// </summary>
        void Delete(string devAdr);
        /// <summary>
        /// 设备最近一条压车数据
        /// </summary>
        PMS.Model.parkCharges.PressInfo GetModel(string devAdr);
        /// <summary>
        /// 记录线圈 index 进入状态 p_status 的时间，返回该时间
        /// </summary>
        string Add_Loop(int index, bool p_status);
        /// <summary>
        /// 线圈 index 最近一次进入状态 p_status 的时间
        /// </summary>
        string Get_Loop(int index, bool p_status);
        /// <summary>
        /// 车辆出入场（压车数据及设备名称、方向）
        /// </summary>
        DataSet GetListInOutPicture(string strWhere);
        /// <summary>
        /// 识别车牌为 inCarNo 的最近一条压车数据
        /// </summary>
        PMS.Model.parkCharges.PressInfo GetModelByCarNo(string inCarNo);
        /// <summary>
        /// 设置设备压车标记
        /// </summary>
        void UpdatePressVehicles(string devAdr, int isPress);
        /// <summary>
        /// 设备压车标记（没有时为0）
        /// </summary>
        int GetPressVehiclesModel(string devAdr);
        /// <summary>
        /// 清除设备压车标记
        /// </summary>
        void DeletePressVehicles(string devAdr);
    }
}
