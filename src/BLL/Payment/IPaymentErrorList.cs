/*
 * Declares the named payment errors, grouped by name prefix: ten barcode ticket cases, ten card
 * cases, six charge cases, two monthly recharge cases, six coupon cases and two prepaid card
 * cases. Each member has both get and set, so any holder of the interface can replace an error
 * object, unlike the get-only device message set.
 */
namespace PMS.BLL.Payment
{
    /// <summary>
    /// 缴费错误列表接口（中文、英文各一实现）
    /// </summary>
    public interface IPaymentErrorList
    {
        /// <summary>
        /// Barcode group: ticket time, payment not needed, already complete, illegal entry, wrong
        /// lot and discount cases for ticket payment.
        /// </summary>
        PaymentError Barcode_Wrong_Time { get; set; }
        PaymentError Barcode_No_Need_To_Pay { get; set; }
        PaymentError Barcode_No_Need_To_Pay_PM { get; set; }
        PaymentError Barcode_No_Need_To_OverPay { get; set; }
        PaymentError Barcode_System_Error { get; set; }
        PaymentError Barcode_Wrong_Barcode { get; set; }
        PaymentError Barcode_Complete { get; set; }
        PaymentError Barcode_Ilegal_Ent { get; set; }
        PaymentError Barcode_Not_Here { get; set; }
        PaymentError Barcode_Is_Discount { get; set; }
        /// <summary>
        /// Card group mirrors most barcode cases and adds prepaid card existence, entry and balance
        /// checks.
        /// </summary>
        PaymentError Card_No_Need_To_Pay { get; set; }
        PaymentError Card_Sys_Error { get; set; }
        PaymentError Card_No_Need_To_OverPay { get; set; }
        PaymentError Card_Time_Error { get; set; }
        PaymentError Card_Prepaid_Not_Exist { get; set; }
        PaymentError Card_Prepaid_No_Entry { get; set; }
        PaymentError Card_Prepaid_Not_Enough_Balance { get; set; }
        PaymentError Card_Complete { get; set; }
        PaymentError Card_Ilegal_Ent { get; set; }
        PaymentError Card_Not_Here { get; set; }
        /// <summary>
        /// Charge group covers a missing charge type, template or coupon errors, and missing
        /// monthly or prepaid cards.
        /// </summary>
        PaymentError Charge_No_Type { get; set; }
        PaymentError Charge_TckTemp_Err { get; set; }
        PaymentError Charge_Coupon_Err { get; set; }
        PaymentError Charge_No_MonCard { get; set; }
        PaymentError Charge_No_PreCard { get; set; }
        PaymentError Charge_PreCard_No_Entry { get; set; }
        PaymentError MonRecharge_No_Card { get; set; }
        PaymentError MonRecharge_No_CardType { get; set; }
        /// <summary>
        /// Coupon group covers expired, used, missing and no-discount coupons, plus a ticket that
        /// already used one.
        /// </summary>
        PaymentError Coupon_Expired { get; set; }
        PaymentError Coupon_Used { get; set; }
        PaymentError Coupon_Tck_UsedCounpon { get; set; }
        PaymentError Coupon_Not_Exists { get; set; }
        PaymentError Coupon_No_Discount { get; set; }
        PaymentError Coupon_Tck_Not_Exists { get; set; }
        PaymentError Prepaid_No_Card { get; set; }
        PaymentError Prepaid_No_CardType { get; set; }
    }
}
