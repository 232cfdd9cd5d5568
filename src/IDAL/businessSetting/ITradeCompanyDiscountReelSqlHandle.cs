/*
 * Declares add for merchant coupon reels, and delete by int id together with a code string.
 */
namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 商户优惠券卷
    /// </summary>
    public interface ITradeCompanyDiscountReelSqlHandle
    {
        int Add(PMS.Model.businessSetting.TradeCompanyDiscountReel model);
        int Delete(int id, string drCode);
    }
}
