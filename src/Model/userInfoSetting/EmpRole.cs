namespace PMS.Model.userInfoSetting
{
    /// <summary>
    /// 员工角色
    /// </summary>
    public class EmpRole
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 角色名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 所属权限组（ParkPmt.id）
        /// </summary>
        public int pmtId { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
    }
}
