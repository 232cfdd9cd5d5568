namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 区域小票设置 AreaSlipSetting：区域使用的小票格式
    /// </summary>
    public class AreaSlipSetting
    {
        public int ID { get; set; }
        /// <summary>
        /// 设置编号
        /// </summary>
        public string ASID { get; set; }
        /// <summary>
        /// 区域编号 AreaKd1.id
        /// </summary>
        public int AreaID { get; set; }
        /// <summary>
        /// 小票格式编号 SlipFormation.slipID
        /// </summary>
        public int SlipID { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
