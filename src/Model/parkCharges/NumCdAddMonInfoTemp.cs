using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 计次卡充值记录 NumCdAddMonInfoTemp
    /// </summary>
    public class NumCdAddMonInfoTemp
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 交易方式：0 开卡，1 充值
        /// </summary>
        public int dealStyle { get; set; }
        /// <summary>
        /// 本次增加的次数
        /// </summary>
        public int addNum { get; set; }
        /// <summary>
        /// 收费员编号
        /// </summary>
        public string cashierCode { get; set; }
        /// <summary>
        /// 交易时间
        /// </summary>
        public DateTime doTm { get; set; }
        /// <summary>
        /// 缴费设备地址
        /// </summary>
        public string payPcAdr { get; set; }
        /// <summary>
        /// 应缴金额
        /// </summary>
        public float shouldPay { get; set; }
        /// <summary>
        /// 实缴金额
        /// </summary>
        public float realPay { get; set; }
        /// <summary>
        /// 赠送
        /// </summary>
        public float PresentPay { get; set; }
        /// <summary>
        /// 找零
        /// </summary>
        public float oddChange { get; set; }
        /// <summary>
        /// 处理标记：0 平台处理
        /// </summary>
        public int statTag { get; set; }
    }
}
