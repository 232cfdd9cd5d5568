/*
 * Forwards TradeCompanyAddMonTemp records to an ITradeCompanyAddMonTempSqlHandle from
 * DALFactory.DataAccess, offering only Add and Delete by id, each returning the handler's int
 * result.
 */
using PMS.Model.businessSetting;
using IDAL.businessSetting;

namespace PMS.BLL.businessSetting
{
    public class TradeCompanyAddMonTempBusiness
    {
        private readonly ITradeCompanyAddMonTempSqlHandle dal = DALFactory.DataAccess.TradeCompanyAddMonTempSqlHandle();
        public TradeCompanyAddMonTempBusiness()
        { }

        public int Add(PMS.Model.businessSetting.TradeCompanyAddMonTemp model)
        {
            return dal.Add(model);
        }

        public int Delete(int id)
        {
            return dal.Delete(id);
        }
    }
}
