/*
 * Handles messages from the cloud platform after payment. OverDealInfo reads the key=value fields
 * through GetValue and chooses a handler by MsgType: opening or closing gates, manual entry or
 * exit, clearing an exit, the disabled-car list, or forwarding to the plate server. It returns a
 * status code: -1 when nothing succeeded, 0 for a payment gate opening or a forwarded order, 1 for
 * a handled request, and 2 for a heartbeat. Gate orders for local devices go through
 * ConnectCommunicationServer, and plate-server messages go through ConnectPlateServer on port
 * 10003.
 */
namespace PMS.BLL
{
    using PMS.BLL.ConnectServer;
    using PMS.BLL.hardwareSetting;
    using PMS.BLL.Payment;
    using PMS.Common;
    using PMS.Model.hardwareSetting;
    using PMS.Model.parkCharges;
    using System;
    using System.Data;

    public class PaymentAfterApp : PaymentBase
    {
        /// <summary>
        /// The ParkingAreaID field is passed as the device address, together with Grade, to clear
        /// the stored exit information.
        /// </summary>
        private bool ClearExit(string message)
        {
            string devAdr = GetValue(message, "ParkingAreaID");
            string str2 = GetValue(message, "Grade");
            return PaymentProcess.ClearExitInfo(devAdr, str2);
        }

        /// <summary>
        /// A temporary table is built only to obtain a row with these columns. Each column is then
        /// filled from the message field with the same name.
        /// </summary>
        private DataRow BlackListManage(string message)
        {
            DataTable table = new DataTable
            {
                Columns = { 
                    { "ID", typeof(string) },
                    { "BlackID", typeof(string) },
                    { "CarkitNo", typeof(string) },
                    { "ParkinglotID", typeof(string) },
                    { "ParkingAreaID", typeof(string) },
                    { "OpreateUser", typeof(string) },
                    { "CTime", typeof(string) },
                    { "MTime", typeof(string) },
                    { "Remark", typeof(string) },
                    { "Status", typeof(string) },
                    { "Extend1", typeof(string) },
                    { "Extend2", typeof(string) },
                    { "Extend3", typeof(string) },
                    { "begin_Time", typeof(string) },
                    { "end_Time", typeof(string) },
                    { "SpecialClass", typeof(string) },
                    { "record_id", typeof(string) }
                }
            };
            DataRow row = table.NewRow();
            foreach (DataColumn column in table.Columns)
            {
                row[column.ColumnName] = GetValue(message, column.ColumnName);
            }
            return row;
        }

        private bool CustomerVisit(string message)
        {
            return ForwardToPlateServer(message);
        }

        /// <summary>
        /// The PC record is looked up by DevId, and its devCom value is used as the plate server
        /// host on the fixed port 10003. If no record is found, the method returns false without
        /// sending.
        /// </summary>
        private bool ForwardToPlateServer(string message)
        {
            PMS.Model.hardwareSetting.PcInfo pcInfo = null;
            string devId = GetValue(message, "DevId");
            PMS.Model.hardwareSetting.PcInfo info2 = GetPcInfo(devId, ref pcInfo);
            return ((info2 != null) && ConnectPlateServer.Instance.SendMsgToServer(message, info2.devCom, "10003"));
        }

        private void ForwardOrder(string message)
        {
            string msg;
            // Messages containing ",OPEN," are rebuilt into an OpenGate request; all other
            // messages are converted with GetNewOrder_PS.
            if (message.Contains(",OPEN,"))
            {
                msg = GetNewOpenOrder(message);
            }
            else
            {
                msg = GetNewOrder_PS(message);
            }
            ConnectCommunicationServer.Instance.SendMsgToServer(msg, MyVar.ServerIP, MyVar.Port);
        }

        /// <summary>
        /// The device address is the text after the first '&amp;' and before the first '|'. For
        /// example, "x&amp;0102|y" gives "0102", whose two halves are swapped to "0201". An address
        /// shorter than four characters, including a missing one, makes Substring throw.
        /// </summary>
        private static string GetNewOpenOrder(string message)
        {
            string str = string.Empty;
            string[] strArray = message.Split(new char[] { '&' });
            if (strArray.Length > 1)
            {
                string[] strArray2 = strArray[1].Split(new char[] { '|' });
                if (strArray2.Length > 1)
                {
                    str = strArray2[0];
                }
            }
            return GetNewOrder_PS("<Msg=Req;Type=OpenGate;BanisterFlag=4;DevAdr=" + str.Substring(2, 2) + str.Substring(0, 2) + ";PcAdr=" + MyVar.config.PcAdr + ";Reason=;UserCode=001;ID=" + MyVar.config.PcAdr + ">");
        }

        private bool ManualEntry(string message)
        {
            int num;
            try
            {
                string str = GetValue(message, "SerialNum");
                string str3 = GetValue(message, "InTm");
                string str4 = GetValue(message, "InCarNo");
                string inDevAdr = GetValue(message, "InDevAdr");
                string parkId = GetValue(message, "ParkID");
                num = 0;
                // Without an entry device, the first device from tckOutInfo whose area has isIn
                // equal to 0 is chosen, and num stays 0. With a device given, num takes that
                // device's area isIn flag.
                if (string.IsNullOrEmpty(inDevAdr))
                {
                    DataTable table = tckOutInfo.GetListDevAdr().Tables[0];
                    if ((table != null) && (table.Rows.Count > 0))
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            string devAdr = row["devAdr"].ToString();
                            if (area2.GetModel(devConnDevInfoBll.GetModel(devAdr).AreaId).isIn == 0)
                            {
                                inDevAdr = devAdr;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    num = area2.GetModel(devConnDevInfoBll.GetModel(inDevAdr).AreaId).isIn;
                }
                // A monthly-card record found for this plate and park selects the monthly-card
                // path; otherwise the temporary-parking path runs.
                if (monCdBscInfo.GetModel(str4, parkId) != null)
                {
                    global::Common.ExLog.ExceptionLog("云端平台手动入场未过期的月租,插入月租入场信息" + str4 + "//入口:" + inDevAdr);
                    // When isIn is 0, an outer-area record is written with the message's InTm. An
                    // InTm that cannot be parsed throws, and the outer catch then returns false.
                    if (num == 0)
                    {
                        MonCdInOutInfoTemp model = new MonCdInOutInfoTemp
                        {
                            cdId = str4,
                            inPic = "0",
                            serialNum = "YZ" + str,
                            inTm = DateTime.Parse(str3),
                            inUserCode = "",
                            inDevAdr = inDevAdr,
                            inCarNo = str4,
                            ParkID = parkId
                        };
                        return monCdInOutInfoTemp.Add(model);
                    }
                    // Inner-area entries are stamped with the current time, not InTm.
                    MonCdInOutInAreaInfoTemp temp2 = new MonCdInOutInAreaInfoTemp
                    {
                        cdId = str4,
                        inTm = DateTime.Now,
                        serialNum = "MC" + str,
                        inDevAdr = inDevAdr,
                        inUserCode = "1",
                        inPic = "0",
                        inCarNo = str4,
                        ParkID = parkId
                    };
                    // A failure here is logged, and the method falls through to return false.
                    try
                    {
                        return monCdInOutInAreaInfoTemp.Add(temp2);
                    }
                    catch (Exception exception)
                    {
                        global::Common.ExLog.ExceptionLog(exception.ToString());
                    }
                }
                else
                {
                    global::Common.ExLog.ExceptionLog("云端平台手动入场临停车牌,插入临停入场信息" + str4 + "//入口:" + inDevAdr);
                    // Temporary entries use the "TP" serial prefix. isIn 0 selects Add with InTm,
                    // and any other value selects AddInArea with the current time.
                    if (num == 0)
                    {
                        TmpCdInOutInfoTemp temp3 = new TmpCdInOutInfoTemp
                        {
                            cd_id = str4,
                            inPic = "0",
                            serialNum = "TP" + str,
                            inTm = DateTime.Parse(str3),
                            inUserCode = "1",
                            inDevAdr = inDevAdr,
                            inCarNo = str4,
                            parkId = parkId
                        };
                        // If Add fails, the method falls through to return false.
                        if (tmpCdInOutInfoTemp.Add(temp3))
                        {
                            global::Common.ExLog.ExceptionLog("补录临停外嵌交易成功");
                            return true;
                        }
                    }
                    else
                    {
                        TmpCdInOutInfoTemp temp4 = new TmpCdInOutInfoTemp
                        {
                            cd_id = str4,
                            inTm = DateTime.Now,
                            serialNum = "TP" + str,
                            inDevAdr = inDevAdr,
                            inPic = "0",
                            inCarNo = str4,
                            inUserCode = "1",
                            parkId = parkId
                        };
                        if (tmpCdInOutInfoTemp.AddInArea(temp4))
                        {
                            global::Common.ExLog.ExceptionLog("补录临停内嵌交易成功");
                            return true;
                        }
                    }
                }
            }
            catch (Exception exception2)
            {
                global::Common.ExLog.ExceptionLog(exception2.ToString());
            }
            return false;
        }

        /// <summary>
        /// The local PC address from configuration is sent together with the device and serial
        /// number.
        /// </summary>
        private bool ManualExit(string message)
        {
            string str = GetValue(message, "DevAdr");
            string str2 = GetValue(message, "SerialNum");
            return PaymentProcess.ManualExitInfo(MyVar.config.PcAdr, str, str2);
        }

        /// <summary>
        /// PayDetailId is reset and PMSID is always set from ParkID, so both hold meaningful values
        /// even when no handler runs.
        /// </summary>
        public int OverDealInfo(string message, ref string PayDetailId, ref string PMSID)
        {
            int num = -1;
            PayDetailId = string.Empty;
            PMSID = GetValue(message, "ParkID");
            string pMSName = PMS.Common.MyVar.GetParkInfo(MyVar.ParkInfoType.PmsName, PMSID);
            // Dispatch happens only when both Type and MsgType are non-empty; the heartbeat and
            // forwarding checks below run regardless.
            if (!string.IsNullOrEmpty(GetValue(message, "Type")) && !string.IsNullOrEmpty(GetValue(message, "MsgType")))
            {
                if (GetValue(message, "MsgType") == "OpenGateByPayment")
                {
                    // AddMonId is returned in PayDetailId even when opening the gate fails.
                    PayDetailId = GetValue(message, "AddMonId");
                    if (PaymentProcess.OpenGateByPayment(message, PMSID, pMSName))
                    {
                        num = 0;
                    }
                }
                else if (GetValue(message, "MsgType") == "OpenGate")
                {
                    // On the English path the open command is sent, but num is left unchanged.
                    if (MyVar.languageName == "en")
                    {
                        OpenGate_En(message);
                    }
                    else if (this.OpenGate(message, PMSID, pMSName))
                    {
                        num = 1;
                    }
                }
                else if (GetValue(message, "MsgType") == "PushNoPlateEntryInfo")
                {
                    if (this.PushNoPlateEntryInfo(message))
                    {
                        num = 1;
                    }
                }
                else if (GetValue(message, "MsgType") == "CustomerVisit")
                {
                    if (this.CustomerVisit(message))
                    {
                        num = 1;
                    }
                }
                else if (GetValue(message, "MsgType") == "ManualExit")
                {
                    if (this.ManualExit(message))
                    {
                        num = 1;
                    }
                }
                else if (GetValue(message, "MsgType") == "ClearExit")
                {
                    if (this.ClearExit(message))
                    {
                        num = 1;
                    }
                }
                else if (GetValue(message, "MsgType") == "ManualEntry")
                {
                    if (this.ManualEntry(message))
                    {
                        num = 1;
                    }
                }
                else if (GetValue(message, "MsgType") == "Disabled")
                {
                    // The message is turned into a blacklist-shaped row before the disabled-car
                    // processing.
                    if (PaymentProcess.DisabledCarProcess(this.BlackListManage(message)))
                    {
                        num = 1;
                    }
                }
                else if (GetValue(message, "MsgType") == "HealthQRCode")
                {
                    // HealthQRCode and PaymentCallback messages are forwarded to the plate server
                    // in the same way as CustomerVisit.
                    global::Common.ExLog.WriteTxt("门铃码信息下送");
                    if (this.CustomerVisit(message))
                    {
                        num = 1;
                    }
                }
                else if (GetValue(message, "MsgType") == "PaymentCallback")
                {
                    global::Common.ExLog.WriteTxt("支付回调失败下送");
                    if (this.CustomerVisit(message))
                    {
                        num = 1;
                    }
                }
            }
            // A heartbeat returns 2, overriding any result set above.
            if (GetValue(message, "Type") == "HeartBeat")
            {
                num = 2;
                return num;
            }
            // Messages containing "_PS0000" but not "MCID=MC" set the result to 0, overriding an
            // earlier 1. Of these, messages without "Type=PushScanQR" are also forwarded.
            if (!message.Contains("MCID=MC") && message.Contains("_PS0000"))
            {
                if (!message.Contains("Type=PushScanQR"))
                {
                    global::Common.ExLog.TransferServerLog("统一转发" + message);
                    this.ForwardOrder(message);
                }
                num = 0;
            }
            return num;
        }

        /// <summary>
        /// The device address has its two halves swapped, for example "0102" becomes "0201", so it
        /// needs at least four characters.
        /// </summary>
        private static void OpenGate_En(string message)
        {
            string adr = GetValue(message, "DevAdr");
            string msg = GetNewOrder_PS("<Msg=Req;Type=OpenGate;BanisterFlag=4;DevAdr=" + adr.Substring(2, 2) + adr.Substring(0, 2) + ";PcAdr=" + MyVar.config.PcAdr + ";Reason=;UserCode=001;ID=" + MyVar.config.PcAdr + ">");
            ConnectCommunicationServer.Instance.SendMsgToServer(msg, MyVar.ServerIP, MyVar.Port);
        }

        private bool OpenGate(string message, string PMSID, string PMSName)
        {
            bool flag = false;
            // A missing or non-numeric OpenType throws here, and nothing in OverDealInfo catches
            // it.
            int openType = int.Parse(GetValue(message, "OpenType"));
            string devAdr = GetValue(message, "DevAdr");
            string reason = GetValue(message, "Reason");
            string realReason = GetValue(message, "RealReason");
            string cloudOpId = GetValue(message, "cloudOpId");
            string userCode = GetValue(message, "OpUser");
            // Types 1, 2 and 5 open the gate, 4 closes it, 3 takes a photo, and 6 uploads the
            // latest picture. Any other type returns false.
            if (((openType == 2) || (openType == 1)) || (openType == 5))
            {
                return PaymentProcess.SendOpenDoorInfo(MyVar.config.PcAdr, devAdr, true, reason, realReason, "", "", PMSID, PMSName, null, cloudOpId, openType, userCode);
            }
            if (openType == 4)
            {
                return PaymentProcess.SendCloseDoorInfo(MyVar.config.PcAdr, devAdr);
            }
            if (openType == 3)
            {
                return PaymentProcess.SendTakePhoto("Cloud", devAdr);
            }
            if (openType == 6)
            {
                PressInfo pressInfo = pressInfobll.GetModel(devAdr);
                if (pressInfo != null)
                {
                    PMS.BLL.hardwareSetting.oss_Data data = new PMS.BLL.hardwareSetting.oss_Data();
                    // Backslashes in the stored picture path become forward slashes to form the
                    // upload key. The upload result is only logged, so type 6 still returns false.
                    string result = data.PutObjectFromFile(PMS.Common.MyVar.imageAdr, pressInfo.picAdr.Replace('\\', '/'), PMSID);
                    global::Common.ExLog.ExceptionLog("云端触发上传最近一张照片，操作OSS上传照片" + pressInfo.picAdr.Replace('\\', '/') + "返回" + result);
                }
            }
            return flag;
        }

        /// <summary>
        /// Forwards to the plate server in the same way as CustomerVisit.
        /// </summary>
        private bool PushNoPlateEntryInfo(string message)
        {
            return this.ForwardToPlateServer(message);
        }
    }
}
