namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 网页菜单（页面权限）
    /// </summary>
    public class WebPower_m
    {
        /// <summary>
        /// 菜单ID（主键）
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 上级菜单ID
        /// </summary>
        public string Pid { get; set; }
        /// <summary>
        /// 操作人
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// 图标
        /// </summary>
        public string Icon { get; set; }
        /// <summary>
        /// 路由地址
        /// </summary>
        public string Index { get; set; }
        /// <summary>
        /// 中文名称
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 英文名称
        /// </summary>
        public string WebName_EN { get; set; }
        /// <summary>
        /// 菜单级别
        /// </summary>
        public int KindDegree { get; set; }
        /// <summary>
        /// 排序号
        /// </summary>
        public int KindNo { get; set; }
        /// <summary>
        /// 是否显示
        /// </summary>
        public int IsShow { get; set; }
        /// <summary>
        /// 是否有新增按钮
        /// </summary>
        public int IsAdd { get; set; }
        /// <summary>
        /// 菜单类型
        /// </summary>
        public int MenuType { get; set; }
        /// <summary>
        /// 是否带默认按钮
        /// </summary>
        public int IsDefaultBtns { get; set; }
        /// <summary>
        /// 是否外链
        /// </summary>
        public int IsFrame { get; set; }
        /// <summary>
        /// 权限标识
        /// </summary>
        public string Perms { get; set; }
        /// <summary>
        /// 组件路径
        /// </summary>
        public string Component { get; set; }
        /// <summary>
        /// 权限显示名
        /// </summary>
        public string PermsShow { get; set; }
    }
}
