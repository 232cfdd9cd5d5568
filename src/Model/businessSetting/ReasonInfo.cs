namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 原因（说明文字）设置 ReasonInfo
    /// </summary>
    public class ReasonInfo
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 原因内容
        /// </summary>
        public string Reason { get; set; }
        /// <summary>
        /// 原因类型
        /// </summary>
        public string ReasonType { get; set; }
    }
}
