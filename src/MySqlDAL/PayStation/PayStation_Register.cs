/*
 * Registers and unregisters pay stations by updating their PayStation row. Register finds the
 * station by serial number, stores the reported version and sets the registered flag. It then
 * drops the station's cached base config so GetBaseConfig reloads it. Unregister clears the flag
 * and drops the cache the same way.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.PayStation
{
    /// <summary>
    /// 数据访问类：收费终端注册与注销（按管理端登记的序列号查找 PayStation）
    /// </summary>
    public class PayStation_Register
    {
        public PayStation_Register()
        { }

        /// <summary>
        /// 收费机注册：按序列号查找已登记的缴费机，记录软件版本号与注册时间，
        /// 返回 [PayStationID, Name, ParkInfoID, ParkingAreaID, Type, HeartbeatInterval]；未登记的序列号返回空列表
        /// </summary>
        public List<string> Register(string serialNo, string version)
        {
            List<string> result = new List<string>();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select PayStationID,Name,ParkInfoID,ParkingAreaID,Type,HeartbeatInterval from PayStation ");
            // Rows with an empty serial never match, so a null or empty serialNo returns an empty
            // list; among duplicate serials the lowest id wins.
            strSql.Append("where SerialNumber=@SerialNumber and SerialNumber<>'' order by id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@SerialNumber", MySqlDbType.VarChar, 100)};
            parameters[0].Value = serialNo ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return result;
            }
            DataRow row = ds.Tables[0].Rows[0];
            string id = row["PayStationID"].ToString();

            MySqlParameter[] updateParameters = {
                    new MySqlParameter("@Version", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50)};
            updateParameters[0].Value = version ?? "";
            updateParameters[1].Value = id;
            // RegisterTm comes from the database clock through now(), not from the local clock.
            DbHelperMySQL.ExecuteSql("update PayStation set IsRegister=1,Version=@Version,RegisterTm=now() where PayStationID=@PayStationID", updateParameters);
            // Runs after the update, so the next GetBaseConfig reload sees the new Version.
            PayStation_BaseConfig.Invalidate(id);

            // Same order as the select and the documented return list, since callers read the
            // values by position.
            foreach (string column in new[] { "PayStationID", "Name", "ParkInfoID", "ParkingAreaID", "Type", "HeartbeatInterval" })
            {
                result.Add(row[column].ToString());
            }
            return result;
        }

        /// <summary>
        /// 收费终端注销：清除该缴费机的注册标志
        /// </summary>
        public void Unregister(string ID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ID ?? "";
            DbHelperMySQL.ExecuteSql("update PayStation set IsRegister=0,RegisterTm=now() where PayStationID=@PayStationID", parameters);
            // Invalidate maps a null ID to "", the same value the update searched for.
            PayStation_BaseConfig.Invalidate(ID);
        }
    }
}
