/*
 * Declares the links between management PCs and devices. Each link is checked by its device and PC
 * address pair and listed from either side.
 */
using System.Data;
using PMS.Model.hardwareSetting;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层 开闸关联（管理PC ↔ 设备）DevSetting
    /// </summary>
    public interface IDevSettingSqlHandle
    {
        bool Exists(string devAdr, string pcAdr);
        int Add(DevSetting model);
        int Update(DevSetting model);
        /// <summary>
        /// Both delete overloads, by int id or by client PC and device pair, return void.
        /// </summary>
        void Delete(int id);
        void Delete(string clientPC, string devAdr);
        DataSet GetListByDevadr(string devAdr);
        DataSet GetList();
        DataSet GetAllListByParkID(string ParkID);
        DataSet GetListByPC(string pcAdr);
        DataSet GetListByDev(string devAdr);
        /// <summary>
        /// Takes no arguments. GetPayStationStateByLeft has the same shape.
        /// </summary>
        DataSet GetDeviceStateByLeft();
        DataSet GetPayStationStateByLeft();
    }
}
