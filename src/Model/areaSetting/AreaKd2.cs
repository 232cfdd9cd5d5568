namespace PMS.Model.areaSetting
{
    /// <summary>
    /// 二级区域
    /// </summary>
    public class AreaKd2
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 所属一级区域ID
        /// </summary>
        public int areaKd1_id { get; set; }
        /// <summary>
        /// 区域名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 总车位数
        /// </summary>
        public int maxCarNum { get; set; }
        /// <summary>
        /// 当前在场车辆数
        /// </summary>
        public int curCarNum { get; set; }
        /// <summary>
        /// 缴费后允许离场时间（分钟）
        /// </summary>
        public int leaveTm { get; set; }
        /// <summary>
        /// 区域等级（是否内场）
        /// </summary>
        public int isIn { get; set; }
        /// <summary>
        /// 是否有效
        /// </summary>
        public int is_valid { get; set; }
        /// <summary>
        /// 免费时间（分钟）
        /// </summary>
        public int freeTm { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
