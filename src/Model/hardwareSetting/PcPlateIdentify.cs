using System;

namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 车牌识别相机 ↔ PC 关联 PcPlateIdentify
    /// </summary>
    public class PcPlateIdentify
    {
        public int id { get; set; }
        /// <summary>
        /// 相机通道编号
        /// </summary>
        public string videoCode { get; set; }
        /// <summary>
        /// 设备地址
        /// </summary>
        public string devAdr { get; set; }
        /// <summary>
        /// 相机IP
        /// </summary>
        public string devIP { get; set; }
        /// <summary>
        /// 关联PC编号 pcAdr
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 相机序列号（小写）
        /// </summary>
        public string CameraSerialno { get; set; }
        /// <summary>
        /// 状态：1 启用，0 停用
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 最近一次扫描/上报时间
        /// </summary>
        public DateTime? DownTime { get; set; }
    }
}
