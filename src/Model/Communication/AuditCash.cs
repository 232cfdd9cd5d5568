/*
 * Models a transaction audit record from a payment station. Amounts, times and identifiers are all
 * carried as strings, alongside the station model and a per-denomination count list.
 * DenominationCount pairs a denomination id string with an int count, so one record can list
 * several note or coin counts.
 */
using System.Collections.Generic;

namespace PMS.Model.Communication
{
    /// <summary>
    /// 缴费机上报的交易审计信息（临时票缴费、月卡续费/出场、储值卡充值/出场），金额与时间为字符串
    /// </summary>
    public class AuditCash
    {
        public string ID { get; set; }
        public string TranType { get; set; }
        public string TranContent { get; set; }
        public string parkId { get; set; }
        public string TimeTag { get; set; }
        public string EntryTime { get; set; }
        public string OutTime { get; set; }
        public string TransactionTime { get; set; }
        public string LPNorBarCode { get; set; }
        public string ReceiptNO { get; set; }
        public string OtherInfo { get; set; }
        /// <summary>
        /// Charge, RealPay and oddChange are strings, so callers must parse them before any
        /// arithmetic.
        /// </summary>
        public string Charge { get; set; }
        public string RealPay { get; set; }
        public string oddChange { get; set; }
        public string UserCode { get; set; }
        public string CardNO { get; set; }
        public string TransactionId { get; set; }
        public string TerminalID { get; set; }
        public string MID { get; set; }
        public string MerchantCode { get; set; }
        public string Verdict { get; set; }
        public string P_Slip { get; set; }
        public string CardType { get; set; }
        public string CardPlan { get; set; }
        public string CardBin { get; set; }
        public string EntryMode { get; set; }
        /// <summary>
        /// PayMode is the only int field on the audit record.
        /// </summary>
        public int PayMode { get; set; }
        public PMS.Model.hardwareSetting.PayStation pcInfo { get; set; }
        /// <summary>
        /// Has no initialiser, so it is null until assigned.
        /// </summary>
        public List<DenominationCount> denomination { get; set; }
    }

    /// <summary>
    /// 一种面额的张（枚）数
    /// </summary>
    public class DenominationCount
    {
        public string denominationID { get; set; }
        public int count { get; set; }
    }
}
