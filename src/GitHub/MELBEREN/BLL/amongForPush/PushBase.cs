/*
 * Sends parking entry, exit and payment events to outside platforms, and holds helpers that the
 * pushers share. Which platforms receive an event depends on a '1' character at fixed positions of
 * the static sysType string. For each platform that is switched on, ZHpost builds that platform's
 * parameter object from the in/out record and runs the call on a pool task; in most branches it
 * blocks until the call ends. GetSetting_ZH loads one park's interface settings from the database
 * into the static s_zh. GetSign produces the MD5 hex digest that the pushers use as a request key.
 * sysType must be filled before ZHpost runs, and while it has 66 characters or fewer nothing is
 * pushed.
 */
using Common;
using PMS.BLL.hardwareSetting;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace PMS.BLL.otherSysInteface
{
    /// <summary>
    /// 推送基类
    /// </summary>
    public class PushBase
    {
        #region 全局参数
        /// <summary>
        /// 车场设置判断标签
        /// </summary>
        public static string sysType = "";

        /// <summary>
        /// 对接设备业务类
        /// </summary>
        public static readonly PMS.BLL.hardwareSetting.DevConnDevInfo M_devConnDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();

        /// <summary>
        /// 招行免密设置
        /// </summary>
        public static global::Common.XMLOperate.Setting_ZH s_zh = null;
        /// <summary>
        /// 上次发送时间
        /// </summary>
        public static Hashtable hstToken = new Hashtable();
        #endregion
        #region 推送基础方法
        /// <summary>
        /// 泊车-推送
        /// </summary>
        /// <param name="TmpCdInOutInfoTempModel">车辆出入场</param>
        /// <param name="InOrOut">in/out</param>
        /// <param name="PMSName">车场名称</param>
        /// <param name="CarType">车辆类型</param>
        /// <param name="PayDetail">缴费详情</param>
        public static void ZHpost(TmpCdInOutInfoTemp TmpCdInOutInfoTempModel, string InOrOut, string PMSName, int CarType = 0, AddMonToTmpDealTemp PayDetail = null)
        {
            #region 泊车-推送
            // A single try covers every platform. An exception from any push is only logged, and
            // it skips every platform checked after it; this includes exceptions thrown inside a
            // waited task, which Wait rethrows as AggregateException.
            try
            {
                //泊车-推送                
                if (sysType.Length > 66)
                {
                    // Positions 83 and 90 are tested inside this length check, so they are only
                    // considered when sysType is longer than 66 characters. Positions 100 and up
                    // are tested after this block, each on its own.
                    if (sysType[66] == '1')
                    {
                        // PayDetail is not handed to this platform; only the record, park name and
                        // car type go along.
                        ZhaoHang.Callback_param param = new ZhaoHang.Callback_param
                        {
                            tmpCdInOutInfoTempModel = TmpCdInOutInfoTempModel,
                            PMSName = PMSName,
                            CarType = CarType,
                        };
                        if (InOrOut == "in")//入场上报
                        {
                            // Task.Run followed by Wait moves the push onto a pool thread but
                            // still blocks ZHpost until it finishes, so the platforms are notified
                            // one after another in this order.
                            System.Threading.Tasks.Task.Run(() => param.Callback_park_In()).Wait();
                        }
                        else if (InOrOut == "out")//出场上报
                        {
                            System.Threading.Tasks.Task.Run(() => param.Callback_park_Out()).Wait();
                        }
                    }
                    // Any InOrOut other than in, wait_out or out, pay included, sends nothing to
                    // this platform, even though PayDetail is copied into the parameter object.
                    if (sysType.Length > 83 && sysType[83] == '1')//杭州微泊智慧平台
                    {
                        PushToHB.Callback_param param = new PushToHB.Callback_param
                        {
                            tmpCdInOutInfoTempModel = TmpCdInOutInfoTempModel,
                            PMSName = PMSName,
                            CarType = CarType,
                            PayDetail= PayDetail,
                        };
                        if (InOrOut == "in")//入场上报
                        {
                            System.Threading.Tasks.Task.Run(() => param.Callback_park_In()).Wait();
                        }
                        else if (InOrOut == "wait_out")//待出场上报
                        {
                            // Both wait_out and out call Callback_park_Out, so this platform
                            // receives the same exit payload for either event.
                            System.Threading.Tasks.Task.Run(() => param.Callback_park_Out()).Wait();
                        }
                        else if (InOrOut == "out")//出场上报
                        {
                            System.Threading.Tasks.Task.Run(() => param.Callback_park_Out()).Wait();
                        }
                    }
                    if (sysType.Length > 90 && sysType[90] == '1')//杭州微泊智慧平台-开票
                    {
                        if (PayDetail != null)
                        {
                            // This writes the entry plate into the caller's PayDetail object
                            // before the event type is checked. The change therefore stays on the
                            // caller's object, and the position-114 pay push reads it, even when
                            // InOrOut is not pay.
                            PayDetail.cd_id = TmpCdInOutInfoTempModel.inCarNo;
                            PushToInvoiceHB.Callback_param param = new PushToInvoiceHB.Callback_param
                            {
                                PMSName = PMSName,
                                PayDetail = PayDetail,
                            };
                            if (InOrOut == "pay")//缴费上报
                            {
                                System.Threading.Tasks.Task.Run(() => param.Callback_park_Pay()).Wait();
                            }
                        }
                    }
                }
                // Only the in event is pushed here. param carries no state; EntryVehicle receives
                // the upload URL, park, plate, serial number and entry time as arguments.
                if (sysType.Length > 100 && sysType[100] == '1')//微信免密支付
                {
                    //执行操作
                    PushToWeChat.Callback_param param = new PushToWeChat.Callback_param
                    {
                    };
                    if (InOrOut == "in")//入场上报
                    {
                        ExLog.WriteTxt("微信免密支付推送车辆入场");
                        System.Threading.Tasks.Task.Run(() => param.EntryVehicle(TmpCdInOutInfoTempModel.UploadDownURL, TmpCdInOutInfoTempModel.parkId, TmpCdInOutInfoTempModel.inCarNo, TmpCdInOutInfoTempModel.serialNum, TmpCdInOutInfoTempModel.inTm)).Wait();
                    }
                }
                if (sysType.Length > 103 && sysType[103] == '1')//招行免密支付
                {
                    //执行操作
                    PushToCMB callback = new PushToCMB();
                    if (InOrOut == "in")//入场上报
                    {
                        ExLog.WriteTxt("招行免密支付推送车辆入场");
                        // The bool returned by Indata is discarded, so a failed push shows up only
                        // in the request and response log that Indata writes.
                        System.Threading.Tasks.Task.Run(() => callback.Indata(TmpCdInOutInfoTempModel.UploadDownURL, TmpCdInOutInfoTempModel.parkId, TmpCdInOutInfoTempModel.inCarNo, TmpCdInOutInfoTempModel.serialNum, TmpCdInOutInfoTempModel.inTm)).Wait();
                    }
                }

                if (sysType.Length > 104 && sysType[104] == '1')//开放式平台-互助停车
                {
                    //执行操作
                    PushToHZTC callbackHZTC = new PushToHZTC();
                    if (InOrOut == "in")//入场上报
                    {
                        ExLog.PushLog("互助停车系统-入车上报");
                        System.Threading.Tasks.Task.Run(() => callbackHZTC.ParkingIn(TmpCdInOutInfoTempModel.parkId, TmpCdInOutInfoTempModel.parkName, TmpCdInOutInfoTempModel.serialNum, TmpCdInOutInfoTempModel.inCarNo, false, TmpCdInOutInfoTempModel.inTm)).Wait();
                    }
                    else if (InOrOut == "out")//出场上报
                    {
                        ExLog.PushLog("互助停车系统-出场上报");
                        // payTag 1 routes realPay into cash, and any other value routes it into
                        // netPay. For example, realPay 10 with payTag 1 gives cash 10 and netPay
                        // 0.
                        PushToHZTC.ParkingOutInfo parkingoutinfo = new PushToHZTC.ParkingOutInfo
                        {
                            inDatetime = TmpCdInOutInfoTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss"),
                            InPic = TmpCdInOutInfoTempModel.inPic,
                            outDatetime = TmpCdInOutInfoTempModel.outTm.ToString("yyyy-MM-dd HH:mm:ss"),
                            outPic = TmpCdInOutInfoTempModel.outPic,
                            orderPayment = TmpCdInOutInfoTempModel.shouldPay,
                            totalPayment = TmpCdInOutInfoTempModel.realPay,
                            netPay = TmpCdInOutInfoTempModel.payTag == 1 ? 0 : TmpCdInOutInfoTempModel.realPay,
                            cash = TmpCdInOutInfoTempModel.payTag == 1 ? TmpCdInOutInfoTempModel.realPay : 0,
                        };

                        //在线优惠列表
                        if (TmpCdInOutInfoTempModel.discost > 0)//在线优惠金额
                        {
                            // A discount entry is listed only when discost is positive, and its
                            // onLineMerchant field is filled with the payment time string.
                            PushToHZTC.OnLineList obj = new PushToHZTC.OnLineList
                            {
                                onLineMoney = TmpCdInOutInfoTempModel.discost.ToString("F2"),
                                onLineTimeSpan = 0,
                                onLineMerchant = TmpCdInOutInfoTempModel.payTm.ToString("yyyy-MM-dd HH:mm:ss"),
                                onLineDesc = "",
                                onLineCodeId = "",
                                onLineCardId = "",
                                onLineDateTime = TmpCdInOutInfoTempModel.payTm.ToString("yyyy-MM-dd HH:mm:ss"),
                            };
                            parkingoutinfo.onLineList.Add(obj);
                        }

                        // The summary onLineMoney is set from discost even when it is zero or
                        // below and no list entry was added.
                        parkingoutinfo.onLineMoney = TmpCdInOutInfoTempModel.discost;
                        parkingoutinfo.onLineTimeSpan = 0;

                        //在线支付列表
                        PushToHZTC.NetPayList netobj = new PushToHZTC.NetPayList
                        {
                            netPayAppId = "云支付",
                            netPayDateTime = TmpCdInOutInfoTempModel.payTm.ToString("yyyy-MM-dd HH:mm:ss"),
                            netPayMoney = TmpCdInOutInfoTempModel.realPay,
                            netPayNo = "",
                        };
                        // One net-pay entry for the full realPay is always added, whatever payTag
                        // is, so a cash exit still lists the amount here.
                        parkingoutinfo.netPayList.Add(netobj);
                        parkingoutinfo.guid = TmpCdInOutInfoTempModel.serialNum;
                        parkingoutinfo.shiftGuid = "";
                        // The exit report uses outCarNo as the plate, while the entry report above
                        // uses inCarNo.
                        System.Threading.Tasks.Task.Run(() => callbackHZTC.ParkingOut(TmpCdInOutInfoTempModel.parkId, TmpCdInOutInfoTempModel.parkName, TmpCdInOutInfoTempModel.outCarNo, false, parkingoutinfo)).Wait();
                    }
                }

                if (sysType.Length > 114 && sysType[114] == '1')//对接微信免密支付-离场支付
                {
                    // None of the three calls in this block is waited on. ZHpost returns while
                    // they run, and exceptions they throw never reach the catch below.
                    PushToWxLeavePay callbackLeavePay = new PushToWxLeavePay();
                    if (InOrOut == "in")//入场上报
                    {
                        System.Threading.Tasks.Task.Run(() => callbackLeavePay.EntryVehicle(TmpCdInOutInfoTempModel.inCarNo, TmpCdInOutInfoTempModel.serialNum, TmpCdInOutInfoTempModel.freeCount, TmpCdInOutInfoTempModel.maxNum, TmpCdInOutInfoTempModel.inDevAdr, TmpCdInOutInfoTempModel.depositTag, 1, 0, TmpCdInOutInfoTempModel.parkId));
                    }
                    else if (InOrOut == "pay")//缴费上报
                    {
                        // Money goes over as integer cents through Convert.ToInt32; for example,
                        // addMonReal 12.5 becomes 1250. addMonLater * 100 fills two argument
                        // positions, and Remark is parsed as an int.
                        System.Threading.Tasks.Task.Run(() => callbackLeavePay.PayRecord(PayDetail.AddMonId, PayDetail.cd_id, PayDetail.serialNum, Convert.ToInt32(PayDetail.addMonLater * 100), Convert.ToInt32(PayDetail.ptickets * 1 * 100), Convert.ToInt32(PayDetail.addMonReal * 100), Convert.ToInt32(PayDetail.addMonLater * 100), PayDetail.AddMsg3, int.Parse(PayDetail.Remark), 1, TmpCdInOutInfoTempModel.parkId));
                    }
                    else if (InOrOut == "out")//出场上报
                    {
                        // The fees are also sent in cents, so shouldPay 3.5 becomes 350.
                        System.Threading.Tasks.Task.Run(() => callbackLeavePay.ExitVehicle(TmpCdInOutInfoTempModel.inCarNo, TmpCdInOutInfoTempModel.serialNum, TmpCdInOutInfoTempModel.freeCount, TmpCdInOutInfoTempModel.maxNum, TmpCdInOutInfoTempModel.inDevAdr, TmpCdInOutInfoTempModel.depositTag, 1, 0, TmpCdInOutInfoTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToInt32(TmpCdInOutInfoTempModel.shouldPay * 100), Convert.ToInt32(TmpCdInOutInfoTempModel.realPay * 100), TmpCdInOutInfoTempModel.outDevAdr, TmpCdInOutInfoTempModel.parkId));
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged and nothing is rethrown, so the caller cannot
                // tell that a push failed.
                ExLog.ExceptionLog(ex.ToString());
            }
            #endregion
        }

      

        /// <summary>
        /// 参数签名
        /// </summary>
        /// <param name="asciiorder">签名原串</param>
        /// <param name="appsecret">密钥</param>
        /// <returns></returns>
        public static string GetSign(string asciiorder, string appsecret)
        {
            // The secret is appended straight after the source string with no separator, so the
            // digest covers the source followed by the secret.
            string sbSrc = asciiorder + appsecret;

            // MD5 over the UTF-8 bytes always gives 16 bytes, which become 32 hex characters.
            byte[] data = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(sbSrc));
            StringBuilder sb = new StringBuilder();
            foreach (var t in data)
            {
                // "x2" writes two lower-case digits per byte with a leading zero, so 10 becomes
                // 0a. Callers that need upper case call ToUpper on the result.
                sb.Append(t.ToString("x2"));
            }
            return sb.ToString();
        }
       
        /// <summary>
        /// 获取第三方控制设置
        /// </summary>
        /// <param name="ParkID"></param>
        /// <returns></returns>
        public static global::Common.XMLOperate.Setting_ZH GetSetting_ZH(string ParkID)
        {
            try
            {
                #region 获取数据
                // Only the second table of the returned DataSet is read. If there are fewer than
                // two tables, the indexer throws and the method ends in the catch with null.
                DataSet ds = PMS.BLL.sysSetting.ParkBusiness.instance.GetListByParkID_Other(ParkID);

                #endregion

                //赋值给全局共享变量
                s_zh = new global::Common.XMLOperate.Setting_ZH();

                // s_zh has already been replaced by a new instance at this point. With no rows,
                // the method returns an object with default fields rather than null, and the
                // previous settings are gone.
                if (ds.Tables[1].Rows.Count > 0)
                {
                    // TransportType, and below it SingaporeUrl together with username, password
                    // and ImgPath, are read only when those columns exist. The other columns are
                    // read without a check, so a missing one throws into the catch.
                    if (ds.Tables[1].Columns.Contains("TransportType")) { s_zh.TransportType = ds.Tables[1].Rows[0]["TransportType"].ToString(); }
                    // Only the first row is used, even when the table holds more than one.
                    s_zh.park_code = ds.Tables[1].Rows[0]["park_code"].ToString();
                    s_zh.appid = ds.Tables[1].Rows[0]["appid"].ToString();
                    s_zh.appsecret = ds.Tables[1].Rows[0]["appsecret"].ToString();
                    s_zh.url = ds.Tables[1].Rows[0]["url"].ToString();
                    s_zh.qr_url = ds.Tables[1].Rows[0]["qr_url"].ToString();

                    s_zh.invoice_url = ds.Tables[1].Rows[0]["invoice_url"].ToString();
                    s_zh.invoice_qr_url = ds.Tables[1].Rows[0]["invoice_qr_url"].ToString();
                    s_zh.invoice_key = ds.Tables[1].Rows[0]["invoice_key"].ToString();
                    if (ds.Tables[1].Columns.Contains("SingaporeUrl")) { s_zh.SingaporeUrl = ds.Tables[1].Rows[0]["SingaporeUrl"].ToString(); s_zh.username = ds.Tables[1].Rows[0]["username"].ToString(); s_zh.password = ds.Tables[1].Rows[0]["password"].ToString(); s_zh.ImgPath = ds.Tables[1].Rows[0]["ImgPath"].ToString(); }
                }

                // The reference returned is the shared static, so callers get the same object that
                // other code reads through s_zh.
                return s_zh;
            }
            catch (Exception ex)
            {
                // Null is returned here, but s_zh may already hold the new instance, partly
                // filled.
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }
        }
        #endregion
    }

}
