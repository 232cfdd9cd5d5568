namespace PMS.Common
{
    /// <summary>
    /// 设备故障信息
    /// </summary>
    public class ErrorFaultMsg
    {
        /// <summary>
        /// 一条故障：故障模块、故障码、故障描述
        /// </summary>
        public class Fault
        {
            /// <summary>
            /// 故障模块（纸币器、硬币器、打印机…）
            /// </summary>
            public string moduleName { get; set; }
            /// <summary>
            /// 故障码
            /// </summary>
            public string faultCode { get; set; }
            /// <summary>
            /// 故障描述
            /// </summary>
            public string faultMsg { get; set; }
        }
    }
}
