/*
 * Reads and writes the DevSetting table, which pairs a device address with a managing PC address
 * and a status, by building parameterized MySQL statements and passing them to DbHelperMySQL. Rows
 * are added and updated from a DevSetting model and removed either by id or by a PC and device
 * pair. The read methods return DataSets. Several of them left-join DevConnDevInfo for device
 * names and parks, or PcInfo for PC names and devCom. Two of them start from the device or pay
 * station tables, so unpaired equipment still shows up with null pairing columns. The class keeps
 * no state, so calls can come in any order.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.hardwareSetting;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：开闸关联 DevSetting（管理PC ↔ 闸口设备）
    /// </summary>
    public class DevSettingSqlHandle : IDAL.hardwareSetting.IDevSettingSqlHandle
    {
        public DevSettingSqlHandle()
        { }

        /// <summary>
        /// 是否存在该设备的关联（pcAdr 为空时不限PC）
        /// </summary>
        public bool Exists(string devAdr, string pcAdr)
        {
            StringBuilder strSql = new StringBuilder();
            // When @pcAdr is empty the first branch is true for every row, so only devAdr filters.
            // For example, Exists("A1", "") counts every pairing of A1, while Exists("A1", "PC2")
            // counts only that one pair.
            strSql.Append("select count(1) from DevSetting where devAdr=@devAdr and (@pcAdr='' or pcAdr=@pcAdr)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            // A null pcAdr is turned into an empty string so that the match-any-PC branch applies
            // to it as well.
            parameters[1].Value = pcAdr ?? "";
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新记录的 id
        /// </summary>
        public int Add(DevSetting model)
        {
            StringBuilder strSql = new StringBuilder();
            // The insert and the last_insert_id() select run as one batch on the same command, so
            // the id read back is the one this insert produced.
            strSql.Append("insert into DevSetting(devAdr,pcAdr,status) values (@devAdr,@pcAdr,@status);");
            strSql.Append("select last_insert_id()");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@status", MySqlDbType.Int32)};
            // Null addresses are stored as empty strings, so a later lookup has to pass an empty
            // string to find them.
            parameters[0].Value = model.devAdr ?? "";
            parameters[1].Value = model.pcAdr ?? "";
            parameters[2].Value = model.status;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            // A null result gives 0, so callers should read 0 as no id rather than as a real row.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据，返回影响行数
        /// </summary>
        public int Update(DevSetting model)
        {
            StringBuilder strSql = new StringBuilder();
            // Every column is overwritten from the model, so any field left null in the model
            // becomes an empty string in the row. A return of 0 means no row had that id.
            strSql.Append("update DevSetting set devAdr=@devAdr,pcAdr=@pcAdr,status=@status where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@status", MySqlDbType.Int32),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.devAdr ?? "";
            parameters[1].Value = model.pcAdr ?? "";
            parameters[2].Value = model.status;
            parameters[3].Value = model.id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 按 id 删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // No result is returned, so deleting an id that does not exist passes silently.
            DbHelperMySQL.ExecuteSql("delete from DevSetting where id=@id", parameters);
        }

        /// <summary>
        /// 删除某PC与某设备的关联
        /// </summary>
        public void Delete(string clientPC, string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = clientPC;
            parameters[1].Value = devAdr;
            // Both values must match exactly. Unlike Exists there is no empty-string wildcard, so
            // an empty clientPC removes only pairings stored with an empty pcAdr.
            DbHelperMySQL.ExecuteSql("delete from DevSetting where pcAdr=@pcAdr and devAdr=@devAdr", parameters);
        }

        /// <summary>
        /// 按设备地址查询关联
        /// </summary>
        public DataSet GetListByDevadr(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            // Reads from DevSetting alone without joins, so no device or PC names come back.
            return DbHelperMySQL.Query("select id,devAdr,pcAdr,status from DevSetting where devAdr=@devAdr order by id", parameters);
        }

        /// <summary>
        /// 获得全部关联（含设备名称、PC名称）
        /// </summary>
        public DataSet GetList()
        {
            StringBuilder strSql = new StringBuilder();
            // The left joins keep pairings whose device or PC has no info row, and devName or
            // pcName is null for those. If an info table has several rows for the same address,
            // the pairing appears once per matching row.
            strSql.Append("select s.id,s.devAdr,s.pcAdr,s.status,d.devName,p.pcName from DevSetting s ");
            strSql.Append("left join DevConnDevInfo d on d.devAdr=s.devAdr ");
            strSql.Append("left join PcInfo p on p.pcAdr=s.pcAdr ");
            strSql.Append("order by s.id");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 按设备所属停车场获得关联列表（ParkID 可为逗号分隔的多个编号，空为全部）
        /// </summary>
        public DataSet GetAllListByParkID(string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select s.id,s.devAdr,s.pcAdr,s.status,d.devName,p.pcName,d.ParkID from DevSetting s ");
            strSql.Append("left join DevConnDevInfo d on d.devAdr=s.devAdr ");
            strSql.Append("left join PcInfo p on p.pcAdr=s.pcAdr ");
            // find_in_set looks for d.ParkID among the comma-separated entries, which must be
            // written without spaces. For example, "1,3" keeps devices in park 1 or park 3, and an
            // empty string keeps everything. A pairing with no DevConnDevInfo row has a null
            // ParkID, so it drops out whenever the list is not empty.
            strSql.Append("where (@ParkID='' or find_in_set(d.ParkID,@ParkID)>0) ");
            strSql.Append("order by s.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 500)};
            parameters[0].Value = ParkID ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 按PC获得其关联的设备
        /// </summary>
        public DataSet GetListByPC(string pcAdr)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select s.id,s.devAdr,s.pcAdr,s.status,d.devName from DevSetting s ");
            strSql.Append("left join DevConnDevInfo d on d.devAdr=s.devAdr ");
            // There is no wildcard here, so only pairings stored with exactly this pcAdr are
            // returned.
            strSql.Append("where s.pcAdr=@pcAdr order by s.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = pcAdr;
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 按设备查询所属管理端：表 "ds"，列 pcAdr、devcom（管理端PC的IP）
        /// </summary>
        public DataSet GetListByDev(string devAdr)
        {
            StringBuilder strSql = new StringBuilder();
            // devCom from PcInfo is aliased to lower-case devcom, the column name the summary
            // promises to callers.
            strSql.Append("select s.id,s.devAdr,s.pcAdr,s.status,p.devCom as devcom from DevSetting s ");
            strSql.Append("left join PcInfo p on p.pcAdr=s.pcAdr ");
            // Sorting by status descending and then by id puts the highest-status pairing in the
            // first row.
            strSql.Append("where s.devAdr=@devAdr order by s.status desc,s.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // The first table is renamed to "ds" so callers can look it up by that fixed name.
            // This line needs Query to return at least one table.
            ds.Tables[0].TableName = "ds";
            return ds;
        }

        /// <summary>
        /// 设备状态列表：全部车道设备左连接其开闸关联PC
        /// </summary>
        public DataSet GetDeviceStateByLeft()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select d.devAdr,d.devName,d.devTag,d.devStatus,d.Status,d.AreaId,d.areaName,d.ParkID,s.pcAdr,s.status as settingStatus ");
            // The query starts from DevConnDevInfo, so every device appears. A device with no
            // pairing has null pcAdr and settingStatus, and a device with several pairings appears
            // once per pairing. s.status is aliased so it does not clash with d.Status in the
            // result.
            strSql.Append("from DevConnDevInfo d left join DevSetting s on s.devAdr=d.devAdr ");
            strSql.Append("order by d.devAdr");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 缴费机状态列表：全部缴费机左连接其开闸关联PC
        /// </summary>
        public DataSet GetPayStationStateByLeft()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select p.*,s.pcAdr,s.status as settingStatus ");
            // Pay stations are matched by their PayStationID being stored in DevSetting.devAdr.
            // p.* returns every PayStation column followed by the two pairing columns.
            strSql.Append("from PayStation p left join DevSetting s on s.devAdr=p.PayStationID ");
            strSql.Append("order by p.PayStationID");
            return DbHelperMySQL.Query(strSql.ToString());
        }
    }
}
