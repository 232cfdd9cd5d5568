/*
 * Stores and queries lane devices in DevConnDevInfo and their fault records in FaultMsg. Device
 * writes build their SQL from the Columns list and bind values from ModelParameters, whose
 * parameter names must line up with it. Each device write then calls ClearCache, so the business
 * layer reloads its cached device lists. Add_Cloud first completes area data through FillArea
 * lookups in AreaKd1 and AreaKd2 and then upserts. The entry and exit add and delete methods
 * change the device row and its TckOutInfo or TckInInfo row together in one ExecuteSqlTran batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：车道设备信息 DevConnDevInfo（另含设备故障信息 FaultMsg）
    /// </summary>
    public class DevConnDevInfo : IDAL.hardwareSetting.IDevConnDevInfo
    {
        /// <summary>
        /// 业务层按设备地址、抓拍IP缓存设备列表所用的键；设备数据修改后清除
        /// </summary>
        private static readonly string[] CacheKeys = { "DevConnDevInfoBLL", "DevConnDevInfoBLL_AlarmIP" };

        /// <summary>
        /// 可写列（除自增 id 外）
        /// </summary>
        private static readonly string[] Columns = {
            "devAdr", "devName", "devTag", "devWay", "devwayId", "devStatus", "Status", "AreaId", "areaKd1_id", "areaName",
            "ParkingAreaID", "ParkID", "tckDevAdr", "cdDevAdr", "ServerPC", "ClientPC", "DevIP", "AlarmIP", "BackUpCameraIP",
            "ETCIP", "callIp", "InternetModuleID", "HealthCode_Id", "cameraType", "cameraUserName", "cameraPassword", "CameraSerialno" };

        /// <summary>
        /// 入口（出票）设备类型
        /// </summary>
        private const string EntryTags = "'出票机','1'";

        /// <summary>
        /// 出口（验票）设备类型
        /// </summary>
        private const string ExitTags = "'验票机','2'";

        public DevConnDevInfo()
        { }

        #region 云平台新增的IoT模式
        /// <summary>
        /// 云平台IOT页面添加或更新设备（按 devAdr）。
        /// 未给出区域编号时，按 ParkingAreaID 找一级区域（areaKd1_id、区域名、车场编号）及其第一个二级区域（AreaId）。
        /// </summary>
        public bool Add_Cloud(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            // Without a devAdr nothing is written and the cache is left alone.
            if (model == null || string.IsNullOrEmpty(model.devAdr))
            {
                return false;
            }
            // FillArea may set areaKd1_id, areaName, ParkID and AreaId on the caller's model
            // before its values are bound, so the caller sees the completed fields afterwards.
            FillArea(model);
            StringBuilder strSql = new StringBuilder();
            // The column list and the @-prefixed placeholders come from the same Columns array, so
            // each name there needs a same-named parameter in ModelParameters: "devAdr" pairs with
            // "@devAdr" and so on.
            strSql.Append("insert into DevConnDevInfo(" + string.Join(",", Columns) + ")");
            strSql.Append(" values (@" + string.Join(",@", Columns) + ")");
            // When the insert hits a duplicate key, MySQL updates the existing row instead of
            // failing.
            strSql.Append(" on duplicate key update ");
            List<string> sets = new List<string>();
            foreach (string col in Columns)
            {
                // devAdr is left out of the update list, so a matched row keeps its address and
                // every other column takes the incoming value, for example
                // devName=values(devName).
                if (col != "devAdr")
                {
                    sets.Add(col + "=values(" + col + ")");
                }
            }
            strSql.Append(string.Join(",", sets));
            // The cache is cleared after the statement returns, whatever its row count. If
            // ExecuteSql throws, neither ClearCache nor the return is reached.
            bool ok = DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
            ClearCache();
            return ok;
        }
        #endregion

        #region  BasicMethod
        /// <summary>
        /// 添加入口（出票）设备：写入设备表，并登记到出票设备表 TckOutInfo
        /// </summary>
        public bool AddTckOutInfo(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            return AddWithTckTable(model, "TckOutInfo");
        }

        /// <summary>
        /// 添加出口（验票）设备：写入设备表，并登记到验票设备表 TckInInfo
        /// </summary>
        public bool AddTckInInfo(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            return AddWithTckTable(model, "TckInInfo");
        }

        /// <summary>
        /// Queues two statements for ExecuteSqlTran. The first is a plain insert of the device row
        /// with no duplicate-key clause. The second upserts devAdr, devName and ParkID into the
        /// ticket table named by tckTable. tckTable is concatenated into the SQL text, and the two
        /// public wrappers pass only the fixed names TckOutInfo and TckInInfo.
        /// </summary>
        private bool AddWithTckTable(PMS.Model.hardwareSetting.DevConnDevInfo model, string tckTable)
        {
            if (model == null || string.IsNullOrEmpty(model.devAdr))
            {
                return false;
            }
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(
                "insert into DevConnDevInfo(" + string.Join(",", Columns) + ") values (@" + string.Join(",@", Columns) + ")",
                ModelParameters(model)));
            // Null devName and ParkID are sent as empty strings, matching what ModelParameters
            // writes into the device row.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(
                "insert into " + tckTable + "(devAdr,devName,ParkID) values (@devAdr,@devName,@ParkID) " +
                "on duplicate key update devName=values(devName),ParkID=values(ParkID)",
                new MySqlParameter[] {
                    new MySqlParameter("@devAdr", model.devAdr),
                    new MySqlParameter("@devName", model.devName ?? ""),
                    new MySqlParameter("@ParkID", model.ParkID ?? "")}));
            // Success is judged only on the total that ExecuteSqlTran returns being positive.
            int rows = DbHelperMySQL.ExecuteSqlTran(sqlList);
            ClearCache();
            return rows > 0;
        }

        /// <summary>
        /// 按 devAdr 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            // Every column except devAdr is overwritten, so fields left null on the model are
            // stored as empty strings and a partial model clears the rest of the row. Example: a
            // model with only devAdr and devName set blanks DevIP, AlarmIP and the other text
            // columns.
            List<string> sets = new List<string>();
            foreach (string col in Columns)
            {
                if (col != "devAdr")
                {
                    sets.Add(col + "=@" + col);
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DevConnDevInfo set " + string.Join(",", sets));
            // devAdr serves only as the match key here, so an address that exists nowhere updates
            // no rows and Update returns false.
            strSql.Append(" where devAdr=@devAdr");
            bool ok = DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
            ClearCache();
            return ok;
        }

        /// <summary>
        /// 更新设备状态 devStatus（0 开启，1 关闭）
        /// </summary>
        public void UpdateStatus(string devAdr, int status)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update DevConnDevInfo set devStatus=@devStatus where devAdr=@devAdr");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devStatus", MySqlDbType.Int32),
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = status;
            parameters[1].Value = devAdr;
            // The result of ExecuteSql is ignored, so an unknown devAdr passes silently, and the
            // cache is still cleared.
            DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
            ClearCache();
        }

        /// <summary>
        /// 删除入口（出票）设备：设备表及出票设备表 TckOutInfo 中的记录
        /// </summary>
        public bool DeleteTckOutInfo(string devAdr)
        {
            return DeleteWithTckTable(devAdr, "TckOutInfo");
        }

        /// <summary>
        /// 删除出口（验票）设备：设备表及验票设备表 TckInInfo 中的记录
        /// </summary>
        public bool DeleteTckInInfo(string devAdr)
        {
            return DeleteWithTckTable(devAdr, "TckInInfo");
        }

        /// <summary>
        /// The ticket-table row is deleted before the device row in the same ExecuteSqlTran batch.
        /// The method returns true when the combined count is positive, so removing only one of the
        /// two rows still counts as success.
        /// </summary>
        private bool DeleteWithTckTable(string devAdr, string tckTable)
        {
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(
                "delete from " + tckTable + " where devAdr=@devAdr",
                new MySqlParameter[] { new MySqlParameter("@devAdr", devAdr) }));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(
                "delete from DevConnDevInfo where devAdr=@devAdr",
                new MySqlParameter[] { new MySqlParameter("@devAdr", devAdr) }));
            int rows = DbHelperMySQL.ExecuteSqlTran(sqlList);
            ClearCache();
            return rows > 0;
        }

        /// <summary>
        /// 按设备地址得到一个对象实体，无记录时为 null
        /// </summary>
        public PMS.Model.hardwareSetting.DevConnDevInfo GetModel(string devAdr)
        {
            StringBuilder strSql = new StringBuilder();
            // select * returns all columns, which DataRowToModel maps by name. limit 1 keeps only
            // one row if devAdr repeats.
            strSql.Append("select * from DevConnDevInfo where devAdr=@devAdr limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 得到一个对象实体（只取行中有的列）
        /// </summary>
        public PMS.Model.hardwareSetting.DevConnDevInfo DataRowToModel(DataRow row)
        {
            if (row == null)
            {
                return null;
            }
            PMS.Model.hardwareSetting.DevConnDevInfo model = new PMS.Model.hardwareSetting.DevConnDevInfo();
            // id is read here but is never written by the insert and update methods, which bind
            // only the Columns list.
            model.id = ParseInt(row, "id");
            model.devAdr = ReadString(row, "devAdr");
            model.devName = ReadString(row, "devName");
            model.devTag = ReadString(row, "devTag");
            model.devWay = ReadString(row, "devWay");
            model.devwayId = ParseInt(row, "devwayId");
            model.devStatus = ParseInt(row, "devStatus");
            model.Status = ParseInt(row, "Status");
            model.AreaId = ParseInt(row, "AreaId");
            model.areaKd1_id = ParseInt(row, "areaKd1_id");
            model.areaName = ReadString(row, "areaName");
            model.ParkingAreaID = ReadString(row, "ParkingAreaID");
            model.ParkID = ReadString(row, "ParkID");
            model.tckDevAdr = ReadString(row, "tckDevAdr");
            model.cdDevAdr = ReadString(row, "cdDevAdr");
            model.ServerPC = ReadString(row, "ServerPC");
            model.ClientPC = ReadString(row, "ClientPC");
            model.DevIP = ReadString(row, "DevIP");
            model.AlarmIP = ReadString(row, "AlarmIP");
            model.BackUpCameraIP = ReadString(row, "BackUpCameraIP");
            model.ETCIP = ReadString(row, "ETCIP");
            model.callIp = ReadString(row, "callIp");
            model.InternetModuleID = ReadString(row, "InternetModuleID");
            model.HealthCode_Id = ReadString(row, "HealthCode_Id");
            model.cameraType = ReadString(row, "cameraType");
            model.cameraUserName = ReadString(row, "cameraUserName");
            model.cameraPassword = ReadString(row, "cameraPassword");
            model.CameraSerialno = ReadString(row, "CameraSerialno");
            return model;
        }
        #endregion  BasicMethod

        /// <summary>
        /// 获取设备地址列表：关联了票箱设备（tckDevAdr）的车道
        /// </summary>
        public DataSet GetDevAdr_TKK()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select devAdr,devName,devTag,tckDevAdr from DevConnDevInfo ");
            // Only lanes with a non-empty tckDevAdr are listed, since both NULL and empty strings
            // are filtered out.
            strSql.Append("where tckDevAdr is not null and tckDevAdr<>'' order by devAdr");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得出口（验票）设备数据列表
        /// </summary>
        public DataSet GetAllDevAdrInTck()
        {
            StringBuilder strSql = new StringBuilder();
            // ExitTags is pasted into the IN list as ready-quoted literals, so devTag may equal
            // either of its two values.
            strSql.Append("select * from DevConnDevInfo where devTag in (" + ExitTags + ") order by devAdr");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得所有设备数据列表
        /// </summary>
        public DataSet GetAllDevAdr()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from DevConnDevInfo order by devAdr");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 按停车场编号获得设备列表（ParkID 可为逗号分隔的多个编号，空为全部）
        /// </summary>
        public DataSet GetAllDevAdrByParkID(string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from DevConnDevInfo ");
            // An empty parameter matches every row. Otherwise find_in_set looks for the row's
            // ParkID as one element of the comma list. Example: "P1,P2" matches rows with ParkID
            // P1 or P2, but "P1, P2" does not match P2, because that element is " P2" with a
            // leading space.
            strSql.Append("where (@ParkID='' or find_in_set(ParkID,@ParkID)>0) order by devAdr");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 500)};
            // Null is treated as empty, which lists all devices.
            parameters[0].Value = ParkID ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获得所有状态为启用（Status=1）的设备列表
        /// </summary>
        public DataSet GetDevAdrIsIn()
        {
            StringBuilder strSql = new StringBuilder();
            // Filters on Status, not on devStatus, which is the column UpdateStatus changes.
            strSql.Append("select * from DevConnDevInfo where Status=1 order by devAdr");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        #region 故障信息
        /// <summary>
        /// 添加故障信息（未给出时间时取当前时间）
        /// </summary>
        public bool AddFaultInfo(PMS.Model.hardwareSetting.FaultMsg model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into FaultMsg(devAdr,faultType,faultMsg,faultTm) ");
            strSql.Append("values (@devAdr,@faultType,@faultMsg,@faultTm)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@faultType", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@faultMsg", MySqlDbType.VarChar, 500),
                    new MySqlParameter("@faultTm", MySqlDbType.DateTime)};
            parameters[0].Value = model.devAdr ?? "";
            parameters[1].Value = model.faultType ?? "";
            parameters[2].Value = model.faultMsg ?? "";
            // A faultTm left at its default DateTime.MinValue is replaced by the local time at
            // insert.
            parameters[3].Value = model.faultTm == DateTime.MinValue ? DateTime.Now : model.faultTm;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 分页获取故障信息（devAdr 为空时为全部设备，index 从1开始），按时间倒序
        /// </summary>
        public DataSet GetFaultInfo(string devAdr, DateTime bgnTm, DateTime endTm, int index, int PageSize, out int RecordCountIn)
        {
            // An empty devAdr means any device, and the time range includes both bgnTm and endTm.
            string strWhere = " where (@devAdr='' or devAdr=@devAdr) and faultTm>=@bgnTm and faultTm<=@endTm";
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@bgnTm", MySqlDbType.DateTime),
                    new MySqlParameter("@endTm", MySqlDbType.DateTime),
                    new MySqlParameter("@offset", MySqlDbType.Int32),
                    new MySqlParameter("@count", MySqlDbType.Int32)};
            parameters[0].Value = devAdr ?? "";
            parameters[1].Value = bgnTm;
            parameters[2].Value = endTm;
            // Converts a one-based page to a zero-based offset. Example: index 3 with PageSize 20
            // gives offset 40 and count 20, which is rows 41 to 60. An index of 0 or less is
            // treated as page 1.
            parameters[3].Value = (index > 0 ? index - 1 : 0) * (PageSize > 0 ? PageSize : 0);
            // A PageSize of 0 or less sets the offset to 0 and the count to int.MaxValue, so the
            // whole filtered set comes back as one page.
            parameters[4].Value = PageSize > 0 ? PageSize : int.MaxValue;

            // The count query gets fresh parameter objects from CopyParameters, leaving the
            // originals for the page query. It ignores @offset and @count, so RecordCountIn is the
            // total across all pages.
            object count = DbHelperMySQL.GetSingle("select count(1) from FaultMsg" + strWhere, CopyParameters(parameters));
            // A null result from GetSingle is reported as 0 records.
            RecordCountIn = count == null ? 0 : Convert.ToInt32(count);

            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from FaultMsg" + strWhere);
            // id desc orders faults that share the same faultTm, so rows keep a fixed place across
            // page boundaries.
            strSql.Append(" order by faultTm desc,id desc limit @offset,@count");
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }
        #endregion

        #region 摄像头识别
        /// <summary>
        /// 按抓拍相机IP（或设备IP）获取设备地址，无记录时为空串
        /// </summary>
        public string GetPlateIP(string AlarmIP)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select devAdr from DevConnDevInfo where AlarmIP=@ip or DevIP=@ip ");
            // (AlarmIP=@ip) is 1 for a match on AlarmIP and 0 for a match only on DevIP, so
            // sorting it descending prefers the AlarmIP match, then the lowest devAdr. Example:
            // device B with AlarmIP x wins over device A whose DevIP is x.
            strSql.Append("order by (AlarmIP=@ip) desc,devAdr limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ip", MySqlDbType.VarChar, 50)};
            // A null IP is sent as an empty string, so it can match devices whose AlarmIP or DevIP
            // is empty.
            parameters[0].Value = AlarmIP ?? "";
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? "" : obj.ToString();
        }
        #endregion

        /// <summary>
        /// 按设备地址获取所属停车场编号（列 devAdr、ParkID）
        /// </summary>
        public DataTable GetParkIdByDev(string devAdr)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select devAdr,ParkID from DevConnDevInfo where devAdr=@devAdr");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            // Returns every matching row as a table, which is empty when the address is unknown.
            return DbHelperMySQL.Query(strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 通过车道设备地址查找其出票线路：车道关联的票箱设备（tckDevAdr，未设置时为车道本身）在出票设备表中的记录
        /// </summary>
        public PMS.Model.hardwareSetting.TckOutInfo TckOutInfo_GetLine(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            object obj = DbHelperMySQL.GetSingle("select tckDevAdr from DevConnDevInfo where devAdr=@devAdr", parameters);
            // A NULL or empty tckDevAdr, or no device row at all, falls back to the lane address
            // itself, so a lane without a separate ticket box is looked up under its own devAdr.
            string lineAdr = (obj == null || obj.ToString() == "") ? devAdr : obj.ToString();
            return new TckOutInfo().GetModel(lineAdr);
        }

        /// <summary>
        /// 通过内置4G模组平台ID获取设备信息，无记录时为 null
        /// </summary>
        public PMS.Model.hardwareSetting.DevConnDevInfo GetModelByInternetModule(string iP)
        {
            StringBuilder strSql = new StringBuilder();
            // The iP argument is matched against InternetModuleID, not against any IP column.
            strSql.Append("select * from DevConnDevInfo where InternetModuleID=@id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.VarChar, 100)};
            // Null becomes an empty string, which matches a device with an empty InternetModuleID
            // if one exists.
            parameters[0].Value = iP ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获取视频通讯设备地址设置：设备地址及其各IP、服务端/客户端PC
        /// </summary>
        public DataTable GetDevAdrInfo()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select devAdr,devName,devTag,DevIP,AlarmIP,BackUpCameraIP,ETCIP,callIp,ServerPC,ClientPC,");
            strSql.Append("cameraType,cameraUserName,cameraPassword,CameraSerialno from DevConnDevInfo order by devAdr");
            return DbHelperMySQL.Query(strSql.ToString()).Tables[0];
        }

        /// <summary>
        /// 通过设备地址获取云平台区域编号 ParkingAreaID，无记录时为空串
        /// </summary>
        public string GetAreaIDByDevAdr(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            // Also empty when no device row exists. ParkingAreaID is the key that FillArea uses to
            // look up AreaKd1.
            object obj = DbHelperMySQL.GetSingle("select ParkingAreaID from DevConnDevInfo where devAdr=@devAdr", parameters);
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 获取与该设备同一二级区域（AreaId）内的设备（含自身）
        /// </summary>
        public DataTable GetDevInSameArea(string devAdr)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select d.* from DevConnDevInfo d ");
            // Self-join in which s is the given device and d is every device sharing its AreaId.
            // The result includes the device itself and is empty for an unknown address, and
            // devices whose AreaId is 0 all count as one area.
            strSql.Append("inner join DevConnDevInfo s on s.AreaId=d.AreaId ");
            strSql.Append("where s.devAdr=@devAdr order by d.devAdr");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            return DbHelperMySQL.Query(strSql.ToString(), parameters).Tables[0];
        }

        #region 私有方法
        /// <summary>
        /// 按 ParkingAreaID 补全一级区域编号、区域名称、车场编号及二级区域编号
        /// </summary>
        private static void FillArea(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            // The AreaKd1 lookup runs only when no first-level area was given and a ParkingAreaID
            // is present. If several rows share that ParkingAreaID, the one with the lowest id
            // wins.
            if (model.areaKd1_id == 0 && !string.IsNullOrEmpty(model.ParkingAreaID))
            {
                MySqlParameter[] parameters = {
                        new MySqlParameter("@ParkingAreaID", MySqlDbType.VarChar, 50)};
                parameters[0].Value = model.ParkingAreaID;
                DataSet ds = DbHelperMySQL.Query("select id,name,ParkID from AreaKd1 where ParkingAreaID=@ParkingAreaID order by id limit 1", parameters);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    DataRow row = ds.Tables[0].Rows[0];
                    model.areaKd1_id = ParseInt(row, "id");
                    // areaName and ParkID already on the model take precedence and are filled only
                    // when empty.
                    if (string.IsNullOrEmpty(model.areaName))
                    {
                        model.areaName = ReadString(row, "name");
                    }
                    if (string.IsNullOrEmpty(model.ParkID))
                    {
                        model.ParkID = ReadString(row, "ParkID");
                    }
                }
            }
            // This step must follow the first, since it can use the areaKd1_id just found, and it
            // also runs when the caller supplied areaKd1_id but no AreaId. Example: an AreaKd1 id
            // of 5 makes AreaId the lowest AreaKd2 id whose areaKd1_id is 5. When nothing is
            // found, both ids stay 0.
            if (model.AreaId == 0 && model.areaKd1_id > 0)
            {
                MySqlParameter[] parameters = {
                        new MySqlParameter("@areaKd1_id", MySqlDbType.Int32)};
                parameters[0].Value = model.areaKd1_id;
                object obj = DbHelperMySQL.GetSingle("select id from AreaKd2 where areaKd1_id=@areaKd1_id order by id limit 1", parameters);
                if (obj != null)
                {
                    model.AreaId = Convert.ToInt32(obj);
                }
            }
        }

        /// <summary>
        /// Builds one parameter per entry of Columns under the same names, with types inferred from
        /// the values. Null strings are sent as empty strings, and id is not included.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.hardwareSetting.DevConnDevInfo model)
        {
            return new MySqlParameter[] {
                new MySqlParameter("@devAdr", model.devAdr ?? ""),
                new MySqlParameter("@devName", model.devName ?? ""),
                new MySqlParameter("@devTag", model.devTag ?? ""),
                new MySqlParameter("@devWay", model.devWay ?? ""),
                new MySqlParameter("@devwayId", model.devwayId),
                new MySqlParameter("@devStatus", model.devStatus),
                new MySqlParameter("@Status", model.Status),
                new MySqlParameter("@AreaId", model.AreaId),
                new MySqlParameter("@areaKd1_id", model.areaKd1_id),
                new MySqlParameter("@areaName", model.areaName ?? ""),
                new MySqlParameter("@ParkingAreaID", model.ParkingAreaID ?? ""),
                new MySqlParameter("@ParkID", model.ParkID ?? ""),
                new MySqlParameter("@tckDevAdr", model.tckDevAdr ?? ""),
                new MySqlParameter("@cdDevAdr", model.cdDevAdr ?? ""),
                new MySqlParameter("@ServerPC", model.ServerPC ?? ""),
                new MySqlParameter("@ClientPC", model.ClientPC ?? ""),
                new MySqlParameter("@DevIP", model.DevIP ?? ""),
                new MySqlParameter("@AlarmIP", model.AlarmIP ?? ""),
                new MySqlParameter("@BackUpCameraIP", model.BackUpCameraIP ?? ""),
                new MySqlParameter("@ETCIP", model.ETCIP ?? ""),
                new MySqlParameter("@callIp", model.callIp ?? ""),
                new MySqlParameter("@InternetModuleID", model.InternetModuleID ?? ""),
                new MySqlParameter("@HealthCode_Id", model.HealthCode_Id ?? ""),
                new MySqlParameter("@cameraType", model.cameraType ?? ""),
                new MySqlParameter("@cameraUserName", model.cameraUserName ?? ""),
                new MySqlParameter("@cameraPassword", model.cameraPassword ?? ""),
                new MySqlParameter("@CameraSerialno", model.CameraSerialno ?? "")};
        }

        /// <summary>
        /// Copies only the name and value of each parameter in order. The declared type and size of
        /// the originals are not carried over, so each copy is typed from its value.
        /// </summary>
        private static MySqlParameter[] CopyParameters(MySqlParameter[] parameters)
        {
            MySqlParameter[] copy = new MySqlParameter[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                copy[i] = new MySqlParameter(parameters[i].ParameterName, parameters[i].Value);
            }
            return copy;
        }

        /// <summary>
        /// 设备数据修改后清除业务层的设备缓存，下次读取时重新加载
        /// </summary>
        private static void ClearCache()
        {
            foreach (string key in CacheKeys)
            {
                global::Common.WebDataCache.RemoveCache(key);
            }
        }
        #endregion
    }
}
