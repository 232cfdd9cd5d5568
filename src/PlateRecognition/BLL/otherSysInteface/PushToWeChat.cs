/*
 * Sends WeChat password-free parking payment calls to endpoints derived from an upload service
 * URL. "Upload.asmx" is replaced by api/WeChatInOut/ plus the action name. EntryVehicle reports an
 * arrival on its own, while TransactionsF first checks the plate's service state through Find and
 * sends the charge request only when that returns true. Every request and reply is logged, and
 * exceptions are logged and turned into false or no result.
 */
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.sysSetting;
using System;

namespace PMS.BLL.otherSysInteface
{
    /// <summary>
    /// 推送接口-微信支付
    /// </summary>
    public class PushToWeChat : PushBase
    {
        /// <summary>
        /// Holds no state; each method builds its own request from its arguments.
        /// </summary>
        public class Callback_param
        {
            /// <summary>
            /// 入车信息上传
            /// </summary>
            public void EntryVehicle(string url, string parkId, string plate, string serialNum, DateTime InTime)
            {
                try
                {
                    // If url does not contain "Upload.asmx", Replace leaves it unchanged and the
                    // post goes to url itself.
                    string urlADR = url.Replace("Upload.asmx", "api/WeChatInOut/EntryVehicle");

                    JObject req = new JObject();
                    req.Add("parkId", parkId);
                    req.Add("plate", plate);
                    req.Add("serialNum", serialNum);
                    req.Add("InTime", InTime);

                    ExLog.WriteTxt("微信免密支付-入车推送【" + urlADR + "】 req:\r\n" + req.ToString());
                    // The reply is only logged and never checked, so a rejected entry is not
                    // reported to the caller.
                    string resPortm = HttpService.PostRequestAddHeaders(req, urlADR, "");
                    ExLog.WriteTxt("微信免密支付-入车推送【" + urlADR + "】 res:\r\n" + resPortm);
                }
                catch (Exception e)
                {
                    ExLog.ExceptionLog(e.ToString());
                }
            }

            /// <summary>
            /// Returns true only when code is "200" and data.state is "NORMAL". A reply that is
            /// empty, unparsable or without a data object throws inside the try and yields false.
            /// </summary>
            private bool Find(string url, string parkId, string plate)
            {
                try
                {
                    string urlADR = url.Replace("Upload.asmx", "api/WeChatInOut/Find");
                    JObject req = new JObject();
                    req.Add("parkId", parkId);
                    req.Add("plate", plate);
                    ExLog.WriteTxt("微信免密支付-查询车牌服务开通信息【" + urlADR + "】 req:\r\n" + req.ToString());
                    string res = HttpService.PostRequestAddHeaders(req, urlADR, "");
                    ExLog.WriteTxt("微信免密支付-查询车牌服务开通信息【" + urlADR + "】 res:\r\n" + res);
                    JObject resData = JObject.Parse(res);
                    if (resData["code"] != null && resData["code"].ToString() == "200")
                    {
                        // code = 200
                        JObject data = (JObject)resData["data"];
                        if (data["state"] != null && data["state"].ToString() == "NORMAL")
                        {
                            // 车牌服务开通信息-可用
                            return true;
                        }
                    }
                    return false;
                }
                catch (Exception e)
                {
                    ExLog.ExceptionLog(e.ToString());
                    return false;
                }
            }

            // 200-扣费受理成功，2001-参数不全
            private bool Transactions(string url, string parkId, string plate, string device_id, string serialNum)
            {
                try
                {
                    string urlADR = url.Replace("Upload.asmx", "api/WeChatInOut/Transactions");
                    JObject req = new JObject();
                    req.Add("parkId", parkId);
                    req.Add("plate", plate);
                    req.Add("device_id", device_id);
                    req.Add("serialNum", serialNum);
                    ExLog.WriteTxt("微信免密支付-扣费受理【" + urlADR + "】 req:\r\n" + req.ToString());
                    string resPortm = HttpService.PostRequestAddHeaders(req, urlADR, "");
                    ExLog.WriteTxt("微信免密支付-扣费受理【" + urlADR + "】 res:\r\n" + resPortm);

                    // 判断resPortm是否为扣款成功
                    JObject resData = JObject.Parse(resPortm);
                    if (resData["code"] != null && resData["code"].ToString() == "200")
                    {
                        // 扣费受理成功
                        return true;
                    }
                    return false;
                }
                catch (Exception e)
                {
                    ExLog.ExceptionLog(e.ToString());
                    return false;
                }
            }

            /// <summary>
            /// Find must succeed before the charge request is sent, so a plate without an active
            /// service never reaches Transactions.
            /// </summary>
            public bool TransactionsF(string url, string parkId, string plate, string device_id, string serialNum)
            {
                if (!Find(url, parkId, plate))
                {
                    ExLog.WriteTxt("车牌服务开通信息-不可用");
                    return false;
                }
                if (!Transactions(url, parkId, plate, device_id, serialNum))
                {
                    ExLog.WriteTxt("扣费受理失败");
                    return false;
                }
                return true;
            }
        }
    }
}
