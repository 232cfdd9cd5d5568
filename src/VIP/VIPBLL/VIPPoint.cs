/*
 * Sends parking events to a VIP points server as JSON over HTTP and turns its replies into money
 * amounts or a success flag. Each call builds a JSON body from a TmpCdInOutInfoTemp record, forms
 * the url from a "host:port" string plus a fixed path, and posts it. Park_Enter sends in the
 * background and ignores the reply; the other calls post synchronously and read "errcode" from the
 * reply through GetInfoFromJObject, treating "0" as success. Unparseable replies give 0 or false.
 */
using Common;
using PMS.BLL.parkCharges;
using PMS.Model.areaSetting;
using PMS.Model.parkCharges;
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Common.XMLOperate;
namespace PMS.BLL.otherSysInteface
{
    public class VIPPoint
    {
        /// <summary>
        /// Shared instance; the class has no fields, so callers may share it.
        /// </summary>
        public static readonly VIPPoint Instance = new VIPPoint();

        /// <summary>
        /// 入场推送VIP停车点
        /// </summary>
        /// <param name="TmpCdInOutInfoTempModel"></param>
        /// <param name="VIPServer"></param>
        public void Park_Enter(Model.parkCharges.TmpCdInOutInfoTemp TmpCdInOutInfoTempModel, string VIPServer)
        {
            // Runs in the background and returns at once; the reply is discarded and an exception
            // inside the task goes unobserved.
            System.Threading.Tasks.Task.Run(() =>
            {
                string serverUrl = "";//服务器路径
                string callbackUrl = "/apps/park/enter"; // 回调路径
                var jsonBody = new JObject();
                jsonBody.Add("parking_id", TmpCdInOutInfoTempModel.parkId);
                jsonBody.Add("plate_number", TmpCdInOutInfoTempModel.inCarNo);
                // VIPServer must hold at least "host:port", or indexing paths[1] throws; any
                // further ':'-separated parts are ignored.
                string[] paths = VIPServer.Split(':');
                serverUrl = "http://" + paths[0] + ":" + paths[1] + callbackUrl;
                string str= HttpService.PostRequestTest(JsonConvert.SerializeObject(jsonBody), serverUrl, "application/json");
            });
        }
        /// <summary>
        /// 拆分缴费推送VIP停车点
        /// </summary>
        /// <param name="TmpCdInOutInfoTempModel"></param>
        /// <param name="VIPServer"></param>
        public decimal Park_Leave_Split(Model.parkCharges.TmpCdInOutInfoTemp TmpCdInOutInfoTempModel, string VIPServer)
        {
            decimal pay = 0;
            string serverUrl = "";//服务器路径
            string callbackUrl = "/apps/park/leave_split";  // 回调路径
            var jsonBody = new JObject();
            jsonBody.Add("parking_id", TmpCdInOutInfoTempModel.parkId);
            jsonBody.Add("plate_number", TmpCdInOutInfoTempModel.inCarNo);
            jsonBody.Add("parking_intime", TmpCdInOutInfoTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss"));
            // leaveTm is sent unchanged as the parking duration.
            jsonBody.Add("park_duration", TmpCdInOutInfoTempModel.leaveTm);
            jsonBody.Add("total_fee", TmpCdInOutInfoTempModel.shouldPay);
            jsonBody.Add("serialNum", TmpCdInOutInfoTempModel.serialNum);
            jsonBody.Add("addMonId", 0);
            string[] paths = VIPServer.Split(':');
            serverUrl = "http://" + paths[0] + ":" + paths[1] + callbackUrl;
            string str = HttpService.PostRequestTest(JsonConvert.SerializeObject(jsonBody), serverUrl, "application/json");//调用API
            JObject data;
            // A reply that is not a JSON object, or null, makes the result 0.
            try
            {
                data = JObject.Parse(str);
            }
            catch (Exception)
            {
                return pay;
            }
            // GetInfoFromJObject returns the token's text, so errcode sent as number 0 or as
            // string "0" both match.
            if (GetInfoFromJObject(data, "errcode") == "0")
            {
                // If deduction_fee is absent the helper returns "" and decimal.Parse throws
                // FormatException.
                pay = decimal.Parse(GetInfoFromJObject(data, "deduction_fee"));
            }
            return pay;
        }
        /// <summary>
        /// 复核推送VIP停车点
        /// </summary>
        /// <param name="TmpCdInOutInfoTempModel"></param>
        /// <param name="area1Model"></param>
        /// <param name="VIPServer"></param>
        public decimal Park_Leave_Notify(Model.parkCharges.TmpCdInOutInfoTemp TmpCdInOutInfoTempModel, AreaKd1 area1Model, string VIPServer)
        {
            decimal pay = 0;
            string serverUrl = "";//服务器路径
            string callbackUrl = "/apps/park/leave_notify";  // 回调路径
            var jsonBody = new JObject();
            jsonBody.Add("serialNum", TmpCdInOutInfoTempModel.serialNum);
            jsonBody.Add("addMonId", "0");
            jsonBody.Add("parking_id", TmpCdInOutInfoTempModel.parkId);
            jsonBody.Add("parking_intime", TmpCdInOutInfoTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss"));
            jsonBody.Add("plate_number", TmpCdInOutInfoTempModel.inCarNo);
            jsonBody.Add("park_duration", TmpCdInOutInfoTempModel.leaveTm);
            string[] paths = VIPServer.Split(':');
            serverUrl = "http://" + paths[0] + ":" + paths[1] + callbackUrl;
            string str = HttpService.PostRequestTest(JsonConvert.SerializeObject(jsonBody), serverUrl, "application/json");//调用API
            // An empty or null reply leaves the result at 0.
            if (!string.IsNullOrEmpty(str))
            {
                JObject data;
                try
                {
                    data = JObject.Parse(str);
                }
                catch (Exception)
                {
                    return pay;
                }
                if (GetInfoFromJObject(data, "errcode") == "0")
                {
                    // reduce_park_hour is read as hours and stored as minutes: 2 becomes 120, and
                    // the entry time below is set 120 minutes before now.
                    int reduce_park_hour = int.Parse(GetInfoFromJObject(data, "reduce_park_hour")) * 60;
                    DateTime enter_time = DateTime.Now.AddMinutes(-reduce_park_hour);

                    //计算时长停车费用
                    if (area1Model != null)
                    {
                        // The fee for that span uses the area's normal, rest-day and festival rate
                        // ids and its timeout pay type.
                        pay = Convert.ToDecimal(RateNew2.GetMoney(new RateNew2.RateInfo() { nml_rateId = area1Model.nml_rateId, restDay_rateId = area1Model.restDay_rateId, feteDay_rateId = area1Model.feteDay_rateId }, reduce_park_hour, enter_time, DateTime.Now, true, area1Model.TimeOutPayType));//计算费用
                    }
                    else
                    {
                        // Without an area model the record's single rateId is used for all three
                        // day types, with timeout pay type 1.
                        return RateNew2.GetMoney(new RateNew2.RateInfo() { nml_rateId = TmpCdInOutInfoTempModel.rateId.ToString(), restDay_rateId = TmpCdInOutInfoTempModel.rateId.ToString(), feteDay_rateId = TmpCdInOutInfoTempModel.rateId.ToString() }, reduce_park_hour, enter_time, DateTime.Now, true, 1);//计算费用
                    }
                }
            }
            return pay;
        }

        /// <summary>
        /// 完成继续
        /// </summary>
        /// <param name="TmpCdInOutInfoTempModel"></param>
        /// <param name="VIPServer"></param>
        /// <returns></returns>
        public bool Park_Leave_notify_sub_pointProcess(Model.parkCharges.TmpCdInOutInfoTemp TmpCdInOutInfoTempModel, string VIPServer)
        {
            string serverUrl = "";//服务器路径
            string callbackUrl = "/apps/park/leave_notify_sub_point";  // 回调路径
            var jsonBody = new JObject();
            jsonBody.Add("parkId", TmpCdInOutInfoTempModel.parkId);
            jsonBody.Add("serialNum", TmpCdInOutInfoTempModel.serialNum);
            jsonBody.Add("addMonId", "0");
            // ptickets is sent as the coupon amount.
            jsonBody.Add("couponMon", TmpCdInOutInfoTempModel.ptickets);
            string[] paths = VIPServer.Split(':');
            serverUrl = "http://" + paths[0] + ":" + paths[1] + callbackUrl;
            string str = HttpService.PostRequestTest(JsonConvert.SerializeObject(jsonBody), serverUrl, "application/json");//调用API
            JObject data;
            try
            {
                data = JObject.Parse(str);
            }
            catch (Exception)
            {
                return false;
            }
            // True only for errcode "0"; any other code, missing code or unparseable reply gives
            // false.
            if (GetInfoFromJObject(data, "errcode") == "0")
            {
                return true;
            }
            return false;
        }
        #region 其它存储方法
        /// <summary>
        /// 从JObject中读取属性值
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="attrName"></param>
        /// <returns></returns>
        public static string GetInfoFromJObject(JObject obj, string attrName)
        {
            // Returns "" when the property is missing or obj is null, since every exception here
            // is swallowed.
            string attrValue = "";
            try
            {
                if (obj.Property(attrName) != null && obj.Property(attrName).ToString() != "")
                {
                    // String tokens come back without quotes and numbers in their text form, so 0
                    // becomes "0".
                    attrValue = obj[attrName].ToString();
                }
            }
            catch (Exception)
            {
            }
            return attrValue;
        }
        #endregion
    }
}
