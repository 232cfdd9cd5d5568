namespace PMS.Model.userInfoSetting
{
    /// <summary>
    /// 权限组
    /// </summary>
    public class ParkPmt
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 权限组名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
    }
}
