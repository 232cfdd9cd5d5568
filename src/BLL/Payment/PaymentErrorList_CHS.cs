namespace PMS.BLL.Payment
{
	/// <summary>
	/// 错误消息 类    中文 
	/// </summary>
	public class PaymentError
	{
		/// <summary>
		/// The code, not the message, identifies the error. Each property returns the same code in
		/// the Chinese and English lists, so callers should match on ErrorCode.
		/// </summary>
		public string ErrorCode { get; private set; }
		public string ErrorMsg { get; private set; }
		/// <summary>
		/// Both values are fixed here; the private setters keep an instance unchanged after it is
		/// built.
		/// </summary>
		public PaymentError(string ErrorCode, string ErrorMsg)
		{
			this.ErrorCode = ErrorCode;
			this.ErrorMsg = ErrorMsg;
		}
	}


	/// <summary>
	/// Chinese messages. Coupon.CouponTckCheck uses this list unless LanguageType is "2". Every
	/// getter builds a new PaymentError on each read, so two reads are never the same reference;
	/// compare them by ErrorCode. The setters discard any value, so assigning a property changes
	/// nothing. Code ranges: 10xxx barcode lookup, 13xxx card lookup, 14xxx monthly card recharge,
	/// 20xxx coupon scan, 23xxx prepaid recharge, 40xxx charge data; 00000 is the no-payment reply
	/// for PM ticket printing. Codes 13006 and 40002 are not assigned here.
	/// </summary>
	public class PaymentErrorList_CHS : IPaymentErrorList
	{
		/// <summary>
		/// 条码跳转 错误码 10001    系统时间不正确!
		/// </summary>
		public PaymentError Barcode_Wrong_Time { get => new PaymentError("10001", "系统时间不正确!"); set { } }
		/// <summary>
		/// 条码跳转 错误码 10002	 无需付费！
		/// </summary>
		public PaymentError Barcode_No_Need_To_Pay { get => new PaymentError("10002", "无需付费！"); set { } }

		/// <summary>
		/// 条码跳转 错误码 10011	 无需超时付费！
		/// </summary>
		public PaymentError Barcode_No_Need_To_OverPay { get => new PaymentError("10011", "无需超时付费！"); set { } }


		/// <summary>
		/// 条码跳转 PM通道小票打印 错误码 00000	 无需付费！
		/// </summary>
		public PaymentError Barcode_No_Need_To_Pay_PM { get => new PaymentError("00000", "无需付费！"); set { } }

		/// <summary>
		/// 条码跳转 错误码 10003	 系统报错！
		/// </summary>
		public PaymentError Barcode_System_Error { get => new PaymentError("10003", "系统报错！"); set { } }

		/// <summary>
		/// 条码跳转 错误码 10004   票号不正确！
		/// </summary>
		public PaymentError Barcode_Wrong_Barcode { get => new PaymentError("10004", "票号不正确！"); set { } }

		/// <summary>
		/// 条码跳转 错误码 10005  车辆已经离场！
		/// </summary>
		public PaymentError Barcode_Complete { get => new PaymentError("10005", "车辆已经离场！"); set { } }

		/// <summary>
		/// 条码跳转 错误码 10006   无效票，非正常进场！
		/// </summary>
		public PaymentError Barcode_Ilegal_Ent { get => new PaymentError("10006", "无效票，非正常进场！"); set { } }

		/// <summary>
		/// 条码跳转 错误码 10007  无效票，非本停车场的票！
		/// </summary>
		public PaymentError Barcode_Not_Here { get => new PaymentError("10007", "无效票，非本停车场的票！"); set { } }


		/// <summary>
		/// 条码跳转 错误码 10008  无效票，该票是优惠券，不是停车票！
		/// </summary>
		public PaymentError Barcode_Is_Discount { get => new PaymentError("10008", "无效票，该票是优惠券，不是停车票！"); set { } }

		//----------------------  卡号不能通道  ---------------------------------------



		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码 13001 无需付费！
		/// </summary>
		public PaymentError Card_No_Need_To_Pay { get => new PaymentError("13001", "无需付款！"); set { } }
		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码 13002   系统报错！
		/// </summary>
		public PaymentError Card_Sys_Error { get => new PaymentError("13002", "系统报错！"); set { } }
		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码 13003   无需超时付费！
		/// </summary>
		public PaymentError Card_No_Need_To_OverPay { get => new PaymentError("13003", "无需超时付费！"); set { } }

		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码  13004    费率ID不存在！
		/// </summary>
		public PaymentError Card_No_RateID { get => new PaymentError("13004", "费率ID不存在！"); set { } }

		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码  13005    系统时间出错！
		/// </summary>
		public PaymentError Card_Time_Error { get => new PaymentError("13005", "系统时间出错！"); set { } }

		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码  13007    此充值卡不存在!
		/// </summary>
		public PaymentError Card_Prepaid_Not_Exist { get => new PaymentError("13007", "此充值卡不存在!"); set { } }

		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码  13008    此充值卡未入场！		
		/// </summary>
		public PaymentError Card_Prepaid_No_Entry { get => new PaymentError("13008", "此充值卡未入场！"); set { } }
		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码  13009    此充值卡余额不足!
		/// </summary>
		public PaymentError Card_Prepaid_Not_Enough_Balance { get => new PaymentError("13009", "此充值卡余额不足!"); set { } }
		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码  13010    无效卡，交易已完成!
		/// </summary>
		public PaymentError Card_Complete { get => new PaymentError("13010", "无效卡，交易已完成!"); set { } }

		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码  13011    无效卡，非正常进场!
		/// </summary>
		public PaymentError Card_Ilegal_Ent { get => new PaymentError("13011", "无效卡，非正常进场!"); set { } }

		/// <summary>
		/// 卡号跳转,ID卡正常跳转 错误码  13012    无效卡，非本停车场的卡!
		/// </summary>
		public PaymentError Card_Not_Here { get => new PaymentError("13012", "无效卡，非本停车场的卡!"); set { } }


		/// <summary>
		/// 交易重复上报 错误码  40011    交易重复上报!
		/// </summary>
		public PaymentError Repeat_Trans { get => new PaymentError("40011", "交易重复上报!"); set { } }


		/// <summary>
		/// 跳转 40010 无匹配数据！
		/// </summary>
		public PaymentError Charge_No_Type { get => new PaymentError("40010", "无匹配数据！"); set { } }


		/// <summary>
		/// 跳转 40001 用户名不存在！
		/// </summary>
		public PaymentError Charge_User_Code_Err { get => new PaymentError("40001", "用户名不存在！"); set { } }

		/// <summary>
		/// 跳转 40003 交易总表信息不存在！
		/// </summary>
		public PaymentError Charge_TckTemp_Err { get => new PaymentError("40003", "交易总表信息不存在！"); set { } }

		/// <summary>
		/// 跳转 40004 交易子表信息不存在！
		/// </summary>
		public PaymentError Charge_TckDetailTemp_Err { get => new PaymentError("40004", "交易子表信息不存在！"); set { } }

		/// <summary>
		/// 跳转 40005 优惠券信息不存在！
		/// </summary>
		public PaymentError Charge_Coupon_Err { get => new PaymentError("40005", "优惠券信息不存在！"); set { } }

		/// <summary>
		/// 跳转 40006 设备状态信息不存在！
		/// </summary>
		public PaymentError Charge_DevInfo_Err { get => new PaymentError("40006", "设备状态信息不存在！"); set { } }
		/// <summary>
		/// 跳转 40007 此月卡不存在！
		/// </summary>
		public PaymentError Charge_No_MonCard { get => new PaymentError("40007", "此月卡不存在！"); set { } }
		/// <summary>
		/// 跳转 40008 此充值卡不存在！
		/// </summary>
		public PaymentError Charge_No_PreCard { get => new PaymentError("40008", "此充值卡不存在！"); set { } }
		/// <summary>
		/// 跳转 40009 此充值卡未入场！
		/// </summary>
		public PaymentError Charge_PreCard_No_Entry { get => new PaymentError("40009", "此充值卡未入场！"); set { } }

		// ----------  月卡 充值中的错误码  ------------------
		/// <summary>
		/// 月卡充值  14001 这张月卡不存在！
		/// </summary>
		public PaymentError MonRecharge_No_Card { get => new PaymentError("14001", "这张月卡不存在！"); set { } }
		/// <summary>
		/// 月卡充值  14002 这张月卡对应的月卡类型不存在！
		/// </summary>
		public PaymentError MonRecharge_No_CardType { get => new PaymentError("14002", "这张月卡对应的月卡类型不存在！"); set { } }


		// --------扫描优惠券 -------------
		/// <summary>
		/// 扫描优惠券  错误码 20001  优惠券已过期！
		/// </summary>
		public PaymentError Coupon_Expired { get => new PaymentError("20001", "优惠券已过期！"); set { } }
		/// <summary>
		/// 扫描优惠券  错误码 20002  此优惠券已被使用！
		/// </summary>
		public PaymentError Coupon_Used { get => new PaymentError("20002", "此优惠券已被使用！"); set { } }

		/// <summary>
		/// 扫描优惠券  错误码 20003  此停车票已使用过优惠券
		/// </summary>
		public PaymentError Coupon_Tck_UsedCounpon { get => new PaymentError("20003", "此停车券已使用过优惠券"); set { } }

		/// <summary>
		/// 扫描优惠券  错误码 20004   此优惠券不存在
		/// </summary>
		public PaymentError Coupon_Not_Exists { get => new PaymentError("20004", "此优惠券不存在"); set { } }

		/// <summary>
		/// 扫描优惠券  错误码 20005  无优惠！
		/// </summary>
		public PaymentError Coupon_No_Discount { get => new PaymentError("20005", "无优惠！"); set { } }

		/// <summary>
		/// 扫描优惠券  错误码 20006  此停车券不存在！
		/// </summary>
		public PaymentError Coupon_Tck_Not_Exists { get => new PaymentError("20006", "此停车券不存在！"); set { } }

		// ------------ 充值卡 充值中的错误码  ---------------------
		/// <summary>
		/// 充值卡充值  23001 这张充值卡不存在
		/// </summary>
		public PaymentError Prepaid_No_Card { get => new PaymentError("23001", "这张充值卡不存在"); set { } }
		/// <summary>
		/// 充值卡充值  23002 这张充值卡对应的充值卡类型不存在！
		/// </summary>
		public PaymentError Prepaid_No_CardType { get => new PaymentError("23002", "这张充值卡对应的充值卡类型不存在！"); set { } }

	}
}
