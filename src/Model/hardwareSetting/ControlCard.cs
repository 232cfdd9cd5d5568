namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// LED控制卡（ControlCard）
    /// </summary>
    public class ControlCard
    {
        /// <summary>
        /// 控制卡地址（主键，自增）
        /// </summary>
        public int CardAddress { get; set; }
        /// <summary>
        /// 控制卡类型
        /// </summary>
        public int CardType { get; set; }
        /// <summary>
        /// 通讯方式：1 网口
        /// </summary>
        public int CommunicationMode { get; set; }
        /// <summary>
        /// 控制卡IP
        /// </summary>
        public string IpAddress { get; set; }
        /// <summary>
        /// 网络端口
        /// </summary>
        public int NetPort { get; set; }
        /// <summary>
        /// 串口波特率（现用作LED标题）
        /// </summary>
        public string SerialBaud { get; set; }
        /// <summary>
        /// 屏高
        /// </summary>
        public int ScreemHeight { get; set; }
        /// <summary>
        /// 屏宽
        /// </summary>
        public int ScreemWidth { get; set; }
        /// <summary>
        /// LED类型（GetListbyArea 的 flag）
        /// </summary>
        public string addStr1 { get; set; }
        /// <summary>
        /// 名称（所属设备地址）
        /// </summary>
        public string addStr2 { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
