namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 二级费率（一级费率下的时段）RateInfoList2
    /// </summary>
    public class RateInfoList2
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 所属一级费率的本地ID（RateInfoList1.id）
        /// </summary>
        public int rate1_id { get; set; }
        /// <summary>
        /// 所属一级费率的云端编号（RateInfoList1.RateOneID）
        /// </summary>
        public string RateOneID { get; set; }
        /// <summary>
        /// 时段开始（HH:mm:ss）
        /// </summary>
        public string bgnTm { get; set; }
        /// <summary>
        /// 时段结束（HH:mm:ss）
        /// </summary>
        public string overTm { get; set; }
        /// <summary>
        /// 基准时间（分钟）
        /// </summary>
        public int baseTm { get; set; }
        /// <summary>
        /// 基准金额
        /// </summary>
        public float baseMon { get; set; }
        /// <summary>
        /// 增值时间（分钟）
        /// </summary>
        public int addTm { get; set; }
        /// <summary>
        /// 增值金额
        /// </summary>
        public float addMon { get; set; }
        /// <summary>
        /// 次增加时间（分钟）
        /// </summary>
        public int addTwoTm { get; set; }
        /// <summary>
        /// 次增加金额
        /// </summary>
        public float addTwoMon { get; set; }
        /// <summary>
        /// 是否启用时段最高收费（1 启用）
        /// </summary>
        public int isMaxMon { get; set; }
        /// <summary>
        /// 时段最高收费金额
        /// </summary>
        public float maxMon { get; set; }
        /// <summary>
        /// 免费时间（分钟）
        /// </summary>
        public int freeTime { get; set; }
        /// <summary>
        /// 状态（云端下发，原样保存）
        /// </summary>
        public int Status { get; set; }
    }
}
