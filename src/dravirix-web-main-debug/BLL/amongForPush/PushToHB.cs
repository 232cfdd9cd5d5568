/*
 * Reports entry, exit and payment records to a remote platform. The platform's base URL, park
 * code, app id and secret come from GetSetting_ZH. ZHpost fills a Callback_param and calls one of
 * its Callback_park methods, which pass the stored fields to Indata, Outdata or Paydata. Each of
 * these reloads the settings for the record's park and skips the push when loading returned null;
 * otherwise it builds a parameter dictionary, derives an upper-case MD5 key and posts the result.
 * Entry and exit sign the sorted parameter string from GetParamSrc, while payment signs only the
 * current date. None of them catches exceptions, so failures go up to the caller.
 */
using Common;
using PMS.BLL.hardwareSetting;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace PMS.BLL.otherSysInteface
{
    /// <summary>
    /// 微泊智慧上报杭州智慧平台
    /// </summary>
    public class PushToHB : PushBase
    {
        /// <summary>
        /// 异步参数传递
        /// </summary>
        public class Callback_param
        {
            /// <summary>
            /// 车辆类型
            /// </summary>
            public int CarType { get; internal set; }
            /// <summary>
            /// Every push reads this record, so it must be set before any Callback_park method
            /// runs; otherwise the first read of parkId throws.
            /// </summary>
            public TmpCdInOutInfoTemp tmpCdInOutInfoTempModel;
            /// <summary>
            /// 缴费详情
            /// </summary>
            public AddMonToTmpDealTemp PayDetail;
            /// <summary>
            /// 车场名称
            /// </summary>
            public string PMSName;

            #region 出场上报
            /// <summary>
            /// 出场
            /// </summary>
            public void Callback_park_Out()
            {
                // ZHpost calls this for both the wait_out and the out event.
                Outdata(tmpCdInOutInfoTempModel, PMSName, CarType);
            }
            #endregion

            #region 入场上报
            /// <summary>
            /// 入场
            /// </summary>
            public void Callback_park_In()
            {
                Indata(tmpCdInOutInfoTempModel, PMSName, CarType);
            }
            #endregion

            #region 缴费上报
            /// <summary>
            /// 付款
            /// </summary>
            public void Callback_park_Pay()
            {
                // Paydata needs both PayDetail and the record, while entry and exit need only the
                // record.
                Paydata(PayDetail,tmpCdInOutInfoTempModel, PMSName);
            }
            #endregion

            #region 支付数据
            /// <summary>
            /// 支付数据(内部使用)
            /// </summary>
            /// <param name="PayDetail"></param>
            /// <param name="tmpCdInOutInfo"></param>
            /// <param name="PMSName"></param>
            private void Paydata(AddMonToTmpDealTemp PayDetail, TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, string PMSName)
            {
                // SF multiplies the money amounts by 100, so 12.5 becomes 1250. Unlike in Outdata,
                // the products are not converted to int.
                int SF = 100;
                // The settings are reloaded on every call, and the load replaces the shared s_zh.
                global::Common.XMLOperate.Setting_ZH s_zh = GetSetting_ZH(tmpCdInOutInfoTempModel.parkId);
                if (s_zh != null)
                {
                    #region 支付数据

                    //对应宝付支付平台的值
                    int payMethod = Convert.ToInt32(PayDetail.Remark);
                    // Convert.ToInt32 throws on non-numeric Remark text. Codes 1 and 4 keep their
                    // value, 3 becomes 5, and any other code is passed on unchanged.
                    switch (payMethod)
                    {
                        case 1: payMethod = 1; break;
                        case 3: payMethod = 5; break;
                        case 4: payMethod = 4; break;
                    }

                    // The receivable, received and money amounts are scaled by SF. Several fields
                    // are sent as empty strings, and isSpecialRelese is always 1.
                    Dictionary<string, object> param = new Dictionary<string, object>()
                              {
                                  { "parkId", s_zh.park_code },
                                  { "parkName", PMSName },
                                 { "plateNo", PayDetail.cd_id },
                                  { "orderId", PayDetail.serialNum },
                                  { "payId", PayDetail.id },
                                  { "terminalTypeName", "" },
                                  { "entryPlace", tmpCdInOutInfoTempModel.inDevAdr  },
                                  { "entryTime",tmpCdInOutInfoTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss")  },
                                  { "leaveTime", tmpCdInOutInfoTempModel.outTm.ToString("yyyy-MM-dd HH:mm:ss") },
                                  { "parkStopTime", tmpCdInOutInfoTempModel.leaveTm },
                                  { "chargingWay", 1 },
                                  { "accountReceivable",PayDetail.addMonLater*SF },
                                  { "accountReceived", PayDetail.addMonReal*SF },
                                  { "paidTime",PayDetail.AddMsg3},
                                  { "payMethod", payMethod},
                                  { "payOrderNo", PayDetail.AddMsg2 },
                                  { "money", PayDetail.addMonReal *SF },
                                  { "paymentScenario", "3" },
                                    { "remark", "" },
                                  { "sellerName", "" },
                                    { "sellerId", "" },
                                  { "coupons", "" },
                                  { "ticketType", "" },
                                  { "ticketTime", "" },
                                  { "ticketMoney", "" },//代金券使用金额
                                  { "isSpecialRelese", 1 },//文档中的免费放行
                            };
                    #endregion

                    //车辆类型
                    if (PayDetail.AddMsg4 == "0")//小车
                    {
                        // carType is 3 when AddMsg4 is "0" and 4 when it is "2"; any other value
                        // sends no carType key at all.
                        param.Add("carType", 3);
                    }
                    else if (PayDetail.AddMsg4 == "2")
                    {
                        param.Add("carType", 4);//大车免费放行

                    }

                    //密钥Key
                    string key = GetSign(DateTime.Now.Date.ToString("yyyyMMdd"), s_zh.appsecret).ToUpper();
                    // The key was computed from today's date in yyyyMMdd form followed by the
                    // secret, so it changes daily and does not cover any parameter. appId and key
                    // are added only after it was computed.
                    param.Add("appId", s_zh.appid);
                    param.Add("key", key);
                    string url = s_zh.url + "/PostPayInfo";
                    // Post receives the dictionary itself, unlike Indata and Outdata, which pass a
                    // JSON string.
                    HttpService.Post(param, url, 6);
                }
            }
            #endregion

            #region 入场数据
            /// <summary>
            /// 入场数据(内部使用)
            /// </summary>
            /// <param name="tmpCdInOutInfo"></param>
            /// <param name="PMSName"></param>
            static void Indata(TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, string PMSName, int CarType)
            {
                // If loading fails, the entry is not pushed at all, and nothing is logged here.
                global::Common.XMLOperate.Setting_ZH s_zh =GetSetting_ZH(tmpCdInOutInfoTempModel.parkId);
                if (s_zh != null)
                {
                    // The entry device is looked up by inDevAdr. If GetModel gives null, reading
                    // devName below throws.
                    PMS.Model.hardwareSetting.DevConnDevInfo devInfo = PushBase.M_devConnDevInfo.GetModel(tmpCdInOutInfoTempModel.inDevAdr);

                    #region 入场数据
                    Dictionary<string, object> param = new Dictionary<string, object>()
                              {
                                  { "parkId", s_zh.park_code },
                                  { "parkName", PMSName },
                            };
                    // The plate falls back to cd_id when inCarNo is null or empty.
                    if (!string.IsNullOrEmpty(tmpCdInOutInfoTempModel.inCarNo))
                    {
                        param.Add("plateNo", tmpCdInOutInfoTempModel.inCarNo);
                    }
                    else
                    {
                        param.Add("plateNo", tmpCdInOutInfoTempModel.cd_id);
                    }
                    param.Add("orderId", tmpCdInOutInfoTempModel.serialNum);
                    param.Add("entryTime", tmpCdInOutInfoTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss"));
                    param.Add("entryPlace", devInfo.devName);
                    param.Add("dev_code", devInfo.devAdr);
                    #endregion
                    // carType is an int and is never skipped by GetParamSrc, so the signing string
                    // here is never empty.
                    param.Add("carType", CarType);
                    //密钥Key
                    string key = GetSign(PushToHB.Callback_param.GetParamSrc(param), s_zh.appsecret).ToUpper();
                    // appId and key are added after signing, so neither is part of the signed
                    // string.
                    param.Add("appId", s_zh.appid);
                    param.Add("key", key);
                    // The whole dictionary, key included, is posted as JSON.
                    string sz = Newtonsoft.Json.JsonConvert.SerializeObject(param);
                    string url = s_zh.url + "/hbpsInparkFlow";
                   HttpService.PostRequestTest(sz, url,"application/json");
                }
            }

            /// <summary>
            /// 获取要传递的数据-签名原串
            /// </summary>
            /// <param name="paramsMap"></param>
            /// <returns></returns>
            public static string GetParamSrc(Dictionary<string, object> paramsMap)
            {
                // Keys are ordered with ZhaoHang.ComparerString before they are joined. Changing
                // that comparer changes the signed string, and with it the key.
                var mapKeys = paramsMap.OrderBy(x => x.Key, new ZhaoHang.ComparerString()).ToDictionary(x => x.Key, y => y.Value);//按Key进行排序

                //把数组所有元素，按照“参数=参数值”的模式用“&”字符拼接成字符串
                StringBuilder sb = new StringBuilder();
                foreach (var paramValue in mapKeys)
                {
                    // Null and empty values are left out of the signed string, but they stay in
                    // the posted JSON.
                    if (paramValue.Value == null || paramValue.Value.ToString() == "") continue;
                    // pic_con is never part of the signed string.
                    if (paramValue.Key == "pic_con") continue;

                    string k = paramValue.Key;
                    // Spaces and line breaks are removed from values for signing only. An
                    // entryTime in yyyy-MM-dd HH:mm:ss form is therefore signed without its space,
                    // while the JSON keeps it.
                    string v =paramValue.Value.ToString().Replace(" ", "").Replace("\n", "").Replace("\r", "");
                   sb.Append(k + "=" + v + "&");
                }
                // This drops the trailing &. With no usable entries the builder is empty, and
                // Substring(0, -1) throws ArgumentOutOfRangeException. For example, parkId P1 and
                // carType 3 give parkId=P1&carType=3 or carType=3&parkId=P1, depending on the
                // comparer.
                return sb.ToString().Substring(0, sb.ToString().Length - 1);
            }
            #endregion

            #region 出场数据
            /// <summary>
            /// 出场数据(内部使用)
            /// </summary>
            /// <param name="tmpCdInOutInfo"></param>
            /// <param name="PMSName"></param>
            static void Outdata(TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, string PMSName, int CarType)
            {
                // If the settings cannot be loaded, the exit is silently not pushed.
                global::Common.XMLOperate.Setting_ZH s_zh = GetSetting_ZH(tmpCdInOutInfoTempModel.parkId);
                if (s_zh != null)
                {
                    // entryPlace comes from the entry device, while leavePlace and dev_code come
                    // from the exit device; dev_code therefore differs from the one sent on entry.
                    PMS.Model.hardwareSetting.DevConnDevInfo devInfo = PushBase.M_devConnDevInfo.GetModel(tmpCdInOutInfoTempModel.inDevAdr);
                    PMS.Model.hardwareSetting.DevConnDevInfo devoutInfo = PushBase.M_devConnDevInfo.GetModel(tmpCdInOutInfoTempModel.outDevAdr);
                    #region 支付数据

                    Dictionary<string, object> param = new Dictionary<string, object>()
                              {
                                  { "parkId", s_zh.park_code },
                                  { "parkName", PMSName },
                            };
                    if (!string.IsNullOrEmpty(tmpCdInOutInfoTempModel.inCarNo))
                    {
                        param.Add("plateNo", tmpCdInOutInfoTempModel.inCarNo);
                    }
                    else
                    {
                        param.Add("plateNo", tmpCdInOutInfoTempModel.cd_id);
                    }
                    param.Add("orderId", tmpCdInOutInfoTempModel.serialNum);
                    param.Add("id", tmpCdInOutInfoTempModel.id);
                    param.Add("entryTime", tmpCdInOutInfoTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss"));
                    param.Add("entryPlace", devInfo.devName);
                    param.Add("lastPayTime", tmpCdInOutInfoTempModel.payTm.ToString("yyyy-MM-dd HH:mm:ss"));
                    param.Add("arriveTime", tmpCdInOutInfoTempModel.outTm.ToString("yyyy-MM-dd HH:mm:ss"));
                    param.Add("leavePlace", devoutInfo.devName);
                    param.Add("dev_code", devoutInfo.devAdr);
                    param.Add("parkStopTime", tmpCdInOutInfoTempModel.leaveTm);
                    // Money is sent as integer hundredths. Convert.ToInt32 rounds half to even, so
                    // 0.125 scaled to 12.5 becomes 12, while 3.5 becomes 350.
                    int accountReceived = Convert.ToInt32(tmpCdInOutInfoTempModel.realPay * 100);
                    int accountReceivable = Convert.ToInt32(tmpCdInOutInfoTempModel.shouldPay * 100);
                    int couponAmount = Convert.ToInt32(tmpCdInOutInfoTempModel.ptickets * 100);
                    param.Add("carType", CarType);
                    param.Add("accountReceivable", accountReceivable);
                    param.Add("accountReceived", accountReceived);
                    param.Add("couponAmount", couponAmount);
                    // order_status is "0" only when payTag is 0; any other payTag gives "1".
                    param.Add("order_status", (tmpCdInOutInfoTempModel.payTag == 0 ?"0": "1"));
                    #endregion

                    //密钥Key
                    string key = GetSign(PushToHB.Callback_param.GetParamSrc(param), s_zh.appsecret).ToUpper();
                    param.Add("appId", s_zh.appid);
                    param.Add("key", key);

                    // The exit goes to the hbpsOutparkFlow route as a JSON body, just as the entry
                    // goes to hbpsInparkFlow.
                    string url = s_zh.url + "/hbpsOutparkFlow";
                    HttpService.PostRequestTest(Newtonsoft.Json.JsonConvert.SerializeObject(param), url,  "application/json");//str, url, contentType
                }
            }
            #endregion
        }
    }
}
