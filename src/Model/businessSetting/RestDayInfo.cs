/*
 * Stores one park's rest-day pattern as seven int flags, one per weekday, tied to the park by
 * ParkID and identified by RestID.
 */
namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 双休日（休息日）设置 RestDayInfo：每个星期几一列，1 为休息日，0 为工作日
    /// </summary>
    public class RestDayInfo
    {
        public int Monday { get; set; }
        public int Tuesday { get; set; }
        public int Wednesday { get; set; }
        public int Thursday { get; set; }
        public int Friday { get; set; }
        /// <summary>
        /// A usual weekend is Saturday = 1 and Sunday = 1, with the other five days at 0.
        /// </summary>
        public int Saturday { get; set; }
        public int Sunday { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
        /// <summary>
        /// 休息日设置编号
        /// </summary>
        public string RestID { get; set; }
    }
}
