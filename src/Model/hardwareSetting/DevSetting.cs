namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 开闸关联：管理PC ↔ 闸口设备 DevSetting
    /// </summary>
    public class DevSetting
    {
        public int id { get; set; }
        /// <summary>
        /// 设备地址
        /// </summary>
        public string devAdr { get; set; }
        /// <summary>
        /// 管理PC编号
        /// </summary>
        public string pcAdr { get; set; }
        /// <summary>
        /// 状态：1 启用，0 停用
        /// </summary>
        public int status { get; set; }
    }
}
