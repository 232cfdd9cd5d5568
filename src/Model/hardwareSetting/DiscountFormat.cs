namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 优免券代码前缀（DiscountFormat）
    /// </summary>
    public class DiscountFormat
    {
        /// <summary>
        /// 主键（自增）
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 优免券代码1
        /// </summary>
        public string DiscountHead1 { get; set; }
        /// <summary>
        /// 优免券代码2
        /// </summary>
        public string DiscountHead2 { get; set; }
        /// <summary>
        /// 优免券代码3
        /// </summary>
        public string DiscountHead3 { get; set; }
        /// <summary>
        /// 优免券代码4
        /// </summary>
        public string DiscountHead4 { get; set; }
        /// <summary>
        /// 优免券代码5
        /// </summary>
        public string DiscountHead5 { get; set; }
        /// <summary>
        /// 优免券代码6
        /// </summary>
        public string DiscountHead6 { get; set; }
        /// <summary>
        /// 优免券代码7
        /// </summary>
        public string DiscountHead7 { get; set; }
        /// <summary>
        /// 优免券代码8
        /// </summary>
        public string DiscountHead8 { get; set; }
        /// <summary>
        /// 优免券代码9
        /// </summary>
        public string DiscountHead9 { get; set; }
        /// <summary>
        /// 优免券代码10
        /// </summary>
        public string DiscountHead10 { get; set; }
    }
}
