/*
 * Talks to a remote parking service over HTTP for each gate device. Most calls look up the device
 * record by id, load that park's Setting_ZH, post or get JSON under SingaporeUrl with a bearer
 * token, and retry once with a freshly fetched token when the reply is the string "401". Tokens
 * live in the shared hstToken dictionary: GetToken reads it and renews it after 120 minutes, and
 * GetNowToken clears and refills it. The class also builds entry and exit QR code strings, each
 * made of fixed fields, a timestamp and a two-character MD5 check. Intercom snapshots are saved to
 * the ticket image folder and sent with gate sessions or image uploads.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using Common;
using PMS.BLL.sysSetting;
using Setting_ZH = Common.XMLOperate.Setting_ZH;

namespace PMS.BLL.otherSysInteface
{
    /// <summary>
    /// 推送接口-新加坡
    /// </summary>
    public class PushToSingapore : PushBase
    {
        /// <summary>
        /// Supplies the ticket image folder, read from the "imageAdr" column of the first row of
        /// its first table; an empty table makes the caller throw.
        /// </summary>
        private static readonly InitTktInfo initTk = new InitTktInfo();
        /// <summary>
        /// Returns the parsed reply, or null when the park has no settings or the reply is empty.
        /// There is no try block, so a missing device record or unparsable JSON throws to the
        /// caller.
        /// </summary>
        public static JObject Enquiry(string gateId, string inCarNo, string rfidNo, string entryQRCode, string vehicleType)
        {
            PMS.Model.hardwareSetting.DevConnDevInfo devconndevinfoM = M_devConnDevInfo.GetModel(gateId);
            Setting_ZH set_zh = GetSetting_ZH(devconndevinfoM.ParkID);

            if (set_zh != null)
            {
                // Optional parameters are added only when non-empty. A plate or QR code of "0"
                // still sends its key but with an empty value, e.g. inCarNo "0" gives
                // "&carPlateNo=".
                string url = set_zh.SingaporeUrl + "/api/v1/pms/enquiry?gateId=" + devconndevinfoM.tckDevAdr + (string.IsNullOrEmpty(rfidNo) ? "" : ("&rfidNo=" + rfidNo)) + (string.IsNullOrEmpty(inCarNo) ? "" : ("&carPlateNo=" + (inCarNo == "0" ? "" : inCarNo))) + (string.IsNullOrEmpty(entryQRCode) ? "" : ("&entryQRCode=" + (entryQRCode == "0" ? "" : entryQRCode))) + (string.IsNullOrEmpty(vehicleType) ? "" : ("&vehicleType=" + vehicleType));
                string result = HttpService.Get(url, "Bearer " + GetToken(set_zh));
                // Only one retry is made: GetNowToken replaces the cached token, and a second
                // "401" is passed on to the parse step as the result.
                if (result == "401")
                {
                    // Token失效，重新获取
                    GetNowToken(set_zh);
                    result = HttpService.Get(url, "Bearer " + GetToken(set_zh));
                }

                if (!string.IsNullOrEmpty(result))
                {
                    return JObject.Parse(result);
                }
            }
            return null;
        }

        /// <summary>
        /// 发送打票机状态
        /// </summary>
        /// <param name="deviceId">设备MAC地址</param>
        /// <param name="status">设备状态</param>
        public static void PaperAlert(string deviceId, int status)
        {
            try
            {
                PMS.Model.hardwareSetting.DevConnDevInfo devconndevinfoM = M_devConnDevInfo.GetModel(deviceId);
                Setting_ZH set_zh = GetSetting_ZH(devconndevinfoM.ParkID);

                if (set_zh != null)
                {
                    string state = string.Empty;
                    // Status 1, 2 and 3 map to low, out and error. Any other value sends an empty
                    // state string.
                    if (status.Equals(1))
                    {
                        state = "paper_low";
                    }
                    if (status.Equals(2))
                    {
                        state = "paper_over";
                    }
                    if (status.Equals(3))
                    {
                        state = "paper_error";
                    }
                    JObject jObject = new JObject
                    {
                        { "gateId", int.Parse(devconndevinfoM.tckDevAdr) },
                        { "state", state }
                    };

                    string url = set_zh.SingaporeUrl + "/api/v1/pms/paper";
                    string result = HttpService.PostRequestAddHeaders(jObject, url, "Bearer " + GetToken(set_zh));
                    if (result == "401")
                    {
                        // Token失效，重新获取
                        GetNowToken(set_zh);
                        result = HttpService.PostRequestAddHeaders(jObject, url, "Bearer " + GetToken(set_zh));
                    }
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// Sends one gate session and returns the parsed reply, or null when settings are missing
        /// or the reply is empty. entryQRCode must not be null because its Length is read, and
        /// exceptions are not caught here.
        /// </summary>
        public static JObject Gate_session(string gateId, string inCarNo, string entryQRCode, string exitQRCode, string rfidNo, string vehicleType, string picAdr = "", bool qrTicket = false)
        {
            PMS.Model.hardwareSetting.DevConnDevInfo devconndevinfoM = M_devConnDevInfo.GetModel(gateId);
            Setting_ZH set_zh = GetSetting_ZH(devconndevinfoM.ParkID);

            if (set_zh != null)
            {
                JObject jObject = new JObject
                {
                    { "gateId", int.Parse(devconndevinfoM.tckDevAdr) },
                    { "rfidNo", rfidNo },
                    { "carPlateNo", inCarNo },
                    { "vehicleType", vehicleType},
                    { "qrTicket", qrTicket}
                };

                jObject.Add("entryQRCode", entryQRCode);
                // Reads the timestamp laid out by CreateEntryQRCode: 2 gate chars, 2 type chars,
                // then yyMMddHHmmss from index 4. Month comes from index 6, day from 8, hour from
                // 10, minute from 12 and second from 14, while the year is taken from the clock.
                // E.g. "0101240315093045A7" gives "<this year>-03-15 09:30:45". A length over 15
                // keeps index 14–15 in range.
                if (entryQRCode.Length > 15)
                {
                    DateTime time;
                    if (DateTime.TryParse(DateTime.Now.ToString("yyyy") + "-" + entryQRCode.Substring(6, 2) + "-" + entryQRCode.Substring(8, 2) + " " + entryQRCode.Substring(10, 2) + ":" + entryQRCode.Substring(12, 2) + ":" + entryQRCode.Substring(14, 2), out time))
                    {
                        // Local time is written with a literal 'Z' suffix, in the same format as
                        // the other timestamps in this class.
                        jObject.Add("dateTime", time.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'"));
                    }
                }

                // Only a devTag of "1" or "出票机" counts as entry. Every other tag is treated as an
                // exit and adds exitQRCode plus the current time as exitDateTime.
                if (devconndevinfoM.devTag == "1" || devconndevinfoM.devTag == "出票机")
                {
                    // 入场
                    ExLog.PushLog("Entry：" + devconndevinfoM.devTag);
                }
                else
                {
                    // 出场
                    ExLog.PushLog("Exit：" + devconndevinfoM.devTag);
                    jObject.Add("exitQRCode", exitQRCode);
                    jObject.Add("exitDateTime", DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'"));
                }
                // Images are attached only for QR tickets. Backslashes become forward slashes in
                // every path sent. plateImage is the folder and picAdr joined with no separator
                // added.
                if (qrTicket)
                {
                    string imageAdr = initTk.GetList().Tables[0].Rows[0]["imageAdr"].ToString().Replace("\\", "/");
                    string callPicAdr = GetCallImage(imageAdr, gateId, devconndevinfoM);
                    if (!string.IsNullOrEmpty(callPicAdr))
                    {
                        jObject.Add("intercomImage", callPicAdr.Replace("\\", "/"));
                    }
                    if (!string.IsNullOrEmpty(picAdr))
                    {
                        jObject.Add("plateImage", imageAdr + picAdr.Replace("\\", "/"));
                    }
                }

                string url = set_zh.SingaporeUrl + "/api/v1/pms/gate-session";
                string result = HttpService.PostRequestAddHeaders(jObject, url, "Bearer " + GetToken(set_zh));
                if (result == "401")
                {
                    // Token失效，重新获取
                    GetNowToken(set_zh);
                    result = HttpService.PostRequestAddHeaders(jObject, url, "Bearer " + GetToken(set_zh));
                }
                if (!string.IsNullOrEmpty(result))
                {
                    return JObject.Parse(result);
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the full path of the saved snapshot, or "" when the device has no intercom IP or
        /// no image came back. Errors from saving the file propagate to the caller.
        /// </summary>
        private static string GetCallImage(string imageAdr, string gateId, PMS.Model.hardwareSetting.DevConnDevInfo devconndevinfoM)
        {
            if (!string.IsNullOrEmpty(devconndevinfoM.callIp))
            {
                //Fanvil抓拍
                Image img = GetImgByCall_Fanvil(devconndevinfoM.callIp);
                if (img != null)
                {
                    // The file name is the gate id plus a millisecond timestamp, e.g.
                    // "5_20240315093045123.jpg".
                    string imgName = gateId + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff").ToString() + ".jpg";
                    // 保存图片
                    img.Save(imageAdr + "/" + imgName);
                    return imageAdr + "/" + imgName;
                }
            }
            return "";
        }

        /// <summary>
        /// Availability
        /// </summary>
        public static JObject Availability(string gateId, string vehicleType, Setting_ZH set_zh)
        {
            if (set_zh != null)
            {
                JObject jObject = new JObject();
                string url = set_zh.SingaporeUrl + "/api/v1/pms/availability/" + gateId;
                string result = HttpService.GetRequestAddHeaders(jObject, url, "Bearer " + GetToken(set_zh));
                if (!string.IsNullOrEmpty(result))
                {
                    return JObject.Parse(result);
                }
            }
            return null;
        }

        /// <summary>
        /// 图片上传
        /// </summary>
        public static JObject ImageUpload(string gateId, string entryQRCode)
        {
            try
            {
                PMS.Model.hardwareSetting.DevConnDevInfo devconndevinfoM = M_devConnDevInfo.GetModel(gateId);
                Setting_ZH set_zh = GetSetting_ZH(devconndevinfoM.ParkID);

                if (set_zh == null || (set_zh != null && string.IsNullOrEmpty(set_zh.ImgPath)))
                {
                    return null;
                }
                if (!string.IsNullOrEmpty(devconndevinfoM.callIp))
                {
                    string imageAdr = initTk.GetList().Tables[0].Rows[0]["imageAdr"].ToString();
                    string callImage = GetCallImage(imageAdr, gateId, devconndevinfoM);
                    if (set_zh != null && !string.IsNullOrEmpty(callImage))
                    {
                        // The token is sent both as the form field OAuthHeader and as the
                        // Authorization bearer value. There is no "401" retry on this path.
                        Dictionary<string, object> dicPostValues = new Dictionary<string, object>()
                        {
                            { "OAuthHeader", GetToken(set_zh) },
                            { "gateId", int.Parse(devconndevinfoM.tckDevAdr) },
                            { "entryQRCode", entryQRCode },
                            // 1-车牌，2-车辆，3-补拍图
                            { "imageType", 1 }
                        };

                        string url = set_zh.SingaporeUrl + "/api/v1/pms/gate-image/upload";
                        NameValueCollection dicFiles = new NameValueCollection()
                        {
                            { "Image", callImage }
                        };
                        string result = HttpService.PostMultipartFormData(dicPostValues, url, "Bearer " + dicPostValues["OAuthHeader"].ToString(), dicFiles, set_zh.ImgPath);
                        if (!string.IsNullOrEmpty(result))
                        {
                            return JObject.Parse(result);
                        }
                    }
                }
                else
                {
                    ExLog.ExceptionLog("Call IP not setting");
                }
                return null;
            }
            catch (Exception e)
            {
                ExLog.ExceptionLog(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 出票机状态上报
        /// </summary>
        public static JObject DispenserAlert(string deviceId, int status)
        {
            try
            {
                PMS.Model.hardwareSetting.DevConnDevInfo devconndevinfoM = M_devConnDevInfo.GetModel(deviceId);
                Setting_ZH set_zh = GetSetting_ZH(devconndevinfoM.ParkID);

                if (set_zh != null)
                {
                    JObject jObject = new JObject
                    {
                        { "gateId", int.Parse(devconndevinfoM.tckDevAdr) },
                        { "deviceId", deviceId },
                        // success: 201, fail:714, overtime:8191, allCardError:8193
                        { "status", status }
                    };
                    string url = set_zh.SingaporeUrl + "/api/v1/pms/dispenser/alert";
                    string result = HttpService.PostRequestAddHeaders(jObject, url, "Bearer " + GetToken(set_zh));
                    if (result == "401")
                    {
                        // Token失效，重新获取
                        GetNowToken(set_zh);
                        result = HttpService.PostRequestAddHeaders(jObject, url, "Bearer " + GetToken(set_zh));
                    }
                    if (!string.IsNullOrEmpty(result))
                    {
                        return JObject.Parse(result);
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                ExLog.ExceptionLog(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 拉取配置
        /// </summary>
        public static string GetSettings(string gateId)
        {
            try
            {
                PMS.Model.hardwareSetting.DevConnDevInfo devconndevinfoM = M_devConnDevInfo.GetModel(gateId);
                Setting_ZH set_zh = GetSetting_ZH(devconndevinfoM.ParkID);

                if (set_zh != null)
                {

                    JObject requestJson = new JObject
                {
                    { "OAuthHeader", GetToken(set_zh) }
                };

                    string url = set_zh.SingaporeUrl + "/api/v1/pms/settings?gateId=" + devconndevinfoM.tckDevAdr;
                    string result = HttpService.GetRequestAddHeaders(requestJson, url, "Bearer " + requestJson["OAuthHeader"].ToString());
                    if (!string.IsNullOrEmpty(result))
                    {
                        // The "401" check runs only on a non-empty reply. If the retry then comes
                        // back empty, JObject.Parse throws, the exception is logged, and null is
                        // returned.
                        if (result == "401")
                        {
                            // Token失效，重新获取
                            GetNowToken(set_zh);
                            result = HttpService.GetRequestAddHeaders(requestJson, url, "Bearer " + GetToken(set_zh));
                        }

                        JObject jObject = JObject.Parse(result);
                        return jObject["recognitionMessage"] != null ? jObject["recognitionMessage"].ToString() : "";
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                ExLog.ExceptionLog(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 远程开杆
        /// </summary>
        public static string RemoteOpenGate(string gateId, string vehiclePlateNo, Setting_ZH set_zh)
        {
            try
            {
                if (set_zh == null)
                {
                    return null;
                }
                if (set_zh != null)
                {
                    JObject req = new JObject
                    {
                        { "gateId", gateId },
                        { "vehiclePlateNo", vehiclePlateNo },
                        { "openDateTime", DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'") }
                    };
                    string url = set_zh.SingaporeUrl + "/api/v1/pms/gate-remote-open";
                    string result = HttpService.PostRequestAddHeaders(req, url, "Bearer " + GetToken(set_zh));
                    if (result == "401")
                    {
                        // Token失效，重新获取
                        GetNowToken(set_zh);
                        result = HttpService.PostRequestAddHeaders(req, url, "Bearer " + GetToken(set_zh));
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                ExLog.ExceptionLog(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Builds the entry code: tckDevAdr left-padded to 2 chars, "02" for "motorcycle" or "01"
        /// for anything else, yyMMddHHmmss, then a 2-char check from md5Hash of the first 16 chars.
        /// E.g. gate "1", car, 2024-03-15 09:30:45 gives "0101240315093045" plus two hex chars, 18
        /// in total. PadLeft does not shorten longer addresses, which would shift the offsets
        /// Gate_session reads.
        /// </summary>
        public static string CreateEntryQRCode(string gateId, string vehicleType = "car")
        {
            PMS.Model.hardwareSetting.DevConnDevInfo devconndevinfoM = M_devConnDevInfo.GetModel(gateId);
            string value1 = devconndevinfoM.tckDevAdr.PadLeft(2, '0');
            string value2 = vehicleType.Equals("motorcycle") ? "02" : "01";
            DateTime dt = DateTime.Now;
            StringBuilder qrCode = new StringBuilder();
            qrCode.Append(value1);
            qrCode.Append(value2);
            qrCode.Append(dt.ToString("yyMMddHHmmss"));
            qrCode.Append(md5Hash(qrCode.ToString()));
            return qrCode.ToString();
        }

        /// <summary>
        /// Appends the exit time and a fresh 2-char check, computed over the whole entry code plus
        /// that time. An 18-char entry code therefore yields 18+12+2 = 32 chars.
        /// </summary>
        public static string CreateExitQRCode(string EntryQRCode)
        {
            DateTime dt = DateTime.Now;
            StringBuilder qrCode = new StringBuilder();
            qrCode.Append(EntryQRCode);
            qrCode.Append(dt.ToString("yyMMddHHmmss"));
            qrCode.Append(md5Hash(qrCode.ToString()));
            return qrCode.ToString();
        }

        public static bool CheckExitQRCode(string ExitQRCode)
        {
            // Only length is tested: any string of 32 or more chars passes, matching an exit code
            // built from an 18-char entry code. A null argument throws.
            if (ExitQRCode.Length < 32)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 计算CRC-8(maxim)
        /// </summary>
        private static string crc8(byte[] data)
        {
            int poly = Convert.ToInt32("d5", 16);
            int crc = 0;

            for (int i = 0; i < data.Length; i++)
            {
                crc = crc8(data[i], crc, poly);
            }

            return Convert.ToString(crc, 16).ToUpper().PadLeft(2, '0');
        }

        /// <summary>
        /// Bits above bit 7 can build up during the shifts, but left shifts never move them down.
        /// The final mask removes them, so each returned value stays within 0–255.
        /// </summary>
        private static int crc8(byte b, int crc, int poly)
        {
            crc ^= b;

            for (int i = 0; i < 8; i++)
            {
                if ((crc & 0x80) != 0)
                { //判断最高位是否为1
                    crc = (crc << 1) ^ poly;//左移与校验码异或
                }
                else
                {
                    crc <<= 1;//直接左移
                }
            }

            return crc = crc & 0xff;
        }

        /// <summary>
        /// MD5.md5哈希处理方式，取第5 6位作为随机值
        /// </summary>
        /// <param name="md5str">要处理的字符串</param>
        /// <returns></returns>
        public static string md5Hash(string md5str)
        {
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(md5str);
                return bytesToHex(MD5.Create().ComputeHash(data)).Substring(12, 2).ToUpper();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Each byte becomes two uppercase hex digits, so a 16-byte MD5 gives 32 chars.
        /// </summary>
        private static string bytesToHex(byte[] bytes)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
            {
                builder.Append(bytes[i].ToString("X2"));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Unlike Gate_session, gateId is sent as the 2-char padded string rather than an int. It
        /// returns the parsed reply, or null on missing settings, an empty reply or an exception.
        /// </summary>
        public static JObject ExitSession(string outdevAdr, string ticketCode)
        {
            try
            {
                PMS.Model.hardwareSetting.DevConnDevInfo devconndevinfoM = M_devConnDevInfo.GetModel(outdevAdr);
                Setting_ZH set_zh = GetSetting_ZH(devconndevinfoM.ParkID);
                string gateId = devconndevinfoM.tckDevAdr.PadLeft(2, '0');
                if (set_zh != null)
                {
                    JObject jObject = new JObject
                    {
                        { "gateId", gateId },
                        { "exitQRCode", ticketCode },
                        { "exitDateTime", DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'") }
                    };
                    string url = set_zh.SingaporeUrl + "/api/v1/pms/exit-session";
                    string result = HttpService.PostRequestAddHeaders(jObject, url, "Bearer " + GetToken(set_zh));
                    if (result == "401")
                    {
                        // Token失效，重新获取
                        GetNowToken(set_zh);
                        result = HttpService.PostRequestAddHeaders(jObject, url, "Bearer " + GetToken(set_zh));
                    }
                    if (!string.IsNullOrEmpty(result))
                    {
                        return JObject.Parse(result);
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                ExLog.ExceptionLog(e.ToString());
                return null;
            }

        }

        /// <summary>
        /// Get Picture From intercom Fanvil
        /// </summary>
        public static Image GetImgByCall_Fanvil(string ip)
        {
            try
            {
                string url = "http://" + ip + "/cgi-bin/snapShot?channel=0/1&mode=display/download";
                Image img = HttpService.Get_Stream(url, "");
                return img;
            }
            catch (Exception e)
            {
                ExLog.ExceptionLog(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns the cached token while it is under 120 minutes old. With no cached token it
        /// fetches one through GetNowToken, and after expiry it re-authenticates and overwrites
        /// both entries in place. It returns "" when settings are null or the login reply is empty.
        /// </summary>
        public static string GetToken(Setting_ZH setting_ZH)
        {
            if (setting_ZH != null)
            {
                if (!hstToken.ContainsKey("id_token"))
                {
                    return GetNowToken(setting_ZH);
                }
                // id_token and id_time are always written together by both methods, so the cast
                // finds a DateTime whenever the token key exists.
                DateTime last_date = (DateTime)hstToken["id_time"];
                if (last_date.AddMinutes(120) > DateTime.Now)
                {
                    return hstToken["id_token"].ToString();
                }
                else
                {
                    JObject content = new JObject();
                    content.Add("username", setting_ZH.username);
                    content.Add("password", setting_ZH.password);
                    content.Add("rememberMe", true);
                    string result = HttpService.PostRequestAddHeaders(content, setting_ZH.SingaporeUrl + "/api/authenticate", "");
                    if (!string.IsNullOrEmpty(result))
                    {
                        string new_token = JObject.Parse(result)["id_token"].ToString();
                        hstToken["id_token"] = new_token;
                        hstToken["id_time"] = DateTime.Now;
                        return new_token;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Always authenticates, even if a valid token is cached. A null setting throws, and an
        /// empty login reply returns "" while leaving the cache untouched.
        /// </summary>
        public static string GetNowToken(Setting_ZH setting_ZH)
        {
            JObject content = new JObject();
            content.Add("username", setting_ZH.username);
            content.Add("password", setting_ZH.password);
            content.Add("rememberMe", true);
            string result = HttpService.PostRequestAddHeaders(content, setting_ZH.SingaporeUrl + "/api/authenticate", "");
            if (!string.IsNullOrEmpty(result))
            {
                //Json格式 "{\"id_token\":\"sda...sa\"}"
                string new_token = JObject.Parse(result)["id_token"].ToString();
                // Clearing before Add keeps Add from throwing on keys that are already present.
                hstToken.Clear();
                hstToken.Add("id_token", new_token);
                hstToken.Add("id_time", DateTime.Now);
                return new_token;
            }
            return "";
        }
    }
}
