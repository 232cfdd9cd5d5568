using System;

namespace PMS.Model.devInfo
{
    /// <summary>
    /// 纸币找零箱清箱（减钞）记录 clear_cash_out_dev_info_tmp
    /// </summary>
    public class clear_cash_out_dev_info_tmp
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 操作员编号
        /// </summary>
        public string uCode { get; set; }
        /// <summary>
        /// 设备地址（缴费机编号）
        /// </summary>
        public string devAdr { get; set; }
        /// <summary>
        /// 1元张数
        /// </summary>
        public int yuan_1 { get; set; }
        /// <summary>
        /// 5元张数
        /// </summary>
        public int yuan_5 { get; set; }
        /// <summary>
        /// 10元张数
        /// </summary>
        public int yuan_10 { get; set; }
        /// <summary>
        /// 20元张数
        /// </summary>
        public int yuan_20 { get; set; }
        /// <summary>
        /// 50元张数
        /// </summary>
        public int yuan_50 { get; set; }
        /// <summary>
        /// 100元张数
        /// </summary>
        public int yuan_100 { get; set; }
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime dealTm { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public float dealMon { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Add_msg { get; set; }
    }
}
