/*
 * Forwards TradeCompanyDiscountReel records to an ITradeCompanyDiscountReelSqlHandle from
 * DALFactory.DataAccess; Add returns the handler's int, and Delete takes an id plus drCode.
 */
using PMS.Model.businessSetting;
using IDAL.businessSetting;

namespace PMS.BLL.businessSetting
{
    public class TradeCompanyDiscountReelBusiness
    {
        private readonly ITradeCompanyDiscountReelSqlHandle dal = DALFactory.DataAccess.TradeCompanyDiscountReelSqlHandle();
        public TradeCompanyDiscountReelBusiness()
        { }

        public int Add(PMS.Model.businessSetting.TradeCompanyDiscountReel model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// Returns void, so no outcome is reported back to the caller.
        /// </summary>
        public void Delete(int id, string drCode)
        {
            dal.Delete(id,drCode);
        }
    }

}
