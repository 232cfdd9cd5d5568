/*
 * Declares data access for PCs keyed by PC address and park id, with IP lookups and LED queries.
 */
using System.Data;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层 PC信息 PcInfo
    /// </summary>
    public interface IPcInfo
    {
        bool Add(PMS.Model.hardwareSetting.PcInfo model);
        bool Update(PMS.Model.hardwareSetting.PcInfo model);
        PMS.Model.hardwareSetting.PcInfo GetModel(string pcAdr, string parkId);
        PMS.Model.hardwareSetting.PcInfo GetTypeByIP(string devIP);
        PMS.Model.hardwareSetting.PcInfo DataRowToModel(DataRow row);
        DataSet GetListPcAdr();
        DataSet GetListPcAdrByParkID(string ParkID);
        DataTable GetLEDIPModel(string devAdr);
        /// <summary>
        /// Returns one DataTable directly and a second through the out parameter direction.
        /// </summary>
        DataTable GetCurNumByIP(string IP, out DataTable direction);
        /// <summary>
        /// Returns one DataTable directly and LeftCarNumDt through an out parameter.
        /// </summary>
        DataTable GetSummaryLED(out DataTable LeftCarNumDt);
    }
}
