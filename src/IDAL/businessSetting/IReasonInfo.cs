/*
 * Declares data access for reasons: add, update and delete return an int, and DataTable reads
 * return all reasons or one ReasonType.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 原因设置
    /// </summary>
    public interface IReasonInfo
    {
        int Add(PMS.Model.businessSetting.ReasonInfo model);
        int Update(PMS.Model.businessSetting.ReasonInfo model);
        int Delete(int id);
        DataTable GetModel();
        DataTable GetModel(string ReasonType);
    }
}
