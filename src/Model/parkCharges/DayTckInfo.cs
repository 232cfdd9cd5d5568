/*
 * Temporary-car and ticket totals for one day-end, pointing to its settlement through DayEndID. It
 * carries its own bgnTm to endTm span and an addTm.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 日结对应的临时车交易统计 DayTckInfo（DayEndID 为日结记录编号）
    /// </summary>
    public class DayTckInfo
    {
        public int id { get; set; }
        public int DayEndID { get; set; }
        public DateTime bgnTm { get; set; }
        public DateTime endTm { get; set; }
        public int tmpCarNum { get; set; }
        public int tckNum { get; set; }
        public decimal shouldPay { get; set; }
        public decimal realPay { get; set; }
        public decimal couponMon { get; set; }
        public DateTime addTm { get; set; }
    }
}
