namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 通讯设备管理 CommunicateDevManager
    /// </summary>
    public class CommunicateDevManager
    {
        public int id { get; set; }
        /// <summary>
        /// 设备地址
        /// </summary>
        public string devAdr { get; set; }
        public string devName { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public string devType { get; set; }
        /// <summary>
        /// 设备IP
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// 视频IP
        /// </summary>
        public string VedioIP { get; set; }
        /// <summary>
        /// 状态：1 启用，0 停用
        /// </summary>
        public int status { get; set; }
    }
}
