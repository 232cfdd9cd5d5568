/*
 * Holds the discount a merchant coupon gave one trade, keyed by serialNum. The offered amount,
 * discount and time sit beside their actual_ counterparts, so the two sets can differ.
 * T_Trade_CouponInfo_LTFreeInfo carries only a start and end time.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 商户优惠券绑定记录 T_Trade_CouponInfo
    /// </summary>
    public class T_Trade_CouponInfo
    {
        public int id { get; set; }
        public string serialNum { get; set; }
        public int DiscountType { get; set; }
        public decimal coupon_discount { get; set; }
        public decimal coupon_amount { get; set; }
        public int coupon_time { get; set; }
        public string coupon_rateId { get; set; }
        public int CanUseTmForFree { get; set; }
        public int DisTimeType { get; set; }
        public DateTime c_time { get; set; }
        public decimal actual_coupon_amount { get; set; }
        public decimal actual_coupon_discount { get; set; }
        public int actual_coupon_time { get; set; }
    }

    /// <summary>
    /// 商户长期免费券 T_Trade_CouponInfo_LTFreeInfo
    /// </summary>
    public class T_Trade_CouponInfo_LTFreeInfo
    {
        /// <summary>
        /// The long-term free window is kept as strings, so callers must parse both ends before
        /// comparing times.
        /// </summary>
        public string StartTm { get; set; }
        public string EndTm { get; set; }
    }
}
