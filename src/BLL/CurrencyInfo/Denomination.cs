/*
 * Business-layer facade for currency denominations that passes every call to one
 * DenominationSqlHandle. NewAdd and Delete turn the handler's boolean into 1 for success and 0 for
 * failure, in line with the int results of Currency. The other methods return the handler's values
 * unchanged.
 */
using MySqlDAL.CurrencyInfo;
using System.Data;

namespace PMS.BLL.CurrencyInfo
{
    public class Denomination
    {
        private readonly DenominationSqlHandle dal = new DenominationSqlHandle();

        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }

        public DataSet GetDenomination(string CurrencyName, string CurrencyID, string type, string currencyType)
        {
            return dal.GetDenomination(CurrencyName, CurrencyID, type, currencyType);
        }

        public void ADD_downDevAdr(string devAdr, string denominationID)
        {
            dal.ADD_downDevAdr(devAdr, denominationID);
        }

        public string GetDenominationID(string CurrencyValue)
        {
            return dal.GetDenominationID(CurrencyValue);
        }

        public int NewAdd(string CurrencyID, string type, string currencyType, string isAvailable, string denomination)
        {
            // A true from the handler becomes 1 and a false becomes 0.
            return dal.NewAdd(CurrencyID, type, currencyType, isAvailable, denomination) ? 1 : 0;
        }

        public int Delete(string CurrencyID, string type, string currencyType, decimal denomination)
        {
            // Delete matches on currency, type, currency type and a decimal amount, while NewAdd
            // takes the amount as a string.
            return dal.Delete(CurrencyID, type, currencyType, denomination) ? 1 : 0;
        }

        public DataSet Get_DenominationCheck()
        {
            return dal.Get_DenominationCheck();
        }
    }
}
