using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 车道压车数据 PressInfo：设备最近识别的车牌、照片与识别时间
    /// </summary>
    public class PressInfo
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 设备地址
        /// </summary>
        public string devAdr { get; set; }
        /// <summary>
        /// 识别车牌
        /// </summary>
        public string carNum { get; set; }
        /// <summary>
        /// 照片地址
        /// </summary>
        public string picAdr { get; set; }
        /// <summary>
        /// 识别时间（yyyy-MM-dd HH:mm:ss）
        /// </summary>
        public string addMsg { get; set; }
    }
}
