namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 节假日设置 FeteDayInfo
    /// </summary>
    public class FeteDayInfo
    {
        /// <summary>
        /// 节日名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 日期，格式 yyyy-MM-dd
        /// </summary>
        public string theDay { get; set; }
        /// <summary>
        /// 折扣
        /// </summary>
        public decimal Discount { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
