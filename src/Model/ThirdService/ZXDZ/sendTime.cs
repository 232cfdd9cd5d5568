namespace PMS.Model.ThirdService.ZXDZ
{
    /// <summary>
    /// 第三方下发的缴费后离场时间
    /// </summary>
    public class sendTime
    {
        /// <summary>
        /// 二级区域ID，0 表示该车场全部二级区域
        /// </summary>
        public int areaId { get; set; }
        /// <summary>
        /// 停车场编号，空表示不限
        /// </summary>
        public string ParkID { get; set; }
        /// <summary>
        /// 缴费后允许离场时间（分钟）
        /// </summary>
        public int leaveTm { get; set; }
    }
}
