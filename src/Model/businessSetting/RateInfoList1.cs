namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 一级费率（普通收费规则组）RateInfoList1
    /// </summary>
    public class RateInfoList1
    {
        /// <summary>
        /// 主键（本地ID，区域费率ID "1"+id 指向它，二级时段的 rate1_id 指向它）
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 费率名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 折扣系数（金额乘以此值）
        /// </summary>
        public float promotion { get; set; }
        /// <summary>
        /// 免费时间（分钟）
        /// </summary>
        public int freeTm { get; set; }
        /// <summary>
        /// 首日封顶金额
        /// </summary>
        public float fstDayMon { get; set; }
        /// <summary>
        /// 次日封顶金额
        /// </summary>
        public float thenDayMon { get; set; }
        /// <summary>
        /// 最高收费金额
        /// </summary>
        public float maxMon { get; set; }
        /// <summary>
        /// 是否启用最高收费（1 启用）
        /// </summary>
        public int isMaxMon { get; set; }
        /// <summary>
        /// 计费方式（0..4）
        /// </summary>
        public int isForBuss { get; set; }
        /// <summary>
        /// 是否区分时段（0 不分，1 分时段，2 累计多时段）
        /// </summary>
        public int isMutiTm { get; set; }
        /// <summary>
        /// 状态（云端下发，原样保存）
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 云端费率编号（"CS..."），云端新增/更新的键
        /// </summary>
        public string RateOneID { get; set; }
        /// <summary>
        /// 是否按首时段计算（0/1）
        /// </summary>
        public int calWithFirstPeriod { get; set; }
        /// <summary>
        /// 免费时间计算方式
        /// </summary>
        public int freeTimeCalType { get; set; }
        /// <summary>
        /// 按次计费的时间点（HH:mm:ss，空为不按次）
        /// </summary>
        public string timePoint { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
