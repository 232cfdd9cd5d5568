/*
 * Declares data access for rooms: int-id CRUD, status lookups by name or id, and lists by room
 * type, by status, or by status and type.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 房间信息
    /// </summary>
    public interface IRoomBscInfo
    {
        int GetMaxId();
        bool Exists(string name);
        int Add(PMS.Model.businessSetting.RoomBscInfo model);
        /// <summary>
        /// Sets status by room name, while Update writes a whole model.
        /// </summary>
        bool UpdateStatus(string name, string status);
        bool Update(PMS.Model.businessSetting.RoomBscInfo model);
        int Delete(int id);
        PMS.Model.businessSetting.RoomBscInfo GetModel(int id);
        DataSet GetRoomName(int RoomType);
        DataSet GetList();
        string GetStatusByName(string RoomName);
        DataSet GetStatusList(string status);
        DataSet GetStatusByType(string status, string type);
        /// <summary>
        /// Takes the id as a string, unlike GetModel, which takes an int.
        /// </summary>
        string GetStatus(string id);
    }
}
