/*
 * Declares data access for area groups: a list by group id, add, update, state update, a name
 * check and delete by int id. All writes return an int.
 */
using System.Data;

namespace IDAL.areaSetting
{
    /// <summary>
    /// 接口层 区域分组
    /// </summary>
    public interface IAreakdGroup
    {
        DataSet GetList(string groupid);
        int Add(PMS.Model.areaSetting.AreakdGroup model);
        int Update(PMS.Model.areaSetting.AreakdGroup model);
        int UpdateState(PMS.Model.areaSetting.AreakdGroup model);
        bool Exists(string name);
        int Delete(int id);
    }
}
