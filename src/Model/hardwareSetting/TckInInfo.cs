namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 出口收票设备设置（TckInInfo）
    /// </summary>
    public class TckInInfo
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
        /// 收票方式
        /// </summary>
        public int tckType { get; set; }
        /// <summary>
        /// 收费小票模板编号（SlipFormation.slipID）
        /// </summary>
        public int slipID { get; set; }
        /// <summary>
        /// 状态：1 启用，0 停用
        /// </summary>
        public int Status { get; set; }
    }
}
