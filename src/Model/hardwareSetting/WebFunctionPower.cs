namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 网页功能权限
    /// </summary>
    public class WebFunctionPower
    {
        /// <summary>
        /// 上级ID（空为全部）
        /// </summary>
        public string ParentID { get; set; }
    }
}
