/*
 * Business-layer facade for currency records. Every method passes its arguments unchanged to one
 * CurrencySqlHandle and returns its result, so all querying and SQL live in that data-access
 * class. Overloads differ only in which columns they pass: the shorter Add and Update leave out
 * exchange rate and symbol.
 */
using MySqlDAL.CurrencyInfo;
using System.Data;

namespace PMS.BLL.CurrencyInfo
{
    public class Currency
    {
        /// <summary>
        /// One data-access handler per Currency instance, created with the object.
        /// </summary>
        private readonly CurrencySqlHandle dal = new CurrencySqlHandle();

        public DataSet GetList()
        {
            return dal.GetList();
        }

        public void ADD_downDevAdr(string devAdr, string currencyID)
        {
            dal.ADD_downDevAdr(devAdr, currencyID);
        }

        /// <summary>
        /// strWhere goes to the data layer as it is, and the filtering rules live there.
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }

        public int Add(string CurrencyName, int isMajor, decimal exchangeRate, string currencySymbol)
        {
            return dal.Add(CurrencyName, isMajor, exchangeRate, currencySymbol);
        }

        public int NewAdd(string CurrencyName, int isMajor, decimal exchangeRate, string currencySymbol)
        {
            return dal.NewAdd(CurrencyName, isMajor, exchangeRate, currencySymbol);
        }

        public int Add(string CurrencyName, int isMajor)
        {
            return dal.Add(CurrencyName, isMajor);
        }

        public int Update(string CurrencyName, int isMajor, decimal exchangeRate, string CurrencyID)
        {
            return dal.Update(CurrencyName, isMajor, exchangeRate, CurrencyID);
        }

        public int Update(string CurrencyName, int isMajor, string CurrencyID)
        {
            return dal.Update(CurrencyName, isMajor, CurrencyID);
        }

        public int Delete(string currencyID)
        {
            return dal.Delete(currencyID);
        }

        /// <summary>
        /// The parameterless overload calls the data layer's parameterless Delete, which decides
        /// its scope.
        /// </summary>
        public int Delete()
        {
            return dal.Delete();
        }

        public DataSet GetListBycurrencyName()
        {
            return dal.GetListBycurrencyName();
        }
    }
}
