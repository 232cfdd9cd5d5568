namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 计次卡类型 NumCdKdInfo
    /// </summary>
    public class NumCdKdInfo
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
        /// 防反传：1 启用，0 不启用
        /// </summary>
        public int psbkSta { get; set; }
        /// <summary>
        /// 节假日可入场：1 可以，0 禁入
        /// </summary>
        public int feteDaySta { get; set; }
        /// <summary>
        /// 双休日可入场：1 可以，0 禁入
        /// </summary>
        public int restDaySta { get; set; }
        /// <summary>
        /// 每次充值的次数
        /// </summary>
        public int number { get; set; }
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal shouldPay { get; set; }
    }
}
