/*
 * Sends entry and automatic-deduction requests to a service whose address is built from the park's
 * upload URL; ZHpost uses the entry request when position 103 of sysType is '1'. Each method
 * replaces the Upload.asmx segment of the URL with an api/CMB route, posts a small JSON object and
 * logs both the request and the response. It returns true only when the response JSON carries code
 * 200. Any exception, including a response that cannot be parsed, is logged and gives false.
 */
using Common;
using Newtonsoft.Json.Linq;
using PMS.BLL.hardwareSetting;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using System;

namespace PMS.BLL.otherSysInteface
{
    public class PushToCMB : PushBase
    {
        /// <summary>
        /// 免密支付入场指令保存
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parkId"></param>
        public bool Indata(string url, string parkId, string plate, string serialNum,DateTime InTime)
        {
            try
            {
                // If url does not contain Upload.asmx, Replace leaves it unchanged and the post
                // goes to the original URL.
                string url_new = url.Replace("Upload.asmx", "api/CMB/Indata");
                var parameters = new JObject
                {
                    { "plate", plate},
                    { "parkId", parkId},
                    { "serialNum", serialNum},
                    { "InTime", InTime.ToString("yyyy-MM-dd HH:mm:ss")},
                };
                ExLog.WriteTxt("招行免密支付-入车【" + url_new + "】 req:\r\n" + parameters);
                string r_str = HttpService.PostRequestAddHeaders(parameters, url_new, "");
                ExLog.WriteTxt("招行免密支付-入车【" + url_new + "】 res:\r\n" + r_str);

                JObject r = JObject.Parse(r_str);
                // code is compared as text, so a numeric 200 and the string "200" both count as
                // success; a missing code counts as failure.
                if (r["code"] != null && r["code"].ToString() == "200")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 免密支付进行无感扣费
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parkId"></param>
        public bool AutoPay(string url, string parkId, string plate, string serialNum,string device_id)
        {
            try
            {
                // AutoPay rewrites the URL the same way, but to the AutoPay route, and sends
                // device_id where Indata sends the entry time.
                string url_new = url.Replace("Upload.asmx", "api/CMB/AutoPay");
                var parameters = new JObject
                {
                    { "plate", plate},
                    { "parkId", parkId},
                    { "serialNum", serialNum},
                    { "device_id", device_id},
                };
                ExLog.WriteTxt("招行免密支付-无感扣费【" + url_new + "】 req:\r\n" + parameters);
                string r_str = HttpService.PostRequestAddHeaders(parameters, url_new, "");
                ExLog.WriteTxt("招行免密支付-无感扣费【" + url_new + "】 res:\r\n" + r_str);

                JObject r = JObject.Parse(r_str);
                if (r["code"] != null && r["code"].ToString() == "200")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }
    }
}
