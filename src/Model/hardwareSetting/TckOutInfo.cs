namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 入口出票设备设置（TckOutInfo）
    /// </summary>
    public class TckOutInfo
    {
        /// <summary>
        /// 设备地址（主键）
        /// </summary>
        public string devAdr { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string devName { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
        /// <summary>
        /// 出票方式
        /// </summary>
        public int tckType { get; set; }
        /// <summary>
        /// 入场票据模板编号（TicketFormat.ticketID）
        /// </summary>
        public int ticketID { get; set; }
        /// <summary>
        /// 状态：1 启用，0 停用
        /// </summary>
        public int Status { get; set; }
    }
}
