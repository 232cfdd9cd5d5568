/*
 * Declares add, and delete by int id, for stored-value card top-up temp records.
 */
namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 储值卡充值记录（临时表）
    /// </summary>
    public interface IAddMonCdAddMonInfoTempSqlHandle
    {
        int Add(PMS.Model.businessSetting.AddMonCdAddMonInfoTemp model);
        int Delete(int id);
    }
}
