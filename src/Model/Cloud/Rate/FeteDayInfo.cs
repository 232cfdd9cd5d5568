namespace ParkingClound.Model.Cloud.Rate
{
    /// <summary>
    /// 云端节假日查询条件：按费率查节假日
    /// </summary>
    public class FeteDayInfo
    {
        /// <summary>
        /// 费率编号（不含标识位）
        /// </summary>
        public string RateID { get; set; }
        /// <summary>
        /// 费率标识："1" 普通费率，其他为特殊费率
        /// </summary>
        public string RateFlag { get; set; }
    }
}
