/*
 * One bank-card payment taken at a payment machine. It records card kind, card number, the amount
 * dealMon and the time, and links to the trade by serialNum. printSlip and Deal_tag are int flags,
 * and the remaining strings carry extra card details.
 */
using System;

namespace PMS.Model
{
    /// <summary>
    /// 缴费机银行卡（ATM）缴费记录 receive_atm_info_tmp
    /// </summary>
    public class receive_atm_info_tmp
    {
        public int id { get; set; }
        public string devAdr { get; set; }
        public string cdKd { get; set; }
        public string cdNum { get; set; }
        public decimal dealMon { get; set; }
        public DateTime dealTm { get; set; }
        public string serialNum { get; set; }
        public int printSlip { get; set; }
        public string CardPlan { get; set; }
        public string CardBin { get; set; }
        public string EntryMode { get; set; }
        public string Deal_add_msg { get; set; }
        public int Deal_tag { get; set; }
    }
}
