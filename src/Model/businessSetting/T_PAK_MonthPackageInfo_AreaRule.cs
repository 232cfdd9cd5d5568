namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 月卡区域规则 T_PAK_MonthPackageInfo_AreaRule（某区域内月卡的收费标准）
    /// </summary>
    public class T_PAK_MonthPackageInfo_AreaRule
    {
        /// <summary>
        /// 规则编号（RU…）
        /// </summary>
        public string RuleId { get; set; }
        /// <summary>
        /// 规则名称
        /// </summary>
        public string RuleName { get; set; }
        /// <summary>
        /// 区域编号（ParkingAreaID）
        /// </summary>
        public string AreaId { get; set; }
        /// <summary>
        /// 限行时段编号
        /// </summary>
        public string LimitTimeId { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkId { get; set; }
        /// <summary>
        /// 平日费率
        /// </summary>
        public string RateID { get; set; }
        /// <summary>
        /// 节假日费率
        /// </summary>
        public string HolidayRateID { get; set; }
        /// <summary>
        /// 周末费率
        /// </summary>
        public string WeekEndRateID { get; set; }
        /// <summary>
        /// 收费方式：0 不限制，1 全天收费，2 限制时段，3 交警，4 督办
        /// </summary>
        public int ParkType { get; set; }
        /// <summary>
        /// 结算方式：1 后结算
        /// </summary>
        public int Settle_tag { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string MUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string MTime { get; set; }
    }
}
