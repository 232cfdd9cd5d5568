namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层 缴费机缴费明细
    /// </summary>
    public interface IPSPayDetil
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        int Add(PMS.Model.hardwareSetting.PSPaydetail model);
    }
}
