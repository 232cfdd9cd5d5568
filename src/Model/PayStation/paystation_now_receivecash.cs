using System;

namespace PMS.Model
{
    /// <summary>
    /// 缴费机纳币箱当前存量（纸币、硬币） paystation_now_receivecash（每台缴费机一行）
    /// </summary>
    public class paystation_now_receivecash
    {
        /// <summary>
        /// 缴费机编号
        /// </summary>
        public string PayStationID { get; set; }
        /// <summary>
        /// 1元纸币张数
        /// </summary>
        public int cash_yuan_1 { get; set; }
        /// <summary>
        /// 5元纸币张数
        /// </summary>
        public int cash_yuan_5 { get; set; }
        /// <summary>
        /// 10元纸币张数
        /// </summary>
        public int cash_yuan_10 { get; set; }
        /// <summary>
        /// 20元纸币张数
        /// </summary>
        public int cash_yuan_20 { get; set; }
        /// <summary>
        /// 50元纸币张数
        /// </summary>
        public int cash_yuan_50 { get; set; }
        /// <summary>
        /// 100元纸币张数
        /// </summary>
        public int cash_yuan_100 { get; set; }
        /// <summary>
        /// 500元纸币张数
        /// </summary>
        public int cash_yuan_500 { get; set; }
        /// <summary>
        /// 5角硬币枚数
        /// </summary>
        public int coin_Jiao_5 { get; set; }
        /// <summary>
        /// 1元硬币枚数
        /// </summary>
        public int coin_yuan_1 { get; set; }
        /// <summary>
        /// 合计金额
        /// </summary>
        public decimal totalMon { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updateTm { get; set; }
    }
}
