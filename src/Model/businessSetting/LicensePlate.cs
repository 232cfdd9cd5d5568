namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 卡片绑定的车牌（取自车卡基本信息 AllCdInfo）
    /// </summary>
    public class LicensePlate
    {
        /// <summary>
        /// 卡号
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string carNum { get; set; }
        /// <summary>
        /// 卡类别：1 临时，2 月租，3 储值
        /// </summary>
        public int cdKdTag { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
