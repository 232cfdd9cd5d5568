namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 特殊计费用户类型（每笔交易）TempDealUserTypeInfo
    /// </summary>
    public class TempDealUserTypeInfo
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string cd_id { get; set; }
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string serialNum { get; set; }
        /// <summary>
        /// 用户类型
        /// </summary>
        public int userType { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string value { get; set; }
        public string AddMsg1 { get; set; }
        public string AddMsg2 { get; set; }
        public string AddMsg3 { get; set; }
    }
}
