namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 车道设备信息 DevConnDevInfo（设备地址 → 区域、类型、IP、相机）
    /// </summary>
    public class DevConnDevInfo
    {
        public int id { get; set; }
        /// <summary>
        /// 设备地址（编号）
        /// </summary>
        public string devAdr { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string devName { get; set; }
        /// <summary>
        /// 设备类型：出票机（"1"，入口）、验票机（出口）……
        /// </summary>
        public string devTag { get; set; }
        /// <summary>
        /// 设备通道方向
        /// </summary>
        public string devWay { get; set; }
        /// <summary>
        /// 通道所属二级区域编号（AreaId 为 0 时使用）
        /// </summary>
        public int devwayId { get; set; }
        /// <summary>
        /// 设备状态：0 开启，1 关闭
        /// </summary>
        public int devStatus { get; set; }
        /// <summary>
        /// 启用标志：1 启用，0 停用
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 二级区域编号 AreaKd2.id
        /// </summary>
        public int AreaId { get; set; }
        /// <summary>
        /// 一级区域编号 AreaKd1.id
        /// </summary>
        public int areaKd1_id { get; set; }
        /// <summary>
        /// 区域名称
        /// </summary>
        public string areaName { get; set; }
        /// <summary>
        /// 云平台区域编号 AreaKd1.ParkingAreaID
        /// </summary>
        public string ParkingAreaID { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
        /// <summary>
        /// 关联票箱设备地址
        /// </summary>
        public string tckDevAdr { get; set; }
        /// <summary>
        /// 关联读卡设备地址
        /// </summary>
        public string cdDevAdr { get; set; }
        /// <summary>
        /// 服务端PC
        /// </summary>
        public string ServerPC { get; set; }
        /// <summary>
        /// 客户端PC
        /// </summary>
        public string ClientPC { get; set; }
        /// <summary>
        /// 设备IP
        /// </summary>
        public string DevIP { get; set; }
        /// <summary>
        /// 抓拍相机IP
        /// </summary>
        public string AlarmIP { get; set; }
        /// <summary>
        /// 备用相机IP
        /// </summary>
        public string BackUpCameraIP { get; set; }
        /// <summary>
        /// ETC读写器IP
        /// </summary>
        public string ETCIP { get; set; }
        /// <summary>
        /// 对讲（呼叫）设备IP
        /// </summary>
        public string callIp { get; set; }
        /// <summary>
        /// 内置4G模组平台ID
        /// </summary>
        public string InternetModuleID { get; set; }
        /// <summary>
        /// 健康码设备编号
        /// </summary>
        public string HealthCode_Id { get; set; }
        /// <summary>
        /// 相机类型
        /// </summary>
        public string cameraType { get; set; }
        public string cameraUserName { get; set; }
        public string cameraPassword { get; set; }
        /// <summary>
        /// 相机序列号
        /// </summary>
        public string CameraSerialno { get; set; }
    }
}
