/*
 * Answers the JSON callbacks for monthly-card types, card openings and parking charges. Each entry
 * method cleans the incoming string with GetJson_Req, parses it into a JObject and hands it to a
 * business class. It then replies with a code/message object passed through GetJsonInfo, where
 * "000000" marks success and "111111" failure. For a charge, OverDealInfo finds the in-park record
 * by serial number, sends the open-door command, fills in amounts, payment time, deadline and pay
 * mode, and confirms the payment. Its exceptions are logged, rethrown and turned into the failure
 * reply by ctfo_cost_pay_json.
 */
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.businessSetting;
using PMS.BLL.parkCharges;
using PMS.Common;
using PMS.Model.parkCharges;
using System;
using System.Collections.Generic;
using System.Data;

namespace PMS.BLL.Payment.QF
{
    public class base_qf
    {
        /// <summary>
        /// Returns the JSON of obj as an escaped JSON string literal. The object is serialized and
        /// stored as the string value "tmp" of a wrapper, and the wrapper is serialized again so
        /// the inner quotes become \". Substring(7, Length - 8) then cuts the 7-character {"tmp":
        /// prefix and the closing brace, so {"code":"000000"} comes back as "{\"code\":\"000000\"}"
        /// with its outer quotes.
        /// </summary>
        public static string GetJsonInfo(JObject obj)
        {
            string json = JsonConvert.SerializeObject(obj);
            JObject jsonobj = new JObject();
            jsonobj.Add("tmp", json);
            json = JsonConvert.SerializeObject(jsonobj);
            json = json.Substring(7, json.Length - 8);
            return json;
        }

        /// <summary>
        /// Undoes that quoting on a request: every backslash is removed, including any inside
        /// values, and then the first and last characters are dropped, so "{\"a\":1}" becomes
        /// {"a":1}. The input needs at least two characters or Remove throws.
        /// </summary>
        public static string GetJson_Req(string RecModel)
        {
            RecModel = RecModel.Replace("\\", "");
            RecModel = RecModel.Remove(0, 1);
            RecModel = RecModel.Remove(RecModel.Length - 1, 1);
            return RecModel;
        }
    }
    public class ctfo_cardType_pay : base_qf
    {
        /// <summary>
        /// 获取保存返回值
        /// </summary>
        /// <param name="RecModel"></param>
        /// <returns></returns>
        public static string ctfo_cardType_pay_json(string RecModel)
        {
            JObject jobj = new JObject();
            // A null or empty request skips the save and gets the failure reply, as does a result
            // of zero or less from Add_Qf_MonCardType; a body that is not valid JSON makes
            // JObject.Parse throw out of this method uncaught.
            if (!string.IsNullOrEmpty(RecModel))
            {
                RecModel = GetJson_Req(RecModel);
                JObject obj = JObject.Parse(RecModel);
                MonCdKdInfoBusiness bll = new MonCdKdInfoBusiness();
                int r = bll.Add_Qf_MonCardType(obj);
                if (r > 0)
                {
                    jobj.Add("code", "000000");
                    jobj.Add("message", "");
                    return GetJsonInfo(jobj);
                }
            }
            jobj.Add("code", "111111");
            jobj.Add("message", "保存卡类型失败");
            return GetJsonInfo(jobj);
        }


        /// <summary>
        /// Same flow as ctfo_cardType_pay_json, but the parsed object goes to
        /// Add_Qf_MonCardOpenInfo and only a positive result counts as stored.
        /// </summary>
        public static string ctfo_cardOpen_pay_json(string RecModel)
        {
            JObject jobj = new JObject();
            if (!string.IsNullOrEmpty(RecModel))
            {
                RecModel = GetJson_Req(RecModel);
                JObject obj = JObject.Parse(RecModel);
                MonCdBscInfoBusiness bll = new MonCdBscInfoBusiness();
                int r = bll.Add_Qf_MonCardOpenInfo(obj);
                if (r > 0)
                {
                    jobj.Add("code", "000000");
                    jobj.Add("message", "");
                    return GetJsonInfo(jobj);
                }
            }
            jobj.Add("code", "111111");
            jobj.Add("message", "保存卡类型失败");
            return GetJsonInfo(jobj);
        }
    }

    public class ctfo_cost_pay : base_qf
    {
        /// <summary>
        /// 收费
        /// </summary>
        /// <param name="RecModel"></param>
        /// <returns></returns>
        public static string ctfo_cost_pay_json(string RecModel)
        {
            if (!string.IsNullOrEmpty(RecModel))
            {
                RecModel = GetJson_Req(RecModel);
                // Parsing happens outside the try, so a malformed body throws to the caller
                // instead of producing the failure reply.
                JObject JSONArray = JObject.Parse(RecModel);
                //保存数据
                try
                {
                    OverDealInfo(JSONArray);
                    JObject okObj = new JObject();
                    okObj.Add("code", "000000");
                    okObj.Add("message", "");
                    return GetJsonInfo(okObj);
                }
                catch (Exception ex)
                {
                    // Any exception from OverDealInfo, including the missing-record case, is
                    // logged here and the method falls through to code 111111.
                    ExLog.ExceptionLog(ex.Message);
                }
            }
            JObject obj = new JObject();
            obj.Add("code", "111111");
            obj.Add("message", "收费失败");
            return GetJsonInfo(obj);
        }



        protected static void OverDealInfo(JObject obj1)
        {
            try
            {
                if (obj1 != null)
                {
                    // Each field is read with ToString, so a missing key throws
                    // NullReferenceException, which the outer catch logs and rethrows.
                    string serialNum = obj1["recordNumber"].ToString();
                    string pcId = "001";
                    string payType = "1";//现金 4月租车付 5临时车

                    string realPayMoney = obj1["realPayMoney"].ToString();
                    string totalAmount = obj1["totalAmount"].ToString();
                    string discountAmount = obj1["discountAmount"].ToString();
                    string actualCollection = "0";

                    string stoppingTime = obj1["stoppingTime"].ToString();//停车时长(分钟)
                    string payTm = obj1["orderSubmitTime"].ToString();//支付时间

                    DateTime DeadLine = DateTime.Now;

                    int payMode = int.Parse(obj1["paymentMode"].ToString());

                    var bllTmpCd = new BLL.parkCharges.TmpCdInOutInfoTemp();
                    var tmp = bllTmpCd.GetModelBySerialNum(serialNum);
                    if (tmp != null)
                    {
                        ExLog.ExceptionLog(tmp.cd_id + "是" + (serialNum.StartsWith("YZ") ? "月租车" : "临时车"));

                        // A serial number beginning with "YZ" is recorded with payType "4" and
                        // userType "2"; anything else keeps payType "1" and userType "0".
                        if (serialNum.StartsWith("YZ"))
                        {
                            payType = "4";
                        }

                        tmp.payPcAdr = pcId;
                        // The open-door command is sent before the amounts are computed and saved,
                        // so it goes out even if a later step throws.
                        PaymentProcess.SendOpenDoor(tmp, true, "", tmp.parkId, "");


                        try
                        {
                            var area2 = new BLL.areaSetting.AreaKd2Business();
                            // The area comes from the record's entry device; with a leaveTm of 15,
                            // for example, the deadline becomes now plus 15 minutes.
                            var area2ID = PaymentBase.GetAreaId2(tmp.inDevAdr);
                            var model2 = area2.GetModel(area2ID);
                            DeadLine = DeadLine.AddMinutes(model2.leaveTm);

                            var tckpayconfirm = new BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm();
                            tckpayconfirm.areaKd2ID = area2ID.ToString();
                            tckpayconfirm.userCode = pcId;
                            tckpayconfirm.userType = "0";
                            if (payType == "4")
                                tckpayconfirm.userType = "2";
                            else if (payType == "5")
                                tckpayconfirm.userType = "1";
                            else if (payType == "9")
                                tckpayconfirm.userType = "3";
                            else if (payType == "10")
                                tckpayconfirm.userType = "4";
                            //加上补录的
                            decimal realPay = PaymentBase.SetMoneyFormat(realPayMoney, false);
                            decimal ptickets = PaymentBase.SetMoneyFormat(discountAmount, false);
                            // The n-prefixed totals start from the callback's amounts and may be
                            // raised below by earlier supplementary payments, while realPay and
                            // ptickets keep the callback values for TmpCdPayConfirm.
                            decimal nreceive = realPay;
                            decimal nptickets = ptickets;
                            decimal nshouldPay = PaymentBase.SetMoneyFormat(totalAmount, false);
                            decimal nother = PaymentBase.SetMoneyFormat(actualCollection, false);

                            tmp.leaveTm = Convert.ToInt32(stoppingTime);
                            // payTag still holds the record's stored value here and is overwritten
                            // with payMode only at the end, so this check must stay before that.
                            // When it is positive, the first row of supplementary amounts for this
                            // serial number is added, e.g. totalAmount 10 plus addMonLater 5
                            // stores shouldPay 15.
                            if (tmp.payTag > 0)
                            {
                                BLL.parkCharges.AddMonToTmpDealTemp bllAdd = new BLL.parkCharges.AddMonToTmpDealTemp();
                                DataTable dt = bllAdd.GetList(serialNum).Tables[0];
                                decimal addMonLater = 0;
                                decimal addMonReal = 0;
                                decimal taddptickets = 0;
                                decimal taddotherfee = 0;
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    addMonLater = PaymentBase.SetMoneyFormat(dt.Rows[0]["addMonLater"].ToString(), false);
                                    addMonReal = PaymentBase.SetMoneyFormat(dt.Rows[0]["addMonReal"].ToString(), false);
                                    taddptickets = PaymentBase.SetMoneyFormat(dt.Rows[0]["ptickets"].ToString(), false);
                                    taddotherfee = PaymentBase.SetMoneyFormat(dt.Rows[0]["other"].ToString(), false);
                                }
                                nshouldPay += addMonLater;
                                nreceive += addMonReal;
                                nptickets += taddptickets;
                                nother += taddotherfee;
                            }
                            tmp.shouldPay = nshouldPay;
                            tmp.realPay = nreceive;
                            tmp.ptickets = nptickets;
                            tmp.other = nother;


                            try
                            {
                                // An unparseable orderSubmitTime falls back to the current time
                                // and is logged rather than failing the charge.
                                tmp.payTm = DateTime.Parse(payTm);
                            }
                            catch
                            {
                                 tmp.payTm = DateTime.Now;
                                ExLog.ExceptionLog("tmpCdInOutInfoTempModel.payTm||" + payTm);
                            }
                            try
                            {
                                tmp.deadline = DeadLine;
                            }
                            catch
                            {
                                tmp.deadline = DateTime.Now.AddMinutes(model2.leaveTm);
                                ExLog.ExceptionLog("tmpCdInOutInfoTempModel.deadline||" + DeadLine.ToString());
                            }
                            if (payMode == (int)GlobalVariableForSet.Code_if_mon.Payment_GHX2)
                            {
                                payMode = (int)GlobalVariableForSet.Code_if_mon.Payment_AliPay;
                            }
                            tmp.payTag = payMode;
                            // Saves the confirmation with the callback's own discount and paid
                            // amount, next to the record that holds the accumulated totals and the
                            // mapped pay mode (Payment_GHX2 stored as Payment_AliPay).
                            bllTmpCd.TmpCdPayConfirm(ptickets, realPay, tmp, tckpayconfirm);
                        }
                        catch (Exception ex)
                        {
                            ExLog.ExceptionLog(ex.ToString());
                            throw;
                        }
                    }
                    else
                    {
                        // No in-park record for the serial number is an error: it is logged and
                        // thrown, so the caller replies with failure and no door command is sent.
                        ExLog.ExceptionLog("未查询到" + serialNum + "交易信息");
                        throw new Exception("未查询到" + serialNum + "交易信息");
                    }

                }

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                throw;
            }
        }
    }
}
