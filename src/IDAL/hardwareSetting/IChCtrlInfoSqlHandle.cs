/*
 * Declares data access for lane detectors keyed by device address, plus lane limit records stored
 * as DevLimitInfo.
 */
using System.Data;
using PMS.Model.hardwareSetting;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层 信道检测器与车道限行 ChCtrlInfo / DevLimitInfo
    /// </summary>
    public interface IChCtrlInfoSqlHandle
    {
        DataSet GetList();
        bool Exists(string devAddr);
        int Add(ChCtrlInfo model);
        bool Update(ChCtrlInfo model);
        int Delete(int id);
        /// <summary>
        /// PageIndex and PageSize choose the page. RecordCount is an out parameter, so C# requires
        /// every implementation to assign it.
        /// </summary>
        DataSet GetDevList(string AreaOrDev, int PageIndex, int PageSize, out int RecordCount);
        DataSet GetDevListByParkID(string Dev, string ParkID, int PageIndex, int PageSize, out int RecordCount);
        /// <summary>
        /// A single call serves both insert and update of a limit record. GetModel reads the record
        /// back by device address.
        /// </summary>
        int AddOrUpdate(DevLimitInfo model);
        DevLimitInfo GetModel(string devAdr);
    }
}
