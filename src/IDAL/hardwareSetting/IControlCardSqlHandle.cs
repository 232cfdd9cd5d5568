using System;
using System.Data;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层ControlCard（LED控制卡）
    /// </summary>
    public interface IControlCardSqlHandle
    {
        /// <summary>
        /// 是否存在该控制卡
        /// </summary>
        bool Exists(string CardAddress);
        /// <summary>
        /// 增加一条数据
        /// </summary>
        bool Add(PMS.Model.hardwareSetting.ControlCard model);
        /// <summary>
        /// 更新一条数据
        /// </summary>
        bool Update(PMS.Model.hardwareSetting.ControlCard model);
        /// <summary>
        /// 删除一条数据，成功返回0
        /// </summary>
        int Delete(int CardAddress);
        /// <summary>
        /// 删除设备的控制卡，返回删除条数
        /// </summary>
        int Delete(string devAdr);
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        PMS.Model.hardwareSetting.ControlCard GetModel(int CardAddress);
        /// <summary>
        /// 获得数据列表
        /// </summary>
        DataSet GetList();
        /// <summary>
        /// 按控制卡地址获得数据列表
        /// </summary>
        DataSet GetList(int cardAddr);
        /// <summary>
        /// 按停车场获得数据列表
        /// </summary>
        DataSet GetListByParkID(string ParkID);
        /// <summary>
        /// 按LED类型（及设备地址）获得控制卡列表
        /// </summary>
        DataTable GetListbyArea(string devAdr, Int16 flag);
        /// <summary>
        /// 删除该名称控制卡下的LED分区，返回删除条数
        /// </summary>
        int DeleteLEDInfo(string cardAddressName);
    }
}
