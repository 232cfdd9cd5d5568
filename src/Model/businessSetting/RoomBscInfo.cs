namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 房间信息 RoomBscInfo
    /// </summary>
    public class RoomBscInfo
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 房间类型编号（RoomKdInfo.id）
        /// </summary>
        public int kd_id { get; set; }
        /// <summary>
        /// 房间名称
        /// </summary>
        public string roomName { get; set; }
        /// <summary>
        /// 房间状态
        /// </summary>
        public string roomStatus { get; set; }
    }
}
