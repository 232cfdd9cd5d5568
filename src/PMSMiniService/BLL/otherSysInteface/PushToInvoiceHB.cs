/*
 * Forwards a monthly-card payment record to an invoice service configured per park. A
 * Callback_param instance is filled with the payment detail and park name, and then
 * Callback_park_Pay is run. That call builds a dictionary of billing fields and posts it to the
 * settings' invoice URL. GetParamSrc is a separate static helper that turns a parameter map into a
 * sorted key=value string.
 */
using Common;
using Newtonsoft.Json.Linq;
using PMS.Model;
using PMS.Model.parkCharges;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace PMS.BLL.otherSysInteface
{
    public class PushToInvoiceHB : PushBase
    {

        public class Callback_param
        {
            /// <summary>
            /// Must be set before Callback_park_Pay runs, since the push reads every field from it.
            /// </summary>
            public AddMonToTmpDealTemp PayDetail;

            public string PMSName;

            /// <summary>
            /// 推送
            /// </summary>
            public void Callback_park_Pay()
            {
                PaydataNew(PayDetail, PMSName);
            }

            private void PaydataNew(AddMonToTmpDealTemp PayDetail, string PMSName)
            {

                // Without settings for the park, nothing is posted.
                var setting = GetSetting_ZH(PayDetail.ParkId);
                if (setting != null)
                {
                    // A negative real amount is sent as 0.
                    decimal allAmount = Convert.ToDecimal(PayDetail.addMonReal);
                    if (allAmount < 0)
                    {
                        allAmount = 0;
                    }
                    //传递到本地系统的数据
                    Dictionary<string, object> item = new Dictionary<string, object>();
                    item.Add("carparkId", setting.park_code);
                    item.Add("carNo", PayDetail.cd_id);
                    // orderNo joins the park ID and record ID with an underscore, so park P1 and
                    // record 42 give P1_42.
                    item.Add("orderNo", PayDetail.ParkId + "_" + PayDetail.AddMonId);
                    item.Add("tradeNo", PayDetail.serialNum);
                    item.Add("allAmount", allAmount);
                    item.Add("bill_start", PayDetail.AddMsg.ToString("yyyy-MM-dd HH:mm:ss"));
                    // bill_end is parsed from the AddMsg3 text; DateTime.Parse throws on text it
                    // cannot read, and nothing here catches it.
                    item.Add("bill_end", DateTime.Parse(PayDetail.AddMsg3).ToString("yyyy-MM-dd HH:mm:ss"));
                    string _url = setting.invoice_url + "/monthlyCard/callBack/UniversalConnectorTransaction";
                    // No reply is returned or checked.
                    HttpService.Post(item, _url, 6);
                }
            }

            public static string GetParamSrc(Dictionary<string, object> paramsMap)
            {
                // Keys are sorted by ordinal comparison. Values that are null, empty or under
                // pic_con are skipped, and spaces and line breaks are stripped, so {b:"1 2",
                // a:"x", c:""} gives a=x&b=12.
                var vDic = paramsMap.OrderBy(x => x.Key, new ComparerString())
                    .ToDictionary(x => x.Key, y => y.Value);
                StringBuilder str = new StringBuilder();

                foreach (var item in vDic)
                {
                    if (item.Value != null && item.Value.ToString() != "" && item.Key != "pic_con")
                    {
                        var key = item.Key;
                        var val = item.Value.ToString().Replace(" ", "").Replace("\n", "").Replace("\r", "");
                        str.Append(key + "=" + val + "&");
                    }
                }
                // An empty map, or one with no kept values, gives an empty string; otherwise the
                // trailing & is removed.
                if (str.Length == 0)
                {
                    return "";
                }
                return str.ToString().Substring(0, str.ToString().Length - 1);
            }
            /// <summary>
            /// Ordinal order puts uppercase keys before lowercase ones, so Z sorts before a.
            /// </summary>
            public class ComparerString : System.Collections.Generic.IComparer<string>
            {
                public int Compare(string x, string y)
                {
                    return string.CompareOrdinal(x, y);
                }

            }
        }
    }
}
