using System;

namespace PMS.Model
{
    /// <summary>
    /// 硬币找零器减币（清币）记录 clear_coin_dev_info_tmp
    /// </summary>
    public class clear_coin_dev_info_tmp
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
        /// 硬币找零器地址
        /// </summary>
        public string coinDevAdr { get; set; }
        /// <summary>
        /// 5角枚数
        /// </summary>
        public int Jiao_5 { get; set; }
        /// <summary>
        /// 1元枚数
        /// </summary>
        public int yuan_1 { get; set; }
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
