namespace PMS.Model.sysSetting
{
    /// <summary>
    /// 系统显示设置（功能开关）
    /// </summary>
    public class SysShow
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int SysID { get; set; }
        /// <summary>
        /// 功能开关串，每位一个开关（'1' 为开）
        /// </summary>
        public string sysType { get; set; }
        /// <summary>
        /// 上传设置，逗号分隔的 0/1
        /// </summary>
        public string chgeUserInfo { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
