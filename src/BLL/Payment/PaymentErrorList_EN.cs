using System;

namespace PMS.BLL.Payment
{
	/// <summary>
	/// English messages. Coupon.CouponTckCheck uses this list only when LanguageType is "2". Each
	/// property must keep the same code as the property of the same name in PaymentErrorList_CHS,
	/// because callers tell errors apart by code and only the message text changes with language.
	/// As in the Chinese list, every read returns a new PaymentError, so reference comparison never
	/// matches, and the empty setters ignore assignment. Barcode_No_Need_To_Pay and
	/// Card_No_Need_To_Pay share a message but have different codes (10002 and 13001).
	/// </summary>
	public class PaymentErrorList_EN : IPaymentErrorList
	{
		/// <summary>
		/// 条码跳转 错误码 10001    Incorrect System Time!
		/// </summary>
		public PaymentError Barcode_Wrong_Time { get => new PaymentError("10001", "Incorrect System Time!"); set { } }

		/// <summary>
		/// 条码跳转 错误码 10002	 No need to pay!
		/// </summary>
		public PaymentError Barcode_No_Need_To_Pay { get => new PaymentError("10002", "No need to pay!"); set { } }

		/// <summary>
		/// 条码跳转 错误码 10011   No need to repay!
		/// </summary>
		public PaymentError Barcode_No_Need_To_OverPay { get => new PaymentError("10011", "No need to repay!"); set { } }


		/// <summary>
		/// 条码跳转 PM通道小票打印 错误码 00000	 No need to Pay！
		/// </summary>
		public PaymentError Barcode_No_Need_To_Pay_PM { get => new PaymentError("00000", "No need to Pay！"); set { } }

		/// <summary>
		/// 条码跳转 错误码  10003	System Error！
		/// </summary>
		public PaymentError Barcode_System_Error { get => new PaymentError("10003", "System Error!"); set { } }

		/// <summary>
		/// 条码跳转 错误码  10004	Incorrect Barcode!
		/// </summary>
		public PaymentError Barcode_Wrong_Barcode { get => new PaymentError("10004", "Incorrect Barcode!"); set { } }

		/// <summary>
		/// 条码跳转 错误码  10005	Vehicle exited already!
		/// </summary>
		public PaymentError Barcode_Complete { get => new PaymentError("10005", "Vehicle exited already!"); set { } }

		/// <summary>
		/// 条码跳转 错误码  10006	Ilegal Entrance!
		/// </summary>
		public PaymentError Barcode_Ilegal_Ent { get => new PaymentError("10006", "Ilegal Entrance!"); set { } }

		/// <summary>
		/// 条码跳转 错误码  10007	Ticket not belong to here!
		/// </summary>
		public PaymentError Barcode_Not_Here { get => new PaymentError("10007", "Ticket not belong to here!"); set { } }


		/// <summary>
		/// 条码跳转 错误码  10008	It's a Coupon!
		/// </summary>
		public PaymentError Barcode_Is_Discount { get => new PaymentError("10008", "It's a Coupon!"); set { } }

		//----------------------  卡号不能通道  ---------------------------------------



		/// <summary>
		/// 卡号跳转 错误码  13001  No need to pay!
		/// </summary>
		public PaymentError Card_No_Need_To_Pay { get => new PaymentError("13001", "No need to pay!"); set { } }
		/// <summary>
		/// 卡号跳转 错误码  13002	System Error!
		/// </summary>
		public PaymentError Card_Sys_Error { get => new PaymentError("13002", "System Error!"); set { } }

		/// <summary>
		/// 卡号跳转 错误码  13003	No need to Overpay!
		/// </summary>
		public PaymentError Card_No_Need_To_OverPay { get => new PaymentError("13003", "No need to Overpay!"); set { } }

		/// <summary>
		/// 卡号跳转 错误码  13004	RateID not exist!
		/// </summary>
		public PaymentError Card_No_RateID { get => new PaymentError("13004", "RateID not exist!"); set { } }
		/// <summary>
		/// 卡号跳转 错误码  13005   System Time Error!
		/// </summary>
		public PaymentError Card_Time_Error { get => new PaymentError("13005", "System Time Error!"); set { } }

		/// <summary>
		/// 卡号跳转 错误码  13007	Pre-paid card do not exist!
		/// </summary>
		public PaymentError Card_Prepaid_Not_Exist { get => new PaymentError("13007", "Pre-paid card do not exist!"); set { } }

		/// <summary>
		/// 卡号跳转 错误码  13008	Pre-paid card has not entered!
		/// </summary>
		public PaymentError Card_Prepaid_No_Entry { get => new PaymentError("13008", "Pre-paid card has not entered!"); set { } }
		/// <summary>
		/// 卡号跳转 错误码  13009	Pre-paid card has not enough balance!
		/// </summary>
		public PaymentError Card_Prepaid_Not_Enough_Balance { get => new PaymentError("13009", "Pre-paid card has not enough balance!"); set { } }
		/// <summary>
		/// 卡号跳转 错误码  13010	Transaction is already completed!
		/// </summary>
		public PaymentError Card_Complete { get => new PaymentError("13010", "Transaction is already completed!"); set { } }
		/// <summary>
		/// 卡号跳转 错误码  13011	Ilegal Entrance!
		/// </summary>
		public PaymentError Card_Ilegal_Ent { get => new PaymentError("13011", "Ilegal Entrance!"); set { } }
		/// <summary>
		/// 卡号跳转 错误码  13012	Card not belong to here!
		/// </summary>
		public PaymentError Card_Not_Here { get => new PaymentError("13012", "Card not belong to here!"); set { } }


		/// <summary>
		/// 交易重复上报 错误码  40011	Repeat Transaction!
		/// </summary>
		public PaymentError Repeat_Trans { get => new PaymentError("40011", "Repeat Transaction!"); set { } }


		/// <summary>
		/// 跳转 40010 No matched data！
		/// </summary>
		public PaymentError Charge_No_Type { get => new PaymentError("40010", "No matched data!"); set { } }


		/// <summary>
		/// 跳转 40001 User Code Error！
		/// </summary>
		public PaymentError Charge_User_Code_Err { get => new PaymentError("40001", "User Code Error!"); set { } }
		/// <summary>
		/// 跳转 40003 No TckTemp Data！
		/// </summary>
		public PaymentError Charge_TckTemp_Err { get => new PaymentError("40003", "No TckTemp Data!"); set { } }
		/// <summary>
		/// 跳转 40004 No TckeDetailTemp Data！
		/// </summary>
		public PaymentError Charge_TckDetailTemp_Err { get => new PaymentError("40004", "No TckeDetailTemp Data!"); set { } }
		/// <summary>
		/// 跳转 40005 No Coupon Data！
		/// </summary>
		public PaymentError Charge_Coupon_Err { get => new PaymentError("40005", "No Coupon Data!"); set { } }
		/// <summary>
		/// 跳转 40006 No DevInfo！
		/// </summary>
		public PaymentError Charge_DevInfo_Err { get => new PaymentError("40006", "No DevInfo!"); set { } }
		/// <summary>
		/// 跳转 40007 This Monthly Card do not exist！
		/// </summary>
		public PaymentError Charge_No_MonCard { get => new PaymentError("40007", "This Monthly Card do not exist!"); set { } }
		/// <summary>
		/// 跳转 40008 This Pre-paid Card do not exist！
		/// </summary>
		public PaymentError Charge_No_PreCard { get => new PaymentError("40008", "This Pre-paid Card do not exist!"); set { } }
		/// <summary>
		/// 跳转 40009 This Pre-paid Card has not entered！
		/// </summary>
		public PaymentError Charge_PreCard_No_Entry { get => new PaymentError("40009", "This Pre-paid Card has not entered!"); set { } }

		// ----------  月卡 充值中的错误码  ------------------
		/// <summary>
		/// 月卡充值  14001	This Monthly Card do not exist!
		/// </summary>
		public PaymentError MonRecharge_No_Card { get => new PaymentError("14001", "This Monthly Card do not exist!"); set { } }
		/// <summary>
		/// 月卡充值  14002	This Monthly Card Type do not exist!
		/// </summary>
		public PaymentError MonRecharge_No_CardType { get => new PaymentError("14002", "This Monthly Card Type do not exist!"); set { } }

		// --------扫描优惠券 -------------
		/// <summary>
		/// 扫描优惠券  20001	This Coupon is expired!
		/// </summary>
		public PaymentError Coupon_Expired { get => new PaymentError("20001", "This Coupon is expired!"); set { } }
		/// <summary>
		/// 扫描优惠券  错误码 20002	 This Coupon is already used!
		/// </summary>
		public PaymentError Coupon_Used { get => new PaymentError("20002", "This Coupon is already used!"); set { } }
		/// <summary>
		/// 扫描优惠券  错误码 20003	 This Ticket already has discount
		/// </summary>
		public PaymentError Coupon_Tck_UsedCounpon { get => new PaymentError("20003", "This Ticket already has discount!"); set { } }
		/// <summary>
		/// 扫描优惠券  错误码 20004	 This Coupon do not exist!
		/// </summary>
		public PaymentError Coupon_Not_Exists { get => new PaymentError("20004", "This Coupon do not exist!"); set { } }
		/// <summary>
		/// 扫描优惠券  错误码 20005	There is no discount!
		/// </summary>
		public PaymentError Coupon_No_Discount { get => new PaymentError("20005", "There is no discount!"); set { } }
		/// <summary>
		/// 扫描优惠券  错误码 20006    This Ticket do not exist!
		/// </summary>
		public PaymentError Coupon_Tck_Not_Exists { get => new PaymentError("20006", "This Ticket do not exist!"); set { } }
		// ------------ 充值卡 充值中的错误码  ---------------------
		/// <summary>
		/// 充值卡充值  23001	This Prepaid Card do not exist!
		/// </summary>
		public PaymentError Prepaid_No_Card { get => new PaymentError("23001", "This Prepaid Card do not exist!"); set { } }
		/// <summary>
		/// 充值卡充值  23002	This Prepaid Card Type do not exist!
		/// </summary>
		public PaymentError Prepaid_No_CardType { get => new PaymentError("23002", "This Prepaid Card Type do not exist!"); set { } }
	}
}
