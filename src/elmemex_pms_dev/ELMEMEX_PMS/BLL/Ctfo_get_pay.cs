/*
 * Answers parking-fee queries with JSON. One entry point takes the plate straight from the
 * request, and the other two find the plate held in the PressInfo record for the exit lane named
 * by leaveChannel. Both fee queries share GetPayInfo, which asks PaymentProcess.GetFeeInfo for the
 * fee and maps it onto a fixed reply with code 000000. The lane query returns only the plate, in a
 * one-element carNumList. Each entry point falls back to a code 111111 message when it produced
 * nothing, and logs any exception through ExLog, in which case it returns whatever msg held.
 */
using System;
using Common;
using Newtonsoft.Json.Linq;

namespace PMS.BLL.Payment.QF
{
    /// <summary>
    /// 查询停车费
    /// </summary>
    public class Ctfo_get_pay : base_qf
    {

        /// <summary>
        /// Returns fee JSON for the plate in the request's carNum field; a null or empty request
        /// skips the lookup and goes straight to the 111111 reply.
        /// </summary>
        public static string Ctfo_get_pay_json(string RecModel)
        {
            string msg = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(RecModel))
                {
                    // The raw request goes through GetJson_Req before parsing; if carNum is absent
                    // the indexer yields null, ToString throws, and the catch leaves msg empty, so
                    // the caller gets an empty string and not the 111111 reply.
                    RecModel = GetJson_Req(RecModel);
                    string PlateId = JObject.Parse(RecModel)["carNum"].ToString();

                    msg = GetPayInfo(msg, PlateId);
                }

                if (string.IsNullOrEmpty(msg))
                {
                    JObject json = new JObject();
                    json.Add("code", "111111");
                    json.Add("message", "未查询到车牌信息");
                    msg = GetJsonInfo(json);
                }

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }

            return msg;
        }

        /// <summary>
        /// Works like Ctfo_get_pay_json, but the plate comes from the PressInfo record stored for
        /// the leaveChannel lane, and the plate found is logged before the fee query.
        /// </summary>
        public static string Ctfo_getout_pay_json(string RecModel)
        {
            string msg = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(RecModel))
                {
                    RecModel = GetJson_Req(RecModel);
                    string leavechannel = JObject.Parse(RecModel)["leaveChannel"].ToString();

                    PMS.BLL.parkCharges.PressInfo pressInfoBll = new PMS.BLL.parkCharges.PressInfo();
                    PMS.Model.parkCharges.PressInfo model = new PMS.Model.parkCharges.PressInfo();
                    model = pressInfoBll.GetModel(leavechannel);
                    if (model != null)
                    {
                        string PlateId = model.carNum;

                        ExLog.ExceptionLog("Get Out查询到车牌：" + PlateId);

                        msg = GetPayInfo(msg, PlateId);
                    }

                }

                if (string.IsNullOrEmpty(msg))
                {
                    JObject json = new JObject();
                    json.Add("code", "111111");
                    json.Add("message", "出口未查询到车牌信息");
                    msg = GetJsonInfo(json);
                }

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }

            return msg;
        }

        /// <summary>
        /// Hands back its result argument unchanged when GetFeeInfo returns null or the mapping
        /// throws, so callers pass their current msg and test it for emptiness afterwards.
        /// </summary>
        private static string GetPayInfo(string result, string plateId)
        {
            Model.ThirdService.BC.GetPayInfo.ResultSuc responseModel = PaymentProcess.GetFeeInfo(plateId);
            try
            {
                if (responseModel != null)
                {
                    JObject jo = new JObject();
                    jo.Add("code", "000000");
                    jo.Add("message", "");
                    // Dashes are stripped from the record id, so 12-34-56 is sent as 123456.
                    jo.Add("recordNumber", responseModel.recordId.Replace("-", ""));
                    jo.Add("carNum", responseModel.plateId);
                    jo.Add("enterTime", responseModel.inTime);
                    jo.Add("orderSubmitTime", responseModel.getTimes);
                    jo.Add("stoppingTime", responseModel.stopTimeTotal);
                    // charge and payCharge are divided by 100, so 1250 becomes 12.5; the paid and
                    // discount fields below are fixed strings of 0.00, not numbers.
                    jo.Add("totalAmount", Convert.ToDecimal(responseModel.charge / 100m));
                    jo.Add("paymentAmout", "0.00");
                    jo.Add("alreadyDiscount", "0.00");
                    jo.Add("currentDiscount", "0.00");
                    jo.Add("currentReceivable", Convert.ToDecimal(responseModel.payCharge / 100m));

                    // lastPayTime is the server's local time at the moment of the query, not a
                    // time taken from the fee record.
                    jo.Add("lastPayTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    jo.Add("carPicture", "");
                    jo.Add("qrcodePicture", "");

                    result = GetJsonInfo(jo);
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Reports the plate held for an exit lane as a one-element carNumList without any fee
        /// lookup; like Ctfo_getout_pay_json it needs leaveChannel in the request.
        /// </summary>
        public static string Ctfo_costcar_json(string RecModel)
        {
            string res = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(RecModel))
                {
                    RecModel = GetJson_Req(RecModel);
                    string leaveChannel = JObject.Parse(RecModel)["leaveChannel"].ToString();
                    
                    PMS.BLL.parkCharges.PressInfo pressInfoBll = new PMS.BLL.parkCharges.PressInfo();
                    PMS.Model.parkCharges.PressInfo pressInfoModel =new PMS.Model.parkCharges.PressInfo();
                    pressInfoModel = pressInfoBll.GetModel(leaveChannel);
                    if (pressInfoModel != null)
                    {
                        string PlateId = pressInfoModel.carNum;
                        JArray carNumList = new JArray()
                         {
                             PlateId
                         };

                        JObject json = new JObject();
                        json.Add("code", "000000");
                        json.Add("message", "");
                        json.Add("carNumList", carNumList);

                        res = GetJsonInfo(json);
                    }

                }

                if (string.IsNullOrEmpty(res))
                {
                    JObject json = new JObject();
                    json.Add("code", "111111");
                    json.Add("message", "出口未查询到车牌");
                    res = GetJsonInfo(json);
                }

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
            return res;
        }

    }
}
