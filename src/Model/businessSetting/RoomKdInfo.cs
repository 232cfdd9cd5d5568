namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 房间类型 RoomKdInfo
    /// </summary>
    public class RoomKdInfo
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 设备信息
        /// </summary>
        public string devInfo { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal price { get; set; }
        /// <summary>
        /// 押金
        /// </summary>
        public decimal deposit { get; set; }
    }
}
