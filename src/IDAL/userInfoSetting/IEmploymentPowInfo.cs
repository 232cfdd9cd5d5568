namespace IDAL.userInfoSetting
{
    /// <summary>
    /// 接口层 人员模块权限信息
    /// </summary>
    public interface IEmploymentPowInfo
    {
        /// <summary>
        /// 保存一个员工的权限信息（无则新增）
        /// </summary>
        bool Update(PMS.Model.userInfoSetting.EmploymentPowInfo model);
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        PMS.Model.userInfoSetting.EmploymentPowInfo GetModel(string uCode);
    }
}
