/*
 * Looks up the licence plate model bound to a card by forwarding the card id to a factory-supplied
 * DAL handler.
 */
namespace PMS.BLL.businessSetting
{
    public class LicensePlateBusiness
    {
        private readonly IDAL.businessSetting.ILicensePlateSqlHandle dal = DALFactory.DataAccess.LicensePlateSqlHandle();

        public LicensePlateBusiness()
        {
        }
        /// <summary>
        /// 车牌为某卡片创订
        /// </summary>
        /// <param name="cdId"></param>
        /// <returns></returns>
        public PMS.Model.businessSetting.LicensePlate GetModel(string cdId)
        {
            return dal.GetModel(cdId);
        }
    }
}
