namespace PMS.BLL.Payment.QF
{
    /// <summary>
    /// 二维码支付入参（ThirdPayment.GetQR / QueryQR）
    /// </summary>
    public class Params_In
    {
        /// <summary>
        /// 票号/卡号（24 位及以上时去掉前 4 位）
        /// </summary>
        public string Barcode { get; set; }
    }
}
