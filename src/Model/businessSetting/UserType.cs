namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 用户类型（特殊计费）UserType：平日、节假日、双休日费率
    /// </summary>
    public class UserType
    {
        /// <summary>
        /// 用户类型编号
        /// </summary>
        public string UserTypeID { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 平日费率
        /// </summary>
        public string rateId { get; set; }
        /// <summary>
        /// 节假日费率
        /// </summary>
        public string feteDay_rateId { get; set; }
        /// <summary>
        /// 双休日费率
        /// </summary>
        public string restDay_rateId { get; set; }
    }
}
