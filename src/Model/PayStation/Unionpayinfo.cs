using System;

namespace PMS.Model
{
    /// <summary>
    /// 缴费机银联支付记录 Unionpayinfo
    /// </summary>
    public class Unionpayinfo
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
        /// 停车缴费流水号
        /// </summary>
        public string serialNum { get; set; }
        /// <summary>
        /// 银联终端号
        /// </summary>
        public string TerminalNumber { get; set; }
        /// <summary>
        /// 商户号
        /// </summary>
        public string MerchantNumber { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNumber { get; set; }
        /// <summary>
        /// 交易金额
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// 凭证号（POS流水号）
        /// </summary>
        public string PosTraceNumber { get; set; }
        /// <summary>
        /// 批次号
        /// </summary>
        public string BatchNumber { get; set; }
        /// <summary>
        /// 参考号
        /// </summary>
        public string ReferenceNo { get; set; }
        /// <summary>
        /// 授权号
        /// </summary>
        public string AuthNumber { get; set; }
        /// <summary>
        /// 交易时间
        /// </summary>
        public DateTime TransTm { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
    }
}
