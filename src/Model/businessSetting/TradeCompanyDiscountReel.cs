using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 商户优惠券卷 TradeCompanyDiscountReel（商户领取的一卷优惠券）
    /// </summary>
    public class TradeCompanyDiscountReel
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 商户编号（TradeCompany.code）
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 券卷编号
        /// </summary>
        public string drCode { get; set; }
        /// <summary>
        /// 本卷张数
        /// </summary>
        public int reelNum { get; set; }
        /// <summary>
        /// 操作员编号
        /// </summary>
        public string cashierCode { get; set; }
        /// <summary>
        /// 领取时间（未设置时取当前时间）
        /// </summary>
        public DateTime? addTm { get; set; }
    }
}
