/*
 * Marks that one kind of setting has changed for a pay station by stamping the matching time
 * column in PayStationUpdateConfig. For slip and ticket formats it also stores the chosen format
 * id. Every public method hands a fixed column name to Touch, so the column names in the built SQL
 * come only from this class. After each write attempt, Touch calls
 * PayStation_BaseConfig.Invalidate for the same id.
 */
using MySqlConnector;

namespace MySqlDAL.PayStation
{
    /// <summary>
    /// 数据访问类：缴费机更新系统设置——按缴费机编号在 PayStationUpdateConfig 中替换（无则新增）该项设置的更新时间
    /// 及所用小票/票据格式，供「基础配置」读取
    /// </summary>
    public class PayStation_UpdateConfig
    {
        public PayStation_UpdateConfig()
        { }

        /// <summary>
        /// PC信息已更新
        /// </summary>
        public void PcInfoUpdate(string ID)
        {
            Touch(ID, "PcInfoTm", null, null);
        }

        /// <summary>
        /// 系统配置已更新
        /// </summary>
        public void ConfigurationInfoUpdate(string ID)
        {
            Touch(ID, "ConfigurationInfoTm", null, null);
        }

        /// <summary>
        /// 票号设置已更新
        /// </summary>
        public void InitTckInfoUpdate(string ID)
        {
            Touch(ID, "InitTckInfoTm", null, null);
        }

        /// <summary>
        /// 小票格式已更新为 SlipID
        /// </summary>
        public void SlipFormationUpdate(string ID, string SlipID)
        {
            Touch(ID, "SlipFormationTm", "SlipID", SlipID);
        }

        /// <summary>
        /// 票据格式已更新为 ticketID
        /// </summary>
        public void TicketFormate(string ID, string ticketID)
        {
            Touch(ID, "TicketFormatTm", "TicketID", ticketID);
        }

        /// <summary>
        /// IC卡初始化设置已更新
        /// </summary>
        public void ICInit(string ID)
        {
            Touch(ID, "ICInitTm", null, null);
        }

        /// <summary>
        /// 设备模块启用设置已更新
        /// </summary>
        public void DevModuleEnable(string ID)
        {
            Touch(ID, "DevModuleEnableTm", null, null);
        }

        /// <summary>
        /// 置该项更新时间为当前时间（及格式编号），无记录时新增；无此缴费机时不记录
        /// </summary>
        private static void Touch(string ID, string timeColumn, string idColumn, string idValue)
        {
            // For SlipFormationUpdate this yields the columns
            // "PayStationID,SlipFormationTm,SlipID", the values "@ID,now(),@value" and the updates
            // "SlipFormationTm=values(SlipFormationTm),SlipID=values(SlipID)". With no id column,
            // only the time is set.
            string columns = "PayStationID," + timeColumn + (idColumn == null ? "" : "," + idColumn);
            string values = "@ID,now()" + (idColumn == null ? "" : ",@value");
            string updates = timeColumn + "=values(" + timeColumn + ")" + (idColumn == null ? "" : "," + idColumn + "=values(" + idColumn + ")");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@value", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ID ?? "";
            parameters[1].Value = idValue ?? "";
            // Selecting from PayStation writes nothing for an unknown pay station. On a duplicate
            // key, only the named columns of the existing row are updated, so the other time
            // stamps keep their values. @value is always supplied, even when the SQL does not use
            // it.
            DbHelperMySQL.ExecuteSql("insert into PayStationUpdateConfig(" + columns + ") select " + values + " from PayStation where PayStationID=@ID on duplicate key update " + updates, parameters);
            // This runs whether or not a row was written.
            PayStation_BaseConfig.Invalidate(ID);
        }
    }
}
