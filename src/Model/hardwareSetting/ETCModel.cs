namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// ETC读写器IP设置 ETC
    /// </summary>
    public class ETCModel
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
        /// ETC读写器IP
        /// </summary>
        public string devIP { get; set; }
        /// <summary>
        /// 读写器（天线）编号
        /// </summary>
        public string videoCode { get; set; }
        /// <summary>
        /// 状态：1 启用，0 停用
        /// </summary>
        public int status { get; set; }
    }
}
