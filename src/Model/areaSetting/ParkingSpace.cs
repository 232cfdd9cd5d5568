namespace PMS.Model.areaSetting
{
    /// <summary>
    /// 区域车位信息（每个一级区域一条）
    /// </summary>
    public class ParkingSpace
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 一级区域ID
        /// </summary>
        public int areaId { get; set; }
        /// <summary>
        /// 总车位数
        /// </summary>
        public int totalNum { get; set; }
        /// <summary>
        /// 已用车位数
        /// </summary>
        public int totalUseNum { get; set; }
        /// <summary>
        /// 新能源（充电）车位数
        /// </summary>
        public int oilNum { get; set; }
        /// <summary>
        /// 已用新能源车位数
        /// </summary>
        public int oilUseNum { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 扩展字段
        /// </summary>
        public string extend { get; set; }
        /// <summary>
        /// 扩展字段1
        /// </summary>
        public string extend1 { get; set; }
    }
}
