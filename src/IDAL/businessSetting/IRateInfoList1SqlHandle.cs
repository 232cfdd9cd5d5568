/*
 * Declares data access for first-level rates: name and id lookups, park-scoped lists, two cloud
 * add variants, and lookups that turn a string nml_rateId into an int for normal and special
 * rates.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 一级费率 RateInfoList1
    /// </summary>
    public interface IRateInfoList1SqlHandle
    {
        bool Exists(string name);
        int GetModelRateOneID(string nml_rateId);
        int GetModelSpecialRateOneID(string nml_rateId);
        int Add(PMS.Model.businessSetting.RateInfoList1 model);
        int RateInfoList1_ADD_Cloud_Tao(PMS.Model.businessSetting.RateInfoList1 model);
        int RateInfoList1_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.RateInfoList1 model);
        bool Update(PMS.Model.businessSetting.RateInfoList1 model);
        int Delete(int id);
        DataSet GetList();
        DataSet GetListByParkID(string ParkID);
        int GetId(string name);
        /// <summary>
        /// GetId maps a name to an int id, and GetName maps the id back to the name.
        /// </summary>
        string GetName(int id);
        PMS.Model.businessSetting.RateInfoList1 GetModel(int id);
        string GetTopId();
        /// <summary>
        /// Takes a json string and returns rows as a DataSet.
        /// </summary>
        DataSet GetListSecRate(string json);
    }
}
