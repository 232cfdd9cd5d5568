/*
 * Forwards a pay station's configuration-refresh requests to the data layer, one call per kind of
 * setting, each keyed by the device ID.
 */
namespace PMS.BLL.PayStation
{
    public class PayStation_UpdateConfig
    {
        private readonly MySqlDAL.PayStation.PayStation_UpdateConfig dal = new MySqlDAL.PayStation.PayStation_UpdateConfig();
        public PayStation_UpdateConfig()
        { }

        #region 收费机更新系统设置sql（批量替换数据）

        /// <summary>
        /// No order between these calls is enforced here, and each runs on its own when called.
        /// </summary>
        public void PcInfoUpdate(string ID)
        {
            dal.PcInfoUpdate(ID);
        }

        public void ConfigurationInfoUpdate(string ID)
        {
            dal.ConfigurationInfoUpdate(ID);
        }

        public void InitTckInfoUpdate(string ID)
        {
            dal.InitTckInfoUpdate(ID);
        }

        /// <summary>
        /// Also passes the chosen slip ID, and TicketFormate likewise takes a ticket ID.
        /// </summary>
        public void SlipFormationUpdate(string ID, string SlipID)
        {
            dal.SlipFormationUpdate(ID, SlipID);
        }

        public void TicketFormate(string ID, string ticketID)
        {
            dal.TicketFormate(ID, ticketID);
        }

        public void ICInit(string ID)
        {
            dal.ICInit(ID);
        }

        public void DevModuleEnable(string ID)
        {
            dal.DevModuleEnable(ID);
        }

        #endregion
    }
}
