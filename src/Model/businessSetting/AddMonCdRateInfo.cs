namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 储值卡类型费率段 AddMonCdRateInfo：停车时长在 [bgnTm, endTm] 分钟内收 payMon
    /// </summary>
    public class AddMonCdRateInfo
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 储值卡类型编号（AddMonCdKdInfo.id）
        /// </summary>
        public int AddMonKdID { get; set; }
        /// <summary>
        /// 时长段开始（分钟）
        /// </summary>
        public int bgnTm { get; set; }
        /// <summary>
        /// 时长段结束（分钟）
        /// </summary>
        public int endTm { get; set; }
        /// <summary>
        /// 收费金额
        /// </summary>
        public decimal payMon { get; set; }
    }
}
