/*
 * Declares links among a PC, a video code and a device. Add and Update take those three strings,
 * and lists are read by PC or by gate address.
 */
using System.Data;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层 PC ↔ 视频 ↔ 设备 关联 PcVideoConnDev
    /// </summary>
    public interface IPcVideoConnDev
    {
        bool Add(string pcAdr, string videoCode, string devAdr);
        bool Update(int id, string pcAdr, string videoCode, string devAdr);
        /// <summary>
        /// Sets an int state for one PC and device pair.
        /// </summary>
        bool UpdateState(string pcAdr, string devAdr, int state);
        bool Delete(int id);
        DataSet GetList(string pcAdr);
        DataSet GetListByGateAdr(string GateAdr);
    }
}
