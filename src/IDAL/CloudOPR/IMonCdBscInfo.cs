/*
 * Declares data access for downloaded monthly card basic records, keyed by a string card id, plus
 * GetModelByDownTm, which takes no key at all.
 */
namespace IDAL.CloudOPR
{
    /// <summary>
    /// 接口层：云端同步（下载）的月租车基本信息 MonCdBscInfo
    /// </summary>
    public interface IMonCdBscInfo
    {
        bool Exists(string cdId);
        PMS.Model.businessSetting.MonCdBscInfo GetModelByDownTm();
        bool Delete(string cdId);
        int Add(PMS.Model.businessSetting.MonCdBscInfo model);
        bool Update(PMS.Model.businessSetting.MonCdBscInfo model);
        PMS.Model.businessSetting.MonCdBscInfo GetModel(string cdId);
    }
}
