/*
 * Maps one line of a bank-card reconciliation file, with one property for each of the line's 22
 * fields. Every field is a string except Amount, which is decimal, so dates, times, charges and
 * the account amount stay as raw text and are parsed where they are used.
 */
namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 银联对账单交易明细（对账文件一行，按 | 分隔的 22 项）
    /// </summary>
    public class UnionpayInfo
    {
        public string TerminalNumber { get; set; }
        public string IssName { get; set; }
        public string CardType { get; set; }
        public string CardNumber { get; set; }
        public string TransDate { get; set; }
        public string TransTime { get; set; }
        public string TransType { get; set; }
        public string AuthNumber { get; set; }
        /// <summary>
        /// This is the only numeric field, so a non-numeric amount in the file cannot be stored
        /// here as it is.
        /// </summary>
        public decimal Amount { get; set; }
        public string Tips { get; set; }
        public string Period { get; set; }
        public string BankCharge { get; set; }
        public string ReturnCharge { get; set; }
        public string AccountAmount { get; set; }
        public string PosTraceNumber { get; set; }
        public string BatchNumber { get; set; }
        public string Acquirer { get; set; }
        public string Account { get; set; }
        public string OrderNo { get; set; }
        public string DeskNo { get; set; }
        public string PosNo { get; set; }
        public string ReferenceNo { get; set; }
    }
}
