namespace PMS.Model.businessSetting
{
    /// <summary>
    /// VIP 卡类型（等级）VIPCdKdInfo
    /// </summary>
    public class VIPCdKdInfo
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 该等级的积分
        /// </summary>
        public int Integral { get; set; }
        /// <summary>
        /// 停车费折扣（1 为不打折）
        /// </summary>
        public decimal discount { get; set; }
    }
}
