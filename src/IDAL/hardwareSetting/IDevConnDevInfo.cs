/*
 * Declares data access for lane devices keyed by device address. It covers cloud add, ticket
 * in/out device add and delete, status updates, lookups by IP and park id, paged fault records,
 * and same-area queries.
 */
using System;
using System.Data;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层 车道设备信息 DevConnDevInfo
    /// </summary>
    public interface IDevConnDevInfo
    {
        bool Add_Cloud(PMS.Model.hardwareSetting.DevConnDevInfo model);
        bool AddTckOutInfo(PMS.Model.hardwareSetting.DevConnDevInfo model);
        bool AddTckInInfo(PMS.Model.hardwareSetting.DevConnDevInfo model);
        bool Update(PMS.Model.hardwareSetting.DevConnDevInfo model);
        /// <summary>
        /// Returns void, unlike the bool-returning writes.
        /// </summary>
        void UpdateStatus(string devAdr, int status);
        bool DeleteTckOutInfo(string devAdr);
        bool DeleteTckInInfo(string devAdr);
        PMS.Model.hardwareSetting.DevConnDevInfo GetModel(string devAdr);
        /// <summary>
        /// Maps one DataRow to a DevConnDevInfo model.
        /// </summary>
        PMS.Model.hardwareSetting.DevConnDevInfo DataRowToModel(DataRow row);
        PMS.Model.hardwareSetting.DevConnDevInfo GetModelByInternetModule(string iP);
        DataSet GetDevAdr_TKK();
        DataSet GetAllDevAdrInTck();
        DataSet GetAllDevAdr();
        DataSet GetAllDevAdrByParkID(string ParkID);
        DataSet GetDevAdrIsIn();
        bool AddFaultInfo(PMS.Model.hardwareSetting.FaultMsg model);
        /// <summary>
        /// Filters by device and a DateTime range and pages by index and PageSize. RecordCountIn is
        /// an out parameter, so every implementation must assign it.
        /// </summary>
        DataSet GetFaultInfo(string devAdr, DateTime bgnTm, DateTime endTm, int index, int PageSize, out int RecordCountIn);
        string GetPlateIP(string AlarmIP);
        DataTable GetParkIdByDev(string devAdr);
        /// <summary>
        /// Returns a TckOutInfo model rather than a DevConnDevInfo.
        /// </summary>
        PMS.Model.hardwareSetting.TckOutInfo TckOutInfo_GetLine(string devAdr);
        DataTable GetDevAdrInfo();
        string GetAreaIDByDevAdr(string devAdr);
        DataTable GetDevInSameArea(string devAdr);
    }
}
