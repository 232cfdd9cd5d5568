using System;

namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 设备故障信息 FaultMsg
    /// </summary>
    public class FaultMsg
    {
        public int id { get; set; }
        /// <summary>
        /// 设备地址
        /// </summary>
        public string devAdr { get; set; }
        /// <summary>
        /// 故障类型
        /// </summary>
        public string faultType { get; set; }
        /// <summary>
        /// 故障内容
        /// </summary>
        public string faultMsg { get; set; }
        /// <summary>
        /// 故障时间
        /// </summary>
        public DateTime faultTm { get; set; }
    }
}
