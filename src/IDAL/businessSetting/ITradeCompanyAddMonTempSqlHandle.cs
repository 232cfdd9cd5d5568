/*
 * Declares add, and delete by int id, for merchant top-up temp records.
 */
namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 商户充值临时记录
    /// </summary>
    public interface ITradeCompanyAddMonTempSqlHandle
    {
        int Add(PMS.Model.businessSetting.TradeCompanyAddMonTemp model);
        int Delete(int id);
    }
}
