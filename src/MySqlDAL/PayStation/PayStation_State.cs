/*
 * Records pay-station faults, how they were handled and the result of fault emails in
 * PayStationFaultMsg, and stores the latest reported status in PayStation. Each method builds one
 * parameterized statement and runs it through DbHelperMySQL. Null string arguments are turned into
 * empty strings first, so the SQL compares against empty text, not NULL. The methods share no
 * state and can be called in any order. The id returned by AddFaultMsg in outID is the same id
 * that DealFaultMsg and UpdateEmail match on.
 */
using System;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.PayStation
{
    /// <summary>
    /// 数据访问类：缴费机故障信息 PayStationFaultMsg 与缴费机状态
    /// </summary>
    public class PayStation_State
    {
        public PayStation_State()
        { }

        /// <summary>
        /// 添加一条缴费机故障，outID 为新故障ID；无此缴费机时不添加，返回 false、outID 为空串
        /// </summary>
        public bool AddFaultMsg(PMS.Common.ErrorFaultMsg.Fault fault, string id, out string outID, string picPath = "", string license = "")
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into PayStationFaultMsg(PayStationID,moduleName,faultCode,faultMsg,picPath,license,faultTm) ");
            // Inserting through a select from PayStation writes nothing when the id matches no pay
            // station, so no fault is stored for an unknown device. faultTm comes from the
            // database clock.
            strSql.Append("select PayStationID,@moduleName,@faultCode,@faultMsg,@picPath,@license,now() from PayStation where PayStationID=@id;");
            // row_count() gives the number of rows the insert added. When that is 0, this yields
            // SQL NULL instead of an unrelated earlier last_insert_id() value on the connection.
            strSql.Append("select if(row_count()>0,last_insert_id(),null)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@moduleName", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@faultCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@faultMsg", MySqlDbType.VarChar, 500),
                    new MySqlParameter("@picPath", MySqlDbType.VarChar, 500),
                    new MySqlParameter("@license", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@id", MySqlDbType.VarChar, 50)};
            // A null fault stores three empty strings instead of failing.
            parameters[0].Value = fault == null ? "" : (fault.moduleName ?? "");
            parameters[1].Value = fault == null ? "" : (fault.faultCode ?? "");
            parameters[2].Value = fault == null ? "" : (fault.faultMsg ?? "");
            parameters[3].Value = picPath ?? "";
            parameters[4].Value = license ?? "";
            parameters[5].Value = id ?? "";
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            // Any non-null result is taken as the new id: 57 gives outID "57" and true, while a
            // null result gives "" and false.
            outID = obj == null ? "" : obj.ToString();
            return obj != null;
        }

        /// <summary>
        /// 处理故障：FaultMsgID 不为空时处理该条故障，为空时处理设备 deviceID（及模块 moduleName，为空时不限）的全部未处理故障；
        /// 记录处理人与处理时间
        /// </summary>
        public void DealFaultMsg(string FaultMsgID, string userCode, string deviceID = "", string moduleName = "")
        {
            StringBuilder strSql = new StringBuilder();
            // dealDevice records the deviceID argument, which is empty when a single fault is
            // closed by its id alone.
            strSql.Append("update PayStationFaultMsg set dealState=1,dealUser=@userCode,dealDevice=@deviceID,dealTm=now() where dealState=0 and ");
            // With a fault id, only that row is closed; otherwise rows are matched by pay station
            // and, when moduleName is non-empty, by module too. When both ids are empty, the
            // @deviceID<>'' test makes the condition false, so nothing is updated instead of every
            // open fault. The dealState=0 filter leaves rows that were already handled, with their
            // first handler and time, unchanged.
            strSql.Append("(if(@FaultMsgID<>'',id=@FaultMsgID,@deviceID<>'' and PayStationID=@deviceID and (@moduleName='' or moduleName=@moduleName)))");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@userCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@deviceID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@FaultMsgID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@moduleName", MySqlDbType.VarChar, 100)};
            parameters[0].Value = userCode ?? "";
            parameters[1].Value = deviceID ?? "";
            parameters[2].Value = FaultMsgID ?? "";
            parameters[3].Value = moduleName ?? "";
            DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 记录缴费机上报的状态，返回是否有此缴费机
        /// </summary>
        public bool State(string id, string state)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@State", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = state ?? "";
            parameters[1].Value = id ?? "";
            // Returns true when the update reports a changed row; an unknown id changes nothing
            // and returns false.
            return DbHelperMySQL.ExecuteSql("update PayStation set State=@State,StateTm=now() where PayStationID=@PayStationID", parameters) > 0;
        }

        /// <summary>
        /// 记录故障邮件的发送结果（faultMsgIDs 为逗号分隔的故障ID），返回是否有故障被更新
        /// </summary>
        public bool UpdateEmail(string faultMsgIDs, string result)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@result", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@ids", MySqlDbType.VarChar, 4000)};
            parameters[0].Value = result ?? "";
            // Spaces are removed so that find_in_set can match each item: "12, 15" becomes
            // "12,15". An empty list matches no row.
            parameters[1].Value = (faultMsgIDs ?? "").Replace(" ", "");
            return DbHelperMySQL.ExecuteSql("update PayStationFaultMsg set emailResult=@result,emailTm=now() where find_in_set(id,@ids)", parameters) > 0;
        }
    }
}
