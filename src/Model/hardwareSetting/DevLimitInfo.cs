namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 车道限行设置 DevLimitInfo：各卡类 1 禁止通行，0 允许
    /// </summary>
    public class DevLimitInfo
    {
        public string DevAdr { get; set; }
        /// <summary>
        /// 临停车
        /// </summary>
        public int TempCard { get; set; }
        /// <summary>
        /// 月租车
        /// </summary>
        public int MonthCard { get; set; }
        /// <summary>
        /// 充值车
        /// </summary>
        public int AddMonCard { get; set; }
        /// <summary>
        /// ETC车
        /// </summary>
        public int ETCCard { get; set; }
        /// <summary>
        /// 新能源临停车
        /// </summary>
        public int NumCard { get; set; }
        /// <summary>
        /// 商务车
        /// </summary>
        public int BusinessCard { get; set; }
    }
}
