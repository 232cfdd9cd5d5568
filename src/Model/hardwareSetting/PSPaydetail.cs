using System;

namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 缴费机缴费明细 PSPaydetail
    /// </summary>
    public class PSPaydetail
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 缴费机编号
        /// </summary>
        public string PayStationID { get; set; }
        /// <summary>
        /// 缴费流水号
        /// </summary>
        public string serialNum { get; set; }
        /// <summary>
        /// 卡号/票号/车牌
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 支付方式（现金、银联、扫码…）
        /// </summary>
        public int payType { get; set; }
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal shouldPay { get; set; }
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal realPay { get; set; }
        /// <summary>
        /// 投入金额
        /// </summary>
        public decimal receiveMon { get; set; }
        /// <summary>
        /// 找零金额
        /// </summary>
        public decimal changeMon { get; set; }
        /// <summary>
        /// 缴费时间
        /// </summary>
        public DateTime payTm { get; set; }
        /// <summary>
        /// 操作员编号
        /// </summary>
        public string uCode { get; set; }
    }
}
