/*
 * Declares data access for VIP card kinds.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 VIP 卡类型
    /// </summary>
    public interface IVIPCdKdInfo
    {
        int GetMaxId();
        bool Exists(string name);
        int Add(PMS.Model.businessSetting.VIPCdKdInfo model);
        bool Update(PMS.Model.businessSetting.VIPCdKdInfo model);
        bool Delete(int id);
        /// <summary>
        /// Looks up a kind by an int Integral and a name together, not by id.
        /// </summary>
        PMS.Model.businessSetting.VIPCdKdInfo GetModel(int Integral, string name);
        DataSet GetList();
    }
}
