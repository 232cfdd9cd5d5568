/*
 * Pushes vehicle entry, exit, picture, payment and bill records to a pay-after-leaving service,
 * and runs the exit payment flow. Every call except the cloud sync wraps its request as a JSON
 * string under "body" next to a "cmd" name, posts it to the configured url plus /call_wx_leavePay,
 * and treats resultCode "200" as success. Per-park settings are loaded into s_zh, which the static
 * UploadPic also assigns, so it is static and shared by all callers and is overwritten on every
 * call. ExitPay chains Find, SyncPayStatusToCloud and DoPay, plus a second sync when DoPay is not
 * accepted; DoPay falls back to PayResult when the reply is empty.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Common;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.parkCharges;
using PMS.BLL.sysSetting;
using PMS.Common;

namespace PMS.BLL.otherSysInteface
{
    public class PushToWxLeavePay : PushBase
    {
        public static readonly PushToWxLeavePay Instance = new PushToWxLeavePay();

        static AllCdInfo allCdInfoDal = new AllCdInfo();
        /// <summary>
        /// Sends the park's appid and appsecret as orgCode and privateKey, together with the free
        /// count. It returns true only for resultCode "200", and false for an "error" reply, any
        /// other code, or an exception such as unparsable JSON.
        /// </summary>
        public bool Login(string freeCount, string parkId)
        {
            s_zh = GetSetting_ZH(parkId);
            try
            {
                JObject ReqObj = new JObject { };

                ReqObj.Add("freeCount", freeCount);
                ReqObj.Add("orgCode", s_zh.appid);
                ReqObj.Add("privateKey", s_zh.appsecret);

                JObject dataObj = new JObject { };
                dataObj.Add("cmd", "login");
                dataObj.Add("body", ReqObj.ToString());
                string res = HttpService.PostRequestAddHeaders(dataObj, s_zh.url + "/call_wx_leavePay", "");

                if (res != "error")
                {
                    JObject ResObj = JObject.Parse(res);
                    if (ResObj["resultCode"] != null && ResObj["resultCode"].ToString() == "200")
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        public void EntryVehicle(string plate, string serialNum, int freeCount, int maxNum, string entryCode, int plateColor, int plateType, int carColor, string parkId)
        {
            try
            {
                s_zh = GetSetting_ZH(parkId);
                JObject ReqObj = new JObject { };
                ReqObj.Add("parkCode", s_zh.park_code);
                ReqObj.Add("plateNo", plate);
                ReqObj.Add("recordId", serialNum);

                ReqObj.Add("freeCount", freeCount);

                ReqObj.Add("entryCode", entryCode);
                ReqObj.Add("totalBerthNum", maxNum);
                // Total and open berth counts are both sent as maxNum, and the free berth count
                // repeats freeCount.
                ReqObj.Add("openBerthNum", maxNum);
                ReqObj.Add("freeBerthNum", freeCount);
                // The plateColor parameter is not used here: an 8-character plate sends "5" and a
                // 7-character plate sends "1".
                ReqObj.Add("plateColor", plate.Length > 7 ? "5" : "1");
                ReqObj.Add("plateType", plateType);
                ReqObj.Add("carColor", carColor);

                JObject dataObj = new JObject { };
                dataObj.Add("cmd", "carin");
                dataObj.Add("body", ReqObj.ToString());
                string res = HttpService.PostRequestAddHeaders(dataObj, s_zh.url + "/call_wx_leavePay", "");

                if (res != "error")
                {
                    JObject ResObj = JObject.Parse(res);
                    if (ResObj["resultCode"] != null && ResObj["resultCode"].ToString() == "200")
                    {
                        // When the service reports noSense "1", the plate is recorded locally with
                        // flag "1" and the current time. A reply without noSense throws here, and
                        // the exception is caught and logged below.
                        if (ResObj["noSense"].ToString() == "1")
                        {
                            allCdInfoDal.OpreateETCList(plate, "1", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), parkId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// This method has no try, so exceptions from the settings lookup, GetImage or the post
        /// reach the caller; the reply is never inspected.
        /// </summary>
        public static void UploadPic(string serialNum, string pic, bool isCarIn, string ParkID)
        {

            // Uploading is turned off per park when character 114 of the InterfaceChannelMode
            // string is '0'; the string must have at least 115 characters or the indexing throws.
            if (MyVar.GetParkInfo(MyVar.ParkInfoType.InterfaceChannelMode, ParkID)[114] == '0')
            {
                return;
            }
            s_zh = GetSetting_ZH(ParkID);
            ExLog.WriteTxt("pic--" + pic);

            // If the park has no storage row, an empty filePath is still sent.
            string resUrl = GetImage(pic, ParkID);


            JObject req = new JObject {
                { "parkCode", s_zh.park_code },
                { "isCarIn", isCarIn },
                { "filePath", resUrl },
                { "recordId", serialNum },
                { "recordTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }
            };
            JObject reqData = new JObject { { "cmd", "upload" }, { "body", req.ToString() } };
            string res = HttpService.PostRequestAddHeaders(reqData, s_zh.url + "/call_wx_leavePay", "");
        }

        private static string GetImage(string pic, string ParkID)
        {
            DataSet ds = PMS.BLL.sysSetting.ParkBusiness.instance.GetListByParkID_Other(ParkID);
            if (ds.Tables[0].Rows.Count > 0)
            {
                string BucketName = ds.Tables[0].Rows[0]["BucketName"].ToString();
                string Endpoint = ds.Tables[0].Rows[0]["Endpoint"].ToString();

                String key = ParkID + pic.Replace("/", "_");

                string resUrl = "https://" + BucketName + "." + Endpoint + "/" + key;

                return resUrl;

            }
            return "";
        }




        /// <summary>
        /// Sends the same fields as EntryVehicle plus entry time, exit code and the due and paid
        /// amounts. The request and the reply are written to the text log, and a "200" reply leads
        /// to no further action.
        /// </summary>
        public void ExitVehicle(string plate, string serialNum, int freeCount, int maxNum, string entryCode, int plateColor, int plateType, int carColor, string inTm, int shouldPay, int actualPay, string exitCode, string parkId)
        {
            try
            {
                s_zh = GetSetting_ZH(parkId);
                JObject ReqObj = new JObject { };
                ReqObj.Add("parkCode", s_zh.park_code);
                ReqObj.Add("plateNo", plate);
                ReqObj.Add("recordId", serialNum);

                ReqObj.Add("freeCount", freeCount);

                ReqObj.Add("entryCode", entryCode);
                ReqObj.Add("totalBerthNum", maxNum);
                ReqObj.Add("openBerthNum", maxNum);
                ReqObj.Add("freeBerthNum", freeCount);
                ReqObj.Add("plateColor", plate.Length > 7 ? "5" : "1");
                ReqObj.Add("plateType", plateType);
                ReqObj.Add("carColor", carColor);
                ReqObj.Add("inTime", inTm);
                ReqObj.Add("exitCode", exitCode);
                ReqObj.Add("shouldPay", shouldPay);
                ReqObj.Add("actualPay", actualPay);

                JObject dataObj = new JObject { };
                dataObj.Add("cmd", "carout");
                dataObj.Add("body", ReqObj.ToString());
                ExLog.WriteTxt("无锡先离后付-出车推送【carout】 req:" + "\r\n" + dataObj.ToString());
                string res = HttpService.PostRequestAddHeaders(dataObj, s_zh.url + "/call_wx_leavePay", "");
                ExLog.WriteTxt("无锡先离后付-出车推送【carout】 res:" + "\r\n" + res );
                if (res != "error")
                {
                    JObject ResObj = JObject.Parse(res);
                    if (ResObj["resultCode"] != null)
                    {
                        if (ResObj["resultCode"].ToString() == "200")
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }


        /// <summary>
        /// The order of steps matters. The plate is first checked with the service, then the cloud
        /// is told the payment started (status 1) before the charge is requested, and it is told
        /// status 3 if the charge is not accepted. Find and DoPay receive s_zh.park_code, while the
        /// cloud sync receives the local parkId. A true result means the charge was paid or is
        /// still in progress.
        /// </summary>
        public bool ExitPay(string plate, int plateColor, string recordId, string inTm, int actualPay, string UploadDownURL, string deviceId, string parkId, int payMethod, DateTime unLockTm)
        {
            s_zh = GetSetting_ZH(parkId);
            if (!Find(s_zh.url, s_zh.park_code, plate, plateColor))
            {
                ExLog.WriteTxt("车牌服务开通信息-不可用");
                return false;
            }
            SyncPayStatusToCloud(UploadDownURL, plate, deviceId, parkId, 1, payMethod, unLockTm);
            if (!DoPay(s_zh.url, s_zh.park_code, plate, plateColor, recordId, inTm, actualPay))
            {

                SyncPayStatusToCloud(UploadDownURL, plate, deviceId, parkId, 3, payMethod, unLockTm);
                ExLog.WriteTxt("扣费受理失败");
                return false;
            }


            return true;
        }

        /// <summary>
        /// This is fire-and-forget: the work runs on a task that is not returned, so callers
        /// neither wait for it nor see its true or false result. Failures show up only in the
        /// exception log.
        /// </summary>
        public void SyncPayStatusToCloud(string url, string plate, string device_id, string parkId, int payStatus, int payMethod, DateTime unLockTm)
        {
            Task.Run(() =>
            {
                try
                {

                    if (String.IsNullOrEmpty(url))
                    {
                        // An empty url falls back to the CallCenterAddress park info, which is
                        // read with an empty park id.
                        url = PMS.Common.MyVar.GetParkInfo(MyVar.ParkInfoType.CallCenterAddress, "");
                    }


                    string Url = url + "/api/PaySync_local/Sync";
                    JObject reqParams = new JObject {
                        { "carNo", plate },
                        { "parkId", parkId },
                        { "payStatus", payStatus },
                        { "payMethod", payMethod },
                        { "unLockTm", unLockTm },
                        { "thirdPayNo", "" },
                        { "device_id", device_id }
                    };

                    // Unlike the other calls, this one nests the parameters as an object under
                    // "datas" rather than as a string, and success here is "code" equal to "200".
                    JObject reqData = new JObject { { "datas", reqParams } };
                    string res = HttpService.PostRequestAddHeaders(reqData, Url, "");
                    JObject ResObj = JObject.Parse(res);
                    if (ResObj["code"] != null && ResObj["code"].ToString() == "200")
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    ExLog.ExceptionLog(ex.ToString());
                    return false;

                }
            });
        }
        /// <summary>
        /// Although the parameter is named parkId, ExitPay passes the service park code. The method
        /// returns true only for resultCode "200" to the "check" command.
        /// </summary>
        public bool Find(string url, string parkId, string plate, int plateColor)
        {
            try
            {
                JObject ReqObj = new JObject { };
                ReqObj.Add("parkCode", parkId);
                ReqObj.Add("plateNo", plate);
                ReqObj.Add("plateColor", plateColor);

                JObject dataObj = new JObject { };
                dataObj.Add("cmd", "check");
                dataObj.Add("body", ReqObj.ToString());
                string res = HttpService.PostRequestAddHeaders(dataObj, url + "/call_wx_leavePay", "");

                if (res != "error")
                {
                    JObject ResObj = JObject.Parse(res);
                    if (ResObj["resultCode"] != null && ResObj["resultCode"].ToString() == "200")
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        private bool DoPay(string url, string parkId, string plate, int plateColor, string recordId, string inTm, int actualPay)
        {
            try
            {
                JObject ReqObj = new JObject { };
                ReqObj.Add("parkCode", parkId);
                ReqObj.Add("plateNo", plate);
                ReqObj.Add("plateColor", plateColor);
                ReqObj.Add("recordId", recordId);
                ReqObj.Add("inTime", inTm);
                ReqObj.Add("actualPay", actualPay);
                JObject dataObj = new JObject { };
                dataObj.Add("cmd", "pay");
                dataObj.Add("body", ReqObj.ToString());
                string res = HttpService.PostRequestAddHeaders(dataObj, url + "/call_wx_leavePay", "");
                if (res != "error")
                {
                    // An empty reply means the outcome is unknown, so it is queried through
                    // PayResult, with recordId passed as the bill id.
                    if (res == "")
                    {
                        return PayResult(url, parkId, plate, recordId);
                    }
                    JObject ResObj = JObject.Parse(res);
                    if (ResObj["resultCode"] != null && ResObj["resultCode"].ToString() == "200")
                    {
                        // Both payStatus "1" and "3" count as accepted here, so ExitPay succeeds
                        // while a payment is still in progress; any other status, or a missing
                        // one, gives false.
                        if (ResObj["payStatus"].ToString().Equals("1"))
                        {   //1==支付成功
                            return true;
                        }
                        else if (ResObj["payStatus"].ToString().Equals("3"))
                        { //3==支付进行中
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// This is stricter than DoPay: only payStatus "1" returns true, so a payment still in
        /// progress reads as failure.
        /// </summary>
        private bool PayResult(string url, string parkId, string plate, string billId)
        {
            try
            {
                JObject ReqObj = new JObject { };
                ReqObj.Add("parkCode", parkId);
                ReqObj.Add("plateNo", plate);
                ReqObj.Add("billId", billId);
                JObject dataObj = new JObject { };
                dataObj.Add("cmd", "payResult");
                dataObj.Add("body", ReqObj.ToString());
                string res = HttpService.PostRequestAddHeaders(dataObj, url + "/call_wx_leavePay", "");
                if (res != "error")
                {
                    JObject ResObj = JObject.Parse(res);
                    if (ResObj["resultCode"] != null && ResObj["resultCode"].ToString() == "200")
                    {
                        if (ResObj["payStatus"].ToString().Equals("1"))
                        {   //1==支付成功
                            return true;
                        }
                        else if (ResObj["payStatus"].ToString().Equals("3"))
                        { //3==支付进行中
                            return false;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends a finished bill record with the due, discount, paid and transaction amounts. The
        /// reply is ignored, and exceptions are only logged.
        /// </summary>
        public void PayRecord(string billId, string plate, string serialNum, int shouldPay, int discountPay, int actualPay, int transAmount, string dealTime, int paidType, int payType, string parkId)
        {
            try
            {
                s_zh = GetSetting_ZH(parkId);
                JObject ReqObj = new JObject { };
                ReqObj.Add("billId", billId);
                ReqObj.Add("parkCode", s_zh.park_code);
                ReqObj.Add("plateNo", plate);
                ReqObj.Add("recordId", serialNum);
                ReqObj.Add("shouldPay", shouldPay);
                ReqObj.Add("discountPay", discountPay);
                ReqObj.Add("actualPay", actualPay);
                ReqObj.Add("transAmount", transAmount);
                ReqObj.Add("dealTime", dealTime);
                ReqObj.Add("paidType", paidType);
                ReqObj.Add("payType", payType);

                JObject dataObj = new JObject { };
                dataObj.Add("cmd", "payrecord");
                dataObj.Add("body", ReqObj.ToString());
                string res = HttpService.PostRequestAddHeaders(dataObj, s_zh.url + "/call_wx_leavePay", "");
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }
    }
}
