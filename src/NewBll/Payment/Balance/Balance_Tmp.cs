/*
 * Records one temporary-vehicle parking payment from an AuditCash request and then hands off to
 * the base balance processing. Process runs TckDetailProcess first, and base.Process runs only if
 * that leaves the error result null. TckDetailProcess works out the entry, payment and
 * leave-deadline times, finds or creates the vehicle's in/out record and its payment detail
 * record, and fills in amounts, change and pay mode. It also applies coupons, card and ATM extras,
 * the licence number and invoice data, then writes both records back. All data-access helpers are
 * static fields, so every instance shares them.
 */
using Common;
using Newtonsoft.Json.Linq;
using PMS.BLL.Payment;
using PMS.Common;
using PMS.Model.areaSetting;
using PMS.Model.businessSetting;
using PMS.Model.Communication;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using System;
using System.Threading;
using receive_atm_info = PMS.Model.receive_atm_info_tmp;
namespace PMS.BLL.Payment.Balance
{
    /// <summary>
    /// Balance_Tmp
    /// </summary>
    internal class Balance_Tmp : BalanceSuper
    {
        #region Param
        /// <summary>
        /// Static, so one instance of each helper below is shared by all Balance_Tmp objects and
        /// all calls.
        /// </summary>
        private static readonly MySqlDAL.parkCharges.AddMonToTmpDealTemp tckBargainInfoDetailBuss = new MySqlDAL.parkCharges.AddMonToTmpDealTemp();
        //获取区域1
        public static readonly PMS.BLL.areaSetting.AreaKd1Business area1 = new PMS.BLL.areaSetting.AreaKd1Business();
        //获取区域2
        public static readonly PMS.BLL.areaSetting.AreaKd2Business area2 = new PMS.BLL.areaSetting.AreaKd2Business();
        private static readonly MySqlDAL.parkCharges.TmpCdInOutInfoTemp tckBargainInfoTemp = new MySqlDAL.parkCharges.TmpCdInOutInfoTemp();
        private static readonly MySqlDAL.businessSetting.CouponBargainInfoTemp CouponBargainInfoTempBll = new MySqlDAL.businessSetting.CouponBargainInfoTemp();
        private static readonly MySqlDAL.businessSetting.CouponBscInfo CouponBscInfobll = new MySqlDAL.businessSetting.CouponBscInfo();
        /// <summary>
        /// 操作ETC临时表DAL
        /// </summary>
        private static readonly MySqlDAL.businessSetting.TmpCdBscInfoSqlHandle dalTmp = new MySqlDAL.businessSetting.TmpCdBscInfoSqlHandle();
        public static readonly PMS.BLL.hardwareSetting.DevConnDevInfo devConnDevInfoBll = new PMS.BLL.hardwareSetting.DevConnDevInfo();
        #endregion
        /// <summary>
        /// The request is handed to BalanceSuper; the info used inside TckDetailProcess is the
        /// inherited copy of this same object.
        /// </summary>
        public Balance_Tmp(AuditCash info) : base(info)
        {
        }

        /// <summary>
        /// The error result starts as null and is set only by TckDetailProcess; a missing detail
        /// record or an unusable coupon stops the base processing and returns that error instead.
        /// </summary>
        public override PaymentError Process()
        {
            PaymentError payRes = null;
            TckDetailProcess(info, ref payRes);
            if (payRes == null)
            {
                return base.Process();
            }
            return payRes;
        }

        /// <summary>
        /// 临时车交费记录处理
        /// </summary>
        /// <param name="model"></param>
        /// <param name="PayRes"></param>
        private void TckDetailProcess(AuditCash model, ref PaymentError PayRes)
        {
            //小票记录实体为空
            AddMonToTmpDealTemp tckBargainInfoDetailModel;
            // The pay station supplies the park ID, the area ID used to find the leave allowance,
            // and the IsCenter flag that later chooses dealTag and outDevAdr.
            PMS.Model.hardwareSetting.PayStation PSModel = model.pcInfo;
            DateTime payTm, entryTime, deadLine;
            // With TimeTag "1", the three long-format fields are converted, and the request's own
            // fields are rewritten as DateTime strings. Because EntryTime is then non-empty, the
            // later fallback to the record's inTm never applies on this path.
            if (model.TimeTag == "1")
            {
                payTm = DateTimeFormat.LongDateTimeToDateTimeString(model.EntryTime);

                deadLine = DateTimeFormat.LongDateTimeToDateTimeString(model.OutTime);
                entryTime = DateTimeFormat.LongDateTimeToDateTimeString(model.TransactionTime);
                model.EntryTime = payTm.ToString();
                model.OutTime = deadLine.ToString();
                model.TransactionTime = entryTime.ToString();
            }
            else
            {
                if (!string.IsNullOrEmpty(model.EntryTime))
                {
                    payTm = Convert.ToDateTime(model.EntryTime);
                }
                else
                {
                    payTm = DateTime.Now;
                }
                AreaKd2 area2Model = null;
                GetArea2Model(PSModel.ParkingAreaID, ref area2Model);
                // The leave deadline is the current time plus the second-level area's leaveTm
                // minutes, or plain now when no area is found. Example: now 10:00 with leaveTm 15
                // gives 10:15.
                deadLine = Convert.ToDateTime(DateTime.Now.AddMinutes(area2Model == null ? 0 : area2Model.leaveTm));
                entryTime = Convert.ToDateTime(model.TransactionTime);
            }
            // Character index 5 of the park's setting string chooses how the in/out record is
            // looked up. The same test at the end chooses between UpdateOne and Update, so both
            // places must stay in step.
            var parkPlateNo = MyVar.GetParkInfo(MyVar.ParkInfoType.ParkChoosePlate, PSModel.ParkInfoID);
            TmpCdInOutInfoTemp tckBargainInfoTempModel;
            //通过卡号及入场时间查找临时卡信息
            if (parkPlateNo[5] == '0')
            { //未识别到车牌号
                tckBargainInfoTempModel = tckBargainInfoTemp.GetModelByCardIDAndInTime(model.TranContent, payTm);

            }
            else if (!string.IsNullOrEmpty(model.LPNorBarCode))
            {
                tckBargainInfoTempModel = tckBargainInfoTemp.GetModelDescId(model.TranContent, 0, PSModel.ParkInfoID);
            }
            else
            {
                tckBargainInfoTempModel = tckBargainInfoTemp.GetModel(model.TranContent, PSModel.ParkInfoID);
            }
            // When no in/out record exists, one is built from TranContent. Its first 3 characters
            // are read as a decimal number, written in hex and padded to 2 digits, with "40" in
            // front ("012" gives "400c"). Characters 3 to 12 become the entry time. TranContent
            // shorter than 13 characters throws here, and nothing in this method catches it.
            if (tckBargainInfoTempModel == null)
            {
                DateTime entryTime1 = CommonFunction.GetTime(Convert.ToInt64(model.TranContent.Substring(3, 10)));
                tckBargainInfoTempModel = new TmpCdInOutInfoTemp
                {
                    inDevAdr = "40" + Convert.ToString(int.Parse(model.TranContent.Substring(0, 3)), 16).PadLeft(2, '0'),
                    inTm = entryTime1,
                    serialNum = model.ReceiptNO,
                    inCarNo = "",
                    cd_id = model.TranContent,
                    inUserCode = "1",
                    offInsert = 1,
                    parkId = PSModel.ParkInfoID
                };
                // A failed insert is only logged. Processing goes on with the in-memory record,
                // and the final Update or UpdateOne may then find nothing to change.
                try
                { //远程入场的临时卡表插入数据
                    tckBargainInfoTemp.Add(tckBargainInfoTempModel);
                }
                catch (Exception ex)
                {
                    ExLog.ExceptionLog(ex.ToString());
                }
                // These flags are set after the insert, so they live only on the in-memory record
                // until it is written back at the end.
                tckBargainInfoTempModel.payTag = 0;
                tckBargainInfoTempModel.is_offLine = 0;

            }

            // Without a receipt number, the detail is looked up by the card ID with code 3. With
            // one, it is looked up by the receipt with code 0.
            if (string.IsNullOrEmpty(model.ReceiptNO))
            { //小票计费状态为未计费
                tckBargainInfoDetailModel = tckBargainInfoDetailBuss.GetModelByCode(tckBargainInfoTempModel.cd_id, 3);
            }
            else
            { //小票计费状态为已计费,直接缴费
                tckBargainInfoDetailModel = tckBargainInfoDetailBuss.GetModelByCode(model.ReceiptNO, 0);
            }
            if (string.IsNullOrEmpty(model.EntryTime))
            {
                payTm = Convert.ToDateTime(tckBargainInfoTempModel.inTm);
            }
            try
            {
                // Minutes parked, from payTm to now, truncated. Example: payTm 09:30 and now
                // 10:15:40 give 45.
                tckBargainInfoTempModel.leaveTm = (int)(DateTime.Now - payTm).TotalMinutes;//出场停留时间
            }
            catch
            {
                ExLog.ExceptionLog("EntryTime" + payTm.ToString());
            }
            var tmpCharge = model.OtherInfo;
            string strDataSource = string.Empty;
            // OtherInfo is parsed as JSON unless it is empty or "NONE" in any letter case. Invalid
            // JSON throws from JObject.Parse, which is not caught here.
            if (!string.IsNullOrEmpty(tmpCharge) && !tmpCharge.ToUpper().Equals("NONE"))
            {
                JObject jObj = JObject.Parse(tmpCharge);
                if (jObj != null && jObj.ContainsKey("DataSource"))
                {
                    strDataSource = jObj["DataSource"].ToString();
                }

            }
            // No detail record was found, so one is inserted with the charge as addMonLater. It is
            // then re-read by the integer key that Add returns, and AddMsg5 is set again on the
            // re-read copy. The generated serial is "AC", a 17-digit timestamp, a random 1 to 99,
            // and the part of the ID after its first underscore (ID "PS_07" adds "07").
            if (tckBargainInfoDetailModel == null)
            {
                string id = info.ID;
                if (id.Split('_').Length > 1) id = id.Split('_')[1];
                int bb = new Random().Next(1, 100);
                tckBargainInfoDetailModel = new AddMonToTmpDealTemp
                {
                    serialNum = !string.IsNullOrEmpty(model.ReceiptNO) ? model.ReceiptNO : "AC" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + bb.ToString() + id,
                    addMonLater = Convert.ToDecimal(model.Charge),
                };
                tckBargainInfoDetailModel.cd_id = tckBargainInfoTempModel.cd_id;
                tckBargainInfoDetailModel.addMonTm = tckBargainInfoTempModel.leaveTm;
                tckBargainInfoDetailModel.AddMsg4="1";
                tckBargainInfoDetailModel.payTm = entryTime;
                tckBargainInfoDetailModel.AddMsg1 = info.ID;
                tckBargainInfoDetailModel.AddMsg5 = strDataSource;
                tckBargainInfoDetailModel.ParkId = PSModel.ParkInfoID;
                tckBargainInfoTempModel.outUserCode = model.UserCode;
                int flag = tckBargainInfoDetailBuss.Add(tckBargainInfoDetailModel);
                tckBargainInfoDetailModel = tckBargainInfoDetailBuss.GetModel(flag.ToString());
                tckBargainInfoDetailModel.AddMsg5= strDataSource;
            }
            // This is reached when the re-read after insert, or the original lookup, yields
            // nothing; neither record is written in that case.
            if (tckBargainInfoDetailModel == null)
            {
                PayRes = Error.Charge_TckTemp_Err;
                return;
            }


            tckBargainInfoDetailModel.payTm = entryTime;


            tckBargainInfoDetailModel.AddMsg1 = model.ID;
            // An empty RealPay is stored back as "0" on the request, so later conversions and
            // SaveInfo_ATM see 0.
            if (string.IsNullOrEmpty(model.RealPay))
            {
                model.RealPay = "0";
            }
            tckBargainInfoDetailModel.addMonReal = Convert.ToDecimal(model.RealPay);
            if (string.IsNullOrEmpty(model.oddChange))
            {
                // Without an explicit change amount, change is RealPay minus Charge, floored at
                // zero: 20 paid on 15 charged gives 5, and 10 paid gives 0.
                tckBargainInfoDetailModel.AddMonChange = Convert.ToDecimal(model.RealPay) - Convert.ToDecimal(model.Charge) < 0 ? 0 : Convert.ToDecimal(model.RealPay) - Convert.ToDecimal(model.Charge);

            }
            else
            {
                tckBargainInfoDetailModel.AddMonChange = Convert.ToDecimal(model.oddChange);
            }
            // This Remark stays only for card payments whose PayMode is not 2, 19 or 20. Every
            // other path below overwrites it with the pay mode or the ATM verdict.
            tckBargainInfoDetailModel.Remark = model.TranType == "CodeNo" ? "1" : "2";
            tckBargainInfoDetailModel.addMonUserCode = model.UserCode;
            // A null P_Slip leaves receiveTckTag as loaded. An empty one stores "0".
            if (model.P_Slip != null)
            {
                tckBargainInfoDetailModel.receiveTckTag = string.IsNullOrEmpty(model.P_Slip) ? "0" : model.P_Slip;
            }




            if (!string.IsNullOrEmpty(model.CardNO))
            {

                if (model.PayMode == 2)//如果是2,表示此缴费是ATM缴费
                {
                    tckBargainInfoDetailModel.AddMsg2 = model.TransactionId;
                    SaveInfo_ATM(model, tckBargainInfoDetailModel);
                }
                else if (model.PayMode == 20)
                {
                    tckBargainInfoDetailBuss.SaveSTIModel(model.CardNO, model.ReceiptNO, PSModel.ParkingAreaID, model.TerminalID, model.MID, Convert.ToDecimal(model.Charge), "", "", "");
                    tckBargainInfoDetailModel.Remark = model.PayMode.ToString();
                }
                else if (model.PayMode == 19)
                {
                    tckBargainInfoDetailModel.Remark = model.PayMode.ToString();
                    tckBargainInfoDetailModel.AddMsg2 = model.CardNO;
                }
            }
            else
            {
                tckBargainInfoDetailModel.Remark = model.PayMode.ToString();
            }
            tckBargainInfoDetailModel.StatTag = 0;
            tckBargainInfoDetailModel.AddMsg = payTm;//入场时间
            tckBargainInfoDetailModel.offLineTckNum = string.IsNullOrEmpty(model.MerchantCode) ? "" : model.MerchantCode;

            // A card payment with verdict NACK updates only the detail record and leaves the
            // in/out record untouched. PayRes stays null, so Process still runs the base
            // processing.
            if (!string.IsNullOrEmpty(model.CardNO) && model.Verdict == "NACK")
            {
                tckBargainInfoDetailBuss.Update(tckBargainInfoDetailModel);
                return;
            }
            tckBargainInfoTempModel.payPcAdr = model.ID;
            // The vehicle is marked paid only when the real payment covers addMonLater. An
            // existing non-zero payTag is kept. The out time becomes now, and the deadline
            // computed above is stored.
            if (Convert.ToDecimal(tckBargainInfoDetailModel.addMonReal) >= Convert.ToDecimal(tckBargainInfoDetailModel.addMonLater))
            {
                if (tckBargainInfoTempModel.payTag == 0)
                {
                    tckBargainInfoTempModel.payTag = model.TranType == "CodeNo" ? 1 : 2;
                }
                tckBargainInfoTempModel.outTm = Convert.ToDateTime(DateTime.Now);
                ExLog.ExceptionLog("OutTime" + deadLine.ToString());
                tckBargainInfoTempModel.deadline = deadLine;
            }

            // The "license" value, or an empty string, becomes the exit plate.
            if (!string.IsNullOrEmpty(model.OtherInfo) && !model.OtherInfo.ToUpper().Equals("NONE"))
            {
                JObject jsonData = JObject.Parse(model.OtherInfo);
                JToken obj = jsonData["license"];
                tckBargainInfoTempModel.outCarNo = obj == null ? "" : obj.ToString();
                //缴费时保存发票
                try
                {
                    // The key check is a plain substring test on the raw JSON. A missing "Invoice"
                    // key or any missing invoice field throws, and the catch below logs it without
                    // stopping the payment.
                    if (model.OtherInfo.Contains("Invoice") && !string.IsNullOrEmpty(jsonData["Invoice"].ToString()))
                    {
                        JObject obj1 = JObject.Parse(jsonData["Invoice"].ToString());
                        if (obj1 != null)
                        {
                            string userid = obj1["userID"].ToString();
                            string userName = obj1["userName"].ToString();
                            string address = obj1["address"].ToString();
                            string phone = obj1["tel"].ToString();
                            string invoiceNo = obj1["InvoiceNo"].ToString();
                            string email = obj1["email"].ToString();
                            // An invoice is saved only with a non-empty invoice number, keyed by
                            // the detail record's serial number.
                            if (string.IsNullOrEmpty(invoiceNo))
                            {
                                ExLog.ExceptionLog("invoiceNo can not be empty!");
                            }
                            else
                            {
                                tckBargainInfoDetailBuss.SaveInvoiceModel(userid, userName, address, phone, email, invoiceNo, tckBargainInfoDetailModel.serialNum,"");
                            }
                        }
                    }
                }
                catch
                {
                    ExLog.ExceptionLog("Save invoiceNo failed!");
                }
            }
            try
            {
                tckBargainInfoTempModel.payTm = entryTime;
            }
            catch
            {
                ExLog.ExceptionLog("TransactionTime" + entryTime.ToString());
            }
            tckBargainInfoTempModel.shouldPay = Convert.ToDecimal(model.Charge);
            tckBargainInfoTempModel.realPay = Convert.ToDecimal(model.RealPay);
            tckBargainInfoTempModel.offLineTckNum = string.IsNullOrEmpty(model.MerchantCode) ? "" : model.MerchantCode;
            // sysflag and offLineTckNum follow MerchantCode; a literal "None" still counts as
            // non-empty here and sets sysflag to 1.
            tckBargainInfoTempModel.sysflag = !string.IsNullOrEmpty(model.MerchantCode) ? 1 : 0;
            // On a non-center pay station (IsCenter 0) the record is marked dealt and takes the
            // station's area ID as exit device; otherwise dealTag is 0 and outDevAdr is null.
            tckBargainInfoTempModel.dealTag = PSModel.IsCenter == 0 ? 1 : 0;
            tckBargainInfoTempModel.outUserCode = model.UserCode;
            tckBargainInfoTempModel.outDevAdr = PSModel.IsCenter == 0 ? PSModel.ParkingAreaID : null;
            tckBargainInfoDetailModel.rateId = tckBargainInfoTempModel.rateId;
            // A merchant code other than "None" is treated as a ticket. ptickets is addMonLater
            // minus the charge, floored at zero: 30 against 20 gives 10, and a record just created
            // above gives 0.
            if (model.MerchantCode != "None" && !string.IsNullOrEmpty(model.MerchantCode) && PayRes == null)//如果票据标识不为None说明此次缴费使用了票据
            {
                tckBargainInfoDetailModel.offLineTckNum = model.MerchantCode;
                tckBargainInfoDetailModel.ptickets = tckBargainInfoDetailModel.addMonLater.Value - Convert.ToDecimal(model.Charge) > 0
                    ? tckBargainInfoDetailModel.addMonLater.Value - Convert.ToDecimal(model.Charge) : 0;
                CouponDetailProcess(tckBargainInfoDetailModel, ref PayRes);
            }
            else
            {
                string ssks = CouponBscInfobll.GetTckDiscountModel(model.TranContent);
                if (!string.IsNullOrEmpty(ssks))
                {
                    tckBargainInfoDetailModel.offLineTckNum = ssks;
                    CouponDetailProcess_APP(tckBargainInfoDetailModel);
                }
            }

            // ParkId and operator are set again just before the write, so the stored detail always
            // carries this request's values even after coupon handling.
            tckBargainInfoDetailModel.ParkId = PSModel.ParkInfoID;
            tckBargainInfoDetailModel.addMonUserCode = model.UserCode;
            tckBargainInfoDetailBuss.Update(tckBargainInfoDetailModel);
            // On the index-5 path, UpdateOne is used, and a non-center station also sets the
            // card's entry in the ETC temp table to "out". On the other path, a failed Update is
            // logged and retried once after one second.
            if (parkPlateNo[5] == '0')
            {
                tckBargainInfoTemp.UpdateOne(tckBargainInfoTempModel);
                if (PSModel.IsCenter == 0) //对于非0号物理区，叠加处理ETC临时表置下线的逻辑
                {
                    dalTmp.UpdateCdStatus(model.TranContent, "out");
                }
            }
            else if (!tckBargainInfoTemp.Update(tckBargainInfoTempModel))
            {
                ExLog.ExceptionLog("tckBargainInfoTempModel save failed,save again.\\" + tckBargainInfoTempModel.cd_id);
                Thread.Sleep(1000);
                tckBargainInfoTemp.Update(tckBargainInfoTempModel);
            }
        }
        /// <summary>
        /// 获取二级区域相关信息
        /// </summary>
        /// <param name="devAdr">设备地址</param>
        /// <param name="area2Model">二级区域信息</param>
        /// <returns></returns>
        private static AreaKd1 GetArea2Model(string devAdr, ref AreaKd2 area2Model)
        {
            // The device found for the given address supplies the second-level area ID. With no
            // device, area ID 0 is looked up.
            DevConnDevInfo connDevModel = devConnDevInfoBll.GetModel(devAdr);
            int area2Id = 0;
            if (connDevModel != null)
            {
                area2Id = connDevModel.AreaId;
            }

            // Every lookup failure is swallowed, including a null area2Model whose areaKd1_id
            // cannot be read. The caller then gets an empty AreaKd1, and area2Model keeps whatever
            // was assigned before the failure.
            AreaKd1 area1Model = new AreaKd1();
            try
            {
                area2Model = area2.GetModel(area2Id);
                area1Model = area1.GetModel(area2Model.areaKd1_id);
            }
            catch
            {
            }
            return area1Model;
        }

        /// <summary>
        /// 使用app版本生成的优惠券处理
        /// </summary>
        /// <param name="model"></param>
        private void CouponDetailProcess_APP(AddMonToTmpDealTemp model)
        {
            // Only the coupon row is saved first. The coupon status update follows, with no
            // availability check, unlike CouponDetailProcess.
            SaveCoupon(model);

            //更新票据状态
            CouponBscInfobll.UpdateCouponStatusAPP(model.offLineTckNum);
        }
        /// <summary>
        /// 保存ATM缴费扩展信息
        /// </summary>
        /// <param name="model">上层交易信息实体</param>
        /// <param name="tckBargainInfoTempDetailModel">小票缴费记录实体</param>
        private static void SaveInfo_ATM(AuditCash model, AddMonToTmpDealTemp tckBargainInfoTempDetailModel)
        {
            // The alias at the top makes receive_atm_info the temp model type; the record built
            // here is added through area_atm at the end.
            var area_atm = new receive_atm_info_tmp();
            receive_atm_info receive_atm_info_model = new receive_atm_info();
            receive_atm_info_model.devAdr = model.ID;
            receive_atm_info_model.cdKd = model.CardType;
            receive_atm_info_model.cdNum = model.CardNO;
            receive_atm_info_model.dealMon = Convert.ToDecimal(model.RealPay); //缴费金额 
            receive_atm_info_model.dealTm = tckBargainInfoTempDetailModel.payTm;
            receive_atm_info_model.serialNum = tckBargainInfoTempDetailModel.serialNum;
            // P_Slip defaults to "0" when empty; a non-numeric value throws from int.Parse.
            receive_atm_info_model.printSlip = int.Parse(string.IsNullOrEmpty(model.P_Slip) ? "0" : model.P_Slip);   //是否打印小票
            receive_atm_info_model.CardPlan = model.CardPlan; //卡片种类
            receive_atm_info_model.CardBin = model.CardBin;  //发卡行号
            receive_atm_info_model.EntryMode = model.EntryMode;
            receive_atm_info_model.Deal_add_msg = model.TransactionId; //银联查询流水号
            // The verdict decides both records: ACK stores the pay mode as Remark with Deal_tag 1,
            // and anything else stores Remark "0" with Deal_tag 0. Nothing in TckDetailProcess
            // overwrites this Remark afterwards.
            if (model.Verdict == "ACK")
            {
                tckBargainInfoTempDetailModel.Remark = model.PayMode.ToString();
                receive_atm_info_model.Deal_tag = 1;
            }
            else
            {
                tckBargainInfoTempDetailModel.Remark = "0";
                receive_atm_info_model.Deal_tag = 0;
            }
            area_atm.Add(receive_atm_info_model);
        }

        /// <summary>
        /// 描述：票据处理
        /// </summary>
        private void CouponDetailProcess(AddMonToTmpDealTemp model, ref PaymentError PayRes)
        {
            // The coupon is marked used and recorded only when GetDiscountModel finds it.
            // Otherwise only the error is set, and the caller still writes both payment records
            // before Process returns that error.
            if (CouponBscInfobll.GetDiscountModel(model.offLineTckNum) != null)//检验票据是否可用
            {
                CouponBscInfobll.UpdateDiscount(model.offLineTckNum);
                SaveCoupon(model);
            }
            else { PayRes = Error.Charge_Coupon_Err; }
        }
        /// <summary>
        /// 描述：存储折扣券缴费记录
        /// </summary>
        /// <returns></returns>
        private static void SaveCoupon(AddMonToTmpDealTemp model)
        {
            //获取ETC优惠券信息
            var info = new CouponBargainInfoTemp
            {
                serialNum = model.serialNum,
                tckCode = model.cd_id,
                name = model.offLineTckNum,
                Price = 0,
                TotalMoney = model.ptickets,
                CouponNum = 1,
                DealTime = model.payTm,
                AddMsg1 = model.addMonUserCode,//缴费操作员
                AddMsg5= model.AddMsg1,
                StatTag = 0
            };
            // One coupon row is written per payment with count 1 and price 0. TotalMoney takes
            // ptickets, AddMsg1 the operator, and AddMsg5 the pay station ID held in the detail's
            // AddMsg1.
            CouponBargainInfoTempBll.Add(info);
        }
    }
}
