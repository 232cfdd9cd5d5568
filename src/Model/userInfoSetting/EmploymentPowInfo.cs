namespace PMS.Model.userInfoSetting
{
    /// <summary>
    /// 人员模块权限信息（每位一个权限，'1' 为有权限）
    /// </summary>
    public class EmploymentPowInfo
    {
        /// <summary>
        /// 员工编号（主键）
        /// </summary>
        public string uCode { get; set; }
        /// <summary>
        /// 系统设置权限
        /// </summary>
        public string sysMsg { get; set; }
        /// <summary>
        /// 硬件设置权限
        /// </summary>
        public string hardwareMsg { get; set; }
        /// <summary>
        /// 业务设置权限
        /// </summary>
        public string businessMsg { get; set; }
        /// <summary>
        /// 区域设置权限
        /// </summary>
        public string areaMsg { get; set; }
        /// <summary>
        /// 人员设置权限
        /// </summary>
        public string userMsg { get; set; }
        /// <summary>
        /// 当前消费权限
        /// </summary>
        public string nowConsumeMsg { get; set; }
        /// <summary>
        /// 历史消费权限
        /// </summary>
        public string hisConsumeMsg { get; set; }
        /// <summary>
        /// 操作日志权限
        /// </summary>
        public string doLogMsg { get; set; }
        /// <summary>
        /// 日常收费权限
        /// </summary>
        public string dayCash { get; set; }
        /// <summary>
        /// 数据管理权限
        /// </summary>
        public string dataMng { get; set; }
        /// <summary>
        /// 特殊权限（首位为代收点收费员）
        /// </summary>
        public string special { get; set; }
    }
}
