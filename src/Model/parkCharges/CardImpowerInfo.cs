/*
 * Plain record of one card authorisation. Both validity times and addTm are nullable, so an unset
 * period or add time is null rather than a default date.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 卡授权记录 CardImpowerInfo（impowerTag 授权类别，inValidTm/outValidTm 入场/出场授权有效期）
    /// </summary>
    public class CardImpowerInfo
    {
        public int id { get; set; }
        public string cdId { get; set; }
        public string cdType { get; set; }
        public string UserCode { get; set; }
        public string impowerTag { get; set; }
        public DateTime? inValidTm { get; set; }
        public DateTime? outValidTm { get; set; }
        public string RoomNo { get; set; }
        public DateTime? addTm { get; set; }
    }
}
