/*
 * Reads and writes LED control card rows in the ControlCard table. Each method builds one
 * parameterized SQL statement and hands it to DbHelperMySQL. Add and Update share GetParameters,
 * whose fixed parameter order both rely on when they overwrite single entries by index. The
 * readers share the Columns select list. DeleteLEDInfo reaches into LEDInfo and removes the
 * partitions whose cardAdr matches a card found by its addStr2 value.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:ControlCard（LED控制卡）
    /// </summary>
    public class ControlCardSqlHandle : IDAL.hardwareSetting.IControlCardSqlHandle
    {
        /// <summary>
        /// Select list shared by GetModel and every GetList variant, so all of them return the same
        /// columns under the names that GetModel reads back.
        /// </summary>
        private const string Columns = "CardAddress,CardType,CommunicationMode,IpAddress,NetPort,SerialBaud,ScreemHeight,ScreemWidth,addStr1,addStr2,ParkID";

        /// <summary>
        /// 是否存在该控制卡
        /// </summary>
        public bool Exists(string CardAddress)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from ControlCard where CardAddress=@CardAddress");
            MySqlParameter[] parameters = {
                new MySqlParameter("@CardAddress", MySqlDbType.VarChar, 20)};
            parameters[0].Value = CardAddress;
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据（CardAddress 大于0时用该地址，否则自增）
        /// </summary>
        public bool Add(PMS.Model.hardwareSetting.ControlCard model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ControlCard(CardAddress,CardType,CommunicationMode,IpAddress,NetPort,SerialBaud,ScreemHeight,ScreemWidth,addStr1,addStr2,ParkID) ");
            strSql.Append("values (@CardAddress,@CardType,@CommunicationMode,@IpAddress,@NetPort,@SerialBaud,@ScreemHeight,@ScreemWidth,@addStr1,@addStr2,@ParkID)");
            MySqlParameter[] parameters = GetParameters(model);
            // GetParameters has already put the model's address into slot 0, so this check must
            // run after it. A zero or negative address is replaced by a database NULL instead of
            // being stored as given.
            if (model.CardAddress <= 0)
            {
                parameters[0].Value = DBNull.Value;
            }
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 按控制卡地址更新一条数据（ParkID 为null时保留原值）
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.ControlCard model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ControlCard set CardType=@CardType,CommunicationMode=@CommunicationMode,IpAddress=@IpAddress,NetPort=@NetPort,");
            // ifnull(@ParkID,ParkID) keeps the stored park when the parameter is NULL. CardAddress
            // appears only in the where clause, so Update never changes it.
            strSql.Append("SerialBaud=@SerialBaud,ScreemHeight=@ScreemHeight,ScreemWidth=@ScreemWidth,addStr1=@addStr1,addStr2=@addStr2,ParkID=ifnull(@ParkID,ParkID) ");
            strSql.Append("where CardAddress=@CardAddress");
            MySqlParameter[] parameters = GetParameters(model);
            // GetParameters turned a null ParkID into an empty string, which would overwrite the
            // stored value, and slot 10 is @ParkID. Example: a null ParkID becomes "" in
            // GetParameters, then DBNull here, so ifnull keeps the old ParkID. An empty string set
            // on the model still clears it.
            parameters[10].Value = (object)model.ParkID ?? DBNull.Value;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 删除一条数据，成功返回0（调用方 LED_Spaces 以0为成功），无此控制卡返回-1
        /// </summary>
        public int Delete(int CardAddress)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@CardAddress", MySqlDbType.Int32)};
            parameters[0].Value = CardAddress;
            return DbHelperMySQL.ExecuteSql("delete from ControlCard where CardAddress=@CardAddress", parameters) > 0 ? 0 : -1;
        }

        /// <summary>
        /// 删除该设备（addStr2）的控制卡，返回删除条数
        /// </summary>
        public int Delete(string devAdr)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@devAdr", MySqlDbType.VarChar, 100)};
            parameters[0].Value = devAdr;
            // Returns the raw row count, so 0 means no card carried that addStr2 value.
            return DbHelperMySQL.ExecuteSql("delete from ControlCard where addStr2=@devAdr", parameters);
        }

        /// <summary>
        /// 得到一个对象实体，无记录时为null
        /// </summary>
        public PMS.Model.hardwareSetting.ControlCard GetModel(int CardAddress)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from ControlCard where CardAddress=@CardAddress limit 1");
            MySqlParameter[] parameters = {
                new MySqlParameter("@CardAddress", MySqlDbType.Int32)};
            parameters[0].Value = CardAddress;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.hardwareSetting.ControlCard model = new PMS.Model.hardwareSetting.ControlCard();
            // Each integer column goes through ToString and int.Parse, so a NULL or non-numeric
            // value in CardAddress, CardType, CommunicationMode, NetPort, ScreemHeight or
            // ScreemWidth throws instead of giving a default. String columns turn NULL into an
            // empty string.
            model.CardAddress = int.Parse(row["CardAddress"].ToString());
            model.CardType = int.Parse(row["CardType"].ToString());
            model.CommunicationMode = int.Parse(row["CommunicationMode"].ToString());
            model.IpAddress = row["IpAddress"].ToString();
            model.NetPort = int.Parse(row["NetPort"].ToString());
            model.SerialBaud = row["SerialBaud"].ToString();
            model.ScreemHeight = int.Parse(row["ScreemHeight"].ToString());
            model.ScreemWidth = int.Parse(row["ScreemWidth"].ToString());
            model.addStr1 = row["addStr1"].ToString();
            model.addStr2 = row["addStr2"].ToString();
            model.ParkID = row["ParkID"].ToString();
            return model;
        }

        /// <summary>
        /// 获得全部控制卡列表
        /// </summary>
        public DataSet GetList()
        {
            return DbHelperMySQL.Query("select " + Columns + " from ControlCard order by CardAddress");
        }

        /// <summary>
        /// 按控制卡地址获得数据列表
        /// </summary>
        public DataSet GetList(int cardAddr)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@CardAddress", MySqlDbType.Int32)};
            parameters[0].Value = cardAddr;
            // Unlike GetModel this query has no limit, so every row with the address comes back.
            // An unknown address gives an empty table rather than null.
            return DbHelperMySQL.Query("select " + Columns + " from ControlCard where CardAddress=@CardAddress", parameters);
        }

        /// <summary>
        /// 按停车场获得控制卡列表
        /// </summary>
        public DataSet GetListByParkID(string ParkID)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            // A null ParkID is sent as an empty string, so it lists cards whose ParkID is exactly
            // empty. Rows whose ParkID is NULL are not matched by the equality test.
            parameters[0].Value = ParkID ?? "";
            return DbHelperMySQL.Query("select " + Columns + " from ControlCard where ParkID=@ParkID order by CardAddress", parameters);
        }

        /// <summary>
        /// 获取LED类型为 flag 的控制卡（IpAddress、NetPort、CardAddress、SerialBaud…）；devAdr 非空时只取该设备（addStr2）的控制卡
        /// </summary>
        public DataTable GetListbyArea(string devAdr, Int16 flag)
        {
            StringBuilder strSql = new StringBuilder();
            // addStr1 holds the LED type as text, so flag is compared after ToString. For example,
            // flag 2 matches addStr1 "2" but not "02".
            strSql.Append("select " + Columns + " from ControlCard where addStr1=@flag");
            if (!string.IsNullOrEmpty(devAdr))
            {
                // The device filter is added only for a non-empty devAdr. @devAdr is still bound
                // below when the clause is absent, so a null or empty devAdr lists that type for
                // all devices.
                strSql.Append(" and addStr2=@devAdr");
            }
            strSql.Append(" order by CardAddress");
            MySqlParameter[] parameters = {
                new MySqlParameter("@flag", MySqlDbType.VarChar, 50),
                new MySqlParameter("@devAdr", MySqlDbType.VarChar, 100)};
            parameters[0].Value = flag.ToString();
            parameters[1].Value = devAdr ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 删除名称（addStr2）为 cardAddressName 的控制卡下的全部LED分区，返回删除条数
        /// </summary>
        public int DeleteLEDInfo(string cardAddressName)
        {
            StringBuilder strSql = new StringBuilder();
            // The subquery picks every card whose addStr2 equals the name, and all LEDInfo rows
            // pointing at any of those addresses are deleted. The ControlCard rows themselves
            // stay.
            strSql.Append("delete from LEDInfo where cardAdr in (select CardAddress from ControlCard where addStr2=@name)");
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 100)};
            parameters[0].Value = cardAddressName;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        private static MySqlParameter[] GetParameters(PMS.Model.hardwareSetting.ControlCard model)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@CardAddress", MySqlDbType.Int32),
                new MySqlParameter("@CardType", MySqlDbType.Int32),
                new MySqlParameter("@CommunicationMode", MySqlDbType.Int32),
                new MySqlParameter("@IpAddress", MySqlDbType.VarChar, 50),
                new MySqlParameter("@NetPort", MySqlDbType.Int32),
                new MySqlParameter("@SerialBaud", MySqlDbType.VarChar, 100),
                new MySqlParameter("@ScreemHeight", MySqlDbType.Int32),
                new MySqlParameter("@ScreemWidth", MySqlDbType.Int32),
                new MySqlParameter("@addStr1", MySqlDbType.VarChar, 50),
                new MySqlParameter("@addStr2", MySqlDbType.VarChar, 100),
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.CardAddress;
            parameters[1].Value = model.CardType;
            parameters[2].Value = model.CommunicationMode;
            parameters[3].Value = model.IpAddress ?? "";
            parameters[4].Value = model.NetPort;
            parameters[5].Value = model.SerialBaud ?? "";
            parameters[6].Value = model.ScreemHeight;
            parameters[7].Value = model.ScreemWidth;
            parameters[8].Value = model.addStr1 ?? "";
            parameters[9].Value = model.addStr2 ?? "";
            parameters[10].Value = model.ParkID ?? "";
            return parameters;
        }
    }
}
