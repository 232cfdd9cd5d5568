namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 信道检测器 ChCtrlInfo
    /// </summary>
    public class ChCtrlInfo
    {
        public int id { get; set; }
        /// <summary>
        /// 设备地址
        /// </summary>
        public string devAdr { get; set; }
        /// <summary>
        /// 检测器地址
        /// </summary>
        public string ctrlAdr { get; set; }
        /// <summary>
        /// 检测器名称
        /// </summary>
        public string ctrlName { get; set; }
        /// <summary>
        /// 信道中是否有车：1 有车，0 无车
        /// </summary>
        public int hasCar { get; set; }
        /// <summary>
        /// 状态：1 启用，0 停用
        /// </summary>
        public int status { get; set; }
    }
}
