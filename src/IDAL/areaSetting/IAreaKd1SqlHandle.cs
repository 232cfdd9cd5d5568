/*
 * Declares data access for first-level areas. It covers name checks, int-id CRUD, area lookup by
 * device address and park id, cloud add calls, parking-space lookups and current-count queries.
 */
using System.Data;

namespace IDAL.areaSetting
{
    /// <summary>
    /// 接口层 一级区域
    /// </summary>
    public interface IAreaKd1SqlHandle
    {
        bool Exists(string name);
        int Add(PMS.Model.areaSetting.AreaKd1 model);
        int GetModelAreaID(string cdDevAdr, string parkId);
        /// <summary>
        /// Takes a level-one and a level-two area model in a single call and returns an int.
        /// </summary>
        int AreaKd_ADD_Cloud_Tao(PMS.Model.areaSetting.AreaKd1 model, PMS.Model.areaSetting.AreaKd2 model2);
        /// <summary>
        /// Takes the area id as an int, while GetAreaByParkingSpace takes it as a string.
        /// </summary>
        int AreaByParkingSpace_ADD_Cloud_WBM(PMS.Model.areaSetting.ParkingSpace model, int areaID);
        PMS.Model.areaSetting.ParkingSpace GetAreaByParkingSpace(string areaID);
        bool Update(PMS.Model.areaSetting.AreaKd1 model);
        int Delete(int id);
        DataSet GetList(string ParkID);
        /// <summary>
        /// Maps one DataRow to an AreaKd1 model.
        /// </summary>
        PMS.Model.areaSetting.AreaKd1 DataRowToModel(DataRow row);
        int GetId(string name);
        PMS.Model.areaSetting.AreaKd1 GetModel(int id);
        DataTable GetCarPort();
        bool AreaCurNum_Update_Tao(string DevAdr);
        DataTable GetSpaceList();
        DataTable GetDevByArea1(int id);
        int GetCurTempCarNum_InArea(string areaKd2ID);
        DataTable GetParkArea(string monKdID);
    }
}
