/*
 * Links the local parking system with a cloud server over TCP. Outgoing messages go through
 * SendMsgToCloud, which targets the ip:port read from the "addr" column of the first park row and
 * cached in StrCloudIPandPort. ConnTCPCloud builds a heartbeat, and UpPicAndSendMsg uploads a
 * photo by FTP or object storage before forwarding its message. RecieveTCPCloud drops repeated
 * OpenGateByPayment messages for 300 seconds, hands the rest to PaymentAfterApp.OverDealInfo and
 * replies with a confirmation chosen by the returned code.
 */
using PMS.BLL.hardwareSetting;
using PMS.BLL.sysSetting;
using System;
using System.Linq;
using PMS.Common;
using Common;
using PMS.BLL.otherSysInteface;
using System.Timers;

namespace PMS.BLL.Payment
{
    public class ProcessCommunication
    {

        static InitTktInfo initTk = new InitTktInfo();
        static ParkBusiness parkBusiness = new ParkBusiness();
        static PaymentAfterApp afterApp = new PaymentAfterApp();
        /// <summary>
        /// Cached "ip:port", filled lazily from the park table; once set, these methods do not
        /// reload it.
        /// </summary>
        static string StrCloudIPandPort = string.Empty;

        /// <summary>
        /// 连接云服务端
        /// </summary>
        /// <param name="RegisterCode"></param>
        /// <param name="CompanyID"></param>
        /// <returns></returns>
        public static string ConnTCPCloud(string RegisterCode, string CompanyID, string PMSID)
        {
            // The default heartbeat carries CompanyID with an empty ID. When IsCloud is "0" or
            // unset, the ID is PMSID and CompanyID is left out.
            string ConnectCloudServerMeaasge = "<Msg=Req;Type=HeartBeat;" + "SerialNumber=" + RegisterCode + ";ID=;CompanyID=" + CompanyID + ">";

            if (MyVar.config.IsCloud == "0" || MyVar.config.IsCloud == null)
            {
                ConnectCloudServerMeaasge = "<Msg=Req;Type=HeartBeat;" + "SerialNumber=" + RegisterCode + ";ID=" + PMSID + ";>";
            }
            // Any existing client is closed and its reference cleared before the heartbeat is
            // sent.
            if (ConnectCloudServer.clientToServer != null)
            {
                ConnectCloudServer.clientToServer.Close();
                ConnectCloudServer.clientToServer = null;
            }
            return SendMsgToCloud(ConnectCloudServerMeaasge);
        }

        /// <summary>
        /// 转发上传图片并发送抬杆命令
        /// </summary>
        /// <param name="sendmsg"></param>
        public static void UpPicAndSendMsg(string sendmsg, string PMSID)
        {
            ExLog.TransferServerLog("收到" + sendmsg);

            if (MyVar.DtPark.Rows.Count > 0)
            {
                var phone = MyVar.DtPark.Rows[0]["phone"].ToString();
                var path = sendmsg;
                // The phone column holds colon-separated parts and needs at least four: A:B:C:D
                // gives upload address "A:B", user C and password D. With fewer parts, both the
                // upload and the forward are skipped.
                string[] UploadType = phone.Split(':');
                if (UploadType.Length > 3)
                {
                    string UploadAddr = UploadType[0] + ":" + UploadType[1];
                    string UploadUserName = UploadType[2];
                    string UploadPwd = UploadType[3];
                    string UploadPath = PaymentBase.GetValue(path, "Picture");
                    // The local file is the imageAdr of the first InitTktInfo row plus the
                    // message's Picture value.
                    string imageAdr = initTk.GetList().Tables[0].Rows[0]["imageAdr"].ToString();
                    // When the first two parts are empty, the address is ":" and the upload goes
                    // to object storage instead of FTP. Either way, backslashes in the remote name
                    // become slashes.
                    if (!string.IsNullOrEmpty(UploadAddr) && UploadAddr != ":")
                    {
                        FtpHelper.UploadFtp_UploadServer(imageAdr + UploadPath, PMSID + UploadPath.Replace('\\', '/'), UploadAddr, UploadUserName, UploadPwd);
                    }
                    else
                    {
                        oss_Data oss_Data = new oss_Data();
                        //上传图片
                        var str = oss_Data.PutObjectFromFile(imageAdr, UploadPath.Replace('\\', '/'), PMSID);
                        ExLog.TransferServerLog("上传照片" + UploadPath + "返回" + str);
                    }
                    // The message is forwarded once the upload call returns, using the park row
                    // address if nothing is cached yet.
                    if (string.IsNullOrEmpty(StrCloudIPandPort))
                    {
                        StrCloudIPandPort = MyVar.DtPark.Rows[0]["addr"].ToString();
                    }
                    SendMsgToCloud(sendmsg);
                }
            }
        }

        /// <summary>
        /// 发送消息给所连接的云服务端
        /// </summary>
        /// <param name="strSend"></param>
        /// <returns></returns>
        public static string SendMsgToCloud(string strSend)
        {
            string str = string.Empty;
            if (string.IsNullOrEmpty(StrCloudIPandPort))
            {
                // Without park data, nothing is sent and "" is returned.
                if (MyVar.DtPark == null || MyVar.DtPark.Rows.Count == 0)
                {
                    ExLog.TransferServerLog("Park表无数据，请增加默认数据");
                    return "";
                }
                StrCloudIPandPort = MyVar.DtPark.Rows[0]["addr"].ToString();
            }
            string[] strarw = StrCloudIPandPort.Split(':');
            // Only an address with exactly one colon is used. A loopback or empty ip sends
            // nothing, and an empty string is logged and returned.
            if (strarw.Length == 2)
            {
                string ip = strarw[0];
                string port = strarw[1];
                if (ip != "127.0.0.1" && ip != "")
                {
                    if (ConnectCloudServer.Instance.SendMsgToServer(strSend, ip, port))
                    {
                        str = "send message to" + ip + "[" + strSend + "]successfully";
                    }
                    else
                    {
                        str = "send message to" + ip + "[" + strSend + "]failed";
                    }

                }
            }
            else
            {
                str = "please check the settings of the cloud IP and cloud port！";
            }
            ExLog.TransferServerLog(str);
            return str;
        }

        /// <summary>
        ///接收云端的数据
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static int RecieveTCPCloud(string message)
        {
            ExLog.TransferServerLog("Recieved the message of web client:" + message);
            string ID = string.Empty;
            string PayNumber = string.Empty;
            //收到Web客户端发送过来的消息，解析处理,模拟出场命令需要返回结果,回复时发送PayDetailId=OpenGate

            if (message.Contains("MsgType=OpenGateByPayment"))
            {
                //重复命令判断，防止多台下位同时进行支付命令
                object ResByPayment = WebDataCache.GetCache(message);
                // The cache key is the whole message text, so only an identical message within 300
                // seconds counts as a repeat; it returns 0 without reaching OverDealInfo.
                if (ResByPayment != null)
                {
                    ExLog.TransferServerLog("OpenGateByPayment命令重复不处理");
                    return 0;
                }
                //缓存5分钟
                WebDataCache.SetCache(message, "", DateTime.Now.AddSeconds(300), TimeSpan.Zero);
            }


            // OverDealInfo fills ID and PayNumber, which the replies below use.
            int code = afterApp.OverDealInfo(message, ref ID, ref PayNumber);
            // Success on an OpenGateByPayment message is acknowledged with the payment detail id.
            if (code == 0 && message.Contains("MsgType=OpenGateByPayment"))
            {
                SendMsgToCloud("<Msg=Cfm;Type=OpenGateByPayment;Verdict=ACK;PayDetailId=" + ID + ";ID=" + PayNumber + ">");
            }
            else if (code == -1)
            {
                ExLog.TransferServerLog("失败");
            }
            else if (code == -2)
            {
                ExLog.TransferServerLog("转发命令等待回复");
            }
            else
            {
                // Codes other than -1 and -2 land here unless they are a 0 on OpenGateByPayment.
                // Since "MsgType=OpenGateByPayment" also contains "MsgType=OpenGate", those
                // messages get the PayDetailId=OpenGate reply as well.
                if (message.Contains("MsgType=OpenGate"))
                {
                    SendMsgToCloud("<Msg=Cfm;Type=OpenGateByPayment;Verdict=ACK;PayDetailId=OpenGate;ID=" + PayNumber + ">");
                }
                ExLog.TransferServerLog("成功");
            }
            return code;
        }
    }
}
