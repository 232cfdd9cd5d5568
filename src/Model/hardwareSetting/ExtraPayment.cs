namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 缴费项（缴费机上出售的额外收费项目）
    /// </summary>
    public class ExtraPayment
    {
        /// <summary>
        /// 主键，-1 表示新增
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 缴费项名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal price { get; set; }
        /// <summary>
        /// 扩展字段
        /// </summary>
        public string extend { get; set; }
        /// <summary>
        /// 扩展字段1
        /// </summary>
        public string extend1 { get; set; }
    }
}
