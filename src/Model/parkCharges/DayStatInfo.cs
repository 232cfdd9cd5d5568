/*
 * One day-end settlement. statTm is when it was run and bgnTm to endTm is the span it covers. The
 * car counts and decimal pay totals summarise that span, and userCode records an operator code.
 * DayTckInfo rows refer to it through DayEndID.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 日结记录 DayStatInfo（statTm 日结时间，bgnTm/endTm 统计区间）
    /// </summary>
    public class DayStatInfo
    {
        public int id { get; set; }
        public DateTime statTm { get; set; }
        public DateTime bgnTm { get; set; }
        public DateTime endTm { get; set; }
        public string userCode { get; set; }
        public int tmpCarNum { get; set; }
        public int monCarNum { get; set; }
        public decimal shouldPay { get; set; }
        public decimal realPay { get; set; }
        public decimal cashPay { get; set; }
        public decimal otherPay { get; set; }
        public decimal couponMon { get; set; }
    }
}
