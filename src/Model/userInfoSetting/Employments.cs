namespace PMS.Model.userInfoSetting
{
    /// <summary>
    /// 员工
    /// </summary>
    public class Employments
    {
        /// <summary>
        /// 员工编号（主键）
        /// </summary>
        public string uCode { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string uName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string uPwd { get; set; }
        /// <summary>
        /// 角色（EmpRole.id）
        /// </summary>
        public int uRole_id { get; set; }
        /// <summary>
        /// 照片
        /// </summary>
        public string uPhoto { get; set; }
        /// <summary>
        /// 用户类型 0：系统管理员; 1:代收点收费员
        /// </summary>
        public int uAreaType { get; set; }
        /// <summary>
        /// 是否管理员
        /// </summary>
        public int isAdmin { get; set; }
        /// <summary>
        /// 网页角色（WebPower_Role.RoleID）
        /// </summary>
        public string RoleID { get; set; }
        /// <summary>
        /// 登录关联的设备地址
        /// </summary>
        public string devId { get; set; }
        /// <summary>
        /// 登录令牌
        /// </summary>
        public string Token { get; set; }
    }
}
