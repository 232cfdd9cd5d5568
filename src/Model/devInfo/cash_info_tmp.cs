/*
 * Records the coins or notes a payment machine handled in one trade, per denomination. The
 * abstract base carries every column, and the two empty subclasses only tell cash received from
 * change given, so both have the same shape.
 */
using System;

namespace PMS.Model.devInfo
{
    /// <summary>
    /// 缴费机一笔交易按面额的收币/找零张（枚）数记录
    /// </summary>
    public abstract class cash_info_tmp
    {
        public int id { get; set; }
        public string uCode { get; set; }
        public string devAdr { get; set; }
        public string denominationID { get; set; }
        public int count { get; set; }
        public DateTime dealTm { get; set; }
        public decimal totalAmount { get; set; }
    }

    /// <summary>
    /// 收币记录 receive_cash_info_tmp
    /// </summary>
    public class receive_cash_info_tmp : cash_info_tmp { }

    /// <summary>
    /// 找零记录 send_cash_info_tmp
    /// </summary>
    public class send_cash_info_tmp : cash_info_tmp { }
}
