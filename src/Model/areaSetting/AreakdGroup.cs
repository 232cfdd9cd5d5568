namespace PMS.Model.areaSetting
{
    /// <summary>
    /// 区域分组
    /// </summary>
    public class AreakdGroup
    {
        /// <summary>
        /// 分组ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 分组名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 组内一级区域ID，逗号分隔
        /// </summary>
        public string areaKd1_ids { get; set; }
        /// <summary>
        /// 状态：1 启用，0 停用
        /// </summary>
        public int state { get; set; }
    }
}
