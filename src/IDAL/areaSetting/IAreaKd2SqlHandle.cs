/*
 * Declares data access for second-level areas listed under a level-one area name. It includes
 * car-count updates, a leave-time update from a sendTime model, and row mapping.
 */
using System.Data;

namespace IDAL.areaSetting
{
    /// <summary>
    /// 接口层 二级区域
    /// </summary>
    public interface IAreaKd2SqlHandle
    {
        /// <summary>
        /// Checks a name together with its level-one area name, not the name alone.
        /// </summary>
        bool Exists(string name, string area1Name);
        int Add(PMS.Model.areaSetting.AreaKd2 model);
        bool Update(PMS.Model.areaSetting.AreaKd2 model);
        bool UpdateByParkID(PMS.Model.areaSetting.AreaKd2 model);
        bool UpdateCar(int id, int carnum);
        bool UpdateLeaveTm(PMS.Model.ThirdService.ZXDZ.sendTime model);
        int Delete(int id);
        PMS.Model.areaSetting.AreaKd2 GetModel(int id);
        DataSet GetList(string area1Name);
        /// <summary>
        /// Takes a short flag instead of a level-one name.
        /// </summary>
        DataSet GetAreaKd2List(short flag);
        int GetOwnerId(int area2Id);
        DataSet GetListByWhere(string strWhere);
        PMS.Model.areaSetting.AreaKd2 DataRowToModel(DataRow row);
        DataTable GetCarPort(int areaKd1_id);
        /// <summary>
        /// Takes no arguments, so which rows it updates is decided inside the call.
        /// </summary>
        bool UpdateAreaCarNum();
    }
}
