namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：停车场数据维护
    /// </summary>
    public interface IParkDataOperate
    {
        /// <summary>
        /// 删除过期月卡及其关联数据
        /// </summary>
        bool MonthPackage_Delete();
    }
}
