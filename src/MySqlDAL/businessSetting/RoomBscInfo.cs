/*
 * Manages rooms in RoomBscInfo, each linked by kd_id to a room type in RoomKdInfo and carrying a
 * status string. Rooms are looked up by id, by name or by status, and the list reads left join
 * RoomKdInfo to add the type name as kdName. Writes share ModelParameters, and single-row reads
 * map through DataRowToModel, which reads each field via RecordsDalHelper.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：房间信息 RoomBscInfo（kd_id 为房间类型 RoomKdInfo.id）
    /// </summary>
    public class RoomBscInfo : IDAL.businessSetting.IRoomBscInfo
    {
        /// <summary>
        /// Columns feeds the single-row read. ListColumns serves the joined list queries and
        /// expects RoomBscInfo aliased as r and RoomKdInfo as k.
        /// </summary>
        private const string Columns = "id,kd_id,roomName,roomStatus";
        private const string ListColumns = "r.id,r.kd_id,k.name as kdName,r.roomName,r.roomStatus";

        public RoomBscInfo()
        { }

        /// <summary>
        /// 得到最大ID（下一个可用 id：max(id)+1，无数据时为 1）
        /// </summary>
        public int GetMaxId()
        {
            // ifnull turns the max of an empty table into 0, so the result is 1; with a highest id
            // of 41, it returns 42. The number is only computed, not reserved.
            object obj = DbHelperMySQL.GetSingle("select ifnull(max(id),0)+1 from RoomBscInfo");
            return obj == null ? 1 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该房间名称
        /// </summary>
        public bool Exists(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@roomName", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name ?? "";
            // Matches the exact name; a null name is searched as the empty string.
            return DbHelperMySQL.Exists("select count(1) from RoomBscInfo where roomName=@roomName", parameters);
        }

        /// <summary>
        /// 增加一个房间（id 大于 0 时用该 id，否则自动编号），返回记录的 id
        /// </summary>
        public int Add(PMS.Model.businessSetting.RoomBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // if(@id>0,@id,null) keeps a given id and otherwise inserts NULL so the table numbers
            // the row.
            strSql.Append("insert into RoomBscInfo(id,kd_id,roomName,roomStatus) values (if(@id>0,@id,null),@kd_id,@roomName,@roomStatus);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            // An explicitly supplied id does not change LAST_INSERT_ID, so the given id is
            // returned directly. Only auto-numbered rows use the value read back.
            if (model.id > 0)
            {
                return model.id;
            }
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按房间名称更新房间状态
        /// </summary>
        public bool UpdateStatus(string name, string status)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@roomStatus", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@roomName", MySqlDbType.VarChar, 50)};
            parameters[0].Value = status ?? "";
            parameters[1].Value = name ?? "";
            // Every room with that name gets the new status; the result is true when at least one
            // row was affected.
            return DbHelperMySQL.ExecuteSql("update RoomBscInfo set roomStatus=@roomStatus where roomName=@roomName", parameters) > 0;
        }

        /// <summary>
        /// 按 id 更新一个房间
        /// </summary>
        public bool Update(PMS.Model.businessSetting.RoomBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update RoomBscInfo set kd_id=@kd_id,roomName=@roomName,roomStatus=@roomStatus where id=@id");
            // The whole row is rewritten by id, including kd_id and roomName.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 删除一个房间，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql("delete from RoomBscInfo where id=@id", parameters);
        }

        /// <summary>
        /// 得到一个对象实体，无此房间时为 null
        /// </summary>
        public PMS.Model.businessSetting.RoomBscInfo GetModel(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Only the four Columns fields are selected, which are exactly the fields
            // DataRowToModel reads.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from RoomBscInfo where id=@id", parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 根据房间类型（RoomKdInfo.id）获得房间名称列表：id、roomName
        /// </summary>
        public DataSet GetRoomName(int RoomType)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@kd_id", MySqlDbType.Int32)};
            parameters[0].Value = RoomType;
            // RoomType is compared with kd_id, so it must be a type id, not a type name.
            DataSet ds = DbHelperMySQL.Query("select id,roomName from RoomBscInfo where kd_id=@kd_id order by id", parameters);
            ds.Tables[0].TableName = "RoomBscInfo";
            return ds;
        }

        /// <summary>
        /// 获得全部房间列表（表名 RoomBscInfo），另带类型名称 kdName
        /// </summary>
        public DataSet GetList()
        {
            // The left join keeps rooms whose kd_id has no RoomKdInfo row; their kdName is null.
            DataSet ds = DbHelperMySQL.Query("select " + ListColumns + " from RoomBscInfo r left join RoomKdInfo k on k.id=r.kd_id order by r.id");
            ds.Tables[0].TableName = "RoomBscInfo";
            return ds;
        }

        /// <summary>
        /// 根据房间名称获取状态，无此房间时为 ""
        /// </summary>
        public string GetStatusByName(string RoomName)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@roomName", MySqlDbType.VarChar, 50)};
            parameters[0].Value = RoomName ?? "";
            // If several rooms share the name, the status of the lowest id is returned; no row
            // gives "".
            object obj = DbHelperMySQL.GetSingle("select roomStatus from RoomBscInfo where roomName=@roomName order by id limit 1", parameters);
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 获得某状态的全部房间（列同 GetList）
        /// </summary>
        public DataSet GetStatusList(string status)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@roomStatus", MySqlDbType.VarChar, 20)};
            parameters[0].Value = status ?? "";
            DataSet ds = DbHelperMySQL.Query("select " + ListColumns + " from RoomBscInfo r left join RoomKdInfo k on k.id=r.kd_id where r.roomStatus=@roomStatus order by r.id", parameters);
            ds.Tables[0].TableName = "RoomBscInfo";
            return ds;
        }

        /// <summary>
        /// 获得某状态、某房间类型的全部房间（列同 GetList）；type 为房间类型编号或类型名称
        /// </summary>
        public DataSet GetStatusByType(string status, string type)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + ListColumns + " from RoomBscInfo r left join RoomKdInfo k on k.id=r.kd_id");
            // kd_id is cast to text so one string parameter can match either the type id or the
            // type name. For a type 3 named Suite, both "3" and "Suite" select its rooms; a room
            // with no type row can match only by id.
            strSql.Append(" where r.roomStatus=@roomStatus and (cast(r.kd_id as char)=@type or k.name=@type) order by r.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@roomStatus", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@type", MySqlDbType.VarChar, 50)};
            parameters[0].Value = status ?? "";
            // Trimming lets " 3 " still match kd_id 3.
            parameters[1].Value = (type ?? "").Trim();
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "RoomBscInfo";
            return ds;
        }

        /// <summary>
        /// 根据房间 id 获取状态，无此房间时为 ""
        /// </summary>
        public string GetStatus(string id)
        {
            int roomId;
            // Text that does not parse as an integer, such as "" or "A12", returns "" without
            // querying. Surrounding spaces are trimmed first, so " 12 " reads room 12.
            if (!int.TryParse((id ?? "").Trim(), out roomId))
            {
                return "";
            }
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = roomId;
            object obj = DbHelperMySQL.GetSingle("select roomStatus from RoomBscInfo where id=@id", parameters);
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.RoomBscInfo DataRowToModel(DataRow row)
        {
            // Each field is read by name through RecordsDalHelper, so the row must have id, kd_id,
            // roomName and roomStatus, as the Columns select provides. The kdName column added by
            // the list queries is not mapped.
            PMS.Model.businessSetting.RoomBscInfo model = new PMS.Model.businessSetting.RoomBscInfo();
            model.id = parkCharges.RecordsDalHelper.ReadInt(row, "id");
            model.kd_id = parkCharges.RecordsDalHelper.ReadInt(row, "kd_id");
            model.roomName = parkCharges.RecordsDalHelper.ReadString(row, "roomName");
            model.roomStatus = parkCharges.RecordsDalHelper.ReadString(row, "roomStatus");
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.RoomBscInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32),
                    new MySqlParameter("@kd_id", MySqlDbType.Int32),
                    new MySqlParameter("@roomName", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@roomStatus", MySqlDbType.VarChar, 20)};
            parameters[0].Value = model.id;
            parameters[1].Value = model.kd_id;
            parameters[2].Value = model.roomName ?? "";
            parameters[3].Value = model.roomStatus ?? "";
            return parameters;
        }
    }
}
