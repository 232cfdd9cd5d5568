namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 管理端/客户端PC信息 PcInfo
    /// </summary>
    public class PcInfo
    {
        public int id { get; set; }
        /// <summary>
        /// PC编号
        /// </summary>
        public string pcAdr { get; set; }
        public string pcName { get; set; }
        /// <summary>
        /// LED串口
        /// </summary>
        public string LEDCom { get; set; }
        /// <summary>
        /// PC的IP
        /// </summary>
        public string devCom { get; set; }
        public string readCdCom { get; set; }
        /// <summary>
        /// 通讯服务器 地址:端口
        /// </summary>
        public string readCdDev { get; set; }
        /// <summary>
        /// 0 服务端，其它为客户端
        /// </summary>
        public int videoModel { get; set; }
        public string ReadCitizenCom { get; set; }
        public string ReadICCom { get; set; }
        public int hasTckIn { get; set; }
        public int tckInOffline { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
        /// <summary>
        /// 客户端类型（如 PM8）
        /// </summary>
        public string DevType { get; set; }
    }
}
