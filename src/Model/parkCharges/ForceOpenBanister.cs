/*
 * Log entry for a barrier opened by force at one device. It records uCode, devAdr with devName,
 * dealTm, the reason and a pic string, with isNormal as an int flag and ParkID for the park.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 强制开闸记录 ForceOpenBanister
    /// </summary>
    public class ForceOpenBanister
    {
        public int id { get; set; }
        public string serialNum { get; set; }
        public string uCode { get; set; }
        public string devAdr { get; set; }
        public string devName { get; set; }
        public DateTime dealTm { get; set; }
        public string reason { get; set; }
        public string pic { get; set; }
        public int isNormal { get; set; }
        public string ParkID { get; set; }
    }
}
