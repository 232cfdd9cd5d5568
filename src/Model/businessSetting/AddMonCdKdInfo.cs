namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 储值卡类型 AddMonCdKdInfo
    /// </summary>
    public class AddMonCdKdInfo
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
        /// 充值折扣（实收金额 / 折扣 = 到账金额）
        /// </summary>
        public decimal getDiscount { get; set; }
        /// <summary>
        /// 入场最低余额
        /// </summary>
        public decimal minEntryAmount { get; set; }
    }
}
