/*
 * Declares data access for room kinds with int ids, a name check, a list, and a DeleteAdd call
 * that takes no arguments.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 房间类型
    /// </summary>
    public interface IRoomKdInfo
    {
        int GetMaxId();
        bool Exists(string name);
        int Add(PMS.Model.businessSetting.RoomKdInfo model);
        int DeleteAdd();
        bool Update(PMS.Model.businessSetting.RoomKdInfo model);
        int Delete(int id);
        PMS.Model.businessSetting.RoomKdInfo GetModel(int id);
        DataSet GetList();
    }
}
