/*
 * Loads a pay station's base configuration and keeps one copy per station ID in a process-wide
 * dictionary. The configuration is its PayStation row, its park name and its update times from
 * PayStationUpdateConfig. GetBaseConfig serves from the dictionary unless forced; otherwise it
 * reads the database and stores or drops the entry. Invalidate removes an entry after a
 * registration change, so the next call reads fresh data. All dictionary access goes through one
 * lock, while the database read runs outside it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.PayStation
{
    /// <summary>
    /// 数据访问类：缴费机「基础配置」（PayStation、所属车场 Park、各项设置更新时间 PayStationUpdateConfig），按缴费机编号缓存
    /// </summary>
    public class PayStation_BaseConfig
    {
        /// <summary>
        /// Static, so every instance shares the same entries.
        /// </summary>
        private static readonly Dictionary<string, PMS.Model.Communication.BaseConfig> cache = new Dictionary<string, PMS.Model.Communication.BaseConfig>();
        private static readonly object cacheLock = new object();

        public PayStation_BaseConfig()
        { }

        /// <summary>
        /// 获取缴费机基础配置：isForce 为 true 或缓存中没有时从数据库读取并更新缓存；无此缴费机时为 null
        /// </summary>
        public PMS.Model.Communication.BaseConfig GetBaseConfig(string ID, bool isForce)
        {
            // Null and "" share one cache key and one query value.
            string key = ID ?? "";
            if (!isForce)
            {
                lock (cacheLock)
                {
                    PMS.Model.Communication.BaseConfig cached;
                    if (cache.TryGetValue(key, out cached))
                    {
                        return cached;
                    }
                }
            }
            // The read runs outside the lock, so two callers that miss at the same time both query
            // the database and the later write wins.
            PMS.Model.Communication.BaseConfig model = ReadBaseConfig(key);
            lock (cacheLock)
            {
                // A station that is not found is removed rather than cached, so null is never
                // served from the cache and each lookup of an unknown ID goes to the database.
                if (model == null)
                {
                    cache.Remove(key);
                }
                else
                {
                    cache[key] = model;
                }
            }
            return model;
        }

        /// <summary>
        /// 使该缴费机的缓存失效（其注册信息或设置更新后调用）
        /// </summary>
        internal static void Invalidate(string ID)
        {
            lock (cacheLock)
            {
                cache.Remove(ID ?? "");
            }
        }

        private static PMS.Model.Communication.BaseConfig ReadBaseConfig(string ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select p.PayStationID,p.Name,p.SerialNumber,p.Type,p.ParkingAreaID,p.HeartbeatInterval,p.LeaveTm,p.DelState,p.IsCenter,p.DevIP,p.ParkInfoID,p.Version,");
            strSql.Append("(select k.name from Park k where k.PMSID=p.ParkInfoID order by k.id limit 1) as ParkName,");
            strSql.Append("u.PcInfoTm,u.ConfigurationInfoTm,u.InitTckInfoTm,u.SlipID,u.SlipFormationTm,u.TicketID,u.TicketFormatTm,u.ICInitTm,u.DevModuleEnableTm ");
            // The left join keeps the station even without a PayStationUpdateConfig row; its
            // update times are then NULL, and ToDate turns them into null.
            strSql.Append("from PayStation p left join PayStationUpdateConfig u on u.PayStationID=p.PayStationID where p.PayStationID=@ID");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ID;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.Communication.BaseConfig model = new PMS.Model.Communication.BaseConfig();
            model.PayStationID = row["PayStationID"].ToString();
            model.Name = row["Name"].ToString();
            model.SerialNumber = row["SerialNumber"].ToString();
            model.Type = row["Type"].ToString();
            model.ParkingAreaID = row["ParkingAreaID"].ToString();
            // These four integer columns must be non-NULL, because Convert.ToInt32 throws on
            // DBNull; string columns turn NULL into "" through DBNull's ToString.
            model.HeartbeatInterval = Convert.ToInt32(row["HeartbeatInterval"]);
            model.LeaveTm = Convert.ToInt32(row["LeaveTm"]);
            model.DelState = Convert.ToInt32(row["DelState"]);
            model.IsCenter = Convert.ToInt32(row["IsCenter"]);
            model.DevIP = row["DevIP"].ToString();
            model.ParkInfoID = row["ParkInfoID"].ToString();
            model.Version = row["Version"].ToString();
            model.ParkName = row["ParkName"].ToString();
            model.PcInfoTm = ToDate(row["PcInfoTm"]);
            model.ConfigurationInfoTm = ToDate(row["ConfigurationInfoTm"]);
            model.InitTckInfoTm = ToDate(row["InitTckInfoTm"]);
            model.SlipID = row["SlipID"].ToString();
            model.SlipFormationTm = ToDate(row["SlipFormationTm"]);
            model.TicketID = row["TicketID"].ToString();
            model.TicketFormatTm = ToDate(row["TicketFormatTm"]);
            model.ICInitTm = ToDate(row["ICInitTm"]);
            model.DevModuleEnableTm = ToDate(row["DevModuleEnableTm"]);
            return model;
        }

        /// <summary>
        /// Maps NULL to null and converts anything else; a value Convert cannot read as a date
        /// throws.
        /// </summary>
        private static DateTime? ToDate(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            return Convert.ToDateTime(value);
        }
    }
}
