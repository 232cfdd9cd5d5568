/*
 * One free-passage trip of a resident's car. The in fields are set at entry, and the out, pay and
 * cashier fields belong to exit and payment. outTm and payTm are non-nullable DateTime, so a car
 * still inside carries some DateTime value in them rather than null.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 市民车免费通行当前记录 CitizenInOutInfoTemp（dealTag 0 场内，1 已出场）
    /// </summary>
    public class CitizenInOutInfoTemp
    {
        public int id { get; set; }
        public string cd_id { get; set; }
        public string serialNum { get; set; }
        public DateTime inTm { get; set; }
        public string inPic { get; set; }
        public string phone { get; set; }
        /// <summary>
        /// The entry plate and the exit plate (outCarNo) are kept separately, so the plate read at
        /// exit can be compared with the one read at entry.
        /// </summary>
        public string inCarNo { get; set; }
        public string inDevAdr { get; set; }
        public string inUserCode { get; set; }
        public DateTime outTm { get; set; }
        public string outPic { get; set; }
        public string outCarNo { get; set; }
        public string outDevAdr { get; set; }
        public string outUserCode { get; set; }
        public int leaveTm { get; set; }
        public decimal shouldPay { get; set; }
        public decimal realPay { get; set; }
        public string cashierCode { get; set; }
        public DateTime payTm { get; set; }
        public string payPcAdr { get; set; }
        public string remarks { get; set; }
        public int dealTag { get; set; }
        public int statTag { get; set; }
    }
}
