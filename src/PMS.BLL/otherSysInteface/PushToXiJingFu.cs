/*
 * Reports the free parking spaces on two floors to a remote service, using a login token cached in
 * the process. PushSpaces reads car-port rows, picks out the free counts for the B2 floor and the
 * ground floor, and sends them as query values on a GET with the token from GetToken. GetToken
 * logs in with the setting's appid and appsecret. It keeps the token and the time it was obtained
 * in a static Hashtable shared by all callers.
 */
using PMS.BLL.areaSetting;
using PMS.Model.parkCharges;
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.parkCharges;
using PMS.Common;
using System;
using System.Collections;
using System.Data;
using System.Linq;


namespace PMS.BLL.otherSysInteface
{
    public class PushToXiJingFu
    {
        public static readonly PushToXiJingFu Instance = new PushToXiJingFu();


        static AreaKd2Business areaKd2Business = new AreaKd2Business();



        /// <summary>
        /// Holds "id_token" and "id_time". Both keys are added together, so when id_token is
        /// present, id_time is present too.
        /// </summary>
        private static Hashtable hstToken = new Hashtable();
        public void PushSpaces(global::Common.XMLOperate.Setting_ZH setting_ZH)
        {

            DataTable table = areaKd2Business.GetCarPort(0);
            if (table != null && table.Rows.Count > 0)
            {
                string floorOne = string.Empty;
                string floorMinusTwo = string.Empty;

                // A name containing "B2" is checked first. If several rows match the same floor,
                // the last one wins, and a floor with no match is sent as an empty value.
                foreach (DataRow row in table.Rows)
                {
                    if (row["name"].ToString().Contains("B2"))
                    {
                        floorMinusTwo = row["leftCarNum"].ToString();
                    }
                    else if (row["name"].ToString().Contains("地面"))
                    {
                        floorOne = row["leftCarNum"].ToString();
                    }
                }
                string url = setting_ZH.url + "/web/api/pos/posCarParking/add?floorOne=" + floorOne + "&floorMinusTwo=" + floorMinusTwo;
                // The reply is not inspected, and an empty token from a failed login is still
                // sent.
                string backdata = global::Common.HttpService.Get(url, GetToken(setting_ZH));
            }
        }
        /// <summary>
        /// 获取toke值
        /// </summary>
        /// <param name="setting_ZH"></param>
        /// <returns></returns>
        private static string GetToken(global::Common.XMLOperate.Setting_ZH setting_ZH)
        {
            if (setting_ZH != null)
            {
                string backdata;
                JObject json;
                string id_token;
                // On the first call the method logs in. If that fails, nothing is cached and "" is
                // returned, so the next call tries again.
                if (!hstToken.ContainsKey("id_token"))
                {
                    JObject tokenDataJson = new JObject();
                    tokenDataJson.Add("account_number", setting_ZH.appid);
                    tokenDataJson.Add("code", setting_ZH.appsecret);
                    backdata = HttpService.PostRequestAddHeaders(tokenDataJson, setting_ZH.url + "/web/weixin/weixinApp/login/login_submit", "");
                    if (!string.IsNullOrEmpty(backdata))
                    {
                        json = JObject.Parse(backdata);
                        if (json["code"] != null && json["code"].ToString() == "0")
                        {
                            // Success is code "0"; the data field is read as text and parsed again
                            // to get its token.
                            id_token = JObject.Parse(JObject.Parse(backdata)["data"].ToString())["token"].ToString();
                            hstToken.Add("id_token", id_token);
                            hstToken.Add("id_time", DateTime.Now);
                            return id_token;
                        }
                    }
                    return "";
                }
                else
                {
                    DateTime tmTmp = (DateTime)hstToken["id_time"];
                    // A cached token is reused for two hours. For example, a token stored at 09:00
                    // is renewed on the first call at or after 11:00.
                    if (tmTmp.AddMinutes(2 * 60) <= DateTime.Now)
                    {

                        JObject tokenDataJson = new JObject();
                        tokenDataJson.Add("account_number", setting_ZH.appid);
                        tokenDataJson.Add("code", setting_ZH.appsecret);
                        string bkdata = HttpService.PostRequestAddHeaders(tokenDataJson, setting_ZH.url + "/web/weixin/weixinApp/login/login_submit", "");
                        if (!string.IsNullOrEmpty(bkdata))
                        {
                            JObject b = JObject.Parse(bkdata);
                            if (b["code"] != null && b["code"].ToString() == "0")
                            {
                                string id_tokenTmp = JObject.Parse(JObject.Parse(bkdata)["data"].ToString())["token"].ToString();
                                hstToken["id_token"] = id_tokenTmp;
                                hstToken["id_time"] = DateTime.Now;
                                // If renewal fails, the old token stays cached but is not
                                // returned. The method falls through to "", and each later call
                                // retries the login.
                                return id_tokenTmp;
                            }
                        }
                    }
                    else
                    {
                        return hstToken["id_token"].ToString();
                    }
                }
            }
            return "";
        }
    }
}
