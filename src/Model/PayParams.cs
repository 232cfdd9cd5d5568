/*
 * Defines the payment-station fee query. PayParams_In carries the scanned ticket or plate and the
 * station. GetPayParams returns the fee, times, serial and invoice numbers, and the matched
 * temporary in/out record. It also holds two shared status values.
 */
using System;

namespace PMS.Model
{
    /// <summary>
    /// 缴费机扫码/查费输入参数（LPNOrCode：0 二维码/票号，其他 车牌）
    /// </summary>
    public class PayParams_In
    {
        public string tckNo { get; set; }
        public PMS.Model.hardwareSetting.PayStation pcInfo { get; set; }
        public string rateId { get; set; }
        public string indevAdr { get; set; }
        public int IsFromAPP { get; set; }
        /// <summary>
        /// Per the class note, 0 means tckNo holds a QR code or ticket number; any other value
        /// means a plate.
        /// </summary>
        public int LPNOrCode { get; set; }
    }

    /// <summary>
    /// 缴费机查费结果
    /// </summary>
    public class GetPayParams
    {
        public string tmSum { get; set; }
        public decimal payAmount { get; set; }
        public string tranSerNum { get; set; }
        public string otherInfo { get; set; }
        public DateTime payTime { get; set; }
        public DateTime outTm { get; set; }
        public string invoiceNo { get; set; }
        public DateTime inTime { get; set; }
        public int payTag { get; set; }
        public string barcode { get; set; }
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp tckBargainInfoTempModel { get; set; }
    }

    /// <summary>
    /// 缴费记录状态（AddMonToTmpDealTemp.StatTag）
    /// </summary>
    public enum PayTraceState
    {
        /// <summary>
        /// The only named state, value 0.
        /// </summary>
        待缴费 = 0
    }

    /// <summary>
    /// 进出记录交易状态（dealTag）
    /// </summary>
    public static class BarcodeDealTag
    {
        /// <summary>
        /// A const, so the value 1 is compiled into each caller.
        /// </summary>
        public const int dealComplete = 1;
    }
}
