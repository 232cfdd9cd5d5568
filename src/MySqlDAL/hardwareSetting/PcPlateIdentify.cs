/*
 * Reads and writes the PcPlateIdentify table, whose rows link a plate-recognition camera (device
 * address, IP, channel code, serial number) to a PC whose address is stored in the msg column.
 * Writes run through DbHelperMySQL.ExecuteSql and, except the IP/channel DownTime overload, return
 * its affected-row count; reads run through Query or GetSingle and return DataSets, a model or a
 * string. Update builds its parameters with ModelParameters, and GetModel maps the SelectColumns
 * list by name. The lookups that pick one association order by status descending then id, so a
 * higher-status row is preferred over older ones.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：车牌识别相机 ↔ PC 关联 PcPlateIdentify（msg 为关联PC的 pcAdr）
    /// </summary>
    public class PcPlateIdentify : IDAL.hardwareSetting.IPcPlateIdentify
    {
        /// <summary>
        /// GetModel reads each of these columns by name, so a name removed from this list breaks
        /// GetModel; GetList(string) and GetListIP also select it.
        /// </summary>
        private const string SelectColumns = "id,videoCode,devAdr,devIP,msg,CameraSerialno,status,DownTime";

        public PcPlateIdentify()
        { }

        #region  BasicMethod
        /// <summary>
        /// 保存关联，返回影响行数（0 为失败）：
        /// id 大于0时按 id 写入（无此 id 则以该 id 新增）；
        /// id 为0时按（devAdr, msg）更新，无记录则新增。
        /// </summary>
        public int Update(PMS.Model.hardwareSetting.PcPlateIdentify model)
        {
            // A null model writes nothing and reports 0, the same result as a failed save.
            if (model == null)
            {
                return 0;
            }
            StringBuilder strSql = new StringBuilder();
            // A positive id is an upsert: if the id (or another unique key) already exists, the
            // listed columns are overwritten, otherwise a row with exactly that id is inserted.
            // DownTime is not in the column list, so this statement never changes it.
            if (model.id > 0)
            {
                strSql.Append("insert into PcPlateIdentify(id,videoCode,devAdr,devIP,msg,CameraSerialno,status) ");
                strSql.Append("values (@id,@videoCode,@devAdr,@devIP,@msg,@CameraSerialno,@status) ");
                strSql.Append("on duplicate key update videoCode=values(videoCode),devAdr=values(devAdr),devIP=values(devIP),");
                strSql.Append("msg=values(msg),CameraSerialno=values(CameraSerialno),status=values(status)");
                return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
            }
            // With id 0 the pair (devAdr, msg) identifies the association, so only the other four
            // columns are set and the pair itself stays as the match key.
            strSql.Append("update PcPlateIdentify set videoCode=@videoCode,devIP=@devIP,CameraSerialno=@CameraSerialno,status=@status ");
            strSql.Append("where devAdr=@devAdr and msg=@msg");
            int rows = DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
            // Any matched row ends the save. For example, re-saving device A for PC P1 updates in
            // place, while linking A to P2 for the first time falls through and inserts a second
            // row.
            if (rows > 0)
            {
                return rows;
            }
            // The builder is reused, so it must be cleared or the insert text would be appended
            // after the update text.
            strSql.Clear();
            strSql.Append("insert into PcPlateIdentify(videoCode,devAdr,devIP,msg,CameraSerialno,status) ");
            strSql.Append("values (@videoCode,@devAdr,@devIP,@msg,@CameraSerialno,@status)");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 删除设备与某PC的关联，返回影响行数
        /// </summary>
        public int Delete(string devAdr, string PcAdr)
        {
            // Only the row for this device/PC pair is removed; the device's links to other PCs
            // remain.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@msg", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            parameters[1].Value = PcAdr;
            return DbHelperMySQL.ExecuteSql("delete from PcPlateIdentify where devAdr=@devAdr and msg=@msg", parameters);
        }

        /// <summary>
        /// 按设备地址得到一个对象实体（启用的优先），无记录时为 null
        /// </summary>
        public PMS.Model.hardwareSetting.PcPlateIdentify GetModel(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            // For example, rows (id 2, status 0) and (id 5, status 1) return id 5, and two rows of
            // equal status return the lower id.
            DataSet ds = DbHelperMySQL.Query("select " + SelectColumns + " from PcPlateIdentify where devAdr=@devAdr order by status desc,id limit 1", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.hardwareSetting.PcPlateIdentify model = new PMS.Model.hardwareSetting.PcPlateIdentify();
            model.id = Convert.ToInt32(row["id"]);
            model.videoCode = row["videoCode"].ToString();
            model.devAdr = row["devAdr"].ToString();
            model.devIP = row["devIP"].ToString();
            model.msg = row["msg"].ToString();
            model.CameraSerialno = row["CameraSerialno"].ToString();
            model.status = Convert.ToInt32(row["status"]);
            // A NULL DownTime leaves the model's default value, because Convert.ToDateTime would
            // throw on DBNull.
            if (row["DownTime"] != DBNull.Value)
            {
                model.DownTime = Convert.ToDateTime(row["DownTime"]);
            }
            return model;
        }

        /// <summary>
        /// 获得全部关联（含设备名称、PC名称、车场编号）
        /// </summary>
        public DataSet GetList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select i.id,i.videoCode,i.devAdr,i.devIP,i.msg,i.CameraSerialno,i.status,i.DownTime,d.devName,p.pcName,d.ParkID ");
            // The left joins keep associations whose device or PC row is missing; devName, pcName
            // and ParkID then come back as DBNull.
            strSql.Append("from PcPlateIdentify i left join DevConnDevInfo d on d.devAdr=i.devAdr ");
            strSql.Append("left join PcInfo p on p.pcAdr=i.msg order by i.id");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 按设备所属停车场获得关联（ParkID 可为逗号分隔的多个编号，空为全部）
        /// </summary>
        public DataSet GetListByParkID(string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select i.id,i.videoCode,i.devAdr,i.devIP,i.msg,i.CameraSerialno,i.status,i.DownTime,d.devName,p.pcName,d.ParkID ");
            strSql.Append("from PcPlateIdentify i left join DevConnDevInfo d on d.devAdr=i.devAdr ");
            strSql.Append("left join PcInfo p on p.pcAdr=i.msg ");
            // An empty ParkID returns every association. Otherwise find_in_set tests the device's
            // ParkID against the comma list: for example, '1,3' keeps parks 1 and 3 and drops 2.
            // Items must not have spaces around the commas, and links with no device row drop out
            // because their ParkID is NULL.
            strSql.Append("where (@ParkID='' or find_in_set(d.ParkID,@ParkID)>0) order by i.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 500)};
            // Null is sent as an empty string, so it takes the all-parks branch.
            parameters[0].Value = ParkID ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 按设备地址获取抓拍关联（列 msg 为关联PC）
        /// </summary>
        public DataSet GetList(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            // Every PC link for the device is returned, enabled or not, oldest id first; unlike
            // GetModel, there is no status preference.
            return DbHelperMySQL.Query("select " + SelectColumns + " from PcPlateIdentify where devAdr=@devAdr order by id", parameters);
        }

        /// <summary>
        /// 按PC编号获取其关联的相机（全部）
        /// </summary>
        public DataSet GetListIP(string PCAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@msg", MySqlDbType.VarChar, 50)};
            parameters[0].Value = PCAdr;
            return DbHelperMySQL.Query("select " + SelectColumns + " from PcPlateIdentify where msg=@msg order by id", parameters);
        }

        /// <summary>
        /// 按PC编号获取其关联的启用相机（status=1），含设备名称与类型
        /// </summary>
        public DataSet GetListIP_DORLEVIK(string PCAdr)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select i.id,i.videoCode,i.devAdr,i.devIP,i.msg,i.CameraSerialno,i.status,i.DownTime,d.devName,d.devTag ");
            strSql.Append("from PcPlateIdentify i left join DevConnDevInfo d on d.devAdr=i.devAdr ");
            // Only status-1 rows are returned. A camera with no device row still appears, with
            // devName and devTag as DBNull.
            strSql.Append("where i.msg=@msg and i.status=1 order by i.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@msg", MySqlDbType.VarChar, 50)};
            parameters[0].Value = PCAdr;
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 通过相机获取设备地址：给出序列号时按序列号（不分大小写），否则按IP（及通道编号、PC，空串不限）
        /// </summary>
        public DataSet GetDevAdr(string devIP, string VideoCode, string pcAdr, string CameraSerialno)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select devAdr,msg,videoCode,devIP,CameraSerialno from PcPlateIdentify where ");
            // The serial number decides the branch. A non-empty @sn matches on CameraSerialno
            // alone and ignores IP, channel and PC. An empty @sn matches on devIP, and applies
            // videoCode and pcAdr only when they are non-empty. The supplied serial is lowercased
            // before the comparison.
            strSql.Append("((@sn<>'' and CameraSerialno=lower(@sn)) or ");
            strSql.Append("(@sn='' and devIP=@devIP and (@videoCode='' or videoCode=@videoCode) and (@pcAdr='' or msg=@pcAdr))) ");
            strSql.Append("order by status desc,id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devIP", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@videoCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@sn", MySqlDbType.VarChar, 100)};
            // Nulls become empty strings so that each @x='' test can take effect; a null serial
            // therefore selects the IP branch. Results are ordered status first, so row 0 is the
            // preferred match.
            parameters[0].Value = devIP ?? "";
            parameters[1].Value = VideoCode ?? "";
            parameters[2].Value = pcAdr ?? "";
            parameters[3].Value = CameraSerialno ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 扫描到该设备，重置其扫描时间，返回影响行数
        /// </summary>
        public int UpdateDevDownTime(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            // Stamps every row of this device with the server's now(), one row for each linked PC.
            return DbHelperMySQL.ExecuteSql("update PcPlateIdentify set DownTime=now() where devAdr=@devAdr", parameters);
        }

        /// <summary>
        /// 按相机IP与通道编号重置扫描时间
        /// </summary>
        public void UpdateDevDownTime(string ipaddr1, string cam_id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devIP", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@videoCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ipaddr1;
            parameters[1].Value = cam_id;
            // The affected-row count is discarded, so a caller cannot tell whether any row
            // matched.
            DbHelperMySQL.ExecuteSql("update PcPlateIdentify set DownTime=now() where devIP=@devIP and videoCode=@videoCode", parameters);
        }

        /// <summary>
        /// 按相机IP获取其设备所属停车场编号，无记录时为空串
        /// </summary>
        public string GerParkIdByDevIP(string devIP)
        {
            StringBuilder strSql = new StringBuilder();
            // The inner join skips cameras whose device has no DevConnDevInfo row. Among the rest,
            // the row with the highest status, then the lowest id, supplies the ParkID.
            strSql.Append("select d.ParkID from PcPlateIdentify i inner join DevConnDevInfo d on d.devAdr=i.devAdr ");
            strSql.Append("where i.devIP=@devIP order by i.status desc,i.id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devIP", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devIP;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            // A null result becomes an empty string, and a NULL ParkID delivered as DBNull also
            // prints as ''.
            return obj == null ? "" : obj.ToString();
        }
        #endregion  BasicMethod

        /// <summary>
        /// Both Update paths bind this set. String fields fall back to '' so that no column is
        /// written as NULL.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.hardwareSetting.PcPlateIdentify model)
        {
            return new MySqlParameter[] {
                new MySqlParameter("@id", model.id),
                new MySqlParameter("@videoCode", model.videoCode ?? ""),
                new MySqlParameter("@devAdr", model.devAdr ?? ""),
                new MySqlParameter("@devIP", model.devIP ?? ""),
                new MySqlParameter("@msg", model.msg ?? ""),
                new MySqlParameter("@CameraSerialno", model.CameraSerialno ?? ""),
                new MySqlParameter("@status", model.status)};
        }
    }
}
