/*
 * Reports vehicle entries and exits for a park to an external HTTP endpoint that is configured per
 * park. Each method loads the park's settings with GetSetting_ZH, fills a flat dictionary of
 * fields, serializes it to JSON and posts it to the settings URL plus a fixed path. It then reads
 * the JSON reply. Entry and exit calls are independent of each other. Both return true only when
 * settings exist and the reply carries a code property equal to "200", and false otherwise.
 */
using System;
using System.Collections.Generic;
using DALFactory;
using PMS.Model;
using PMS.Model.hardwareSetting;
using Common;
using Common.XMLOperate;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Web;
using PMS.Model.parkCharges;

/// <summary>
/// 慧博推送数据
/// </summary>
namespace PMS.BLL.otherSysInteface
{
    /// <summary>
    /// 慧博推送数据
    /// </summary>
    public class PushToHB_Book : PushBase
    {
        /// <summary>
        /// 入车上报到慧博
        /// </summary>
        /// <param name="tmpCdInOutInfoTempModel"></param>
        /// <param name="PMSName"></param>
        /// <param name="CarType"></param>
        public static bool Indata(TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, string PMSName, int CarType)
        {
            // With no settings for this park, nothing is sent and the method returns false.
            var setting = GetSetting_ZH(tmpCdInOutInfoTempModel.parkId);
            if (setting != null)
            {
                // The entry lane's device record is read through the cache; its name and address
                // fill entryPlace and entryPlaceId.
                var in_devModel = M_devConnDevInfo.GetModelByCache(tmpCdInOutInfoTempModel.inDevAdr);

                // The key is GetSign over today's local date as yyyyMMdd with the app secret,
                // upper-cased, so it is the same for every call on one day and changes at
                // midnight.
                var Sign = GetSign(DateTime.Now.AddDays(0).Date.ToString("yyyyMMdd"), setting.appsecret).ToUpper();

                Dictionary<string, object> item = new Dictionary<string, object>();
                item.Add("parkId", setting.park_code);
                item.Add("parkName", PMSName);
                // When the recognised plate is null or empty, cd_id is sent as the plate instead.
                if (!string.IsNullOrEmpty(tmpCdInOutInfoTempModel.inCarNo))
                {
                    item.Add("plateNo", tmpCdInOutInfoTempModel.inCarNo);
                }
                else 
                {
                    item.Add("plateNo", tmpCdInOutInfoTempModel.cd_id);
                }
                item.Add("orderId", tmpCdInOutInfoTempModel.serialNum);
                item.Add("entryTime", tmpCdInOutInfoTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss"));
                item.Add("entryPlace", in_devModel.devName);
                item.Add("entryPlaceId", in_devModel.devAdr);
                // The image, type, reliability, colour and remark fields are fixed constants on
                // every call, whatever the vehicle.
                item.Add("imgId", "0");
                item.Add("imgUrl", "");
                item.Add("subTypeCode", "DF00");
                item.Add("reliability", "0");
                item.Add("plateColor", "蓝");
                item.Add("remark", "DF00");
                item.Add("eventTypeName", "");
                item.Add("operatorName", "");
                item.Add("optDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // CarType is passed through unchanged as the caller's integer.
                item.Add("carType", CarType);
                item.Add("appId", setting.appid);
                item.Add("key", Sign);
                string JsonObj = JsonConvert.SerializeObject(item);
                string _url = setting.url + "/hbpsInparkFlow";
                // The post runs synchronously, and nothing here catches an exception from the HTTP
                // helper.
                string result = HttpService.PostRequestTest(JsonObj, _url, "application/json");
                
                // JObject.Parse throws on a reply that is not a JSON object, and this method has
                // no catch, so the exception reaches the caller.
                var json = JObject.Parse(result);
                if (json.Property("code") != null)
                {
                    // The code is compared as text, so both a numeric 200 and a string "200" pass;
                    // any other value falls through to false.
                    if (json["code"].ToString().Equals("200"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 出车上报到慧博
        /// </summary>
        /// <param name="tmpCdInOutInfoTempModel"></param>
        /// <param name="PMSName"></param>
        /// <param name="CarType"></param>
        public static bool Outdata(TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, string PMSName, int CarType)
        {
            var setting = GetSetting_ZH(tmpCdInOutInfoTempModel.parkId);
            if (setting != null)
            {
                // Exit reports look up both the entry and the exit lane devices with GetModel, not
                // through the cache that Indata uses.
                var in_devModel = M_devConnDevInfo.GetModel(tmpCdInOutInfoTempModel.inDevAdr);
                var out_devModel = M_devConnDevInfo.GetModel(tmpCdInOutInfoTempModel.outDevAdr);
                var Sign = GetSign(DateTime.Now.AddDays(0).Date.ToString("yyyyMMdd"), setting.appsecret).ToUpper();
                Dictionary<string, object> item = new Dictionary<string, object>();
                item.Add("parkId", setting.park_code);
                item.Add("parkName", PMSName);
                if (!string.IsNullOrEmpty(tmpCdInOutInfoTempModel.inCarNo))
                {
                    item.Add("plateNo", tmpCdInOutInfoTempModel.inCarNo);
                }
                else
                {
                    item.Add("plateNo", tmpCdInOutInfoTempModel.cd_id);
                }
                item.Add("orderId", tmpCdInOutInfoTempModel.serialNum);
                item.Add("id", tmpCdInOutInfoTempModel.id);
                item.Add("imgId", "0");
                item.Add("imgUrl", "");
                item.Add("subTypeCode", "DF00");
                item.Add("entryTime", tmpCdInOutInfoTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss"));
                item.Add("entryPlace", in_devModel.devName);
                item.Add("entryPlaceId", in_devModel.devAdr);
                item.Add("lastPayTime", tmpCdInOutInfoTempModel.payTm.ToString("yyyy-MM-dd HH:mm:ss"));
                item.Add("leaveTime", tmpCdInOutInfoTempModel.outTm.ToString("yyyy-MM-dd HH:mm:ss"));
                item.Add("leavePlace", out_devModel.devName);
                item.Add("leavePlaceId", out_devModel.devAdr);
          
                // parkStopTime is copied from leaveTm as it is, without formatting.
                item.Add("parkStopTime", tmpCdInOutInfoTempModel.leaveTm);
                item.Add("carType", CarType);
                // Money amounts are multiplied by 100 and converted to integers, so a realPay of
                // 12.5 is sent as 1250. Convert.ToInt32 throws if the scaled value is outside the
                // int range.
                int accountReceived = Convert.ToInt32((tmpCdInOutInfoTempModel.realPay) * 100);
                int accountReceivable = Convert.ToInt32((tmpCdInOutInfoTempModel.shouldPay) * 100);
                int couponAmount = Convert.ToInt32((tmpCdInOutInfoTempModel.ptickets) * 100);
                item.Add("accountReceivable", accountReceivable);
                item.Add("accountReceived", accountReceived);
                item.Add("couponAmount", couponAmount);
                // A payTag of 0 gives order_status "0"; any other value gives "1".
                item.Add("order_status", tmpCdInOutInfoTempModel.payTag == 0 ? "0" : "1");
                item.Add("isException", "0");
                item.Add("releaseType", "");
                item.Add("reliability", "0");
                item.Add("plateColor", "蓝");
                item.Add("remark", "DF00");
                item.Add("eventTypeName", "");
                item.Add("operatorName", "");
                item.Add("optDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                item.Add("appId", setting.appid);
                item.Add("key", Sign.ToUpper());
                string JsonObj = JsonConvert.SerializeObject(item);
                string _url = setting.url + "/hbpsOutparkFlow";
                string result = HttpService.PostRequestTest(JsonObj, _url, "application/json");

                // The reply is handled as in Indata: only a code of "200" yields true, and a reply
                // that is not JSON throws to the caller.
                var json = JObject.Parse(result);
                if (json.Property("code") != null)
                {
                    if (json["code"].ToString().Equals("200"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
