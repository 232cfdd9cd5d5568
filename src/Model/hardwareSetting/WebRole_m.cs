namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 网页角色
    /// </summary>
    public class WebRole_m
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 角色编号
        /// </summary>
        public string RoleID { get; set; }
        /// <summary>
        /// 角色名称
        /// </summary>
        public string RoleName { get; set; }
        /// <summary>
        /// 网页菜单ID（逗号分隔，WebPower.Id）
        /// </summary>
        public string RolePages { get; set; }
        /// <summary>
        /// 移动端页面（逗号分隔）
        /// </summary>
        public string RolePages_m { get; set; }
        /// <summary>
        /// 报表页面（逗号分隔）
        /// </summary>
        public string RolePages_Rpt { get; set; }
        /// <summary>
        /// 状态 1：有效 0：失效
        /// </summary>
        public int Status { get; set; }
    }
}
