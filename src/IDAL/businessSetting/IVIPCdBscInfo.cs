/*
 * Declares data access for VIP card records keyed by a card id string, with a separate status
 * update by card id.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 VIP 卡基本信息
    /// </summary>
    public interface IVIPCdBscInfo
    {
        bool Exists(string cdId);
        int Add(PMS.Model.businessSetting.VIPCdBscInfo model);
        bool Update(PMS.Model.businessSetting.VIPCdBscInfo model);
        bool Delete(string cdId);
        PMS.Model.businessSetting.VIPCdBscInfo GetModel(string cdId);
        DataSet GetList();
        bool UpdateVIPCdStatus(string cdId, string status);
    }
}
