/*
 * Looks up the amount owed at a pay station for three kinds of input: a scanned ticket barcode, a
 * card with its entry time, and a prepaid card. Each public method first picks the English or
 * Chinese error list from config.LanguageType. The barcode and card paths ask ScanTicket for a
 * numeric result code. For codes 0, 2 and 7 they write a pending-payment trace row through the
 * shared static DAL objects and format the stay minutes. They then map the code to a PaymentError,
 * where null means a fee was produced. The prepaid path prices the stay itself with
 * RateNew2.GetMoney, and when the balance covers the fee it closes the stay and debits the card.
 * Results reach the caller through out parameters.
 */
using System;
using PMS.Model.parkCharges;
using PMS.BLL.parkCharges;
using PMS.Model.hardwareSetting;
using PMS.Model.businessSetting;
using PMS.BLL.areaSetting;
using PMS.Model.areaSetting;
using PMS.Common;
using PMS.Model;
using PMS.BLL.PayStation;
using System.Data;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using PMS.BLL.hardwareSetting;
using MySqlDAL.businessSetting;
using MySqlDAL.parkCharges;
using MySqlDAL.hardwareSetting;
using MySqlDAL.PayStation;
using MySqlDAL.areaSetting;
using Common;


namespace PMS.BLL.Payment
{
    /// <summary>
    /// Each instance reads its settings once, at construction, through the config field. The DAL
    /// objects are static and shared by every instance.
    /// </summary>
    public class Pay
    {
        /// <summary>
        /// area2 and area1 are used only by PayByPrepaidCard. They resolve a pay station's area to
        /// the areaKd1 record that carries the normal, rest-day and holiday rate ids.
        /// </summary>
        public readonly AreaKd2Business area2 = new AreaKd2Business();
        public readonly AreaKd1Business area1 = new AreaKd1Business();
        /// <summary>
        /// Business-layer device lookup used by GetAreaId2. CheckCard uses the static MySqlDAL
        /// DevConnDevInfo instead.
        /// </summary>
        public readonly PMS.BLL.hardwareSetting.DevConnDevInfo B_devConnDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();

        /// <summary>
        /// 扫码（无牌车）
        /// </summary>
        /// <param name="params_in"></param>
        /// <param name="getpay"></param>
        /// <returns></returns>
        public PaymentError PayByBarcode(PayParams_In params_in, out GetPayParams getpay)
        {
            // Stays null when the ticket yields a fee to collect. The caller treats null as
            // success and any other value as the message to show.
            PaymentError paymentError = null;
            // 中英文切换
            IPaymentErrorList paymentErrorList;

            // Defaults are set before any lookup, so the caller still gets tmSum "0", amount 0 and
            // empty serial and info strings when an error code is returned.
            getpay = new GetPayParams
            {
                tmSum = "0",
                payAmount = 0
            };
            getpay.tranSerNum = string.Empty;
            getpay.otherInfo = string.Empty;
            // Only the value "2" selects English. Any other value, including null, falls through
            // to the Chinese list.
            if (config.LanguageType == "2")
            {
                paymentErrorList = new PaymentErrorList_EN();
            }
            else
            {
                paymentErrorList = new PaymentErrorList_CHS();
            }
            //查系统通道/pc 是否有轨迹 并判断是否未进场
            PMS.Model.parkCharges.TmpCdInOutInfoTemp model2 = new PMS.Model.parkCharges.TmpCdInOutInfoTemp();
            PMS.Model.parkCharges.TmpCdInOutInfoTemp model = new PMS.Model.parkCharges.TmpCdInOutInfoTemp();
            DateTime oldInTm;
            decimal juanJinMon;
            // OpreateTicket fills model with the in/out record by ref and returns oldInTm and
            // juanJinMon. Its return code is interpreted by the switch near the end: 0 fee due, 1
            // bad barcode time, 2 free, 3 system error, 4 no entry, 5 already finished, 6 wrong
            // entrance, 7 overtime free, 8 discount, 9 not this park.
            int payType = ScanTicket.Instance.OpreateTicket(params_in, ref model,ref model2, out oldInTm, out juanJinMon);

            // Logs the ticket number together with the raw result code for tracing.
            ExLog.WriteTxt(params_in.tckNo +"//result:" + payType.ToString());
            var other = new OtherInfo();
            var tckDetailModel = new PMS.Model.parkCharges.AddMonToTmpDealTemp();
            // Code 5 means the stay is already finished, so no new trace row is written. The else
            // branch only reads back the existing pending row.
            if (payType != 5)
            {   //不为关闸
                if (model != null)
                {
                    other.entry_img = model.inPic;
                }

                //判断是否为离开出口触发
                if (params_in.pcInfo.IsCenter == 0)
                {
                    // Only on a non-center (exit-side) station is the exit picture fetched, keyed
                    // by the station's ParkingAreaID. A missing row leaves exit_img null.
                    var pres= pdal.GetModel(params_in.pcInfo.ParkingAreaID);
                    if (pres != null)
                    {
                        other.exit_img = pres.picAdr;
                    }
                }

                int tempTime = 0;
                // Unpaid stay: minutes since entry, rounded up to a whole minute. Example: 120 s
                // gives 2, and 125 s gives 125/60 = 2 plus 1 = 3.
                if (model != null && model.payTag == 0)
                {
                    TimeSpan ts1 = DateTime.Now - Convert.ToDateTime(model.inTm);
                    var sumSecond1 = (int)ts1.TotalSeconds;
                    if (sumSecond1 % 60 == 0)
                    {
                        tempTime = sumSecond1 / 60;
                    }
                    else
                    {
                        tempTime = sumSecond1 / 60 + 1;
                    }
                }
                else if (model != null)
                {
                    // Already paid: the minutes are counted from the recorded outTm, not from
                    // entry. Convert.ToInt32 rounds to the nearest value, with halves going to
                    // even (2.5 gives 2).
                    getpay.payTime = model.payTm;
                    TimeSpan ts2 = DateTime.Now - Convert.ToDateTime(model.outTm);
                    tempTime = Convert.ToInt32(ts2.TotalMinutes);
                    // A still-future outTm gives negative minutes, which are clamped to 0 here.
                    if (tempTime < 0)
                    {
                        tempTime = 0;
                    }
                }
                //添加扫码记录
                switch (payType)
                {
                    // A trace row is written for the free results 2 and 7 as well as for a fee
                    // due, so each non-error scan leaves a serial number for the caller.
                    case 0:
                    case 2:
                    case 7:
                        //写待缴费轨迹表
                        var areaid = params_in.pcInfo.PayStationID;
                        // A PayStationID such as "PC_03" contributes only its second segment "03"
                        // to the serial. An id without '_' is used whole.
                        if (areaid.Split('_').Length > 1)
                        {
                            areaid = areaid.Split('_')[1];
                        }
                        var rd = new Random().Next(1, 100);
                        // The serial is "PT", the time to the millisecond, a random number from 1
                        // to 99 (the upper bound of Next is exclusive), then the area id.
                        tckDetailModel.serialNum = "PT" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + rd.ToString() + areaid;
                        // Free results record an amount of 0. Code 0 records the record's
                        // shouldPay.
                        if (payType == 2|| payType==7)
                        {
                            tckDetailModel.addMonLater = 0;//缴费为0
                        }
                        else
                        {
                            tckDetailModel.addMonLater = Convert.ToDecimal(model.shouldPay);
                        }
                        tckDetailModel.cd_id = model.cd_id;
                        // The recorded time is at least 1 minute, even when tempTime is 0 or
                        // negative.
                        tckDetailModel.addMonTm = tempTime <= 0 ? 1 : tempTime;
                        tckDetailModel.AddMsg4 = "1";
                        // AddMsg3 keeps the oldInTm returned by OpreateTicket, formatted as text.
                        tckDetailModel.AddMsg3 = oldInTm.ToString("yyyy-MM-dd HH:mm:ss");

                        tckDetailBll.Add(tckDetailModel);

                        // Code 7 makes GetTmSumNew append "o" to the minutes. Other codes return
                        // plain minutes, with "0" for negatives.
                        getpay.tmSum = GetTmSumNew(tempTime, model, payType);
                        if (params_in.pcInfo.IsCenter == 1)
                        {
                            // On a center station the exit deadline is oldInTm plus LeaveTm
                            // minutes. Convert.ToInt16 throws if LeaveTm is not a number or is
                            // above 32767.
                            getpay.outTm = oldInTm.AddMinutes(Convert.ToInt16(params_in.pcInfo.LeaveTm));
                        }
                        else
                        {
                            getpay.outTm = oldInTm;
                        }

                        getpay.tranSerNum = tckDetailModel.serialNum;

                        break;
                    default:
                        break;
                }

            }
            else
            {
                // For a finished ticket, the pending row for the ticket number is looked up so the
                // earlier serial, pay time and invoice number are returned. outTm is set to now.
                tckDetailModel = tckDetailBll.GetModelByCode(params_in.tckNo, (int)PayTraceState.待缴费);
                if (tckDetailModel != null)
                {
                    getpay.tranSerNum = tckDetailModel.serialNum;
                    getpay.payTime = tckDetailModel.payTm;
                    getpay.invoiceNo = tckDetailModel.InvoiceNo;
                    getpay.outTm = DateTime.Now;
                }
            }
            // The plate, entry time and payTag come from the live record. Without one, the history
            // table is tried, and its stored leaveTm replaces tmSum.
            if (model != null)
            {
                other.license = model.inCarNo;
                getpay.inTime = Convert.ToDateTime(model.inTm);
                getpay.payTag = model.payTag;

            }
            else
            {
               model = tckBargainInfoTemp.GetModelHis(params_in.tckNo);
                if (model != null) {
                    other.license = model.inCarNo;
                    getpay.inTime = Convert.ToDateTime(model.inTm);
                    getpay.payTag = model.payTag;
                    getpay.tmSum = model.leaveTm.ToString();
                    

                }
            }

            // Newtonsoft includes unset properties as null by default. Only entry_img, exit_img
            // and license are ever filled on this path.
            getpay.otherInfo = JsonConvert.SerializeObject(other);

            // The record itself is handed back so the caller's payment step can update it.
            getpay.tckBargainInfoTempModel = model;// 待缴费模板 交互缴费方

            switch (payType)
            {
                case 0://系统生成待缴费信息 成功
                    // On success the barcode is the record's cd_id. The amount shown is juanJinMon
                    // from OpreateTicket, not shouldPay.
                    getpay.barcode = model.cd_id;
                    getpay.payAmount = juanJinMon;
                    break;
                case 1://二维码时间错误
                    paymentError = paymentErrorList.Barcode_Wrong_Time;
                    break;
                case 2://免费
                    getpay.payAmount = 0;
                    // At a non-center station that is not "Manual", a free ticket is closed at
                    // once through ExitFinishedDeal, and the _PM variant of the message is
                    // returned. Other stations get the plain message and the record stays open.
                    if (params_in.pcInfo.IsCenter == 0 && params_in.pcInfo.Type != "Manual")
                    {
                        //非中心机时  修改缴费状态为完结
                        ExitFinishedDeal(tckBargainInfoTemp, model, params_in.pcInfo);
                        paymentError = paymentErrorList.Barcode_No_Need_To_Pay_PM;
                    }
                    else
                    {
                        paymentError = paymentErrorList.Barcode_No_Need_To_Pay;
                    }
                    break;
                case 3://系统异常
                    paymentError = paymentErrorList.Barcode_System_Error;
                    break;
                case 4://没入场识别
                    paymentError = paymentErrorList.Barcode_Wrong_Barcode;
                    break;
                case 5://已完结
                    paymentError = paymentErrorList.Barcode_Complete;
                    break;
                case 6://非该车场
                    paymentError = paymentErrorList.Barcode_Ilegal_Ent;
                    break;
                case 7://超时不用缴
                    getpay.payAmount = 0;
                    if (params_in.pcInfo.IsCenter == 0 && params_in.pcInfo.Type != "Manual")//非中心机时  修改缴费状态为完结
                    {
                        // Same rule as code 2 for the overtime-free case. Only the message on the
                        // non-closing branch differs.
                        ExitFinishedDeal(tckBargainInfoTemp, model, params_in.pcInfo);
                        paymentError = paymentErrorList.Barcode_No_Need_To_Pay_PM;

                    }
                    else
                    {
                        paymentError = paymentErrorList.Barcode_No_Need_To_OverPay;
                    }
                    break;
                case 8:
                    paymentError = paymentErrorList.Barcode_Is_Discount;
                    break;
                case 9://非本车场  (扫码支付条码时用)
                    paymentError = paymentErrorList.Barcode_Not_Here;
                    break;
                default:
                    break;
            }
            return paymentError;
        }

        /// <summary>
        /// Closes a stay at the pay station. It sets out time to now, sets out device to the
        /// station's ParkingAreaID, marks dealComplete, blanks the exit picture and plate, and then
        /// persists the record with Update.
        /// </summary>
        private static void ExitFinishedDeal(MySqlDAL.parkCharges.TmpCdInOutInfoTemp bll, PMS.Model.parkCharges.TmpCdInOutInfoTemp model, PMS.Model.hardwareSetting.PayStation pc)
        {
            //pc修改缴费状态为完结
            model.outTm = DateTime.Now;
            model.outDevAdr = pc.ParkingAreaID;
            model.dealTag = BarcodeDealTag.dealComplete;
            model.outPic = "";
            model.outCarNo = "";
            bll.Update(model);

        }

        /// <summary>
        /// These static DAL and SQL handlers are shared across all Pay instances and calls.
        /// </summary>
        private static readonly MySqlDAL.hardwareSetting.DevConnDevInfo DevConnDevInfo = new MySqlDAL.hardwareSetting.DevConnDevInfo();
        private static readonly MySqlDAL.parkCharges.AddMonToTmpDealTemp tckDetailBll = new MySqlDAL.parkCharges.AddMonToTmpDealTemp();
        private static readonly MySqlDAL.parkCharges.TmpCdInOutInfoTemp tckBargainInfoTemp = new MySqlDAL.parkCharges.TmpCdInOutInfoTemp();
        private static readonly PayStation_PayByCard dal = new PayStation_PayByCard();
        private static readonly MySqlDAL.parkCharges.PressInfo pdal = new MySqlDAL.parkCharges.PressInfo();

        private static readonly MySqlDAL.parkCharges.AllCdInfo dalCd = new MySqlDAL.parkCharges.AllCdInfo();
        private static readonly MySqlDAL.hardwareSetting.PayStation dalPC = new MySqlDAL.hardwareSetting.PayStation();
        private static readonly MySqlDAL.businessSetting.UserType bllUser = new MySqlDAL.businessSetting.UserType();
        private static readonly FeteDayInfoSqlHandle feteDayInfo = new FeteDayInfoSqlHandle();
        private static readonly RestDayInfoSqlHandle restDay = new RestDayInfoSqlHandle();
        private static readonly RateInfoList1SqlHandle bllRate1 = new RateInfoList1SqlHandle();
        private static readonly AddMonCdBscInfoSqlHandle dalBsc = new AddMonCdBscInfoSqlHandle();
        /// <summary>
        /// Loaded when a Pay is constructed, so a settings change reaches only instances created
        /// afterwards.
        /// </summary>
        private readonly Settings config = SettingsOperate.GetSettings();

        /// <summary>
        /// Returns the AreaId linked to the device address, or 0 when no device connection row
        /// exists.
        /// </summary>
        public virtual int GetAreaId2(string devAdr)
        {
            var area2 = 0;

            PMS.Model.hardwareSetting.DevConnDevInfo connDevInfo = B_devConnDevInfo.GetModel(devAdr);
            if (connDevInfo != null)
            {
                area2 = connDevInfo.AreaId;
            }

            return area2;
        }

        /// <summary>
        /// 刷卡（有牌车）
        /// </summary>
        /// <param name="CardID"></param>
        /// <param name="devAdr"></param>
        /// <param name="EntryTime"></param>
        /// <param name="payAmount"></param>
        /// <param name="outTm"></param>
        /// <param name="tranSerNum"></param>
        /// <param name="tmSum"></param>

        public PaymentError PayByCard(string CardID, string devAdr, DateTime EntryTime, string inDev, out DateTime outTm, out decimal payAmount, out string tranSerNum, out string tmSum,string rateID)
        {
            // Defaults returned unchanged when CheckCard rejects the card.
            payAmount = 0;
            outTm = DateTime.Now;
            tranSerNum = "";
            tmSum = "0";
            IPaymentErrorList paymentErrorList;
            if (config.LanguageType == "2")
            {
                paymentErrorList = new PaymentErrorList_EN();
            }
            else
            {
                paymentErrorList = new PaymentErrorList_CHS();
            }
            #region MyRegion

            // The card is validated against its entry device first. On any error nothing is read
            // or written further and that error is returned.
            PaymentError paymentError = CheckCard(CardID, inDev, EntryTime, paymentErrorList);
            if (paymentError == null)
            {
                // The card's stay is keyed by card id plus exact entry time. When absent, one is
                // created with inUserCode "1" and a "PAY" serial built from the entry time and
                // entry device. CheckCard accepts that inUserCode on a later call.
                var cardInOutInfoModel = tckBargainInfoTemp.GetModelByCardIDAndInTime(CardID, EntryTime);
                var payStation = dalPC.GetModel(devAdr);

                if (cardInOutInfoModel == null)
                {
                    cardInOutInfoModel = new PMS.Model.parkCharges.TmpCdInOutInfoTemp
                    {
                        inDevAdr = inDev,
                        inUserCode = "1",
                        inTm = EntryTime,
                        cd_id = CardID,
                        serialNum = "PAY" + string.Format("{0:yyyyMMddHHmmssfff}", EntryTime) + inDev,
                        offInsert = 0
                    };
                    tckBargainInfoTemp.Add(cardInOutInfoModel);
                }

                int payType;
                DateTime oldInTm;
                decimal djMon = 0;
                // payTag 0 means the stay was never paid and is priced from entry. Otherwise
                // HavePayOpeate prices the overstay and also returns djMon, which is subtracted
                // below.
                if (cardInOutInfoModel.payTag == 0)
                {
                    payType = ScanTicket.Instance.NoPayOpreate(ref cardInOutInfoModel, payStation, out oldInTm, rateID, EntryTime,inDev);
                }
                else
                {
                    payType = ScanTicket.Instance.HavePayOpeate(ref cardInOutInfoModel, payStation, out oldInTm, rateID, inDev, out djMon);
                }

                int tempTime;
                // payTag is read after the ref call, so it reflects any change ScanTicket made to
                // the record.
                if (cardInOutInfoModel.payTag == 0)
                {
                    // The count starts one minute before entry and is rounded, so an immediate
                    // read is about 1 minute. Example: entry 10:00, now 10:30:20, measured from
                    // 9:59 gives 31.33, which becomes 31.
                    TimeSpan ts1 = DateTime.Now - Convert.ToDateTime(EntryTime.AddMinutes(-1));
                    tempTime = Convert.ToInt32(ts1.TotalMinutes);
                }
                else
                {
                    TimeSpan ts2 = DateTime.Now - Convert.ToDateTime(cardInOutInfoModel.outTm);
                    tempTime = Convert.ToInt32(ts2.TotalMinutes);
                    if (tempTime < 0)
                    {
                        tempTime = 0;
                    }
                }

                //添加记录
                switch (payType)
                {
                    case 0:
                    case 2:
                    case 7:
                        //写待缴费轨迹表
                        var areaid = devAdr;
                        if (areaid.Split('_').Length > 1)
                        {
                            areaid = areaid.Split('_')[1];
                        }
                        var rd = new Random().Next(1, 100);
                        var tckDetailModel = new PMS.Model.parkCharges.AddMonToTmpDealTemp
                        {
                            serialNum = "PT" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + rd.ToString() + areaid,
                            addMonLater = Convert.ToDecimal(cardInOutInfoModel.shouldPay) ,
                            ptickets = Convert.ToDecimal(cardInOutInfoModel.shouldPay) - djMon >0 ? Convert.ToDecimal(cardInOutInfoModel.shouldPay) - djMon  :0,
                            cd_id = CardID,
                            addMonTm = tempTime <= 0 ? 1 : tempTime,
                            AddMsg4 = "1",
                            AddMsg3 = oldInTm.ToString("yyyy-MM-dd HH:mm:ss")
                        };
                       
                        tckDetailBll.Add(tckDetailModel);

                        // isTck is false, so GetTmSum finds the record by card and entry time. An
                        // empty rateID sends it down the station-rate branch.
                        tmSum = GetTmSum(CardID, false, devAdr, tempTime, payStation.ParkInfoID, "", EntryTime.ToString("yyyy-MM-dd HH:mm:ss"));
                        // The exit deadline is oldInTm plus the station's LeaveTm minutes, as on
                        // the barcode center-station path.
                        outTm = oldInTm.AddMinutes(Convert.ToInt16(payStation.LeaveTm));

                        tranSerNum = tckDetailModel.serialNum;
                        break;
                }

                // Codes not listed here leave paymentError null and payAmount 0.
                switch (payType)
                {
                    case 0://系统生成待缴费信息 成功
                        payAmount = Convert.ToDecimal(cardInOutInfoModel.shouldPay);
                        break;
                    case 1://故障时间要小于25分钟
                        paymentError = paymentErrorList.Card_Time_Error;
                        break;
                    case 2://免费
                        payAmount = 0;
                        paymentError = paymentErrorList.Card_No_Need_To_Pay;
                        break;
                    case 3://系统异常
                        paymentError = paymentErrorList.Card_Sys_Error;
                        break;
                    case 7://免费：超时不用缴
                        payAmount = 0;
                        paymentError = paymentErrorList.Card_No_Need_To_OverPay;
                        break;

                    default:
                        break;
                }
            }
            #endregion
            return paymentError;
        }

        /// <summary>
        /// devAdr here receives the entry device. An unknown device gives Card_Not_Here. An
        /// existing stay whose inUserCode is not "1" is rejected, and dealTag 1 means the stay is
        /// already finished. No stay at all passes the check.
        /// </summary>
        private PaymentError CheckCard(string CardID, string devAdr, DateTime EntryTime, IPaymentErrorList Error)
        {
            PaymentError paymentError = null;

            var connDevInfoModel = DevConnDevInfo.GetModel(devAdr);
            if (connDevInfoModel != null)
            {
                var cardInOutInfoModel = tckBargainInfoTemp.GetModelByCardIDAndInTime(CardID, EntryTime);
                if (cardInOutInfoModel != null)
                {
                    if (cardInOutInfoModel.inUserCode != "1")
                    {
                        paymentError = Error.Card_Ilegal_Ent;
                    }
                    else if (cardInOutInfoModel.dealTag == 1)
                    {
                        paymentError = Error.Card_Complete;
                    }
                }
            }
            else
            {
                paymentError = Error.Card_Not_Here;
            }
            return paymentError;
        }

        /// <summary>
        /// With isTck the record is found by barcode and park id, otherwise by card id and the
        /// entryTime text. The returned string depends only on the record's payTag and outTm and on
        /// tempSumTm. No record returns tempSumTm as is.
        /// </summary>
        private string GetTmSum(string barcode, bool isTck, string pcAdr, int tempSumTm, string parkId, string rateID = "", string entryTime = "")
        {
            PMS.Model.parkCharges.TmpCdInOutInfoTemp model = isTck
                                    ? tckBargainInfoTemp.GetModel(barcode, parkId)
                                    : tckBargainInfoTemp.GetModelByCardIDAndInTime(barcode, Convert.ToDateTime(entryTime));
            if (model != null)
            {
                if (!string.IsNullOrEmpty(rateID))
                {
                    var normalRate = "";
                    // A user-type rate chooses the holiday rate when today is in the holiday
                    // table. It chooses the rest-day rate when today's weekday column in the first
                    // rest-day row is "Yes", and otherwise the normal rate.
                    PMS.Model.businessSetting.UserType userTypeModel = bllUser.GetModel(rateID);
                    if (userTypeModel != null)
                    {
                        //节假日
                        if (feteDayInfo.Exists(DateTime.Now.ToString("yyyy-MM-dd")))
                        {
                            normalRate = userTypeModel.feteDay_rateId;
                        }
                        //休息日
                        else if (restDay.GetList().Tables[0].Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "Yes")
                        {
                            normalRate = userTypeModel.restDay_rateId;
                        }
                        else
                        {
                            normalRate = userTypeModel.rateId;
                        }
                    }
                }
                else
                {
                    var station = dalPC.GetModel(pcAdr);
                    // The station's rate row is read by column position: 0 normal, 1 holiday, 2
                    // rest day. An empty table would throw on Rows[0].
                    DataTable dt = dal.GetRateByInDev(station.ParkingAreaID);
                    var normalRate = "";
                    //节假日
                    if (feteDayInfo.Exists(DateTime.Now.ToString("yyyy-MM-dd")))
                    {
                        normalRate = dt.Rows[0][1].ToString();
                    }
                    //休息日
                    else if (restDay.GetList().Tables[0].Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "Yes")
                    {
                        normalRate = dt.Rows[0][2].ToString();
                    }
                    else
                    {
                        normalRate = dt.Rows[0][0].ToString();
                    }
                }
                //已入场再进行收费计算获得收费方式
                if (model.payTag == 0) //未入场
                {
                    var tmpTime = tempSumTm;
                    if (tmpTime < 0)
                    {
                        return "0";
                    }
                    else
                    {
                        return tmpTime.ToString();
                    }
                }
                else
                {
                    if (Convert.ToDateTime(model.outTm) >= DateTime.Now)
                    {
                        return "0o";
                    }
                    else
                    {
                        return (tempSumTm).ToString() + "o";
                    }
                }
            }
            return tempSumTm.ToString();
        }

        /// <summary>
        /// Same formatting as the end of GetTmSum, but keyed on the ScanTicket result code instead
        /// of payTag. Example with tempSumTm 15: code 0 gives "15", and code 7 gives "0o" before
        /// outTm or "15o" after it.
        /// </summary>
        private string GetTmSumNew(int tempSumTm, PMS.Model.parkCharges.TmpCdInOutInfoTemp model, int result)
        {
            if (model != null)
            {
                if (result != 7)
                {
                    var tmpTime = tempSumTm;
                    if (tmpTime < 0)
                    {
                        return "0";
                    }
                    else
                    {
                        return tmpTime.ToString();
                    }
                }
                else
                {
                    if (Convert.ToDateTime(model.outTm) >= DateTime.Now)
                    {
                        return "0o";
                    }
                    else
                    {
                        return tempSumTm.ToString() + "o";
                    }
                }
            }
            return tempSumTm.ToString();
        }

        /// <summary>
        /// 刷预付卡
        /// </summary>
        /// <param name="cardNo">卡号</param>
        /// <param name="pcAdr"></param>
        /// <param name="payAmount"></param>
        /// <param name="inTime"></param>
        /// <param name="outTime"></param>
        /// <returns></returns>
        public PaymentError PayByPrepaidCard(string cardNo, string pcAdr, out decimal payAmount, out DateTime inTime, out DateTime outTime)
        {
            PaymentError error = null;
            payAmount = 0;
            IPaymentErrorList paymentErrorList;
            // All three times start at now. They are overwritten only when an open consumption
            // record is found.
            DateTime entryTime = outTime = inTime = DateTime.Now;

            if (config.LanguageType == "2")
            {
                paymentErrorList = new PaymentErrorList_EN();
            }
            else
            {
                paymentErrorList = new PaymentErrorList_CHS();
            }

            // A missing pay station row makes the next line throw. The park id scopes the card
            // lookup.
            PMS.Model.hardwareSetting.PayStation payStation = dalPC.GetModel(pcAdr);
            var allCdInfo = dalCd.GetModel(cardNo, payStation.ParkInfoID);
            // A null card makes the ?. comparison false, so it reports the same not-exist error as
            // a closed card.
            if (allCdInfo?.isOpen == 1)
            {
                AddMonCdBscInfoSqlHandle bll = new AddMonCdBscInfoSqlHandle();
                AddMonCdBscInfo addMonBll = bll.GetModel(cardNo);
                if (addMonBll != null)
                {
                    MySqlDAL.parkCharges.AddMonCdConsumeInfoPersonalTemp tempBll = new MySqlDAL.parkCharges.AddMonCdConsumeInfoPersonalTemp();
                    PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp tempModel = tempBll.GetModel(cardNo);
                    if (tempModel != null)
                    {
                        var now = DateTime.Now;

                        // Rate chain: station ParkingAreaID, then the device connection's AreaId,
                        // then areaKd2, then areaKd1, whose three rate ids feed RateNew2.
                        var areaKd2 = area2.GetModel(GetAreaId2(payStation.ParkingAreaID));
                        var areaKd1 = area1.GetModel(areaKd2.areaKd1_id);
                        var rateInfo = new RateNew2.RateInfo
                        {
                            nml_rateId = areaKd1.nml_rateId,
                            restDay_rateId = areaKd1.restDay_rateId,
                            feteDay_rateId = areaKd1.feteDay_rateId
                        };

                        var tempIn = tempModel.inTm;
                        // Minutes are truncated, so 59.9 minutes is priced as 59.
                        int tempTotalTm = (int)((now - tempIn).TotalMinutes);

                        payAmount = RateNew2.GetMoney(rateInfo, tempTotalTm, tempIn, now, true, areaKd1.TimeOutPayType);
                        // An exact match of fee and balance is enough to pay.
                        if (payAmount <= addMonBll.leftMon)
                        {

                            tempModel.outTm = DateTime.Now;
                            tempModel.dealTag = BarcodeDealTag.dealComplete;
                            tempModel.outDevAdr = payStation.ParkingAreaID;
                            tempModel.payMon = payAmount;

                            tempModel.realPay = payAmount;
                            tempModel.isPerson = 0;
                            tempModel.leaveTm = (int)(tempModel.outTm - tempModel.inTm).TotalMinutes;
                            tempModel.payPcAdr = pcAdr;
                            tempModel.outUserCode = "001";
                            // The record is saved first, then the card status is set to "out" and
                            // the fee is deducted from the balance. These are separate calls, with
                            // no shared transaction shown.
                            tempBll.Update(tempModel);
                            dalBsc.UpdateCdStatus(cardNo, "out");
                            dalBsc.UpdateAddMonCdBscInfoMon(payAmount, cardNo);
                            // Reset so the caller sees nothing left to collect. In the
                            // insufficient-balance branch the fee stays in payAmount.
                            payAmount = 0;
                        }
                        else
                        {
                            error = paymentErrorList.Card_Prepaid_Not_Enough_Balance;
                        }
                        inTime = tempModel.inTm;
                        // outTime is the entry time plus the station's LeaveTm minutes, whether or
                        // not the balance sufficed.
                        outTime = entryTime = tempModel.inTm.AddMinutes(payStation.LeaveTm);
                    }
                    else
                    {
                        error = paymentErrorList.Card_Prepaid_No_Entry;
                    }
                }
                else
                {
                    error = paymentErrorList.Card_Prepaid_Not_Exist;
                }
            }
            else
            {
                error = paymentErrorList.Card_Prepaid_Not_Exist;
            }

            return error;
        }
    }

    #region 支付相关

    /// <summary>
    /// Extra display data serialized into GetPayParams.otherInfo. The barcode path fills entry_img,
    /// exit_img and license.
    /// </summary>
    public class OtherInfo
    {
        public string lastpay_time { get; set; }
        public string entry_img { get; set; }
        public string exit_img { get; set; }
        public string entry_no { get; set; }
        public string entry_name { get; set; }
        public string total_money { get; set; }
        public string actual_money { get; set; }
        public string less_money { get; set; }
        public string license { get; set; }
    }
    #endregion
    #region 查询缴费信息
    /// <summary>
    /// Fields of a payment query result, with empty or zero defaults and a nullable deadline.
    /// </summary>
    public class Pay_Result
    {
        public string strplateno = "";
        public string strfullpic = "";
        public decimal payMon = 0;
        public decimal couponMon = 0;
        public int tempStayTm = 0;
        public string devAdr = string.Empty;
        public string serialNum = string.Empty;
        public string inUserCode = "";
        public int PaytmType = 0;
        public DateTime? deadline = null;
        public JToken CouponMon { get; set; }  // 该停车场优惠券上限
        public DateTime oldInTm { get; set; }
    }
    #endregion

    /// <summary>
    /// Bundles the stay minutes, charge, pay station, area and rate ids, pay time and user type of
    /// a payment search.
    /// </summary>
    public class SearchPayInfo
    {
        public int tempStayTime=0;
        public decimal charge = 0;
        public string paystationID;
        public string AreaId2;
        public string RateID;
        public DateTime payTime;
        public int usertype;
    }
}
