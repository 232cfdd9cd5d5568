/*
 * Data access for the MySQL PushParkInfo table: existence checks, an insert that returns the new
 * id, update and delete keyed by PushParkID, single-row reads, and listing with caller-supplied
 * SQL filter and order. Two more methods read the first row of the Park and MonCdBscInfo tables
 * under a caller-supplied condition. Model fields are bound as named parameters, and ValidTime
 * first goes through DateValue.
 */
using System.Data;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;
using static MySqlDAL.parkCharges.HisDal;

namespace MySqlDAL.ThirdService
{
    /// <summary>
    /// 推送停车场管理
    /// </summary>
    internal class PushParkInfo
    {
        /// <summary>
        /// These names match the placeholders in both the insert and the update statement, which
        /// share this one list.
        /// </summary>
        private static MySqlParameter[] Parameters(PMS.Model.PushInfo.PushParkInfo m)
        {
            return P("@PushParkID", m.PushParkID, "@ParkID", m.ParkID, "@ServerID", m.ServerID, "@ParkinglotId", m.ParkinglotId, "@Token", m.Token, "@EncryptionType", m.EncryptionType,
                "@DecryptionKey", m.DecryptionKey, "@ValidTime", DateValue(m.ValidTime), "@AddMessage1", m.AddMessage1, "@AddMessage2", m.AddMessage2, "@AddMessage3", m.AddMessage3);
        }

        /// <summary>
        /// 车场是否已在任一平台注册
        /// </summary>
        public bool Exists(string parkid)
        {
            // True when at least one row has this ParkID, whatever its ServerID.
            return DbHelperMySQL.Exists("select count(1) from PushParkInfo where ParkID=@p", P("@p", parkid));
        }

        /// <summary>
        /// 平台 serverid 上是否已有泊位号 parkinglotid
        /// </summary>
        public bool ExistsPS(string parkinglotid, string serverid)
        {
            // A row matches only when both the parkinglot ID and the server ID match.
            return DbHelperMySQL.Exists("select count(1) from PushParkInfo where ParkinglotId=@l and ServerID=@s", P("@l", parkinglotid, "@s", serverid));
        }

        /// <summary>
        /// 增加一条，返回新 id
        /// </summary>
        public int Add(PMS.Model.PushInfo.PushParkInfo model)
        {
            // The insert and last_insert_id run in one command, so the value returned is the id
            // generated by this insert on the same connection. A null result becomes 0.
            object id = DbHelperMySQL.GetSingle("insert into PushParkInfo(PushParkID,ParkID,ServerID,ParkinglotId,Token,EncryptionType,DecryptionKey,ValidTime,AddMessage1,AddMessage2,AddMessage3)"
                + " values(@PushParkID,@ParkID,@ServerID,@ParkinglotId,@Token,@EncryptionType,@DecryptionKey,@ValidTime,@AddMessage1,@AddMessage2,@AddMessage3);select last_insert_id();", Parameters(model));
            return id == null ? 0 : int.Parse(id.ToString());
        }

        /// <summary>
        /// 按 PushParkID 更新
        /// </summary>
        public bool Update(PMS.Model.PushInfo.PushParkInfo model)
        {
            // Every column is overwritten from the model, so unset model fields replace stored
            // values. Returns true when at least one row is affected.
            return DbHelperMySQL.ExecuteSql("update PushParkInfo set ParkID=@ParkID,ServerID=@ServerID,ParkinglotId=@ParkinglotId,Token=@Token,EncryptionType=@EncryptionType,DecryptionKey=@DecryptionKey,"
                + "ValidTime=@ValidTime,AddMessage1=@AddMessage1,AddMessage2=@AddMessage2,AddMessage3=@AddMessage3 where PushParkID=@PushParkID", Parameters(model)) > 0;
        }

        public bool Delete(string PushParkID)
        {
            return DbHelperMySQL.ExecuteSql("delete from PushParkInfo where PushParkID=@id", P("@id", PushParkID)) > 0;
        }

        public PMS.Model.PushInfo.PushParkInfo GetModel(string PushParkID)
        {
            return First<PMS.Model.PushInfo.PushParkInfo>("select * from PushParkInfo where PushParkID=@id limit 1", P("@id", PushParkID));
        }

        public PMS.Model.PushInfo.PushParkInfo GetModel(string ParkID, string ServerID)
        {
            return First<PMS.Model.PushInfo.PushParkInfo>("select * from PushParkInfo where ParkID=@p and ServerID=@s limit 1", P("@p", ParkID, "@s", ServerID));
        }

        /// <summary>
        /// Top 0 and an empty order return every matching row, ordered by id.
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return GetList(0, strWhere, "");
        }

        /// <summary>
        /// 前 Top 行（Top&lt;=0 为全部），filedOrder 为排序（空为 id）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // strWhere and filedOrder are inserted as raw SQL text. Example: Top 5, strWhere
            // "ServerID='1'" and an empty order give "select * from PushParkInfo where
            // ServerID='1' order by id limit 5"; Top 0 drops the limit.
            return DbHelperMySQL.Query("select * from PushParkInfo" + (string.IsNullOrWhiteSpace(strWhere) ? "" : " where " + strWhere)
                + " order by " + (string.IsNullOrWhiteSpace(filedOrder) ? "id" : filedOrder) + (Top > 0 ? " limit " + Top : ""));
        }

        /// <summary>
        /// 按条件取车场 Park 的第一行
        /// </summary>
        public PMS.Model.ThirdService.PELTERA.Park GetParkList(string strWhere)
        {
            // Despite the name, only the lowest-id matching row is requested.
            return First<PMS.Model.ThirdService.PELTERA.Park>("select * from Park" + (string.IsNullOrWhiteSpace(strWhere) ? "" : " where " + strWhere) + " order by id limit 1");
        }

        /// <summary>
        /// 按条件取月租车 MonCdBscInfo 的第一行
        /// </summary>
        public PMS.Model.ThirdService.PELTERA.MonCdBscInfo GetMonCdBscInfoList(string strWhere)
        {
            // Like GetParkList, this asks only for the lowest-id matching row.
            return First<PMS.Model.ThirdService.PELTERA.MonCdBscInfo>("select * from MonCdBscInfo" + (string.IsNullOrWhiteSpace(strWhere) ? "" : " where " + strWhere) + " order by id limit 1");
        }
    }
}
