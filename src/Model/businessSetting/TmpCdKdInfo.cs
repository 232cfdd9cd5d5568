namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 临时卡类型 TmpCdKdInfo（含渠道类型、费率和结算方式）
    /// </summary>
    public class TmpCdKdInfo
    {
        /// <summary>
        /// 类型编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 渠道类型（GetListZL 按此筛选）
        /// </summary>
        public int cdType { get; set; }
        /// <summary>
        /// 费率编号
        /// </summary>
        public int rateId { get; set; }
        /// <summary>
        /// 结算标志（SETTLE_TAG）
        /// </summary>
        public int settle_tag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
    }
}
