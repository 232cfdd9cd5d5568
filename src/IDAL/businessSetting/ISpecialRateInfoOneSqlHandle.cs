/*
 * Declares data access for first-level special rates. Like the first-level rates, it has two cloud
 * add variants, park-scoped lists and name/id lookups.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 一级特殊费率 SpecialRateInfoOne
    /// </summary>
    public interface ISpecialRateInfoOneSqlHandle
    {
        bool Exists(string name);
        int Add(PMS.Model.businessSetting.SpecialRateInfoOne model);
        int SpecialRateInfoOne_ADD_Cloud_Tao(PMS.Model.businessSetting.SpecialRateInfoOne model);
        int SpecialRateInfoOne_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.SpecialRateInfoOne model);
        bool Update(PMS.Model.businessSetting.SpecialRateInfoOne model);
        int Delete(int id);
        DataSet GetList();
        DataSet GetListByParkID(string ParkID);
        DataSet GetList(int Top, string strWhere, string filedOrder);
        /// <summary>
        /// Returns the id as a string, though GetModel and Delete take int ids. GetName takes that
        /// string id back.
        /// </summary>
        string GetId(string name);
        string GetName(string id);
        PMS.Model.businessSetting.SpecialRateInfoOne GetModel(int id);
    }
}
