namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 商户 TradeCompany（充值余额与优惠券卷数）
    /// </summary>
    public class TradeCompany
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 商户编号（唯一）
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 商户名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string phone { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string address { get; set; }
        /// <summary>
        /// 充值折扣
        /// </summary>
        public decimal getDiscount { get; set; }
        /// <summary>
        /// 累计充值金额
        /// </summary>
        public decimal allAddMon { get; set; }
        /// <summary>
        /// 累计消费金额
        /// </summary>
        public decimal allPayMon { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public decimal leftMon { get; set; }
        /// <summary>
        /// 已领优惠券卷数
        /// </summary>
        public int discountReel { get; set; }
    }
}
