/*
 * Groups payment error entries into five interfaces by source: barcode tickets, instant and
 * prepaid cards, the charging step, monthly-card recharge, and coupons. Every member is a
 * read-write PaymentError property, so an implementing type must let each entry be both read and
 * replaced. With no access modifier, the interfaces are internal to their assembly. Across the
 * five interfaces the member names are distinct, so one type can implement several of them without
 * name clashes.
 */
namespace PMS.BLL.InOutOpreate.ErrorList
{
    /// <summary>
    /// 缴费错误列表：条码
    /// </summary>
    interface IBarcode
    {
        PaymentError Barcode_Wrong_Time { get; set; }
        PaymentError Barcode_No_Need_To_Pay { get; set; }
        PaymentError Barcode_No_Need_To_OverPay { get; set; }
        PaymentError Barcode_System_Error { get; set; }
        PaymentError Barcode_Wrong_Barcode { get; set; }
        PaymentError Barcode_Complete { get; set; }
        PaymentError Barcode_Ilegal_Ent { get; set; }
        PaymentError Barcode_Not_Here { get; set; }
        PaymentError Barcode_Is_Discount { get; set; }
    }

    /// <summary>
    /// 缴费错误列表：即时卡、充值卡
    /// </summary>
    interface IPrepaid
    {
        PaymentError Card_No_Need_To_Pay { get; set; }
        PaymentError Card_Sys_Error { get; set; }
        PaymentError Card_No_Need_To_OverPay { get; set; }
        PaymentError Card_No_RateID { get; set; }
        PaymentError Card_Time_Error { get; set; }
        PaymentError Card_Prepaid_Not_Exist { get; set; }
        PaymentError Card_Prepaid_No_Entry { get; set; }
        PaymentError Card_Prepaid_Not_Enough_Balance { get; set; }
        PaymentError Card_Complete { get; set; }
        PaymentError Card_Ilegal_Ent { get; set; }
        PaymentError Card_Not_Here { get; set; }
        /// <summary>
        /// These two Prepaid_ entries sit with the card errors, while IMonCard holds the matching
        /// MonRecharge_No_Card and MonRecharge_No_CardType.
        /// </summary>
        PaymentError Prepaid_No_Card { get; set; }
        PaymentError Prepaid_No_CardType { get; set; }
    }

    /// <summary>
    /// 缴费错误列表：缴费
    /// </summary>
    interface ICharge
    {
        PaymentError Charge_No_Type { get; set; }
        PaymentError Charge_User_Code_Err { get; set; }
        PaymentError Charge_TckTemp_Err { get; set; }
        PaymentError Charge_TckDetailTemp_Err { get; set; }
        PaymentError Charge_Coupon_Err { get; set; }
        PaymentError Charge_DevInfo_Err { get; set; }
        PaymentError Charge_No_MonCard { get; set; }
        PaymentError Charge_No_PreCard { get; set; }
        PaymentError Charge_PreCard_No_Entry { get; set; }
    }

    /// <summary>
    /// 缴费错误列表：月卡充值
    /// </summary>
    interface IMonCard
    {
        PaymentError MonRecharge_No_Card { get; set; }
        PaymentError MonRecharge_No_CardType { get; set; }
    }

    /// <summary>
    /// 缴费错误列表：优惠券
    /// </summary>
    interface ICoupon
    {
        PaymentError Coupon_Expired { get; set; }
        PaymentError Coupon_Used { get; set; }
        PaymentError Coupon_Tck_UsedCounpon { get; set; }
        PaymentError Coupon_Not_Exists { get; set; }
        PaymentError Coupon_No_Discount { get; set; }
        PaymentError Coupon_Tck_Not_Exists { get; set; }
    }
}
