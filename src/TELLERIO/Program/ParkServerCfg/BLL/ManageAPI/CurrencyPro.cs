/*
 * Handles currency settings as JSON requests: the main currency, an optional assisted currency,
 * their denominations, and lookups of both. UpdateConfig writes the main currency first and then
 * either writes or deletes the assisted one, so a failure in the second step leaves the first
 * already saved. UpdateDenomination pairs two comma-separated lists by position and saves one row
 * per denomination. The getters return the first result table with a totalCount, or a fixed
 * failure message, which they also return on any exception.
 */
using System.Data;
using BLL.ManageAPI;
using MySqlDAL.CurrencyInfo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.businessSetting;
using PMS.Common;
using PMS.Model.businessSetting;
namespace BLL.ManageAPI
{
    public class CurrencyPro : BaseAPI
    {
        public static readonly CurrencyPro instance = new CurrencyPro();
        private static readonly CurrencySqlHandle currencybll = new CurrencySqlHandle();
        /// <summary>
        /// Unlike the static currency handler, this handler belongs to the instance, though callers
        /// reach it through the shared singleton.
        /// </summary>
        private DenominationSqlHandle Denominationbll = new DenominationSqlHandle();
        public JObject GetModel()
        {
            try
            {
                DataSet dt = currencybll.GetList();
                if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
                {
                    DataTable dataTable = dt.Tables[0];
                    JObject jObj = ReturnSuccess(JsonConvert.SerializeObject(dataTable));
                    jObj.Add("totalCount", dataTable.Rows.Count);
                    return jObj;
                }
                else
                {
                    return ReturnFail("Lost Currency Cannot run");
                }
            }
            catch
            {
                return ReturnFail("Lost Currency Cannot run");
            }
        }
        public JObject UpdateConfig(JObject objReq)
        {
            //主币设置
            decimal taxrate = GetDecimalFromJson(objReq,"taxrate");
            string mainName = GetStringFromJson(objReq, "CurrencyName");
            string mainSymbol = GetStringFromJson(objReq, "MainSymbol");
            int mainBefore = GetIntDefaultFromJson(objReq, "MainBefore", 0);
            decimal exchangeRate = 1;
            // The main currency is saved with flag 1, exchange rate 1 and a pipe-joined string of
            // symbol, placement flag and tax rate. For example, symbol "$", MainBefore 1 and
            // taxrate 0.05 give "$|1|0.05". NewAdd must return 0 for the step to count as success.
            int sign = currencybll.NewAdd(mainName, 1, exchangeRate, mainSymbol + "|" + mainBefore.ToString() + "|" + taxrate.ToString());
            if (sign != 0)
            {
                return ReturnFail("Set failed");
            }

            //辅币设置
            string assitName = GetStringFromJson(objReq, "AssitedCurrency");
            string assitSymbol = GetStringFromJson(objReq, "AssistedSymbol");
            int assitBefore = GetIntDefaultFromJson(objReq, "AssistedBefore", 0);
            decimal assitRate = GetDecimalFromJson(objReq, "AssistedExchangeRate");
            // An assisted currency is written only when its name is neither "None" nor empty.
            // Otherwise Delete is called, and it too must return 0.
            if (assitName != "None" && assitName != "")
            {
                // The assisted currency gets flag 0, its own exchange rate and a pipe-joined
                // symbol and placement flag without a tax rate, such as "¢|0".
                sign = currencybll.NewAdd(assitName, 0, assitRate, assitSymbol + "|" + assitBefore.ToString());
                if (sign != 0)
                {
                    return ReturnFail("Set failed, please check up！");
                }
            }
            else
            {
                if (currencybll.Delete() != 0)
                {
                    return ReturnFail("Assited Currency set failed, please check up！");
                }
            }
            return ReturnSuccess();
        }
        public JObject UpdateDenomination(JObject objReq)
        {
            string CurrencyID = GetStringFromJson(objReq, "CurrencyID");
            string type = GetStringFromJson(objReq, "type");
            string currencyType = GetStringFromJson(objReq, "currencyType");
            string isAvailable = GetStringFromJson(objReq, "isAvailable");
            string denomination = GetStringFromJson(objReq, "denomination");
            // Both lists are split on commas and matched by index: isAvailable "1,0" with
            // denomination "5,10" saves 5 with "1" and 10 with "0". A shorter isAvailable list
            // throws IndexOutOfRangeException, which is not caught here. An empty denomination
            // string still splits into one empty element, giving one call.
            string[] isavailbes = isAvailable.Split(',');
            string[] denomitations = denomination.Split(',');
            // sign becomes true if any single row saves, so partial success still returns success;
            // failure needs every NewAdd to return false.
            bool sign = false;
            for (int i = 0; i < denomitations.Length; i++)
            {
                if (Denominationbll.NewAdd(CurrencyID,
                    type,
                    currencyType,
                    isavailbes[i],
                    denomitations[i]))
                {
                    sign = true;
                }
            }
            if (sign)
            {
                return ReturnSuccess();
            }
            return ReturnFail("Denomination set failed, please check up！");
        }
        public JObject GetDenominationModel(JObject objReq)
        {
            try
            {
                string CurrencyName = GetStringFromJson(objReq, "CurrencyName");
                // Only the currency name is used as a filter, and the other three arguments are
                // passed empty.
                DataSet dt = Denominationbll.GetDenomination(CurrencyName, "", "", "");
                if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
                {
                    DataTable dataTable = dt.Tables[0];
                    JObject jObj = ReturnSuccess(JsonConvert.SerializeObject(dataTable));
                    jObj.Add("totalCount", dataTable.Rows.Count);
                    return jObj;
                }
                else
                {
                    return ReturnFail("Denomination Cannot run");
                }
            }
            catch
            {
                return ReturnFail("Denomination Cannot run");
            }
        }
    }
}
