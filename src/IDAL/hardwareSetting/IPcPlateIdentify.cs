/*
 * Declares the links between plate recognition cameras and PCs, keyed by device address. Lookups
 * go by PC, camera IP, video code and camera serial number.
 */
using System.Data;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层 车牌识别相机 ↔ PC 关联 PcPlateIdentify
    /// </summary>
    public interface IPcPlateIdentify
    {
        int Update(PMS.Model.hardwareSetting.PcPlateIdentify model);
        int Delete(string devAdr, string PcAdr);
        PMS.Model.hardwareSetting.PcPlateIdentify GetModel(string devAdr);
        DataSet GetList();
        DataSet GetListByParkID(string ParkID);
        DataSet GetList(string devAdr);
        DataSet GetListIP(string PCAdr);
        DataSet GetListIP_DORLEVIK(string PCAdr);
        DataSet GetDevAdr(string devIP, string VideoCode, string pcAdr, string CameraSerialno);
        /// <summary>
        /// Has two overloads: one by device address returning an int, and one by IP address and
        /// camera id returning void.
        /// </summary>
        int UpdateDevDownTime(string devAdr);
        void UpdateDevDownTime(string ipaddr1, string cam_id);
        /// <summary>
        /// Takes a device IP and returns a string.
        /// </summary>
        string GerParkIdByDevIP(string devIP);
    }
}
