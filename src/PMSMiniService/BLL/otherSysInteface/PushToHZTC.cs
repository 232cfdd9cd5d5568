/*
 * Sends entry, pre-exit and exit events for vehicles to a mutual-aid parking platform. Its
 * endpoint and identifiers come from one push-server record, which is fetched by a fixed server ID
 * on every call. Each public method logs its inputs and loads that record through GetBaseInfo. It
 * then wraps an event object in a message with a messageType and a fresh bizGuid, signs a
 * timestamp, and posts the compact JSON to the record's URL with sign and timestamp in the query
 * string. Entry and exit calls first ask the park database about the plate and skip the push for
 * some results. The pre-exit call always pushes and is the only one that reads the reply. Each
 * public method catches and logs every exception.
 */
using Common;
using DALFactory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;

namespace PMS.BLL.otherSysInteface
{
    /// <summary>
    /// 互助停车系统
    /// </summary>
    public class PushToHZTC: PushBase
    {
        /// <summary>
        /// Key of the push-server record; every call reads this same record whatever ParkId is
        /// passed.
        /// </summary>
        const string ServerID = "SR104";      

        /// <summary>
        /// These data-access objects are created from the factory once per instance and shared by
        /// all calls on that instance.
        /// </summary>
        private readonly IDAL.ThirdService.IPushServerInfo dalServer = DataAccess.PushServerInfo();

        private readonly IDAL.sysSetting.IParkSqlHandle parkdal = DataAccess.ParkSqlHandle();

        /// <summary>
        /// Returns false only when no server record exists for ServerID. The ParkId argument takes
        /// no part in the lookup, and modelPushPark always comes back as a new empty object.
        /// </summary>
        private bool GetBaseInfo(String ParkId, out Model.PushInfo.PushServerInfo modelServer, out Model.PushInfo.PushParkInfo modelPushPark)
        {
            modelServer = new Model.PushInfo.PushServerInfo();
            modelPushPark = new Model.PushInfo.PushParkInfo();
            modelServer = dalServer.GetModel(ServerID);
            if (modelServer == null)
                return false;
            return true;
        }

        /// <summary>
        /// 入车上报
        /// </summary>
        public void ParkingIn(String ParkId, string ParkName, string serialNum, string plate, bool isMonth, DateTime InTime)
        {
            try
            {
                // The value returned for this plate decides the push: only 0 sends an entry
                // report, and any other value is logged as a non-reserved vehicle.
                int re = parkdal.Gett_trade_couponinfo_plate(plate);
                if (re == 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("互助停车系统-入车上报");
                    sb.AppendLine("ParkId=" + ParkId);
                    sb.AppendLine("ParkName=" + ParkName);
                    sb.AppendLine("serialNum=" + serialNum);
                    sb.AppendLine("plate=" + plate);
                    sb.AppendLine("isMonth=" + isMonth.ToString());
                    sb.AppendLine("InTime=" + InTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    ExLog.PushLog(sb.ToString());
                    //查询基础信息
                    Model.PushInfo.PushServerInfo modelServer;
                    Model.PushInfo.PushParkInfo modelPushPark;
                    if (!GetBaseInfo(ParkId, out modelServer, out modelPushPark))
                    {
                        ExLog.PushLog("互助停车系统-入车上报 无基础信息");
                        return;
                    }


                    JObject req = new JObject();
                    JObject content = new JObject();


                    content.Add("eventType", "ParkingIn");//推送预约车辆入车信息
                    content.Add("parkName", ParkName);//指定停车场名称
                    content.Add("parkId", modelServer.AddMessage3);//停车场ID,互助平台保存
                    content.Add("guid", serialNum);//消息唯一ID
                    content.Add("plate", plate);//车牌
                    content.Add("carType", (isMonth ? "月租" : "临租"));//临租、月租
                    content.Add("lotNumber", "");//空余车位客户定义
                    content.Add("picture", "");//车辆照片BASE64编码
                    content.Add("inDatetime", InTime.ToString("yyyy-MM-dd HH:mm:ss"));//入场时间

                    req.Add("messageType", "ParkingIn");
                    // bizGuid is new on every call, while the guid inside content is the caller's
                    // serial number. Two calls with the same serial number therefore carry the
                    // same guid but different bizGuids.
                    req.Add("bizGuid", Guid.NewGuid().ToString());
                    req.Add("content", content);


                    // One timestamp t feeds both the signed text, where it appears as both
                    // datetime and secret, and the timestamp query parameter, so the two always
                    // match. A call at 10:05:10 gives a t ending in 100510.
                    string t = DateTime.Now.ToString("yyyyMMddHHmmss");
                    // GetSign receives an empty second argument; the username part is AddMessage1
                    // from the server record.
                    string sign = GetSign($"username:{ modelServer.AddMessage1}+datetime:{ t}+secret:{ t}", "");
                    string Url = modelServer.Url + "?sign=" + sign + "&timestamp=" + t;
                    ExLog.PushLog($"互助停车系统-入车上报【{ Url}】 req:\r\n{req.ToString()}");
                    // The reply is only logged, and the caller gets no success or failure from an
                    // entry report.
                    string res = HttpService.PostRequestTest(req.ToString(Newtonsoft.Json.Formatting.None), Url, "application/json");
                    ExLog.PushLog($"互助停车系统-入车上报【{ Url}】 res:\r\n{res}");
                }

                else
                {
                    ExLog.PushLog("互助停车系统-入车上报 非预约车辆："+ plate  + "返回结果：" + re);
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// 预备出场上报
        /// </summary>
        public bool ParkingPreOut(String ParkId, string ParkName, string serialNum, string plate, decimal shouldPay)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("互助停车系统-预备出场上报");
                sb.AppendLine("ParkId=" + ParkId);
                sb.AppendLine("ParkName=" + ParkName);
                sb.AppendLine("serialNum=" + serialNum);
                sb.AppendLine("plate=" + plate);
                sb.AppendLine("shouldPay=" + shouldPay.ToString("F2"));
                ExLog.PushLog(sb.ToString());
                //查询基础信息
                Model.PushInfo.PushServerInfo modelServer;
                Model.PushInfo.PushParkInfo modelPushPark;
                if (!GetBaseInfo(ParkId, out modelServer, out modelPushPark))
                {
                    ExLog.PushLog("互助停车系统-预备出场上报 无基础信息");
                    return false;
                }


                JObject req = new JObject();
                JObject content = new JObject();


                content.Add("eventType", "ParkingPreOut");//  推送车场停车信息
                content.Add("parkName", ParkName);//  停车场名称
                content.Add("parkId", modelServer.AddMessage3);//  互助平台保存的停车场ID
                content.Add("plate", plate);//车辆车牌【带汉字】
                // The fee is sent in fen, so a shouldPay of 8.50 becomes 850. Convert.ToInt32
                // rounds the decimal to the nearest integer, with halves going to even.
                content.Add("orderPayment", Convert.ToInt32(shouldPay * 100));//停车费(分)
                content.Add("guid", serialNum);// 唯一标识ID
                content.Add("payStatus", "待支付");// 支付状态
                // The time sent is the moment of this call, not a time supplied by the caller.
                content.Add("datetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//出场时间   2018-08-20 10:05:10

                req.Add("messageType", "ParkingPreOut");
                req.Add("content", content);
                req.Add("bizGuid", Guid.NewGuid().ToString());


                string t = DateTime.Now.ToString("yyyyMMddHHmmss");
                string sign = GetSign($"username:{ modelServer.AddMessage1}+datetime:{ t}+secret:{ t}", "");
                string Url = modelServer.Url + "?sign=" + sign + "&timestamp=" + t;
                ExLog.PushLog($"互助停车系统-预备出场上报【{ Url}】 req:\r\n{req.ToString()}");
                string res = HttpService.PostRequestTest(req.ToString(Formatting.None), Url, "application/json");
                ExLog.PushLog($"互助停车系统-预备出场上报【{ Url}】 res:\r\n{res}");

                // A reply that is not JSON throws here; the catch below logs it and returns false.
                JObject jres = JObject.Parse(res);
                // Success needs a non-blank code equal to the text "20000". A missing code, a code
                // of "200" or any other value gives false.
                bool b = (String.IsNullOrWhiteSpace(jres["code"]?.ToString())) ? false : (jres["code"]?.ToString().Equals("20000") ?? false);

                if (b)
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
        /// 出场上报
        /// </summary>
        public void ParkingOut(String ParkId, string ParkName, string plate, bool isMonth, ParkingOutInfo model)
        {
            try
            {
                // Unlike ParkingIn, exit reports go out for any value below 2, so 0, 1 and
                // negatives are pushed; 2 or more is logged and skipped.
                int re = parkdal.Gett_trade_couponinfo_plate(plate);
                //预约车辆
                if (re < 2)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("互助停车系统-出场上报");
                    sb.AppendLine("ParkId=" + ParkId);
                    sb.AppendLine("ParkName=" + ParkName);
                    sb.AppendLine("isMonth=" + isMonth.ToString());
                    sb.AppendLine("ParkingOutInfo=\r\n" + JsonConvert.SerializeObject(model));
                    ExLog.PushLog(sb.ToString());
                    //查询基础信息
                    Model.PushInfo.PushServerInfo modelServer;
                    Model.PushInfo.PushParkInfo modelPushPark;
                    if (!GetBaseInfo(ParkId, out modelServer, out modelPushPark))
                    {
                        ExLog.PushLog("互助停车系统-出场上报 无基础信息");
                        return;
                    }


                    JObject req = new JObject();
                    // The content starts from every property and public field of model, including
                    // both payment lists. The platform's identifying fields are then set or
                    // overwritten on top.
                    JObject content = JObject.FromObject(model);
                  

                    content["eventType"] = "ParkingOut";
                    content["parkId"] = modelServer.AddMessage3;
                    content["ParkName"] = ParkName;
                    content["plate"] = plate;
                    // Plate colour is inferred from length alone: an 8-character plate is sent as
                    // green and any other length as blue.
                    content["carPlateColor"] = (plate.Length == 8 ? "绿" : "蓝");//绿（新能源）蓝
                    content["carColor"] = "";//车身颜色
                    content["carModel"] = "";//  车型
                    content["carType"] = (isMonth ? "月租" : "临租");
                    content["operator"] = 0;//			操作员编号		可选
                   
                    req.Add("messageType", "ParkingOut");
                    req.Add("content", content);
                    req.Add("bizGuid", Guid.NewGuid().ToString());


                    string t = DateTime.Now.ToString("yyyyMMddHHmmss");
                    string sign = GetSign($"username:{ modelServer.AddMessage1}+datetime:{ t}+secret:{ t}", "");
                    string Url = modelServer.Url + "?sign=" + sign + "&timestamp=" + t;
                    ExLog.PushLog($"互助停车系统-出场上报【{ Url}】 req:\r\n{req.ToString()}");
                    // As with entry, the reply is logged but not parsed.
                    string res = HttpService.PostRequestTest(req.ToString(Newtonsoft.Json.Formatting.None), Url, "application/json");
                    ExLog.PushLog($"互助停车系统-出场上报【{ Url}】 res:\r\n{res}");
                }
                else
                {
                    ExLog.PushLog("互助停车系统-出场上报 非预约车辆：" + plate + "返回结果：" + re);
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// Exit payload. Its amounts are serialized as the decimal values the caller set, not
        /// converted to fen as ParkingPreOut does.
        /// </summary>
        public class ParkingOutInfo
        {
            public string inDatetime { get; set; }//入场时间
            public string InPic { get; set; }//进场照片
            public string outDatetime { get; set; }//出场时间
            public string outPic { get; set; }//出场照片
            public decimal orderPayment { get; set; }//订单金额(体现订单原价，建议：停车费= 网脱+在线支付+现金支付+优惠卷金额）
            public decimal totalPayment { get; set; }//停车费   (net_pay + cash + onLineMoney)
            public decimal netPay { get; set; }//网络支付金额(园区网络支付)
            public decimal cash { get; set; }//现金支付 
            public decimal onLineMoney { get; set; }//在线支付金额    
            public int onLineTimeSpan { get; set; }//在线支付时长(分钟)   
            public string guid { get; set; }//消息唯一ID
            public string shiftGuid { get; set; }//唯一业务Id  



            /// <summary>
            /// Both lists start empty, so the serialized content holds empty arrays rather than
            /// null when the caller adds nothing.
            /// </summary>
            public List<OnLineList> onLineList = new List<OnLineList>();
            public List<NetPayList> netPayList = new List<NetPayList>();

        }

        /// <summary>
        /// One online-payment entry; its amount is a string, unlike the decimal totals in
        /// ParkingOutInfo.
        /// </summary>
        public class OnLineList
        {
            public string onLineMoney { get; set; }//停车金额    (非必填)
            public int onLineTimeSpan { get; set; }//停车时长(分钟)(非必填)
            public string onLineMerchant { get; set; }//商户类型(非必填)
            public string onLineDesc { get; set; }       //描述  (非必填)
            public string onLineCodeId { get; set; }      //支付二维码id(非必填)
            public string onLineCardId { get; set; }       //(非必填)
            public string onLineDateTime { get; set; }        //(非必填)

        }

        /// <summary>
        /// One network-payment entry, serialized inside netPayList.
        /// </summary>
        public class NetPayList
        {
            public string netPayAppId { get; set; }         //订单号(非必填)   
            public string netPayDateTime { get; set; }         //支付时间    (非必填)
            public decimal netPayMoney { get; set; }         //停车金额    (非必填)
            public string netPayNo { get; set; } //支付单号        (非必填)
        }
    }
}
