/*
 * Connects the pay station to the Alipay and WeChat Pay barcode-payment and order-query calls of
 * the ScanToPay library. Each static method loads the merchant settings from the shared
 * ParkBusiness object, returns early with a log entry when they are missing, and otherwise calls
 * the library. Results come back through the ref msg string, where "Success" marks a completed
 * payment or query and anything else is error text. Trade numbers come back through ref
 * out_trade_no, and each call writes to the online-pay log. GetQR and QueryQR answer with a
 * PaymentError object instead.
 */
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.Payment.QF;
using PMS.BLL.sysSetting;
using PMS.Common;
using PMS.Model.parkCharges;
using ScanToPay.AliPay;
using ScanToPay.WeChatPay;
using System;
using System.Linq;

namespace PMS.BLL.Payment
{
    /// <summary>
    /// 第三方接口支付
    /// </summary>
    public class ThirdPayment
    {
        #region 变量
        private readonly PMS.BLL.parkCharges.TmpCdInOutInfoTemp tckBargainInfoTemp = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
        private static readonly ParkBusiness parkbll =new  ParkBusiness();
        #endregion
        /// <summary>
        /// 获取二维码
        /// </summary>
        /// <param name="params_in"></param>
        /// <param name="CodeUrl"></param>
        /// <returns></returns>
        public PaymentError GetQR(Params_In params_in, out string CodeUrl)
        {
            CodeUrl = string.Empty;
            PaymentError pError = new PaymentError("13002", "System Error！");
            IPaymentErrorList paymentErrorList;
            // LanguageType "2" selects English error texts; any other value selects Chinese.
            if (SettingsOperate.GetSettings().LanguageType == "2")
            {
                paymentErrorList = new PaymentErrorList_EN();
            }
            else
            {
                paymentErrorList = new PaymentErrorList_CHS();
            }
            string cdId = params_in.Barcode;
            // Barcodes of 24 or more characters lose their first four characters before the ticket
            // lookup.
            if (cdId.Length >= 24)
            {
                cdId = cdId.Substring(4, cdId.Length - 4);
            }
            var model = tckBargainInfoTemp.GetModel(cdId);
            if (model != null)
            {
                string resultCode = string.Empty;
            }
            else
            {
                // A barcode with no in-park record gives Charge_TckTemp_Err from the chosen
                // language list.
                pError = paymentErrorList.Charge_TckTemp_Err;
            }
            return pError;
        }
        /// <summary>
        /// 支付宝支付（商户扫码枪）
        /// </summary>
        /// <param name="authCode">扫描枪条码：如：130562902307578251  </param>
        /// <param name="totalAmount">总金额(元)  </param>
        /// <param name="subject">订单标题</param>
        /// <param name="msg">结果msg</param>
        public static void AliPay(string authCode, string totalAmount, string subject, ref string msg, ref string out_trade_no)
        {
            global::Common.ExLog.OnlinePayLog("收到", "AliPay", authCode + "|" + totalAmount + "|" + subject);
            // 1、构造请求参数模型 => 公共参数、业务参数
            ScanToPay.AliPay.AliPay.PayParameters payParameters = new ScanToPay.AliPay.AliPay.PayParameters
            {
                auth_code = authCode,
                total_amount = totalAmount,
                subject = subject,
                timeout_express = "1m"
            };
            payParameters.configInfo = parkbll.GetModel_Alipay();
            // With no Alipay settings the method returns before any request and without the final
            // log line, leaving msg and out_trade_no as the caller passed them.
            if (payParameters.configInfo == null)
            {
                global::Common.ExLog.OnlinePayLog("WeChatPay", "未获取到微信支付宝配置参数", null);
                return;
            }
            // 2、根据请求参数模型,请求支付宝
            try
            {   
                // Pay fills out_trade_no through its ref, and the request carries timeout_express
                // 1m.
                ScanToPay.AliPay.AliPay.PaymentResponse result = ScanToPay.AliPay.AliPay.Instance.Pay(payParameters, ref out_trade_no);
                // Code 10000 maps to "Success". Code 20000, or any other code whose message
                // contains the same text, maps to "order success pay inprocess". Other codes are
                // returned as ErrorCode and Msg.
                if (result.code == "10000")
                {
                    msg = "Success";
                }
                else if (result.code == "20000")
                {
                    global::Common.ExLog.OnlinePayLog("AliPay1", "AliPay1", out_trade_no + "|" + "ErrorCode:" + result.code + ";Msg:" + result.msg);
                    msg = "order success pay inprocess";
                }
                else
                {
                    msg = "ErrorCode:" + result.code + ";Msg:" + result.msg;
                    if (result.msg.Contains("order success pay inprocess"))
                    {
                        msg = "order success pay inprocess";
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception's full text becomes msg, so only an exact "Success" means the
                // payment went through.
                msg = ex.ToString();
            }
            global::Common.ExLog.OnlinePayLog("AliPay2", "AliPay2", out_trade_no + "|" + msg);
        }
        /// <summary>
        /// 微信支付（商户扫码枪）
        /// </summary> 
        /// <param name="authCode">扫描枪条码：如：130562902307578251  </param>
        /// <param name="totalAmount">总金额(元)  </param> 
        /// <param name="subject">订单标题</param>
        /// <param name="msg">结果msg</param>
        public static void WeChatPay(string authCode, string totalAmount, string subject, ref string msg, ref string out_trade_no)
        {
            ScanToPay.WeChatPay.WeChatPayResult resultRes = new ScanToPay.WeChatPay.WeChatPayResult();
            try
            {
                global::Common.ExLog.OnlinePayLog("收到", "WeChatPay", authCode + "|" + totalAmount + "|" + subject);
                // out_trade_no is cleared first, so it stays empty when settings are missing or
                // the library does not set it.
                out_trade_no = string.Empty;

                JObject configInfo = parkbll.GetModel_WechatPay();
                if (configInfo == null)
                {
                    global::Common.ExLog.OnlinePayLog("WeChatPay", "未获取到微信支付宝配置参数", null);
                    return;
                }
                resultRes = ScanToPay.WeChatPay.WeChatpay.Instance.WeChat(subject, totalAmount, authCode, ref out_trade_no, configInfo);
                // Only PayRes decides the outcome, "Success" or "Failed"; the library's own msg
                // goes to the log, not to the caller.
                if (resultRes.PayRes)
                {
                    msg = "Success";
                }
                else
                {
                    msg = "Failed";
                }
            }
            catch (Exception ex)
            {
                msg = ex.ToString();
            }
            global::Common.ExLog.OnlinePayLog("WeChatPay", "Pay", out_trade_no + "|" + resultRes.msg);
        }
        /// <summary>
        /// 支付宝获取交易订单查询结果
        /// </summary>
        /// <param name="tradeNo">交易流水序列号</param>
        /// <param name="msg">结果msg</param>
        public static void AliQueryByTradeNo(string tradeNo, ref string msg)
        {
            try
            {
                JObject configInfo = parkbll.GetModel_Alipay();
                if (configInfo == null)
                {
                    global::Common.ExLog.OnlinePayLog("WeChatPay", "未获取到微信支付宝配置参数", null);
                    return;
                }
                // msg is cleared only after the settings load. The library may write a reason into
                // it, which is kept when the query returns false and replaced by "Success" when it
                // returns true.
                msg = "";
                bool bret = ScanToPay.AliPay.AliPay.Instance.AliQueryByTradeNo(tradeNo, ref msg, configInfo);
                if (bret)
                {
                    msg = "Success";
                }
            }
            catch (Exception ex)
            {
                msg = ex.ToString();
            }
            global::Common.ExLog.OnlinePayLog("AliPay2", "QueryTrade", tradeNo + "|" + msg);
        }
        /// <summary>
        /// 微信获取交易订单查询结果
        /// </summary>
        /// <param name="tradeNo">交易流水序列号</param>
        /// <param name="msg">结果msg</param>
        public static void WeChatQueryByTradeNo(string tradeNo, ref string msg)
        {
            // The settings are read outside the try, so an exception there reaches the caller
            // instead of being put into msg.
            JObject configInfo = parkbll.GetModel_WechatPay();
            if (configInfo == null)
            {
                global::Common.ExLog.OnlinePayLog("WeChatPay", "未获取到微信支付宝配置参数", null);
                return;
            }
            try
            {
                msg  = "";
                bool ret = ScanToPay.WeChatPay.WeChatpay.Instance.QueryByTradeNo(tradeNo, ref msg,configInfo);
                if (ret)
                {
                    msg = "Success";
                }
            }
            catch (Exception ex)
            {
                msg = ex.ToString();
            }
            global::Common.ExLog.OnlinePayLog("WeChatPay", "QueryTrade", tradeNo + "|" + msg);
        }
        /// <summary>
        /// 获取二维码支付结果
        /// </summary>
        /// <param name="params_In"></param>
        /// <param name="TradeState"></param>
        /// <returns></returns>
        public PaymentError QueryQR(Params_In params_In, out int TradeState, out String paymentReferenceNo)
        {
            TradeState = 0;
            paymentReferenceNo = "";
            PaymentError pError = new PaymentError("13002", "System Error！");
            return pError;
        }
    }
}
