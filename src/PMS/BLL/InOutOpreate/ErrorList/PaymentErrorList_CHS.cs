/*
 * Supplies Chinese-language payment errors for the combined error interface, and every read of a
 * property builds a new PaymentError with a fixed code and message. Codes are grouped by property
 * prefix: Barcode_ uses 100xx, Card_ 130xx, Charge_ 400xx, MonRecharge_ 140xx, Coupon_ 200xx and
 * Prepaid_ 230xx. Because each read returns a fresh object, two reads of the same property are not
 * reference-equal, so callers should compare ErrorCode.
 */
namespace PMS.BLL.InOutOpreate.ErrorList
{
    class PaymentErrorList_CHS : IPaymentErrorList
    {
        #region 条码 10x

        /// <summary>
        /// The setter constructs an object with the same code and message and then discards it, so
        /// the assigned value is never stored and a later read still returns 10001 with this text.
        /// Every property below follows the same pattern.
        /// </summary>
        public PaymentError Barcode_Wrong_Time { get => new PaymentError("10001", "系统时间不正确!"); set => new PaymentError("10001", "系统时间不正确!"); }
        public PaymentError Barcode_No_Need_To_Pay { get => new PaymentError("10002", "无需付费！"); set => new PaymentError("10002", "无需付费！"); }
        /// <summary>
        /// Code 10011 sits between 10002 and 10003, so codes do not follow the order of the
        /// properties; look them up by property, not by sequence.
        /// </summary>
        public PaymentError Barcode_No_Need_To_OverPay { get => new PaymentError("10011", "无需超时付费！"); set => new PaymentError("10011", "无需超时付费！"); }
        /// <summary>
        /// Barcode_System_Error and Card_Sys_Error (13002) carry the same message text under
        /// different codes.
        /// </summary>
        public PaymentError Barcode_System_Error { get => new PaymentError("10003", "系统报错！"); set => new PaymentError("10003", "系统报错！"); }
        public PaymentError Barcode_Wrong_Barcode { get => new PaymentError("10004", "票号不正确！"); set => new PaymentError("10004", "票号不正确！"); }
        public PaymentError Barcode_Complete { get => new PaymentError("10005", "无效票，交易已完成！"); set => new PaymentError("10005", "无效票，交易已完成！"); }
        public PaymentError Barcode_Ilegal_Ent { get => new PaymentError("10006", "无效票，非正常进场！"); set => new PaymentError("10006", "无效票，非正常进场！"); }
        public PaymentError Barcode_Not_Here { get => new PaymentError("10007", "无效票，非本停车场的票！"); set => new PaymentError("10007", "无效票，非本停车场的票！"); }
        public PaymentError Barcode_Is_Discount { get => new PaymentError("10008", "无效票，该票是优惠券，不是停车票！"); set => new PaymentError("10008", "无效票，该票是优惠券，不是停车票！"); }

        #endregion

        #region 即时卡 13x
        public PaymentError Card_No_Need_To_Pay { get => new PaymentError("13001", "无需付款！"); set => new PaymentError("13001", "无需付款！"); }
        public PaymentError Card_Sys_Error { get => new PaymentError("13002", "系统报错！"); set => new PaymentError("13002", "系统报错！"); }
        /// <summary>
        /// The card codes run from 13001 to 13012, and no property of this class uses 13006.
        /// </summary>
        public PaymentError Card_No_Need_To_OverPay { get => new PaymentError("13003", "无需超时付费！"); set => new PaymentError("13003", "无需超时付费！"); }
        public PaymentError Card_No_RateID { get => new PaymentError("13004", "费率ID不存在！"); set => new PaymentError("13004", "费率ID不存在！"); }
        public PaymentError Card_Time_Error { get => new PaymentError("13005", "系统时间出错！"); set => new PaymentError("13005", "系统时间出错！"); }
        /// <summary>
        /// The messages for 13007 and 13008 match, apart from punctuation, those of
        /// Charge_No_PreCard (40008) and Charge_PreCard_No_Entry (40009). The message alone
        /// therefore does not tell which group raised the error.
        /// </summary>
        public PaymentError Card_Prepaid_Not_Exist { get => new PaymentError("13007", "此充值卡不存在!"); set => new PaymentError("13007", "此充值卡不存在!"); }
        public PaymentError Card_Prepaid_No_Entry { get => new PaymentError("13008", "此充值卡未入场！"); set => new PaymentError("13008", "此充值卡未入场！"); }
        public PaymentError Card_Prepaid_Not_Enough_Balance { get => new PaymentError("13009", "此充值卡余额不足!"); set => new PaymentError("13009", "此充值卡余额不足!"); }
        public PaymentError Card_Complete { get => new PaymentError("13010", "无效卡，交易已完成!"); set => new PaymentError("13010", "无效卡，交易已完成!"); }
        public PaymentError Card_Ilegal_Ent { get => new PaymentError("13011", "无效卡，非正常进场!"); set => new PaymentError("13011", "无效卡，非正常进场!"); }
        public PaymentError Card_Not_Here { get => new PaymentError("13012", "无效卡，非本停车场的卡!"); set => new PaymentError("13012", "无效卡，非本停车场的卡!"); }

        #endregion

        #region 缴费 40x
        /// <summary>
        /// This property is listed first but carries code 40010, and no charge property uses 40002.
        /// </summary>
        public PaymentError Charge_No_Type { get => new PaymentError("40010", "无匹配数据！"); set => new PaymentError("40010", "无匹配数据！"); }
        public PaymentError Charge_User_Code_Err { get => new PaymentError("40001", "用户名不存在！"); set => new PaymentError("40001", "用户名不存在！"); }
        public PaymentError Charge_TckTemp_Err { get => new PaymentError("40003", "交易总表信息不存在！"); set => new PaymentError("40003", "交易总表信息不存在！"); }
        public PaymentError Charge_TckDetailTemp_Err { get => new PaymentError("40004", "交易子表信息不存在！"); set => new PaymentError("40004", "交易子表信息不存在！"); }
        public PaymentError Charge_Coupon_Err { get => new PaymentError("40005", "优惠券信息不存在！"); set => new PaymentError("40005", "优惠券信息不存在！"); }
        public PaymentError Charge_DevInfo_Err { get => new PaymentError("40006", "设备状态信息不存在！"); set => new PaymentError("40006", "设备状态信息不存在！"); }
        public PaymentError Charge_No_MonCard { get => new PaymentError("40007", "此月卡不存在！"); set => new PaymentError("40007", "此月卡不存在！"); }
        public PaymentError Charge_No_PreCard { get => new PaymentError("40008", "此充值卡不存在！"); set => new PaymentError("40008", "此充值卡不存在！"); }
        public PaymentError Charge_PreCard_No_Entry { get => new PaymentError("40009", "此充值卡未入场！"); set => new PaymentError("40009", "此充值卡未入场！"); }
        #endregion

        #region 月卡充值 14x
        /// <summary>
        /// Monthly recharge uses only 14001 and 14002.
        /// </summary>
        public PaymentError MonRecharge_No_Card { get => new PaymentError("14001", "这张月卡不存在！"); set => new PaymentError("14001", "这张月卡不存在！"); }
        public PaymentError MonRecharge_No_CardType { get => new PaymentError("14002", "这张月卡对应的月卡类型不存在！"); set => new PaymentError("14002", "这张月卡对应的月卡类型不存在！"); }
        #endregion

        #region 优惠券 20x
        /// <summary>
        /// The coupon codes 20001 to 20006 are contiguous and have no gaps.
        /// </summary>
        public PaymentError Coupon_Expired { get => new PaymentError("20001", "优惠券已过期！"); set => new PaymentError("20001", "优惠券已过期！"); }
        public PaymentError Coupon_Used { get => new PaymentError("20002", "此优惠券已被使用！"); set => new PaymentError("20002", "此优惠券已被使用！"); }
        public PaymentError Coupon_Tck_UsedCounpon { get => new PaymentError("20003", "此停车券已使用过优惠券"); set => new PaymentError("20003", "此停车券已使用过优惠券"); }
        public PaymentError Coupon_Not_Exists { get => new PaymentError("20004", "此优惠券不存在"); set => new PaymentError("20004", "此优惠券不存在"); }
        public PaymentError Coupon_No_Discount { get => new PaymentError("20005", "无优惠！"); set => new PaymentError("20005", "无优惠！"); }
        public PaymentError Coupon_Tck_Not_Exists { get => new PaymentError("20006", "此停车券不存在！"); set => new PaymentError("20006", "此停车券不存在！"); }
        #endregion

        #region 充值卡充值 23x
        /// <summary>
        /// Prepaid recharge uses only 23001 and 23002.
        /// </summary>
        public PaymentError Prepaid_No_Card { get => new PaymentError("23001", "这张充值卡不存在"); set => new PaymentError("23001", "这张充值卡不存在"); }
        public PaymentError Prepaid_No_CardType { get => new PaymentError("23002", "这张充值卡对应的充值卡类型不存在！"); set => new PaymentError("23002", "这张充值卡对应的充值卡类型不存在！"); }
        #endregion
    }
}
