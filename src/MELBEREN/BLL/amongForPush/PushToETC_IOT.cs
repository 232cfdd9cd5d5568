/*
 * Posts a plate and a device id to an ETC_IOT entrance route added to the given base URL, and logs
 * both the request and the response. It returns true only when the response JSON carries code 200;
 * errors are logged and return false.
 */
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.hardwareSetting;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using System;

namespace PMS.BLL.otherSysInteface
{
    public class PushToETC_IOT: PushBase
    {
        /// <summary>
        /// 车辆入场扣费
        /// </summary>
        /// <param name="url"></param>
        /// <param name="plate">车牌</param>
        /// <param name="device_id">设备</param>
        /// <returns></returns>
        public bool entranceHttp(string url, string plate, string device_id)
        {
            try
            {
                // The route is joined with a leading slash, so a base URL that already ends in /
                // gives a double slash.
                string url_new = url + "/api/ETC_IOT/entranceHttp";
                var parameters = new JObject
                {
                    { "plate", plate},
                    { "device_id", device_id},
                };
                ExLog.WriteTxt("ETC-IOT-扣费受理【" + url_new + "】 req:\r\n" + parameters);
                string r_str = HttpService.PostRequestAddHeaders(parameters, url_new, "");
                ExLog.WriteTxt("ETC-IOT-扣费受理【" + url_new + "】 res:\r\n" + r_str);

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
