/*
 * Shift handover totals for temporary cars only. It is like ChgeUserInfo but has no changeType and
 * no monthly-car count. tmpCarNum counts cars in the shift from bgnTm to chgeTime.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 临时车交班记录 ChgeTmpUserInfo
    /// </summary>
    public class ChgeTmpUserInfo
    {
        public int id { get; set; }
        public string userCode { get; set; }
        public string pcAdr { get; set; }
        public DateTime bgnTm { get; set; }
        public DateTime chgeTime { get; set; }
        public int tmpCarNum { get; set; }
        public decimal shouldPay { get; set; }
        public decimal realPay { get; set; }
        public decimal cashPay { get; set; }
        public decimal otherPay { get; set; }
        public decimal couponMon { get; set; }
    }
}
