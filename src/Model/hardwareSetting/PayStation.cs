namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 缴费机（自助缴费设备）PayStation
    /// </summary>
    public class PayStation
    {
        /// <summary>
        /// 缴费机编号（主键，为空时由管理端生成 车场编号+"_PS…"）
        /// </summary>
        public string PayStationID { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 设备序列号（终端注册时按此查找）
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 所属车道设备地址（DevConnDevInfo.devAdr）
        /// </summary>
        public string ParkingAreaID { get; set; }
        /// <summary>
        /// 心跳间隔（秒）
        /// </summary>
        public int HeartbeatInterval { get; set; }
        /// <summary>
        /// 缴费后允许离场时间（分钟）
        /// </summary>
        public int LeaveTm { get; set; }
        /// <summary>
        /// 启用状态（1 启用，0 停用）
        /// </summary>
        public int DelState { get; set; }
        /// <summary>
        /// 是否中央缴费机（0 安装在车道的一体机）
        /// </summary>
        public int IsCenter { get; set; }
        /// <summary>
        /// 设备IP
        /// </summary>
        public string DevIP { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkInfoID { get; set; }
    }
}
