/*
 * Declares data access for merchants keyed by a code string, with delete by int id and three list
 * overloads.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 商户
    /// </summary>
    public interface ITradeCompanySqlHandle
    {
        bool Exists(string code);
        int Add(PMS.Model.businessSetting.TradeCompany model);
        int Update(PMS.Model.businessSetting.TradeCompany model);
        int Delete(int id);
        PMS.Model.businessSetting.TradeCompany GetModel(string code);
        DataSet GetList(string strWhere);
        DataSet GetList();
        DataSet GetList(int Top, string strWhere, string filedOrder);
        /// <summary>
        /// AddTradeCompanyMon and PayTradeCompanyMon take the same code and decimal amount.
        /// AddDiscountReel takes an int value.
        /// </summary>
        int AddTradeCompanyMon(string code, decimal money);
        int PayTradeCompanyMon(string code, decimal money);
        int AddDiscountReel(string code, int discountReel);
    }
}
