/*
 * Shift handover record for one operator at one PC. The decimal totals shouldPay, realPay,
 * cashPay, otherPay and couponMon are kept side by side. changeType and the temporary and monthly
 * car counts sit beside them.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 交班记录 ChgeUserInfo（bgnTm 上班时间，chgeTime 交班时间，金额为本班收费）
    /// </summary>
    public class ChgeUserInfo
    {
        public int id { get; set; }
        public string userCode { get; set; }
        public string pcAdr { get; set; }
        public DateTime bgnTm { get; set; }
        public DateTime chgeTime { get; set; }
        public int changeType { get; set; }
        public int tmpCarNum { get; set; }
        public int monCarNum { get; set; }
        public decimal shouldPay { get; set; }
        public decimal realPay { get; set; }
        public decimal cashPay { get; set; }
        public decimal otherPay { get; set; }
        public decimal couponMon { get; set; }
    }
}
