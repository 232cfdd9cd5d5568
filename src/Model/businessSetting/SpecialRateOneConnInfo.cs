namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 二级特殊费率（按序号的每段时长及金额）SpecialRateOneConnInfo
    /// </summary>
    public class SpecialRateOneConnInfo
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 所属一级特殊费率的本地ID（SpecialRateInfoOne.id）
        /// </summary>
        public int father_id { get; set; }
        /// <summary>
        /// 每段金额
        /// </summary>
        public float perMon { get; set; }
        /// <summary>
        /// 段序号
        /// </summary>
        public int perOrder { get; set; }
        /// <summary>
        /// 每段时长（分钟）
        /// </summary>
        public int perTm { get; set; }
        /// <summary>
        /// 所属一级特殊费率的云端编号（SpecialRateInfoOne.RateOneID）
        /// </summary>
        public string RateOneId { get; set; }
    }
}
