/*
 * Business layer for RoomBscInfo room records. Most members forward to an IRoomBscInfo from
 * DALFactory.DataAccess: max id, existence by name, add, status update by name, update, delete,
 * and lookups by id, type, name or status. DataTableToList does its own work, mapping a
 * DataTable's rows into RoomBscInfo models by column name, and GetAllList simply returns GetList.
 * Because the class and the model share a name, model types are written with their full namespace.
 */
using PMS.Model.businessSetting;
using System.Collections.Generic;
using System.Data;
using IDAL.businessSetting;
namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// tcBasicInfo
    /// 业务说明：房间信息
    /// </summary>
    public class RoomBscInfo
    {
        private readonly IRoomBscInfo dal = DALFactory.DataAccess.RoomBscInfo();
        public RoomBscInfo()
        { }
        /// <summary>
        /// 得到最大ID
        /// </summary>
        public int GetMaxId()
        {
            return dal.GetMaxId();
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.RoomBscInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool UpdateStatus(string name, string status)
        {
            return dal.UpdateStatus(name, status);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.RoomBscInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int id)
        {
            return dal.Delete(id);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.RoomBscInfo GetModel(int id)
        {
            return dal.GetModel(id);
        }

        /// <summary>
        /// 根据类型获得房间名称
        /// </summary>
        public DataSet GetRoomName(int RoomType)
        {
            return dal.GetRoomName(RoomType);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            return dal.GetList();
        }

        /// <summary>
        /// 根据房间名称获取状态
        /// </summary>
        public string GetStatusByName(string RoomName)
        {
            return dal.GetStatusByName(RoomName);
        }
        public DataSet GetStatusList(string status)
        {
            return dal.GetStatusList(status);
        }

        public DataSet GetStatusByType(string status, string type)
        {
            return dal.GetStatusByType(status, type);
        }

        public string GetStatus(string id)
        {
            return dal.GetStatus(id);
        }
        /// <summary>
        /// Builds one model per row, in row order, and returns an empty list for a table without
        /// rows. dt must not be null, and the table needs id, kd_id, roomName and roomStatus
        /// columns or the DataRow indexer throws ArgumentException.
        /// </summary>
        public List<PMS.Model.businessSetting.RoomBscInfo> DataTableToList(DataTable dt)
        {
            List<PMS.Model.businessSetting.RoomBscInfo> modelList = new List<PMS.Model.businessSetting.RoomBscInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.businessSetting.RoomBscInfo model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.businessSetting.RoomBscInfo();
                    // A DBNull cell prints as an empty string, so a missing id leaves model.id at
                    // its default; any other text must parse as an int, so "7" gives 7 while "7.0"
                    // throws FormatException.
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    if (dt.Rows[n]["kd_id"].ToString() != "")
                    {
                        model.kd_id = int.Parse(dt.Rows[n]["kd_id"].ToString());
                    }
                    // Text columns are copied through ToString, which turns DBNull into an empty
                    // string, never null.
                    model.roomName = dt.Rows[n]["roomName"].ToString();
                    model.roomStatus = dt.Rows[n]["roomStatus"].ToString();

                    modelList.Add(model);
                }
            }
            return modelList;
        }

        /// <summary>
        /// 获得所有数据列表
        /// </summary>
        public DataSet GetAllList()
        {
            // Returns the same DataSet as GetList, with no extra filtering.
            return GetList();
        }

    }
}
