namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// LED车位显示屏分区（LEDInfo）
    /// </summary>
    public class LEDInfo
    {
        /// <summary>
        /// 主键（自增）
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 屏名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 所属控制卡地址（ControlCard.CardAddress）
        /// </summary>
        public int cardAdr { get; set; }
        /// <summary>
        /// 分区高
        /// </summary>
        public int screeHeight { get; set; }
        /// <summary>
        /// 分区宽
        /// </summary>
        public int screeWidth { get; set; }
        /// <summary>
        /// 分区X坐标
        /// </summary>
        public int x_index { get; set; }
        /// <summary>
        /// 分区Y坐标
        /// </summary>
        public int y_index { get; set; }
        /// <summary>
        /// 显示的一级区域编号（AreaKd1.id）
        /// </summary>
        public string area { get; set; }
        /// <summary>
        /// 方向（-1 时以红色显示）
        /// </summary>
        public int direction { get; set; }
    }
}
