namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 一级特殊费率 SpecialRateInfoOne
    /// </summary>
    public class SpecialRateInfoOne
    {
        /// <summary>
        /// 主键（本地ID，区域费率ID "2"+id 指向它）
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 一级特殊费率的本地ID（读出时取自 id 列），即二级特殊费率 father_id 所指
        /// </summary>
        public int rateOneID { get; set; }
        /// <summary>
        /// 费率名称
        /// </summary>
        public string name { get; set; }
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
        /// 计费方式
        /// </summary>
        public int isForBuss { get; set; }
        /// <summary>
        /// 折扣系数
        /// </summary>
        public float promotion { get; set; }
        /// <summary>
        /// 云端特殊费率编号（"SPF..."），云端新增/更新的键
        /// </summary>
        public string RateOneID { get; set; }
        /// <summary>
        /// 状态（云端下发，原样保存）
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
