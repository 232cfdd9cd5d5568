/*
 * Coupon type record: the type's int code, its display name and its ValidDate.
 */
using System;

namespace PMS.Model.pubInfoManager
{
    /// <summary>
    /// 优惠券（类型）信息：优惠使用记录用
    /// </summary>
    public class Coupon_ddf
    {
        public DateTime ValidDate { get; set; }
        public string CouponTypeName { get; set; }
        public int CouponType { get; set; }
    }
}
