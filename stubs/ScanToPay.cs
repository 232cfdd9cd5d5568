// 替身：扫码支付库 ScanToPay（支付宝、微信的商户扫码枪付款与订单查询），只有 ThirdPayment 调用的成员。
// Stand-in for the ScanToPay library (Alipay / WeChat Pay payments with a merchant-scanned code), only the
// members PMS.BLL.Payment.ThirdPayment calls. No network: every payment and order query answers
// "user paying" / "not paid" unless a test has called ScanToPayOrders.SetPaid(orderNo) for that order.
// Each call is kept in ScanToPayOrders.Calls with the order number and the configuration it was given.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ScanToPay
{
    /// <summary>
    /// 订单登记：只有测试可把订单置为已支付；记下每次调用与所给配置
    /// </summary>
    public static class ScanToPayOrders
    {
        /// <summary>
        /// 一次调用：接口名、订单号、所给配置
        /// </summary>
        public class Call
        {
            public string Api { get; set; }
            public string OrderNo { get; set; }
            public JObject Config { get; set; }
        }

        private static readonly HashSet<string> paid = new HashSet<string>();
        private static readonly List<Call> calls = new List<Call>();

        /// <summary>
        /// 已有的调用（副本）
        /// </summary>
        public static List<Call> Calls { get { lock (calls) return new List<Call>(calls); } }

        /// <summary>
        /// 测试用：把订单置为已支付
        /// </summary>
        public static void SetPaid(string orderNo) { lock (calls) paid.Add(orderNo); }

        /// <summary>
        /// 清空已支付订单与调用记录
        /// </summary>
        public static void Clear() { lock (calls) { paid.Clear(); calls.Clear(); } }

        /// <summary>
        /// 记下一次调用，返回该订单是否已支付
        /// </summary>
        internal static bool Record(string api, string orderNo, JObject config)
        {
            lock (calls)
            {
                calls.Add(new Call { Api = api, OrderNo = orderNo, Config = config });
                return paid.Contains(orderNo);
            }
        }

        /// <summary>
        /// 调用方未给订单号时生成一个
        /// </summary>
        internal static string NewOrderNo(string orderNo)
        {
            return string.IsNullOrEmpty(orderNo) ? DateTime.Now.ToString("yyyyMMddHHmmssfff") + Guid.NewGuid().ToString("N").Substring(0, 6) : orderNo;
        }
    }
}

namespace ScanToPay.AliPay
{
    /// <summary>
    /// 支付宝当面付（条码支付）
    /// </summary>
    public class AliPay
    {
        public static readonly AliPay Instance = new AliPay();

        /// <summary>
        /// 付款参数
        /// </summary>
        public class PayParameters
        {
            public string auth_code { get; set; }
            public string total_amount { get; set; }
            public string subject { get; set; }
            public string timeout_express { get; set; }
            public JObject configInfo { get; set; }
        }

        /// <summary>
        /// 付款应答：10000 已支付，10003 等待用户付款
        /// </summary>
        public class PaymentResponse
        {
            public string code { get; set; }
            public string msg { get; set; }
        }

        /// <summary>
        /// 付款（out_trade_no 为空时生成）：未置为已支付的订单答 10003 USERPAYING
        /// </summary>
        public PaymentResponse Pay(PayParameters payParameters, ref string out_trade_no)
        {
            out_trade_no = ScanToPayOrders.NewOrderNo(out_trade_no);
            bool isPaid = ScanToPayOrders.Record("AliPay.Pay", out_trade_no, payParameters.configInfo);
            return isPaid ? new PaymentResponse { code = "10000", msg = "Success" } : new PaymentResponse { code = "10003", msg = "USERPAYING" };
        }

        /// <summary>
        /// 订单查询：已支付返回 true（msg TRADE_SUCCESS），否则 false（msg WAIT_BUYER_PAY）
        /// </summary>
        public bool AliQueryByTradeNo(string tradeNo, ref string msg, JObject configInfo)
        {
            bool isPaid = ScanToPayOrders.Record("AliPay.Query", tradeNo, configInfo);
            msg = isPaid ? "TRADE_SUCCESS" : "WAIT_BUYER_PAY";
            return isPaid;
        }
    }
}

namespace ScanToPay.WeChatPay
{
    /// <summary>
    /// 微信付款码支付结果
    /// </summary>
    public class WeChatPayResult
    {
        public bool PayRes { get; set; }
        public string msg { get; set; }
    }

    /// <summary>
    /// 微信付款码支付
    /// </summary>
    public class WeChatpay
    {
        public static readonly WeChatpay Instance = new WeChatpay();

        /// <summary>
        /// 付款（out_trade_no 为空时生成）：未置为已支付的订单答 PayRes false、USERPAYING
        /// </summary>
        public WeChatPayResult WeChat(string subject, string totalAmount, string authCode, ref string out_trade_no, JObject configInfo)
        {
            out_trade_no = ScanToPayOrders.NewOrderNo(out_trade_no);
            bool isPaid = ScanToPayOrders.Record("WeChat.Pay", out_trade_no, configInfo);
            return new WeChatPayResult { PayRes = isPaid, msg = isPaid ? "SUCCESS" : "USERPAYING" };
        }

        /// <summary>
        /// 订单查询：已支付返回 true（msg SUCCESS），否则 false（msg NOTPAY）
        /// </summary>
        public bool QueryByTradeNo(string tradeNo, ref string msg, JObject configInfo)
        {
            bool isPaid = ScanToPayOrders.Record("WeChat.Query", tradeNo, configInfo);
            msg = isPaid ? "SUCCESS" : "NOTPAY";
            return isPaid;
        }
    }
}
