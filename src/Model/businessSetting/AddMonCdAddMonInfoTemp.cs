using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 储值卡充值记录（临时表）AddMonCdAddMonInfoTemp
    /// </summary>
    public class AddMonCdAddMonInfoTemp
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 到账金额
        /// </summary>
        public decimal addMon { get; set; }
        /// <summary>
        /// 赠送金额（到账金额 - 应收金额）
        /// </summary>
        public decimal presentPay { get; set; }
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal realPay { get; set; }
        /// <summary>
        /// 找零
        /// </summary>
        public decimal oddChange { get; set; }
        /// <summary>
        /// 处理标志
        /// </summary>
        public int doTag { get; set; }
        /// <summary>
        /// 统计标志（0 未统计）
        /// </summary>
        public int statTag { get; set; }
        /// <summary>
        /// 收费员编号
        /// </summary>
        public string cashierCode { get; set; }
        /// <summary>
        /// 收费电脑（缴费机）地址
        /// </summary>
        public string payPcAdr { get; set; }
        /// <summary>
        /// 充值时间
        /// </summary>
        public DateTime addTm { get; set; }
    }
}
