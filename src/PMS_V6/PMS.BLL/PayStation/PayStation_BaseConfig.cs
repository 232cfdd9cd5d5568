/*
 * Forwards base-configuration requests for a pay station to the data layer.
 */
using PMS.Model.Communication;
using MySqlDAL.PayStation;

namespace PMS.BLL.PayStation
{
    public class PayStation_BaseConfig
    {
        /// <summary>
        /// Static, so one data-access object is shared by every instance.
        /// </summary>
        private static readonly MySqlDAL.PayStation.PayStation_BaseConfig dal = new MySqlDAL.PayStation.PayStation_BaseConfig();

        public PayStation_BaseConfig()
        {
        }

        //获取收费机「基础配置」
        public PMS.Model.Communication.BaseConfig GetBaseConfig(string ID,bool isForce)
        {
            return dal.GetBaseConfig(ID, isForce);
        }
    }
}
