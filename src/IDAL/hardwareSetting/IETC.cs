/*
 * Declares ETC reader IP settings keyed by device and PC address, plus a consumption request that
 * takes a plate, serial number, device and decimal amount.
 */
using System.Data;
using PMS.Model.hardwareSetting;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层 ETC读写器IP设置
    /// </summary>
    public interface IETC
    {
        int Update(ETCModel model);
        int Delete(string devAdr, string PcAdr);
        DataSet GetListIP(string PCAdr);
        DataSet GetList();
        /// <summary>
        /// Resolves a device address from a device IP, video code and PC address.
        /// </summary>
        DataSet GetDevAdr(string devIP, string VideoCode, string pcAdr);
        int AddCarParkConsumptionReq(string plateNo, string serialNum, string devAdr, decimal amount);
    }
}
