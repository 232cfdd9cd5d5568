/*
 * Stores communication devices keyed by address, each with a name, type, IP, video IP and status.
 * Add, Update and Delete work on devAdr, and Add and Update share ModelParameters, so the same
 * values are bound either way. The lookup methods query by address, IP or type and return a mapped
 * model, a single value, or a DataSet sorted by address.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.hardwareSetting;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：通讯设备管理 CommunicateDevManager（设备类型、IP、视频IP）
    /// </summary>
    public class CommunicateDevManagerSqlHandle : IDAL.hardwareSetting.ICommunicateDevManagerSqlHandle
    {
        public CommunicateDevManagerSqlHandle()
        { }

        #region  BasicMethod
        /// <summary>
        /// 是否存在该设备
        /// </summary>
        public bool Exists(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            return DbHelperMySQL.Exists("select count(1) from CommunicateDevManager where devAdr=@devAdr", parameters);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(CommunicateDevManager model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into CommunicateDevManager(devAdr,devName,devType,IP,VedioIP,status) ");
            strSql.Append("values (@devAdr,@devName,@devType,@IP,@VedioIP,@status)");
            // Add inserts without looking for an existing devAdr, so Exists is the check to call
            // first when a device may already be present.
            DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 按 devAdr 更新一条数据
        /// </summary>
        public void Update(CommunicateDevManager model)
        {
            StringBuilder strSql = new StringBuilder();
            // devAdr serves only as the key here, so an address cannot be changed through Update.
            // The id column is written by neither Add nor Update.
            strSql.Append("update CommunicateDevManager set devName=@devName,devType=@devType,IP=@IP,VedioIP=@VedioIP,status=@status ");
            strSql.Append("where devAdr=@devAdr");
            DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 按 devAdr 删除一条数据
        /// </summary>
        public void Delete(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            DbHelperMySQL.ExecuteSql("delete from CommunicateDevManager where devAdr=@devAdr", parameters);
        }

        /// <summary>
        /// 按 devAdr 得到一个对象实体，无记录时为 null
        /// </summary>
        public CommunicateDevManager GetModel(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            // limit 1 takes one row when several share an address, and with no order given it is
            // unspecified which one.
            DataSet ds = DbHelperMySQL.Query("select id,devAdr,devName,devType,IP,VedioIP,status from CommunicateDevManager where devAdr=@devAdr limit 1", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            // Convert.ToInt32 throws on a NULL id or status, while NULL text columns become empty
            // strings through ToString.
            return new CommunicateDevManager
            {
                id = Convert.ToInt32(row["id"]),
                devAdr = row["devAdr"].ToString(),
                devName = row["devName"].ToString(),
                devType = row["devType"].ToString(),
                IP = row["IP"].ToString(),
                VedioIP = row["VedioIP"].ToString(),
                status = Convert.ToInt32(row["status"])
            };
        }

        /// <summary>
        /// 获得全部数据
        /// </summary>
        public DataSet GetList()
        {
            return DbHelperMySQL.Query("select id,devAdr,devName,devType,IP,VedioIP,status from CommunicateDevManager order by devAdr");
        }
        #endregion  BasicMethod

        /// <summary>
        /// 根据IP获取设备（devAdr、devType）
        /// </summary>
        public DataSet GetTypeByIP(string IP)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@IP", MySqlDbType.VarChar, 50)};
            parameters[0].Value = IP;
            // Several devices may share an IP, so this returns every match ordered by address; an
            // unknown IP gives an empty table.
            return DbHelperMySQL.Query("select devAdr,devType,devName from CommunicateDevManager where IP=@IP order by devAdr", parameters);
        }

        /// <summary>
        /// 获取设备的视频IP，无记录时为空串
        /// </summary>
        public string GetVedioIP(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            object obj = DbHelperMySQL.GetSingle("select VedioIP from CommunicateDevManager where devAdr=@devAdr limit 1", parameters);
            // Returns "" both when GetSingle yields null and when the stored video IP is empty, so
            // callers cannot tell a missing device from a blank value.
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 根据设备类型获取设备（devAdr、IP、VedioIP）
        /// </summary>
        public DataSet GetIPByType(string devType)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devType", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devType;
            // devType is matched exactly, and an empty table means no device of that type.
            return DbHelperMySQL.Query("select devAdr,devName,IP,VedioIP from CommunicateDevManager where devType=@devType order by devAdr", parameters);
        }

        /// <summary>
        /// Null strings are sent as empty strings, and status is bound as given.
        /// </summary>
        private static MySqlParameter[] ModelParameters(CommunicateDevManager model)
        {
            return new MySqlParameter[] {
                new MySqlParameter("@devAdr", model.devAdr ?? ""),
                new MySqlParameter("@devName", model.devName ?? ""),
                new MySqlParameter("@devType", model.devType ?? ""),
                new MySqlParameter("@IP", model.IP ?? ""),
                new MySqlParameter("@VedioIP", model.VedioIP ?? ""),
                new MySqlParameter("@status", model.status)};
        }
    }
}
