/*
 * Handles payment results and gate control for a parking system. OpenGateByPayment parses a
 * key=value payment message, finds or creates the matching in-park record, decides whether to open
 * the exit, and then saves the payment through TmpCdPayConfirm. Gate commands are built as text
 * frames and sent through ConnectPlateServer; ClearText and, when enabled, ExitHavePay messages go
 * through ConnectClientServer. Remote and manual releases run through SendOpenDoorInfo and
 * RemoteCompleteDeal, which close the record with ProcessMon or ProcessTmp and add an
 * AddMonToTmpDealTemp row, while GetFeeInfo answers fee queries from the same records and writes
 * computed times back. Every member is static and shares the static BLL instances, and serial
 * numbers starting with YZ take the monthly-record path.
 */
using System;
using System.Data;
using System.Linq;
using PMS.BLL.ConnectServer;
using PMS.BLL.areaSetting;
using PMS.Model.areaSetting;
using PMS.Model.parkCharges;
using PMS.Model.businessSetting;
using PMS.BLL.businessSetting;
using PMS.Common;
using Common;
using PMS.BLL.otherSysInteface;
using PMS.BLL.InOutOpreate;

namespace PMS.BLL.Payment
{
    /// <summary>
    /// Holds no per-instance state: every method is static and reads and writes only through the
    /// shared BLL fields below and those of PaymentBase, so calls from different threads reach the
    /// same instances.
    /// </summary>
    public class PaymentProcess : PaymentBase
    {
        /// <summary>
        /// Shared first-level area lookup, used by GetArea2Model and GetTmpPay to reach the area
        /// that carries rate settings such as nml_rateId.
        /// </summary>
        protected static readonly PMS.BLL.areaSetting.AreaKd1Business area1 = new PMS.BLL.areaSetting.AreaKd1Business();
        /// <summary>
        /// Queried in ProcessMon by the monthly record's kd_id and a plate attribute (1 or 3) to
        /// get the card kind's PaytmType and RateId.
        /// </summary>
        protected static readonly PMS.BLL.businessSetting.MonCdKdInfoBusiness monCdKdInfo = new PMS.BLL.businessSetting.MonCdKdInfoBusiness();
        /// <summary>
        /// Saves the AddMonToTmpDealTemp row that RemoteCompleteDeal builds once for each release
        /// it completes.
        /// </summary>
        protected static readonly PMS.BLL.parkCharges.AddMonToTmpDealTemp addMonToTmpDealTempBusiness = new PMS.BLL.parkCharges.AddMonToTmpDealTemp();
        /// <summary>
        /// Used only by DisabledCarProcess, to store the blacklist row before the cashier's device
        /// is told.
        /// </summary>
        protected static readonly PMS.BLL.parkCharges.AllCdInfo allCdInfo = new PMS.BLL.parkCharges.AllCdInfo();

        /// <summary>
        /// 收费后，是否准许通行
        /// </summary>
        /// <param name="message"></param>
        /// <param name="PMSID"></param>
        /// <param name="PMSName"></param>
        /// <returns></returns>
        public static bool OpenGateByPayment(string message, string PMSID, string PMSName)
        {
            // A '|' can sit inside a field value, so the message is first split to find out
            // whether the first part is complete. If it contains '>', anything after the first '|'
            // is dropped; otherwise the step below rejoins the first two parts.
            string[] array = message.Split('|');
            if (array.Length > 1 )
            {
                message = array[0];
            }
            // Example: "<...;OpenGate=0A01|1;...>" splits into "<...;OpenGate=0A01" and "1;...>";
            // the first part has no '>', so both are joined again with '|'. A trailing third part
            // is lost in either case.
            if (array.Length >= 2 && !message.Contains(">"))
            {
                message = array[0] + "|" + array[1];
            }
            // Taken once so that the five-minute age check and the deadline fallback further down
            // measure from the same instant.
            DateTime nowTm = DateTime.Now;
            string serialNum = GetValue(message, "SerialNum");
            string Cd_id = GetValue(message, "Cd_id");
            string Remark = GetValue(message, "Remark");
            string PayTm = GetValue(message, "PayTm");
            string MCID = GetValue(message, "MCID");
            string InCarNo = GetValue(message, "InCarNo");
            // Remark "11" with a PS0000 MCID only passes the amount on (for voice playback, per
            // the comment). No record is looked up or saved and no payment is confirmed, and the
            // result of PushOnlyAmountProcess is returned as is.
            if(Remark == "11" && MCID.Contains("PS0000") )
            {
                //如果是扫码推送，则不向平台发送,只记录金额，是为了视频播放语音使用
                return PushOnlyAmountProcess(message,ref MCID, InCarNo, PMSID, PMSName);
            }
            //收费后，是否准许通行
            DateTime PayDateTime = nowTm;
            // Without PayTm the payment counts as made now and always passes the five-minute
            // check. Dots become colons, so "12.30.05" parses as 12:30:05; a value that still
            // cannot be parsed throws out of this method, because no try block covers it.
            if (!string.IsNullOrEmpty(PayTm))
                PayDateTime = DateTime.Parse(PayTm.Replace('.', ':'));
            TmpCdInOutInfoTemp tmpCdInOutInfoTempModel = null;
            // Only YZ serials check the monthly record first; other serials go straight to the
            // lookup by serial number.
            if (serialNum.StartsWith("YZ"))
            {
                MonCdBscInfo monCdBscInfoModel = monCdBscInfo.GetModel_ExpireDate(InCarNo , PMSID);
                if (monCdBscInfoModel != null)
                {
                    // Compares dates only, so a monthly card whose ov_tm is earlier today still
                    // counts as valid until midnight. An expired card turns the stay into a
                    // temporary one.
                    if (monCdBscInfoModel.ov_tm.Date < DateTime.Now.Date)
                    {
                        tmpCdInOutInfoTempModel = new Model.parkCharges.TmpCdInOutInfoTemp();
                        // On success TmpCdToMonthInOutInfoTemp fills the model through ref from
                        // the plate, the expiry and the record's ParkID; on failure the model is
                        // replaced by whatever temporary record exists for that plate and park.
                        if (PaymentByMonthly.instance.TmpCdToMonthInOutInfoTemp(InCarNo,monCdBscInfoModel.ov_tm,ref tmpCdInOutInfoTempModel , monCdBscInfoModel.ParkID))
                        {
                            ExLog.ExceptionLog(InCarNo + "月租过期，云端缴费，本地保存临停交易，结束月租交易");
                        }
                        else
                        {
                            tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModel(InCarNo, monCdBscInfoModel.ParkID);
                        }
                    }
                    else
                    {
                        // A valid monthly card keeps the payment on the record that matches the
                        // serial number.
                        tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelBySerialNum(serialNum);
                    }
                }
                else
                {
                    tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelBySerialNum(serialNum);
                }
            }
            else
            {
                tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelBySerialNum(serialNum);
            }
            // For CC serials whose record is gone, the record is looked up by card code and,
            // failing that, rebuilt from the parts packed into Cd_id.
            if (tmpCdInOutInfoTempModel == null && serialNum.Contains("CC"))
            {
                //员工车牌，可能已经取消审批，但车还在场
                tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelByCode(Cd_id);
                try
                {
                    if (tmpCdInOutInfoTempModel == null)
                    {
                        // Characters 3 to 12 of Cd_id are parsed as an integer and passed to
                        // GetTime as the entry time. The first three digits, read as decimal and
                        // written as two-digit hex, follow "40": "010" gives 10, hex "a", so the
                        // address is "400a".
                        DateTime inTm = GetTime(int.Parse(Cd_id.Substring(3, 10)));
                        string inDevAdr = "40" + Convert.ToString(int.Parse(Cd_id.Substring(0, 3)), 16).PadLeft(2, '0');
                        // The plate is passed as "", so AddNewTempEnterInfo skips the exit-plate
                        // lookup. Any parse or substring error from a short or non-numeric Cd_id
                        // is caught below and leaves the model null.
                        tmpCdInOutInfoTempModel = AddNewTempEnterInfo(serialNum, Cd_id, tmpCdInOutInfoTemp, inTm, inDevAdr, "", PMSID);
                    }
                }
                catch (Exception e)
                {
                    ExLog.ExceptionLog(e.ToString());
                }
            }
            // A YZ serial with no monthly record at all falls back to the newest kind-2 record for
            // Cd_id in this park.
            if (tmpCdInOutInfoTempModel == null
                && serialNum.StartsWith("YZ")
                && monCdBscInfo.GetModel_ExpireDate(InCarNo, PMSID) == null)
            {
                tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelDescId(Cd_id,2,PMSID);
            }
            string InDevAdr = GetValue(message, "InDevAdr");
            // When nothing is found but the message names an entry device, a new entry is written
            // from the message so the payment has a record to attach to.
            if (tmpCdInOutInfoTempModel == null && !string.IsNullOrEmpty(InDevAdr))
            {
                // Long card codes are first checked for a record that already exited; only dealTag
                // is looked at here, and the entry below is still created when dealTag is not 1.
                if (Cd_id.Length >= 20) {
                    tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelByCode(Cd_id);
                    if (tmpCdInOutInfoTempModel != null
                        && tmpCdInOutInfoTempModel.dealTag == 1)
                    {
                        ExLog.ExceptionLog(tmpCdInOutInfoTempModel.cd_id + "车辆已离场");
                        // True tells the caller the payment is handled; no gate command or payment
                        // save happens for a car that has already left.
                        return true;
                    }
                }
                // InTm must be present and parseable here; no try block covers this parse.
                DateTime inTm = DateTime.Parse(GetValue(message, "InTm"));
                // Remarks 4, 9 and 10 create a monthly in/out row; every other remark creates a
                // temporary row.
                if (Remark == "4" || Remark == "9" || Remark == "10")
                {
                    tmpCdInOutInfoTempModel =
                        AddNewMonEnterInfo(serialNum, tmpCdInOutInfoTemp, inTm, InDevAdr,InCarNo, PMSID);
                    
                }
                else
                {
                    tmpCdInOutInfoTempModel = AddNewTempEnterInfo(serialNum, Cd_id, tmpCdInOutInfoTemp, inTm, InDevAdr,InCarNo, PMSID);
                }
            }
            bool isOpenDoor = false;
            if (tmpCdInOutInfoTempModel != null)
            {
                // ParkID and UserCode from the message overwrite the stored values before
                // GetPayStationDev, which may replace payPcAdr again with the trimmed MCID.
                tmpCdInOutInfoTempModel.parkId = GetValue(message, "ParkID");
                tmpCdInOutInfoTempModel.payPcAdr = GetValue(message, "UserCode");
                GetPayStationDev(tmpCdInOutInfoTempModel, MCID);

                bool openGate = true;
                // A payment time more than five minutes before nowTm blocks the gate but still
                // lets the payment be saved below; a PayTm 6 minutes old gives 6 > 5, so openGate
                // is false.
                if ((nowTm - PayDateTime).TotalMinutes > 5)
                {
                    openGate = false;
                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.cd_id + "获取的付费数据超过5分钟，不开闸");
                }
                else
                {

                    string gatestr = GetValue(message, "OpenGate");
                    // A four-character value (for example "0A01") or one with exactly one '|' and
                    // no '>' is read as an exit address the cashier picked. The part before '|'
                    // becomes outDevAdr and openGate stays true, whatever follows the '|'.
                    if ((gatestr.Length == 4 || gatestr.Split('|').Length == 2) && !gatestr.Contains(">"))
                    {
                        //云平台host/开闸通道ID|是否开闸
                        ExLog.ExceptionLog(tmpCdInOutInfoTempModel.cd_id + "获取到收银员自己选择的地址" + gatestr);
                        if (gatestr.Split('|').Length == 2)
                        {
                            tmpCdInOutInfoTempModel.outDevAdr = gatestr.Split('|')[0];
                        }
                        else
                        {
                            tmpCdInOutInfoTempModel.outDevAdr = gatestr;
                        }
                    }
                    else
                    {
                        // Otherwise only the exact value "1" opens the gate; an empty or any other
                        // value keeps it shut.
                        openGate = GetValue(message, "OpenGate") == "1" ? true : false;
                    }
                }
                

                //2.根据“渠道组合帐务处理”给设备发送开闸指令
                isOpenDoor = SendOpenDoor(tmpCdInOutInfoTempModel, openGate, message, PMSID, PMSName);

                // The gate command has already gone out by now, so an error while saving is only
                // logged and does not change the value returned to the caller.
                try
                {
                    // Records built from the message may have no entry device; the message's
                    // InDevAdr is used so the area lookup has an address.
                    if (tmpCdInOutInfoTempModel.inDevAdr == null)
                    {
                        tmpCdInOutInfoTempModel.inDevAdr = InDevAdr;
                    }
                    //3.保存相关帐务数据
                    int areaId = GetAreaId2(tmpCdInOutInfoTempModel.inDevAdr);
                    // areaKd2Model is read only in the deadline fallback; if it is null there, the
                    // resulting exception lands in the outer catch and the payment is not
                    // confirmed.
                    var areaKd2Model = area2.GetModel(areaId);
                    // Starts with user code "001" and user type "0"; the remark mapping below may
                    // change the type.
                    PMS.BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm payConfirm 
                        = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm
                    {
                        areaKd2ID = areaId.ToString(),
                        userCode = "001",
                        userType = "0",
                        addMonId = GetValue(message, "AddMonId")
                    };
                    // Remark maps to user type as 4 to "2", 5 to "1", 9 to "3", 10 to "4"; any
                    // other remark keeps "0".
                    if (Remark == "4")
                    {
                        payConfirm.userType = "2";
                    }
                    else if (Remark == "5")
                    {
                        payConfirm.userType = "1";
                    }
                    else if (Remark == "9")
                    {
                        payConfirm.userType = "3";
                    }
                    else if (Remark == "10")
                    {
                        payConfirm.userType = "4";
                    }
                    // SetMoneyFormat converts the message's amount strings; the real pay and
                    // coupon values go both onto the record and, as separate arguments, into
                    // TmpCdPayConfirm.
                    decimal AddSub_realpay = SetMoneyFormat(GetValue(message, "RealPay"));
                    decimal AddSub_coupon = SetMoneyFormat(GetValue(message, "CouponMon"));
                    decimal realpay = AddSub_realpay;
                    decimal ptickets = AddSub_coupon;
                    decimal AddSub_shouldPay = SetMoneyFormat(GetValue(message, "ShouldPay"));
                    // The coupon time is stored in the record's other field, and GetTmpPay later
                    // adds it to the rate's own free minutes.
                    decimal coupontm = SetMoneyFormat(GetValue(message, "CouponTime"), false);
                    // LeaveTm has to be numeric; an empty or missing value throws, which skips the
                    // whole save through the outer catch.
                    int leaveTm = Convert.ToInt32(GetValue(message, "LeaveTm"));
                    tmpCdInOutInfoTempModel.leaveTm = leaveTm;
                    tmpCdInOutInfoTempModel.shouldPay = AddSub_shouldPay;
                    tmpCdInOutInfoTempModel.realPay = realpay;
                    tmpCdInOutInfoTempModel.ptickets = ptickets;
                    tmpCdInOutInfoTempModel.other = coupontm;
                    tmpCdInOutInfoTempModel.payTm = PayDateTime;
                    // Deadline uses the same dot-to-colon rewrite as PayTm.
                    string deadline = GetValue(message, "Deadline").Replace('.', ':');
                    try
                    {
                        tmpCdInOutInfoTempModel.deadline = DateTime.Parse(deadline);
                    }
                    catch
                    {
                        // An unparseable deadline falls back to now plus the area's leaveTm
                        // minutes, and the bad value is logged.
                        tmpCdInOutInfoTempModel.deadline = nowTm.AddMinutes(areaKd2Model.leaveTm);
                        ExLog.ExceptionLog("tmpCdInOutInfoTempModel.deadline||" + deadline);
                    }
                    // The message's PayMode becomes payTag, which later makes RemoteCompleteDeal
                    // start monthly charging from the deadline instead of the entry time.
                    tmpCdInOutInfoTempModel.payTag = Convert.ToInt32(GetValue(message, "PayMode"));
                    // The same model object passes through SendOpenDoor first, so the dealTag and
                    // outDevAdr set there are what this confirmation saves.
                    tmpCdInOutInfoTemp.TmpCdPayConfirm(ptickets, realpay, tmpCdInOutInfoTempModel, payConfirm, false , message);
                }
                catch (Exception e)
                {
                    ExLog.ExceptionLog(e.ToString());
                }
            }
            else
            {
                // A payment with no matching record is still reported as handled, so the caller
                // does not treat it as a failed gate open.
                isOpenDoor = true;
                ExLog.ExceptionLog("未找到tmpCdInOutInfoTempModel信息" + Cd_id + serialNum);
            }

            // True means the payment was handled, which includes the cases where the gate was
            // deliberately kept shut; false comes only from a failed gate send or an error inside
            // SendOpenDoor.
            return isOpenDoor;
        }

       

        /// <summary>
        /// 清除出口的车，防止多支付
        /// </summary>
        /// <param name="ParkingAreaID"></param>
        /// <param name="Grade"></param>
        /// <returns></returns>
        internal static bool ClearExitInfo(string ParkingAreaID, string Grade)
        {
            // The result of ClearExitInfoByArea is returned unchanged; the branches below differ
            // only in the log text.
            bool result = tmpCdInOutInfoTemp.ClearExitInfoByArea(ParkingAreaID, Grade);
            if(result)
            {
                ExLog.ExceptionLog(ParkingAreaID + "//" + Grade + "清理车位成功");
                return result;
            }
            else
            {
                ExLog.ExceptionLog(ParkingAreaID + "//" + Grade + "清理车位失败");
                return result;
            }
        }
        /// <summary>
        /// 远程抬杆，通知车牌抓拍
        /// </summary>
        /// <param name="pcAdr"></param>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        internal static bool SendTakePhoto(string pcAdr, string devAdr)
        {
            PMS.Model.hardwareSetting.PcInfo PcInfoModel = null;
            // GetPcInfo returns the device-to-PC link whose devCom is the send target and also
            // fills PcInfoModel by ref, which is not used here.
            var DevPcModel = GetPcInfo(devAdr, ref PcInfoModel);
            if (DevPcModel != null)
            {
                // The snap request names the requesting PC and the device, with a fixed user code
                // "001".
                string Msg = "<Msg=Req;Type=ManualSnap;" +
                                        "PCAdress=" + pcAdr + ";" +
                                        "DevAddress=" + devAdr + ";" +
                                        "userCode=001;" +
                                        "ID=UploadServer;>";
                // Returns the send result; without a linked PC nothing is sent and false is
                // returned.
                return ConnectPlateServer.Instance.SendMsgToServer(Msg, DevPcModel.devCom, "10003");
            }
            else
            {
                ExLog.ExceptionLog(devAdr + "未找到PC信息");
                return false;
            }
        }

        /// <summary>
        /// 手动放行
        /// </summary>
        /// <param name="PCAdr"></param>
        /// <param name="outDevAdr"></param>
        /// <param name="serialNum"></param>
        /// <returns></returns>
        internal static bool ManualExitInfo(string PCAdr, string outDevAdr,string serialNum)
        {
            // Manual exit acts only on a still-listed record found by serial number; with none,
            // only a log line is written.
            TmpCdInOutInfoTemp tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelBySerialNum(serialNum);
            if (tmpCdInOutInfoTempModel != null)
            {
                PMS.Model.hardwareSetting.PcInfo PcInfoModel = null;
                var DevPcModel = GetPcInfo(outDevAdr, ref PcInfoModel);
                if (DevPcModel != null)
                {
                    // The gate command goes out before the record is updated, and its result is
                    // ignored, so the record is closed even if the send fails.
                    SendOpenDoor_Remote(PCAdr, outDevAdr, DevPcModel.devCom, serialNum, "", "", tmpCdInOutInfoTempModel.payTag);
                }
                else
                {
                    ExLog.ExceptionLog(outDevAdr + "手动离场，未找到关联的PC信息,无法开闸");
                }
                // Marks the record as exited now at this exit, with outUserCode "ManualExit";
                // dealTag 1 is the same value OpenGateByPayment treats as already left.
                tmpCdInOutInfoTempModel.outDevAdr = outDevAdr;
                tmpCdInOutInfoTempModel.outTm = DateTime.Now;
                tmpCdInOutInfoTempModel.dealTag = 1;
                tmpCdInOutInfoTempModel.outUserCode = "ManualExit";
                // YZ serials are saved with Update kind 2 (the monthly table, per the log text);
                // all others with kind 0.
                if (serialNum.StartsWith("YZ"))
                {
                    //monthly
                    if (tmpCdInOutInfoTemp.Update(tmpCdInOutInfoTempModel, 2))
                    {
                        ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "手动离场更新月租总表交易信息成功");
                    }
                    else
                    {
                        ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "手动离场更新月租总表交易信息失败");
                    }
                }
                else
                {
                    if (tmpCdInOutInfoTemp.Update(tmpCdInOutInfoTempModel, 0))
                    {
                        ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "手动离场更新临时总表交易信息成功");
                    }
                    else
                    {
                        ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "手动离场更新临时总表交易信息失败");
                    }
                }
                
            }
            else
            {
                ExLog.ExceptionLog(serialNum + "手动离场，未找到未离场交易");
            }
            // Returns true whether or not a record was found or the update succeeded; the outcome
            // is only logged.
            return true;
        }

        /// <summary>
        /// 仅记录金额推送处理
        /// </summary>
        /// <param name="message"></param>
        /// <param name="MCID"></param>
        /// <param name="InCarNo"></param>
        /// <param name="PMSID"></param>
        /// <param name="PMSName"></param>
        /// <returns></returns>
        private static bool PushOnlyAmountProcess(string message, ref string MCID, string InCarNo, string PMSID, string PMSName)
        {
            // MCID is trimmed to its second and third '_'-separated parts: "a_b_c" becomes "b_c".
            // A value with fewer parts is used as is. The change through ref does not matter to
            // OpenGateByPayment, which returns right after.
            string[] array = MCID.Split('_');
            if (array.Length > 2)
            {
                MCID = array[1] + "_" + array[2];
            }
            //如果收费终端是安装杆子的，则往杆子推送，如果收费机是一体机，则往收费机推送
            var model = paystationBll.GetModel(MCID);
            // Only a pay station with IsCenter 0 has a lane device in ParkingAreaID; it gets a
            // non-remote SendOpenDoorInfo, which sends an open command to that device and the
            // ClearText and pay-station forwards. Other stations, or an unknown MCID, return true
            // with nothing sent.
            if (model != null && model.IsCenter == 0)
            {
                //非扫码的原地转发，视频播报
                return SendOpenDoorInfo(MyVar.config.PcAdr, model.ParkingAreaID, false, "", "", InCarNo, message, PMSID, PMSName);
            }
            else
            {
                return true;
            }
            
        }

        /// <summary>
        /// 新车牌进场信息,返回构造的临停信息
        /// </summary>
        /// <param name="Cd_id"></param>
        /// <returns></returns>
        private static TmpCdInOutInfoTemp AddNewTempEnterInfo(string serialNum, string Cd_id, PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTemp, DateTime inTime, string tempDevAdr, string InCarNo, string parkId)
        {
            // Builds a minimal temporary entry: inPic "0" marks that there is no entry picture,
            // and inUserCode "1" and an empty phone are fixed values.
            TmpCdInOutInfoTemp model = new TmpCdInOutInfoTemp();
            model.serialNum = serialNum;
            model.cd_id = Cd_id;
            model.inCarNo = InCarNo;
            model.inDevAdr = tempDevAdr;
            model.inPic = "0";
            model.phone = "";
            model.inUserCode = "1";
            model.inTm = inTime;
            model.parkId = parkId;
            // The Add result is not checked; the record is read back by serial number, so the
            // returned object is whatever the store holds for that serial, or null if nothing was
            // stored.
            tmpCdInOutInfoTemp.Add(model);
            ExLog.ExceptionLog(Cd_id + "插入临时新数据");
            model = tmpCdInOutInfoTemp.GetModelBySerialNum(serialNum);
            //尝试查找出口的车牌信息
            GetCarExitInfo(InCarNo, model);
            return model;
        }

        private static void GetCarExitInfo(string InCarNo, TmpCdInOutInfoTemp tmpCdInOutInfoTempModel)
        {
            // An empty plate skips the lookup; when no recognition row matches, the out fields are
            // left as they were.
            if(InCarNo != "")
            {
                var model = pressInfobll.GetModelByCarNo(InCarNo);
                if (model != null)
                {
                    tmpCdInOutInfoTempModel.outCarNo = model.carNum;
                    tmpCdInOutInfoTempModel.outDevAdr = model.devAdr;
                    tmpCdInOutInfoTempModel.outPic = model.picAdr;
                    ExLog.ExceptionLog("入场车牌" + InCarNo + "查询到车牌：" + model.carNum + "在出口" + model.devAdr);
                }
            }
        }


        /// <summary>
        /// 新月租辆进场信息,返回临停车信息
        /// </summary>
        /// <param name="serialNum"></param>
        /// <param name="tmpCdInOutInfoTemp"></param>
        /// <param name="inTime"></param>
        /// <param name="tempDevAdr"></param>
        private static TmpCdInOutInfoTemp AddNewMonEnterInfo(string serialNum, PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTemp, DateTime inTime, string tempDevAdr , string InCarNo , string parkId)
        {
            // The monthly in/out row uses the plate as its card id.
            MonCdInOutInfoTemp model = new MonCdInOutInfoTemp();
            model.cdId = InCarNo;
            model.inTm = inTime;
            model.serialNum = serialNum;
            model.inCarNo = InCarNo;
            model.inDevAdr = tempDevAdr;
            model.inPic = "0";
            model.ParkID = parkId;
            TmpCdInOutInfoTemp tmpCdInOutInfoTempModel = null;
            // Only a successful insert returns a record: it is the newest kind-2 view for the
            // plate in this park, enriched from the last exit recognition. A failed insert returns
            // null, which leads OpenGateByPayment to its not-found path.
            if (monCdInOutInfoTemp.Add(model))
            {
                ExLog.ExceptionLog(InCarNo + "插入月租新数据");
                tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelDescId(InCarNo,2,parkId);
                GetCarExitInfo(InCarNo, tmpCdInOutInfoTempModel);
            }
            return tmpCdInOutInfoTempModel;
        }

        /// <summary>
        /// 远程关闸
        /// </summary>
        /// <param name="pcAdr"></param>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        internal static bool SendCloseDoorInfo(string pcAdr, string devAdr)
        {
            PMS.Model.hardwareSetting.PcInfo PcInfoModel = null;
            // Same PC lookup and send path as SendTakePhoto, with a CloseDoor request; false when
            // the device has no linked PC.
            var DevPcModel = GetPcInfo(devAdr, ref PcInfoModel);
            if (DevPcModel != null)
            {
                string Msg = "<Msg=Req;Type=CloseDoor" +
                                        ";PCAddress=" + pcAdr + ";" + //启动的时候指定
                                        "DevAddress=" + devAdr + ";" +
                                        "ID=UploadServer;>";
                return ConnectPlateServer.Instance.SendMsgToServer(Msg, DevPcModel.devCom, "10003");
            }
            else
            {
                ExLog.ExceptionLog(devAdr + "未找到PC信息");
                return false;
            }
        }
        /// <summary>
        /// 车道开闸
        /// </summary>
        /// <param name="model"></param>
        /// <param name="openGate"></param>
        /// <returns></returns>
        public static bool SendOpenDoor(TmpCdInOutInfoTemp model, bool openGate, string message, string PMSID, string PMSName)
        {
            // Starts false, so an error caught below returns false.
            bool isOpenDoor = false;
            try
            {
                // A gate that should stay shut still counts as handled and returns true, and
                // dealTag is left unchanged.
                if (!openGate)
                {

                    isOpenDoor = true;
                    //未授权
                    //不开闸
                }
                else
                {
                    // With a known exit, a recognised entry plate (at least 7 characters and an
                    // entry picture) is compared against the plate currently seen at that exit
                    // before the gate opens.
                    if (!string.IsNullOrEmpty(model.outDevAdr))
                    {

                        // Short plates or entries with inPic "0" skip the comparison and open
                        // directly.
                        if (model.inCarNo.Length >= 7  && model.inPic != "0")
                        {
                            //识别到车辆
                            //验证出口车辆
                            Model.parkCharges.PressInfo pressInfoModel = pressInfobll.GetModel(model.outDevAdr);
                            // The gate stays shut when the exit has no recognition row, or when it
                            // shows a real plate that ComparePlateCount scores below 5 against the
                            // entry plate. An empty plate or "无牌车" (no plate) at the exit lets the
                            // gate open.
                            if (pressInfoModel == null
                                || (!string.IsNullOrEmpty(pressInfoModel.carNum)
                                && pressInfoModel.carNum != "无牌车"
                                && Tools.ComparePlateCount(pressInfoModel.carNum, model.inCarNo) < 5))
                            {
                                // Clearing outDevAdr and setting dealTag 0 makes the confirmation
                                // save the record as still in the park, not as exited.
                                model.outDevAdr = "";
                                ExLog.ExceptionLog(model.inCarNo + "缴费时,车辆曾经在出口,已经有别的车" + (pressInfoModel == null ? "(--未查询到出口车辆--)" : pressInfoModel.carNum + "经过,不处理"));
                                //出口车辆数据错误，不进行开闸操作
                                model.dealTag = 0;
                                isOpenDoor = true;
                            }
                            else
                            {
                                isOpenDoor = ExitOpenGate(model, message, PMSID, PMSName);
                            }
                        }
                        else
                        {
                            isOpenDoor = ExitOpenGate(model, message, PMSID, PMSName);
                        }
                    }
                    else
                    {
                        //处理众泰车牌“A222222”的问题

                        if (string.IsNullOrEmpty(model.inCarNo) || model.inCarNo=="无牌车" || model.inCarNo == "无车牌" || model.inCarNo.Length < 7)
                        {
                            ExLog.ExceptionLog(model.inCarNo + "出场设备地址为空，不开闸");
                            model.dealTag = 0;
                            isOpenDoor = true;
                        }
                        else
                        {
                            // Otherwise the last device that recognised this plate is used. It
                            // opens only when that device belongs to an area with isIn 0 and
                            // carries the tag "验票机"; other tags leave the result false without a
                            // log line.
                            Model.parkCharges.PressInfo pressInfoModel = pressInfobll.GetModelByCarNo(model.inCarNo);
                            if (pressInfoModel != null)
                            {
                                var DevInfoModel = devConnDevInfoBll.GetModel(pressInfoModel.devAdr);
                                if (DevInfoModel != null)
                                {
                                    // An AreaId of 0 falls back to the device's devwayId as the
                                    // area key.
                                    var area2Model = area2.GetModel(DevInfoModel.AreaId == 0 ? DevInfoModel.devwayId : DevInfoModel.AreaId);
                                    if(area2Model != null && area2Model.isIn == 0)
                                    {
                                        ExLog.ExceptionLog(model.inCarNo + "最后一次识别地址是" + pressInfoModel.devAdr+DevInfoModel.devTag);
                                        if (DevInfoModel.devTag == "验票机")
                                        {
                                            model.outDevAdr = pressInfoModel.devAdr;
                                            isOpenDoor = ExitOpenGate(model, message, PMSID, PMSName);
                                        }
                                    }
                                    else
                                    {
                                        ExLog.ExceptionLog("区域ID" + DevInfoModel.AreaId.ToString() + "未找到，或者是内嵌");
                                    }
                                    
                                }
                                else
                                {
                                    ExLog.ExceptionLog(model.inCarNo + "出场设备地址为空，不开闸");
                                    model.dealTag = 0;
                                    isOpenDoor = true;
                                }
                            }
                            else
                            {
                                ExLog.ExceptionLog(model.inCarNo + "出场设备地址为空，不开闸");
                                model.dealTag = 0;
                                isOpenDoor = true;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }

            return isOpenDoor;
        }

        /// <summary>
        /// 出口开闸处理
        /// </summary>
        /// <param name="model"></param>
        /// <param name="message"></param>
        /// <param name="PMSID"></param>
        /// <param name="PMSName"></param>
        /// <returns></returns>
        private static bool ExitOpenGate(TmpCdInOutInfoTemp model, string message, string PMSID, string PMSName)
        {
            bool isExit = false;
            // A pending consumption record not yet uploaded for the plate means, per the log, that
            // the gate was already opened by another channel, so no second command is sent and
            // true is returned.
            if (tmpCdInOutInfoTemp.GetCarParkConsumptionReqNoUpload(model.inCarNo))
            {
                ExLog.ExceptionLog(model.inCarNo + "车辆在出口" + model.outDevAdr + "，但是有ETC未上报记录，ETC开过闸，不再开闸");
                isExit = true;
            }
            else
            {
                ExLog.ExceptionLog(model.inCarNo + "车辆在出口" + model.outDevAdr + "，开闸");
                // Non-remote open: SendOpenDoorInfo sends the plain open command and passes the
                // model on so it can also push the ExitHavePay message.
                isExit = SendOpenDoorInfo(MyVar.config.PcAdr, model.outDevAdr, false, "", "", model.inCarNo, message, PMSID, PMSName, model);

                if (isExit)
                {
                    // dealTag 1 is set only when the send succeeds; it is saved later by the
                    // caller's confirmation together with the record.
                    model.dealTag = 1;
                }
            }

            return isExit;
        }

        /// <summary>
        /// Sends the gate command, forwards a ClearText notice and optional pay-station order, and
        /// returns only the gate command's result. isRemote with a Reason completes the deal
        /// through RemoteCompleteDeal; isRemote without a Reason first looks for the car at the
        /// device; non-remote only opens.
        /// </summary>
        public static bool SendOpenDoorInfo(string PCAdr, string devAdr, bool isRemote, string Reason, string RealReason, string Plate, string message, string PMSID, string PMSName, TmpCdInOutInfoTemp tmpCdInOutInfoTempModel = null, string cloudOpId = "",int OpenType = 2 , string OpUser = "")
        {
            bool result = false;
            try
            {
                PMS.Model.hardwareSetting.PcInfo PcInfoModel = null;
                // The PC lookup decides the send target; PcInfoModel filled here also decides
                // below whether the ClearText forward runs.
                var DevPcModel = GetPcInfo(devAdr, ref PcInfoModel);
                if (DevPcModel != null)
                {
                    // Reason holds a serial number. OpenType 1 sends OpenDoor, OpenType 5 sends no
                    // gate command, and any other type sends ManualTrigger, or the framed OpenGate
                    // when the link has no pcAdr.
                    if (isRemote)
                    {
                        if (!string.IsNullOrEmpty(Reason))
                        {
                            if (OpenType == 1)
                            {
                                result = SendOpenDoorComm(PCAdr, devAdr, DevPcModel.devCom, Plate); //pc抬杆放行
                                
                            }
                            else if (OpenType != 5)
                            {
                                //给Pc段发送通知抬起栏杆:只有离场系统选择需要抬杆时才触发抬杆，现场判断不需要抬杆的情况，直接复核交易
                                if (string.IsNullOrEmpty(DevPcModel.pcAdr))
                                {
                                    result = SendOpenDoor_Remote_TDEV(PCAdr, devAdr, DevPcModel.devCom);
                                }
                                else
                                {
                                    result = SendOpenDoor_Remote(PCAdr, devAdr, DevPcModel.devCom, Reason, cloudOpId, "", tmpCdInOutInfoTempModel?.payTag ?? 0);
                                }
                            }
                            
                            // Runs for every OpenType on this path, including 5, so the deal is
                            // recorded even when no gate command is sent; an OpenType 5 result
                            // therefore stays false.
                            RemoteCompleteDeal(devAdr, Reason, RealReason, PMSID, PMSName, null, OpenType, OpUser);
                        }
                        else
                        {
                            PMS.Model.hardwareSetting.DevConnDevInfo DevInfo = devConnDevInfoBll.GetModel(devAdr);
                            if (DevInfo != null)
                            {
                                // For a "验票机" device the car seen there is matched to an open
                                // record, first temporary (kind 0) and then monthly (kind 2), and
                                // that deal is completed before the gate opens.
                                if (DevInfo.devTag == "验票机")
                                {
                                    //机器重启导致逃费
                                    Model.parkCharges.PressInfo pressInfo = pressInfobll.GetModel(devAdr);
                                    if (pressInfo != null && !string.IsNullOrEmpty(pressInfo.carNum) && pressInfo.carNum != "无牌车")
                                    {
                                        ExLog.ExceptionLog(devAdr + "//当前出口车牌" + pressInfo.carNum);
                                        tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelDescId(pressInfo.carNum,0,PMSID);
                                        if (tmpCdInOutInfoTempModel != null)
                                        {
                                            DateTime dateTm;
                                            // If addMsg cannot be parsed, dateTm stays
                                            // DateTime.MinValue, which is earlier than any entry,
                                            // so the deal is not completed.
                                            DateTime.TryParse(pressInfo.addMsg, out dateTm);
                                            // A recognition older than the entry belongs to an
                                            // earlier visit, so the current record is left open;
                                            // the gate is still opened below.
                                            if (dateTm < tmpCdInOutInfoTempModel.inTm)
                                            {
                                                ExLog.ExceptionLog(devAdr + "//当前出口车牌" + pressInfo.carNum + "识别时间" + dateTm.ToString() + "早于车辆的入场时间" + tmpCdInOutInfoTempModel.inTm.ToString()+",不处理结束交易的操作");
                                            }
                                            else
                                            {
                                                RemoteCompleteDeal(devAdr, tmpCdInOutInfoTempModel.serialNum, RealReason, PMSID, PMSName,tmpCdInOutInfoTempModel, 2, "");
                                            }
                                        }
                                        else
                                        {
                                            // The kind-2 record is completed without the
                                            // recognition-time check that the temporary branch
                                            // applies.
                                            tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelDescId(pressInfo.carNum, 2, PMSID);
                                            if (tmpCdInOutInfoTempModel != null)
                                            {
                                                RemoteCompleteDeal(devAdr, tmpCdInOutInfoTempModel.serialNum, RealReason, PMSID, PMSName,tmpCdInOutInfoTempModel, 2, "");
                                            }
                                            else
                                            {
                                                ExLog.ExceptionLog(devAdr + "//" + pressInfo.carNum + "当前车牌没有找到未离场交易");
                                            }
                                        }
                                        //给Pc段发送通知抬起栏杆
                                        if (string.IsNullOrEmpty(DevPcModel.pcAdr))
                                        {
                                            result = SendOpenDoor_Remote_TDEV(PCAdr, devAdr, DevPcModel.devCom);
                                        }
                                        else
                                        {
                                            string serialNum = string.Empty;
                                            int payTag = 0;
                                            // The serial and payTag come from the record found
                                            // above even when the time check skipped its
                                            // completion.
                                            if (tmpCdInOutInfoTempModel != null)
                                            {
                                                serialNum = tmpCdInOutInfoTempModel.serialNum;
                                                payTag = tmpCdInOutInfoTempModel.payTag;
                                            }
                                            result = SendOpenDoor_Remote(PCAdr, devAdr, DevPcModel.devCom, serialNum, cloudOpId, pressInfo?.carNum, payTag);
                                        }
                                    }
                                    else
                                    {
                                        ExLog.ExceptionLog(devAdr + "//出口未找到车牌");
                                        //给Pc段发送通知抬起栏杆
                                        if (string.IsNullOrEmpty(DevPcModel.pcAdr))
                                        {
                                            // No plate at the device: the gate still opens, with
                                            // an empty serial, so any check against a serial has
                                            // nothing to match.
                                            result = SendOpenDoor_Remote_TDEV(PCAdr, devAdr, DevPcModel.devCom);
                                        }
                                        else
                                        {
                                            //需要配合复核使用
                                            result = SendOpenDoor_Remote(PCAdr, devAdr, DevPcModel.devCom, "", cloudOpId, pressInfo?.carNum, 0);
                                        }
                                    }
                                    
                                }
                                else
                                {
                                    //给Pc段发送通知抬起栏杆
                                    if (string.IsNullOrEmpty(DevPcModel.pcAdr))
                                    {
                                        result = SendOpenDoor_Remote_TDEV(PCAdr, devAdr, DevPcModel.devCom);
                                    }
                                    else
                                    {
                                        result = SendOpenDoor_Remote(PCAdr, devAdr, DevPcModel.devCom, "", cloudOpId, "",0);
                                    }
                                }
                            }
                            else
                            {
                                // An unknown device gets no command and the result stays false,
                                // but the forwarding below still runs.
                                ExLog.ExceptionLog(devAdr + "//本地未找到设备");
                            }
                        }
                    }
                    else
                    {
                        //给Pc段发送通知抬起栏杆
                        if (string.IsNullOrEmpty(DevPcModel.pcAdr))
                        {
                            // Non-remote open: the framed OpenGate when the link has no pcAdr,
                            // otherwise OpenDoor with the plate.
                            result = SendOpenDoor_Remote_TDEV(PCAdr, devAdr, DevPcModel.devCom);
                        }
                        else
                        {
                            result = SendOpenDoorComm(PCAdr, devAdr, DevPcModel.devCom, Plate); //抬杆放行
                        }
                        
                    }
                }
                else
                {
                    ExLog.ExceptionLog(devAdr + "未找到PC信息");
                }
                // The ClearText notice goes out when a PC record was found or a client API URL is
                // configured; DevCom is empty when only the URL exists.
                if (PcInfoModel != null || !string.IsNullOrEmpty(MyVar.ClientAPIUrl))
                {
                    //服务器转发数据
                    string sendstr = "<Msg=Req;" +
                                     "Type=ClearText;" +
                                     "PCAddress=" + PCAdr + ";" +
                                     "DevAddress=" + devAdr + ";" +
                                     "Plate=" + Plate + ";" +
                                     "ID=UploadServer;>";
                    string DevCom = string.Empty;
                    if(PcInfoModel == null)
                    {
                        DevCom = "";
                    }
                    else
                    {
                        DevCom = PcInfoModel.devCom;
                    }
                    ConnectClientServer.Instance.SendMsgToServer(sendstr, DevCom, "30001", devAdr, MyVar.ClientAPIUrl);
                    // Index 90 of sysType must be '1' and a record must have been passed in; the
                    // length check keeps a short sysType from throwing. The record's plate, times
                    // and amounts are sent as they stand in memory.
                    if (PushBase.sysType.Length > 90 && PushBase.sysType[90] == '1' && tmpCdInOutInfoTempModel != null)//推送离场已缴费消息
                    {
                        string infoStr = "<Msg=Req;" +
                            "Type=ExitHavePay;" +
                            "Plate=" + tmpCdInOutInfoTempModel.inCarNo + ";" +//非视频车牌
                            "CarType=小车;" +
                            "InTm=" + tmpCdInOutInfoTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss") + ";" +
                            "LeaveTm=" + tmpCdInOutInfoTempModel.leaveTm.ToString() + ";" +
                            "ShouldPay=" + tmpCdInOutInfoTempModel.shouldPay.ToString() + ";" +
                            "RealPay=" + tmpCdInOutInfoTempModel.realPay.ToString() + ";" +
                            "CouponMon=" + tmpCdInOutInfoTempModel.ptickets.ToString() + ";" +
                            "InDevAdr=" + tmpCdInOutInfoTempModel.inDevAdr + ";" +
                            "SerialNum=" + tmpCdInOutInfoTempModel.serialNum + ">";
                        ConnectClientServer.Instance.SendMsgToServer(infoStr, DevCom, "30001", devAdr, MyVar.ClientAPIUrl);
                    }
                }
                // Messages from an MC pay terminal are passed on as a new order to the
                // communication server. Only the literal "MCID=MC001" is replaced with the pay
                // station bound to this device; any other MC id is forwarded unchanged.
                if (!string.IsNullOrEmpty(message) && message.Contains("MCID=MC"))
                {
                    // A device with no bound pay station forwards nothing.
                    var model = paystationBll.GetModel(devAdr,0);
                    if (model != null)
                    {
                        message = message.Replace("MCID=MC001", "MCID=" + model.PayStationID);
                        string strSendInfo = GetNewOrder_PS(message);
                        ConnectCommunicationServer.Instance.SendMsgToServer(strSendInfo, MyVar.ServerIP, MyVar.Port);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error ends the method and keeps whatever result the gate send had already
                // set.
                ExLog.ExceptionLog(ex.ToString());
            }
            return result;

        }

        public static void RemoteCompleteDeal(string devAdr, string Reason, string RealReason, string PMSID, string PMSName, TmpCdInOutInfoTemp tmpCdInOutInfoTempModel = null, int OpenType = 2, string OpUser = "")
        {
            try
            {
                // Without a record passed in, Reason is used as the serial number; if nothing
                // matches, the method does nothing.
                if (tmpCdInOutInfoTempModel == null)
                {
                    tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelBySerialNum(Reason);
                }
                // Formatting and parsing back cuts nowTm to whole seconds, so the outTm, payTm and
                // AddMsg3 written below agree to the second.
                DateTime nowTm = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                int tmSum = 0;
                decimal charge = default;
                if (tmpCdInOutInfoTempModel != null)
                {
                    // RealReason is stored as the record's remark and is saved by the Update
                    // inside ProcessMon or ProcessTmp.
                    tmpCdInOutInfoTempModel.remarks = RealReason;
                    //生成重新收费信息
                    Model.parkCharges.AddMonToTmpDealTemp addMonToTmpDealTempModel = new Model.parkCharges.AddMonToTmpDealTemp();
                    if (!string.IsNullOrEmpty(OpUser))
                    {
                        addMonToTmpDealTempModel.addMonUserCode = OpUser;
                    }
                    else
                    {
                        addMonToTmpDealTempModel.addMonUserCode = "001";
                    }
                    // Looked up by the record's cd_id, not by the plate, and handed to both
                    // processing paths.
                    MonCdBscInfo monCdBscInfoModel = monCdBscInfo.GetModel(tmpCdInOutInfoTempModel.cd_id, PMSID);
                    // A YZ serial is charged as monthly; an expired or missing monthly card closes
                    // the monthly deal and then, if a temporary record exists under the same
                    // serial, charges that as well.
                    if (Reason.StartsWith("YZ"))
                    {
                        //月租车处理
                        Pay_Result rent_result = new Pay_Result();//月租结果
                        rent_result.devAdr = devAdr;//月租结果
                        rent_result.strplateno = tmpCdInOutInfoTempModel.cd_id;
                        //月租车处理
                        string RateID;
                        int OverStayTm = 0; //超时时长
                        int payTag = tmpCdInOutInfoTempModel.payTag;
                        // A deal already paid (payTag above 0) is charged from its paid deadline
                        // and not from entry, so only the time since the last payment counts.
                        DateTime NewInTm = tmpCdInOutInfoTempModel.inTm;
                        if(payTag > 0)
                        {
                            NewInTm = tmpCdInOutInfoTempModel.deadline;
                        }
                        if (monCdBscInfoModel != null
                            && !string.IsNullOrEmpty(monCdBscInfoModel.cdId)
                            )
                        {
                            // Date-only comparison: a card whose ov_tm falls on today is still
                            // valid.
                            if (monCdBscInfoModel.ov_tm.Date >= DateTime.Now.Date)
                            {
                                ProcessMon(devAdr, tmpCdInOutInfoTempModel, nowTm, out tmSum, out charge, addMonToTmpDealTempModel, monCdBscInfoModel, rent_result, out RateID, ref OverStayTm, payTag, ref NewInTm, OpenType);
                            }
                            else
                            {
                                ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "月租不存在或者月租已过期,先结束月租交易");
                                ProcessMon(devAdr, tmpCdInOutInfoTempModel, nowTm, out tmSum, out charge, addMonToTmpDealTempModel, monCdBscInfoModel, rent_result, out RateID, ref OverStayTm, payTag, ref NewInTm, OpenType);
                                // Re-read after ProcessMon so ProcessTmp works on the stored
                                // state; ProcessTmp then overwrites tmSum and charge, so the saved
                                // amounts are the temporary ones.
                                tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelBySerialNum(Reason);
                                if (tmpCdInOutInfoTempModel != null)
                                {
                                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "有临停，结束临停交易");
                                    ProcessTmp(devAdr, tmpCdInOutInfoTemp, tmpCdInOutInfoTempModel, nowTm, ref tmSum, ref charge, addMonToTmpDealTempModel, monCdBscInfoModel, OpenType);
                                }
                            }
                        }
                        else
                        {
                            ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "月租不存在或者月租已过期,先结束月租交易");
                            ProcessMon(devAdr, tmpCdInOutInfoTempModel, nowTm, out tmSum, out charge, addMonToTmpDealTempModel, monCdBscInfoModel, rent_result, out RateID, ref OverStayTm, payTag, ref NewInTm, OpenType);
                            tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelBySerialNum(Reason);
                            if (tmpCdInOutInfoTempModel != null)
                            {
                                ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "有临停，结束临停交易");
                                ProcessTmp(devAdr, tmpCdInOutInfoTemp, tmpCdInOutInfoTempModel, nowTm, ref tmSum, ref charge, addMonToTmpDealTempModel, monCdBscInfoModel, OpenType);
                            }
                        }
                    }
                    else
                    {
                        ProcessTmp(devAdr, tmpCdInOutInfoTemp, tmpCdInOutInfoTempModel, nowTm, ref tmSum, ref charge, addMonToTmpDealTempModel, monCdBscInfoModel, OpenType);
                    }

                    //将优惠后的金额写入平账金额-----预发放系统使用
                    addMonToTmpDealTempModel.addMonLater = charge;
                    // OpenType 2 records the amount as owed but not received (addMonReal 0) and
                    // Remark "12"; any other type records the charge as received with Remark "1".
                    addMonToTmpDealTempModel.addMonReal = OpenType == 2 ? 0 : charge;
                    addMonToTmpDealTempModel.addMonTm = tmSum;
                    addMonToTmpDealTempModel.cd_id = tmpCdInOutInfoTempModel.cd_id;
                    addMonToTmpDealTempModel.serialNum = tmpCdInOutInfoTempModel.serialNum;
                    // AddMsg holds the entry time and AddMsg3 the release time to the second.
                    addMonToTmpDealTempModel.AddMsg = tmpCdInOutInfoTempModel.inTm;
                    addMonToTmpDealTempModel.AddMsg1 = "5001"; //* 复核放行 5001
                    addMonToTmpDealTempModel.AddMsg3 = nowTm.ToString("yyyy-MM-dd HH:mm:ss");
                    addMonToTmpDealTempModel.Remark = OpenType == 2 ? "12" : "1";
                    addMonToTmpDealTempModel.AddMsg5 = "";
                    addMonToTmpDealTempModel.StatTag = tmpCdInOutInfoTempModel.rateId;
                    addMonToTmpDealTempModel.ParkId = tmpCdInOutInfoTempModel.parkId;
                    // One deal row is added per completion; its ptickets and AddMsg4 were already
                    // set by ProcessMon or ProcessTmp.
                    addMonToTmpDealTempBusiness.Add(addMonToTmpDealTempModel);

                    #region 离场推送
                    try
                    {
                        // parkId and parkName are overwritten only after the record and the deal
                        // row have been saved, so they change just the pushed exit message; push
                        // errors are logged apart and do not undo the save.
                        tmpCdInOutInfoTempModel.parkId = PMSID;
                        tmpCdInOutInfoTempModel.parkName = PMSName;
                        PushBase.ZHpost(tmpCdInOutInfoTempModel, "out", PMSName);
                    }
                    catch (Exception ex)
                    {
                        ExLog.ExceptionLog(ex.ToString());
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }

        #region 手动离场临停车缴费处理
        

        private static void ProcessMon(string devAdr, TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, DateTime NowTm, out int tmSum, out decimal charge, Model.parkCharges.AddMonToTmpDealTemp addMonToTmpDealTempModel, Model.businessSetting.MonCdBscInfo monCdBscInfoModel, Pay_Result rent_result, out string RateID, ref int OverStayTm, int payTag, ref DateTime NewInTm, int OpenType)
        {
            // The record's deadline is handed to the monthly fee calculation through rent_result.
            rent_result.deadline = tmpCdInOutInfoTempModel.deadline;
            charge = default;
            tmSum = 0;
            RateID = "0";
            AreaKd2 area2Model = null;
            // Without a monthly record the charge stays 0, no rate is resolved, area2Model stays
            // null and the new deadline equals the release time.
            if (monCdBscInfoModel != null)
            {
                //月租收费减去优惠

                int PlateAttribute = 1;
                // A card id of 8 or more characters is looked up with plate attribute 3 (card type
                // 3, per the comment); shorter ids use 1.
                if (monCdBscInfoModel.cdId.Length >= 8)
                {
                    PlateAttribute = 3; //卡的卡类型为3
                }

                // kdInfoModel is used without a null check, so a missing card kind throws out of
                // ProcessMon and RemoteCompleteDeal only logs it.
                MonCdKdInfo kdInfoModel = monCdKdInfo.GetModel(monCdBscInfoModel.kd_id, PlateAttribute);
                rent_result.PaytmType = kdInfoModel.PaytmType;
                rent_result.inUserCode = tmpCdInOutInfoTempModel.inUserCode;
                RateID = kdInfoModel.RateId;
                AreaKd1 area1Model = GetArea2Model(devAdr, ref area2Model);
                // A card kind without a rate falls back to the area's normal rate nml_rateId.
                if (string.IsNullOrEmpty(RateID) && area1Model != null)
                {
                    ExLog.ExceptionLog(monCdBscInfoModel.cdId + "未绑定费率，采用区域费率" + area1Model.nml_rateId);
                    RateID = area1Model.nml_rateId; //在这儿复制区域中的费率。
                }

                // MonthlyNeedPay fills payMon and tempStayTm in rent_result, and may move NewInTm
                // and OverStayTm through ref.
                PaymentByMonthlyNew.instance.MonthlyNeedPay(rent_result, payTag, ref NewInTm, monCdBscInfoModel, ref OverStayTm, area1Model, RateID);

                charge = rent_result.payMon;
                tmSum = rent_result.tempStayTm;

                // The coupon is computed only for a positive charge and is stored apart in
                // ptickets; charge itself is not reduced.
                if (charge > 0)
                {
                    decimal couponMon = GetCoupon(tmpCdInOutInfoTempModel, tmSum, charge, RateID, area1Model);
                    addMonToTmpDealTempModel.ptickets = couponMon;
                }
            }
            var model = pressInfobll.GetModel(devAdr);
            if(model != null)
            {
                // A recognition at the exit counts only if it is under five minutes old: one
                // logged 3 minutes ago gives addMsg + 5 min later than now, so the camera's plate
                // and picture are used. Older or missing rows fall back to the entry plate and
                // picture "0".
                if (Convert.ToDateTime(model.addMsg).AddMinutes(5) > DateTime.Now)
                {
                    tmpCdInOutInfoTempModel.outCarNo = model.carNum;
                    tmpCdInOutInfoTempModel.outPic = model.picAdr;
                }else
                {
                    tmpCdInOutInfoTempModel.outCarNo = tmpCdInOutInfoTempModel.inCarNo;
                    tmpCdInOutInfoTempModel.outPic = "0";
                }
            }else
            {
                tmpCdInOutInfoTempModel.outCarNo = tmpCdInOutInfoTempModel.inCarNo;
                tmpCdInOutInfoTempModel.outPic = "0";
            }

            tmpCdInOutInfoTempModel.outDevAdr = devAdr;
            tmpCdInOutInfoTempModel.outTm = NowTm;
            tmpCdInOutInfoTempModel.cashierCode = addMonToTmpDealTempModel.addMonUserCode;
            tmpCdInOutInfoTempModel.payTm = NowTm;
            // The new deadline is the release time plus the area's leaveTm minutes, or the release
            // time itself without an area.
            tmpCdInOutInfoTempModel.deadline = NowTm.AddMinutes(area2Model == null ? 0 : area2Model.leaveTm);
            // OpenType 2 marks the payer as "12" and keeps the old payTag; other types mark "5001"
            // and set payTag to 1.
            tmpCdInOutInfoTempModel.payPcAdr = OpenType == 2 ? "12" : "5001"; //5001
            tmpCdInOutInfoTempModel.payTag = OpenType == 2 ? tmpCdInOutInfoTempModel.payTag : 1; //1
            tmpCdInOutInfoTempModel.outUserCode = addMonToTmpDealTempModel.addMonUserCode;

            // OpenType 5 leaves dealTag as it was, so the record can stay open in the park while
            // it is charged.
            if (OpenType != 5)
            {
                tmpCdInOutInfoTempModel.dealTag = 1;
            }
            //修改月租进出信息里的月租信息
            if (tmpCdInOutInfoTemp.Update(tmpCdInOutInfoTempModel, 2))
            {
                if(OpenType ==1 || OpenType == 5)
                {
                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.serialNum + "APP现金放行，临时总表交易信息成功");
                }
                else
                {
                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.serialNum + "远程抬杆更新临时总表交易信息成功");
                }
            }
            else
            {
                if (OpenType == 1 || OpenType == 5)
                {
                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.serialNum + "APP现金放行，临时总表交易信息失败");
                }
                else
                {
                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.serialNum + "远程抬杆更新临时总表交易信息失败");
                }
            }

            addMonToTmpDealTempModel.AddMsg4 = "2"; //月租收费标识*

            // The parking-space check runs only when index 93 of sysType is '0' or sysType is too
            // short to have it, and only for an existing monthly record; it is given the entry
            // device and the deal state just set.
            if ((PushBase.sysType.Length <= 93 || PushBase.sysType[93] == '0') && monCdBscInfoModel != null)
            {
                CheckMoreThanSpaces_Monthly(new CheckMoreThanSpaces
                {
                    devAdr = tmpCdInOutInfoTempModel.inDevAdr,
                    orderId = monCdBscInfoModel.orderId,
                    PaytmType = rent_result.PaytmType,
                    dealTag = tmpCdInOutInfoTempModel.dealTag,
                    strplateno = tmpCdInOutInfoTempModel.cd_id,
                    outTm = tmpCdInOutInfoTempModel.outTm,
                    monCdBscInfo = monCdBscInfo,
                    serialNum = tmpCdInOutInfoTempModel.serialNum,
                    parkId = tmpCdInOutInfoTempModel.parkId
                });
                
            }
        }

        private static void ProcessTmp(string devAdr, PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTemp, TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, DateTime NowTm, ref int tmSum, ref decimal charge, Model.parkCharges.AddMonToTmpDealTemp addMonToTmpDealTempModel, Model.businessSetting.MonCdBscInfo monCdBscInfoModel, int OpenType)
        {
            AreaKd1 area1Model = null;
            AreaKd2 area2Model = null;
            try
            {

                // Stays under a minute round up to 1: 45 s gives tmSum 1. Otherwise the minutes
                // are rounded by Convert.ToInt32, which rounds halves to even, so 150 s (2.5 min)
                // gives 2.
                long totle = Convert.ToInt64((NowTm - tmpCdInOutInfoTempModel.inTm).TotalSeconds);
                if (totle <= 60 && totle >= 0)
                {
                    tmSum = 1;
                }
                else
                {
                    tmSum = Convert.ToInt32((NowTm - tmpCdInOutInfoTempModel.inTm).TotalMinutes);
                }

                string RateID = string.Empty;
                // A rateId of one digit or less means the record has no rate of its own, so the
                // area models are loaded; with a longer rateId both stay null.
                if (tmpCdInOutInfoTempModel.rateId.ToString().Length <= 1 )//区域费率
                {
                    area1Model = GetArea2Model(tmpCdInOutInfoTempModel.inDevAdr, ref area2Model);
                }
                #region 计费金额
                
                DateTime checkTime = DateTime.Now;
                // With a monthly record, its st_tm is used as the check time for the fee;
                // otherwise the current time is used.
                if (monCdBscInfoModel != null && !string.IsNullOrEmpty(monCdBscInfoModel.cdId))
                {
                    checkTime = monCdBscInfoModel.st_tm;
                }
                // GetFee may set RateID through ref, which is then passed to the coupon lookup.
                charge = PMS.BLL.parkCharges.CalFeeNew.GetFee(tmpCdInOutInfoTempModel, area1Model, ref RateID, checkTime);
                if (charge > (decimal)0)
                {
                    //使用优惠券
                    decimal couponMon = GetCoupon(tmpCdInOutInfoTempModel, tmSum, charge, RateID, area1Model);
                    addMonToTmpDealTempModel.ptickets = couponMon;
                }
                #endregion
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
            // The release device becomes the exit address whatever exit was stored before.
            tmpCdInOutInfoTempModel.outDevAdr = devAdr;
            //出口数据显示
            var model = pressInfobll.GetModel(devAdr);
            if (model != null)
            {
                if (Convert.ToDateTime(model.addMsg).AddMinutes(5) > DateTime.Now)
                {
                    tmpCdInOutInfoTempModel.outCarNo = model.carNum;
                    tmpCdInOutInfoTempModel.outPic = model.picAdr;
                }
                else
                {
                    tmpCdInOutInfoTempModel.outCarNo = tmpCdInOutInfoTempModel.inCarNo;
                    tmpCdInOutInfoTempModel.outPic = "0";
                }
            }
            else
            {
                tmpCdInOutInfoTempModel.outCarNo = tmpCdInOutInfoTempModel.inCarNo;
                tmpCdInOutInfoTempModel.outPic = "0";
            }
            // outCarNo always ends as the entry plate on this path; only outPic keeps the choice
            // made from the exit recognition above.
            tmpCdInOutInfoTempModel.outCarNo = tmpCdInOutInfoTempModel.inCarNo;
            tmpCdInOutInfoTempModel.outTm = NowTm;
            tmpCdInOutInfoTempModel.cashierCode = addMonToTmpDealTempModel.addMonUserCode;
            tmpCdInOutInfoTempModel.payTm = NowTm;
            // The deadline is the release time plus leaveTm when area2Model was loaded, otherwise
            // the release time itself.
            tmpCdInOutInfoTempModel.deadline = NowTm.AddMinutes(area2Model==null?0: area2Model.leaveTm);
            tmpCdInOutInfoTempModel.payPcAdr = OpenType == 2 ? "12": "5001"; //5001
            tmpCdInOutInfoTempModel.payTag = OpenType == 2 ? tmpCdInOutInfoTempModel.payTag : 1; //1
            tmpCdInOutInfoTempModel.outUserCode = addMonToTmpDealTempModel.addMonUserCode;

            if (OpenType != 5)
            {
                tmpCdInOutInfoTempModel.dealTag = 1;
            }
           
            // Temporary records use the default Update with no kind argument.
            if (tmpCdInOutInfoTemp.Update(tmpCdInOutInfoTempModel))
            {
                if (OpenType == 1 || OpenType == 5)
                {
                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.serialNum + "APP现金放行，临时总表交易信息成功");
                }
                else
                {
                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.serialNum + "远程抬杆更新临时总表交易信息成功");
                }
            }
            else
            {
                if (OpenType == 1 || OpenType == 5)
                {
                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.serialNum + "APP现金放行，临时总表交易信息失败");
                }
                else
                {
                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.serialNum + "远程抬杆更新临时总表交易信息失败");
                }
            }

            // Marks the deal row as a temporary charge, where ProcessMon writes "2"; when both
            // run, this later value is the one saved.
            addMonToTmpDealTempModel.AddMsg4 = "0"; //临时车收费标识*
        }

        #endregion

        private static decimal GetCoupon(TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, int tmSum, decimal charge, string RateID, AreaKd1 area1Model)
        {
            // The record's deadline and payTag go in so coupons already used before the last
            // payment can be considered.
            PaymentByCoupon.CouponParams params2 = new PaymentByCoupon.CouponParams();
            params2.deadline = tmpCdInOutInfoTempModel.deadline;
            params2.payTag = tmpCdInOutInfoTempModel.payTag;
            params2.inCarNo = tmpCdInOutInfoTempModel.inCarNo;
            params2.inTm = tmpCdInOutInfoTempModel.inTm;
            params2.serialNum = tmpCdInOutInfoTempModel.serialNum;
            decimal srcPrice = charge;
            int parkTime = tmSum;
            int parkFree = 0;
            bool daytime = true;
            // srcPrice may be changed through ref, but only the coupon amount is returned;
            // parkFree 0 and daytime true are fixed inputs.
            decimal couponMon = PaymentByCoupon.instance.GetMerchantCouponMon_New(ref srcPrice, parkTime, params2, RateID, parkFree, area1Model, ref daytime);
            return couponMon;
        }

        private static AreaKd1 GetArea2Model(string devAdr, ref AreaKd2 area2Model)
        {
            // A device that is not found uses area id 0.
            var DevInfoModel = devConnDevInfoBll.GetModel(devAdr);
            int AreaId = 0;
            if (DevInfoModel != null)
            {
                AreaId = DevInfoModel.AreaId;
            }
            // An exception in either lookup is swallowed, so a missing second-level area returns
            // this empty AreaKd1, not null, and area2Model stays null. A missing first-level area
            // returns null.
            var area1Model = new AreaKd1();
            try
            {
                area2Model = area2.GetModel(AreaId);
                area1Model = area1.GetModel(area2Model.areaKd1_id);
            }
            catch
            {
            }
            return area1Model;
        }

        private static bool SendOpenDoorComm(string PCAdr, string devAdr, string IPadress,string Plate)
        {
            //增加发送设备地址，提醒PC段做过滤
            string Msg = "<Msg=Req;Type=OpenDoor" +
                                    ";PCAdress=" + PCAdr + ";" + //启动的时候指定
                                    "DevAddress=" + devAdr + ";" +
                                    "ID=UploadServer;" +
                                    "MSG=" + Plate + ";" +
                                    ">";
            return ConnectPlateServer.Instance.SendMsgToServer(Msg, IPadress,"10003");
        }

        private static bool SendOpenDoor_Remote(string PCAdr, string devAdr, string IPAddress, string serialNum,string cloudOpId, string plate,int PayMode)
        {
            //增加发送设备地址，提醒PC段做过滤
            string Msg = "<Msg=Req;Type=ManualTrigger" +
                                    ";PCAddress=" + PCAdr + ";" + //启动的时候指定
                                    "DevAddress=" + devAdr + ";" + //过滤设备
                                    "serialNum=" + serialNum + "" + //上位机通过流水号复核
                                    ";Plate=" + plate + ";" +
                                    "ID=UploadServer;" +
                                    "cloudOpId=" + cloudOpId + ";" +
                                    "PayMode=" + PayMode.ToString() + ";"+
                                    ">";
            return ConnectPlateServer.Instance.SendMsgToServer(Msg, IPAddress, "10003");
        }

        private static bool SendOpenDoor_Remote_TDEV(string PCAdr, string devAdr, string IPadress)
        {
            // Used when the device's link has no pcAdr; the same plate-server target receives the
            // framed OpenGate command.
            string strSendData = GetSendStr(devAdr, PCAdr);

            return ConnectPlateServer.Instance.SendMsgToServer(strSendData, IPadress, "10003");
        }

        private static string GetSendStr(string devAdr, string PCAdr)
        {
            //devAdr自身设备地址/目的地址，例如要给TDEV02发送，则地址为J1020502,IPCameraService内

            string sendstr = (char)0x02 + "";
            sendstr += "Msg" + (char)31 + "Req" + (char)29;// + "Msg=Req;";
            sendstr += "Type" + (char)31 + "OpenGate" + (char)29 + (char)29 + "";// "Type=OpenGate;;";
            sendstr += "BanisterFlag" + (char)31 + "4" + (char)29 + (char)29; //"BanisterFlag=4;;";
            // The two halves of the device address are swapped: "0A01" becomes "010A". devAdr must
            // have at least four characters or Substring throws.
            sendstr += "DevAdr" + (char)31 + devAdr.Substring(2, 2) + devAdr.Substring(0, 2) + (char)29;//"DevAdr=" + TDEV设备地址 + ";";
            sendstr += "PcAdr" + (char)31 + PCAdr + (char)29; //"PcAdr=" + STR_TCPCLIENT_IP + ";";
            sendstr += "UserCode" + (char)31 + "4001" + (char)29; //"UserCode=4001;";
            sendstr += "ID" + (char)31 + PCAdr + (char)29; // "ID=" + STR_TCPCLIENT_IP + ";";
            sendstr += (char)3 + "";

            return sendstr;
        }

        private static void GetPayStationDev(TmpCdInOutInfoTemp tmpCdInOutInfoTempModel,string MCID)
        {
            // A PS0000 terminal id replaces payPcAdr, trimmed to its second and third '_' parts as
            // in PushOnlyAmountProcess.
            if (MCID.Contains("PS0000"))
            {
                string[] array = MCID.Split('_');
                if (array.Length > 2)
                {
                    MCID = array[1] + "_" + array[2];
                }
                tmpCdInOutInfoTempModel.payPcAdr = MCID;
            }
            // An exit already set by the record is kept; otherwise a pay station with IsCenter 0
            // supplies its ParkingAreaID as the exit.
            if (string.IsNullOrEmpty(tmpCdInOutInfoTempModel.outDevAdr))
            {
                var model = paystationBll.GetModel(tmpCdInOutInfoTempModel.payPcAdr);
                if (model != null && model.IsCenter == 0)
                {
                    tmpCdInOutInfoTempModel.outDevAdr = model.ParkingAreaID;
                }
            }
        }

        private static void GetMonPay(string cd_id, ref Model.ThirdService.BC.GetPayInfo.ResultSuc ResultSuc, ref TmpCdInOutInfoTemp tmpCdInOutInfoTempModel)
        {
            // The monthly record is found by card id with an empty park id; the last kind-2 in/out
            // row then gives the current stay.
            var monCdBscInfoModel = monCdBscInfo.GetModel(cd_id, "");
            if (monCdBscInfoModel != null && !string.IsNullOrEmpty(monCdBscInfoModel.cdId))
            {
                var lastInfo = tmpCdInOutInfoTemp.GetModelDescId(cd_id, 2,monCdBscInfoModel.ParkID);
                if (lastInfo != null)
                {
                    // An expired card is charged as temporary from midnight after the expiry date:
                    // an ov_tm on day D gives an entry at 00:00 of D+1. The new row reuses the
                    // stay's serial, device, picture and plate.
                    if (monCdBscInfoModel.ov_tm.Date < DateTime.Now.Date)
                    {
                        ExLog.ExceptionLog(cd_id + "过期,临时缴费");
                        tmpCdInOutInfoTempModel = new TmpCdInOutInfoTemp
                        {
                            cd_id = cd_id,
                            inTm = monCdBscInfoModel.ov_tm.Date.AddDays(1).Date,
                            serialNum = lastInfo.serialNum,
                            inDevAdr = lastInfo.inDevAdr,
                            inPic = lastInfo.inPic,
                            inCarNo = lastInfo.inCarNo,
                            parkId = monCdBscInfoModel.ParkID
                        };
                        if (tmpCdInOutInfoTemp.Add(tmpCdInOutInfoTempModel))
                        {
                            // The temporary row is re-read by card id and the stay's park;
                            // GetTmpPay then prices it and writes fields back.
                            tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModel(cd_id, lastInfo.parkId);
                            if (tmpCdInOutInfoTempModel != null)
                            {
                                ResultSuc = GetTmpPay(ResultSuc, tmpCdInOutInfoTempModel);
                            }
                        }

                    }
                    else
                    {
                        ExLog.ExceptionLog(cd_id + "正常，月租缴费");
                        DateTime checkTime = DateTime.Now;
                        DateTime nowTime = DateTime.Now;
                        string cardInfoStr = "";
                        decimal charge = 0;
                        string overSpaceStr = "0";
                        // MonLpnOpreate decides whether a valid card owes money; only flag 1
                        // builds a result, and charge and overSpaceStr come back through ref.
                        int flag = MonCdOpreate.MonLpnOpreate(lastInfo.inDevAdr, cd_id, lastInfo, ref cardInfoStr, ref nowTime, ref checkTime, ref charge, ref overSpaceStr, monCdBscInfoModel);
                        if (flag == 1)
                        {
                            int payBeforeParkSpaceNum = 0;
                            // Profit time and paid free time are reported as 0 for monthly stays;
                            // stopTimeTotal comes from overSpaceStr, which must be numeric.
                            int payBeforeRemainSpaceNum = 0; //后台缴费查询，该值为零。
                            //此处月租和临时区别，临时停车字段为stopTimeTotal获取的总停车时间，周内的月租停车没有记录，直接已付时间（分）加上即可
                            ResultSuc = new Model.ThirdService.BC.GetPayInfo.ResultSuc
                            {
                                plateId = lastInfo.cd_id,
                                recordId = lastInfo.serialNum + "-" + lastInfo.parkId,
                                inTime = GetTmFormat(lastInfo.inTm),
                                getTimes = GetTmFormat(DateTime.Now),
                                charge = GetMoneyFormat(lastInfo.shouldPay),
                                payCharge = GetMoneyFormat(charge),
                                paidTotal = GetMoneyFormat(lastInfo.realPay),
                                profitChargeTotal = GetMoneyFormat(lastInfo.ptickets),
                                profitTimeTotal = payBeforeRemainSpaceNum,
                                stopTimeTotal = int.Parse(overSpaceStr),
                                paidfreeTime = payBeforeParkSpaceNum,
                                memo = "None"
                            };
                        }
                        else
                        {
                            // No result is built, so ResultSuc stays as passed in, null when
                            // called from GetFeeInfo.
                            ExLog.ExceptionLog(cd_id + "月租，无需缴费");
                        }
                    }
                }
                else
                {
                    ExLog.ExceptionLog("未找到" + cd_id + "月租入场信息");
                }

            }
            else
            {
                ExLog.ExceptionLog("未找到" + cd_id + "月租基本信息");
            }
        }

        private static Model.ThirdService.BC.GetPayInfo.ResultSuc GetTmpPay(Model.ThirdService.BC.GetPayInfo.ResultSuc ResultSuc, TmpCdInOutInfoTemp tmpCdInOutInfoTempModel)
        {
            // The area comes from the entry device; without one, no fee is computed and ResultSuc
            // is returned unchanged.
            AreaKd2 area2model = area2.GetModel(GetAreaId2(tmpCdInOutInfoTempModel.inDevAdr));
            if (area2model != null)
            {
                AreaKd1 area1model = area1.GetModel(area2model.areaKd1_id);

                DateTime checkTime = DateTime.Now;

                // The parking time up to now is stored in leaveTm and sent as stopTimeTotal.
                int stopTimeTotal = PMS.BLL.parkCharges.RateNew2.GetParkTime(checkTime, tmpCdInOutInfoTempModel.inTm);
                tmpCdInOutInfoTempModel.leaveTm = stopTimeTotal;
                decimal needPay = 0;
                string RateID;
                int Msg3;
                // GetNeedPaybyTmpCdModel gives the amount still owed, the rate used and Msg3, the
                // rate's own free minutes, which are added to the coupon minutes kept in other.
                tmpCdInOutInfoTemp.GetNeedPaybyTmpCdModel(tmpCdInOutInfoTempModel, area1model, out needPay, out RateID, out Msg3, DateTime.Now);
                // paidfreeTime reports the area's leaveTm, the grace minutes allowed after
                // payment.
                int paidfreeTime = area2model.leaveTm;

                int profitTimeTotal = Convert.ToInt32(tmpCdInOutInfoTempModel.other + Msg3);
                ResultSuc = new Model.ThirdService.BC.GetPayInfo.ResultSuc
                {
                    plateId = tmpCdInOutInfoTempModel.cd_id,
                    recordId = tmpCdInOutInfoTempModel.serialNum + "-" + tmpCdInOutInfoTempModel.parkId,
                    inTime = GetTmFormat(tmpCdInOutInfoTempModel.inTm),
                    getTimes = GetTmFormat(checkTime),
                    charge = GetMoneyFormat(tmpCdInOutInfoTempModel.shouldPay),
                    payCharge = GetMoneyFormat(needPay),
                    paidTotal = GetMoneyFormat(tmpCdInOutInfoTempModel.realPay),
                    profitChargeTotal = GetMoneyFormat(tmpCdInOutInfoTempModel.ptickets),
                    profitTimeTotal = profitTimeTotal,
                    stopTimeTotal = stopTimeTotal,
                    paidfreeTime = paidfreeTime,
                    memo = "None"
                };
                // This query writes to the record: the rate id (it must be numeric), and now for
                // payTm, outTm and deadline only where they are still DateTime.MinValue.
                tmpCdInOutInfoTempModel.rateId = Convert.ToInt32(RateID);
                tmpCdInOutInfoTempModel.payTm = tmpCdInOutInfoTempModel.payTm == DateTime.MinValue ? checkTime : tmpCdInOutInfoTempModel.payTm;
                tmpCdInOutInfoTempModel.outTm = tmpCdInOutInfoTempModel.outTm == DateTime.MinValue ? checkTime : tmpCdInOutInfoTempModel.outTm;
                tmpCdInOutInfoTempModel.deadline = tmpCdInOutInfoTempModel.deadline == DateTime.MinValue ? checkTime : tmpCdInOutInfoTempModel.deadline;

                tmpCdInOutInfoTemp.Update(tmpCdInOutInfoTempModel);
            }

            return ResultSuc;
        }

        public static Model.ThirdService.BC.GetPayInfo.ResultSuc GetFeeInfo(string cd_id)
        {
            Model.ThirdService.BC.GetPayInfo.ResultSuc ResultSuc = null;
            // A temporary record for the plate in any park is priced first; only when none exists
            // is the monthly path tried.
            TmpCdInOutInfoTemp tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModel(cd_id,"");

            if (tmpCdInOutInfoTempModel != null)
            {
                ExLog.ExceptionLog("车牌：" + cd_id + "临停缴费");
                ResultSuc = GetTmpPay(ResultSuc, tmpCdInOutInfoTempModel);
            }
            else
            {
                ExLog.ExceptionLog("车牌：" + cd_id + "月租缴费");
                // The monthly path may replace tmpCdInOutInfoTempModel and ResultSuc through ref;
                // only ResultSuc is returned.
                GetMonPay(cd_id, ref ResultSuc, ref tmpCdInOutInfoTempModel);
            }

            return ResultSuc;
        }


        public static bool DisabledCarProcess(DataRow dr)
        {
            // CarkitNo and OpreateUser must be columns of the row; the plate is read before saving
            // so it can be logged either way.
            string Plate = dr["CarkitNo"].ToString();
            // The row is saved before the cashier is checked, so a missing cashier or device still
            // leaves the saved row in place while false is returned.
            var resule = allCdInfo.T_PAK_CarkitBlackList(dr);
            if (resule)
            {
                ExLog.ExceptionLog("残疾车信息" + Plate + "保存成功");
                string operateUser = dr["OpreateUser"].ToString();
                var empModel = empBll.GetModel(operateUser);
                if (empModel == null)
                {
                    ExLog.ExceptionLog("未找到收费员" + operateUser);
                    return false;
                }
                // The cashier's logged-in device address is where the Disabled notice goes;
                // without it nothing is sent.
                if (string.IsNullOrEmpty(empModel.devId))
                {
                    ExLog.ExceptionLog("未找到收费员" + operateUser + "登录关联的设备地址devId");
                    return false;
                }

                string strOutDevAdr = empModel.devId;
                string Msg = "<Msg=Req;" + //转发消息标记
                                        "Type=Disabled;;" +//标记为残疾车
                                        "DevAddress=" + strOutDevAdr + ";" +
                                        "Plate=" + Plate + ";" +
                                        "ID=UploadServer;" +
                                        ">";
                // Sent through the client server with empty DevCom and code arguments, addressed
                // by device and ClientAPIUrl; the send result is returned.
                return ConnectClientServer.Instance.SendMsgToServer(Msg, "", "", strOutDevAdr, MyVar.ClientAPIUrl);
            }
            else
            {
                ExLog.ExceptionLog("残疾车信息" + Plate + "保存失败");
                return false;
            }
        }
    }
}
