using System;

namespace PMS.Model.Communication
{
    /// <summary>
    /// 缴费机「基础配置」：设备信息、所属车场，及各项系统设置最近一次下发的时间
    /// </summary>
    public class BaseConfig
    {
        /// <summary>
        /// 缴费机编号
        /// </summary>
        public string PayStationID { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 设备序列号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 所属车道设备地址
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
        /// 启用状态
        /// </summary>
        public int DelState { get; set; }
        /// <summary>
        /// 是否中央缴费机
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
        /// <summary>
        /// 停车场名称
        /// </summary>
        public string ParkName { get; set; }
        /// <summary>
        /// 终端注册的软件版本号
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// PC信息最近更新时间
        /// </summary>
        public DateTime? PcInfoTm { get; set; }
        /// <summary>
        /// 系统配置最近更新时间
        /// </summary>
        public DateTime? ConfigurationInfoTm { get; set; }
        /// <summary>
        /// 票号设置最近更新时间
        /// </summary>
        public DateTime? InitTckInfoTm { get; set; }
        /// <summary>
        /// 所用小票格式编号
        /// </summary>
        public string SlipID { get; set; }
        /// <summary>
        /// 小票格式最近更新时间
        /// </summary>
        public DateTime? SlipFormationTm { get; set; }
        /// <summary>
        /// 所用票据格式编号
        /// </summary>
        public string TicketID { get; set; }
        /// <summary>
        /// 票据格式最近更新时间
        /// </summary>
        public DateTime? TicketFormatTm { get; set; }
        /// <summary>
        /// IC卡初始化设置最近更新时间
        /// </summary>
        public DateTime? ICInitTm { get; set; }
        /// <summary>
        /// 设备模块启用设置最近更新时间
        /// </summary>
        public DateTime? DevModuleEnableTm { get; set; }
    }
}
