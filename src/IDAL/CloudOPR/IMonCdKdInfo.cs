/*
 * Declares data access for downloaded monthly card kinds. A row can be read by int id, by the
 * string MonKdID, or with no key through GetModelByDownTm.
 */
namespace IDAL.CloudOPR
{
    /// <summary>
    /// 接口层：云端同步（下载）的月卡类型 MonCdKdInfo
    /// </summary>
    public interface IMonCdKdInfo
    {
        int GetMaxId();
        bool Exists(string MonKdID);
        /// <summary>
        /// Takes the id as a string, while GetModel takes an int id.
        /// </summary>
        bool Delete(string id);
        int Add(PMS.Model.businessSetting.MonCdKdInfo model);
        bool Update(PMS.Model.businessSetting.MonCdKdInfo model);
        PMS.Model.businessSetting.MonCdKdInfo GetModel(int id);
        PMS.Model.businessSetting.MonCdKdInfo GetModelByMonKdID(string MonKdID);
        PMS.Model.businessSetting.MonCdKdInfo GetModelByDownTm();
    }
}
