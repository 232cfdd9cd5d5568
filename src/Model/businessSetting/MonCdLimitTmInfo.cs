namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 月卡限行时段 MonCdLimitTmInfo（按星期，每天为 "|" 分隔的时段串；属于月卡类型 kd_id/MonKdID 或区域规则 RuleId）
    /// </summary>
    public class MonCdLimitTmInfo
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 月卡类型编号（MonCdKdInfo.id）
        /// </summary>
        public int kd_id { get; set; }
        /// <summary>
        /// 星期日
        /// </summary>
        public string Sunday { get; set; }
        /// <summary>
        /// 星期一
        /// </summary>
        public string Monday { get; set; }
        /// <summary>
        /// 星期二
        /// </summary>
        public string Tuesday { get; set; }
        /// <summary>
        /// 星期三
        /// </summary>
        public string Wednesday { get; set; }
        /// <summary>
        /// 星期四
        /// </summary>
        public string Thursday { get; set; }
        /// <summary>
        /// 星期五
        /// </summary>
        public string Friday { get; set; }
        /// <summary>
        /// 星期六
        /// </summary>
        public string Saturday { get; set; }
        /// <summary>
        /// 限行日
        /// </summary>
        public string LimDay { get; set; }
        /// <summary>
        /// 月卡类型（套餐）编号
        /// </summary>
        public string MonKdID { get; set; }
        /// <summary>
        /// 节假日是否免费
        /// </summary>
        public string IsFreeHolidays { get; set; }
        /// <summary>
        /// 区域规则编号
        /// </summary>
        public string RuleId { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
