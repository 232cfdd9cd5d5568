/*
 * Checks a scanned coupon against a parking transaction, records a coupon use, and prices a stay.
 * CouponTckCheck finds the transaction by barcode and checks that it has not already used this
 * coupon. It then passes the coupon to the discount service and turns the return code into a
 * localized PaymentError, with null meaning the coupon was accepted. addCouponDetail builds a
 * coupon-use record from a top-up record looked up by serial number and saves it. GetNewPay picks
 * a special-card, area-level or transaction rate and prices the time from tempInTm to now.
 */
using System;
using PMS.Model.businessSetting;
using PMS.Common;
using PMS.Model.pubInfoManager;
using Common;

namespace PMS.BLL.Payment
{
	/// <summary>
	/// 优惠券
	/// </summary>
	public class Coupon
	{
		/// <summary>
		/// Static helpers are shared by every caller; dalPC resolves the pay station whose LeaveTm
		/// minutes are added to the computed times.
		/// </summary>
		private static readonly MySqlDAL.hardwareSetting.PayStation dalPC = new MySqlDAL.hardwareSetting.PayStation();
        private static readonly PMS.BLL.parkCharges.TmpCdInOutInfoTemp tckBargainInfoTemp = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();

        private static readonly ScanDiscount bllDiscount = new ScanDiscount();

		public static readonly Coupon Instance = new Coupon();

        //area1
        public readonly PMS.BLL.areaSetting.AreaKd1Business area1 = new PMS.BLL.areaSetting.AreaKd1Business(); 

        //area2
        public readonly PMS.BLL.areaSetting.AreaKd2Business area2 = new PMS.BLL.areaSetting.AreaKd2Business();

		/// <summary>
		/// 优惠券验证
		/// </summary>
		/// <param name="barCode"></param>
		/// <param name="couponCode"></param>
		/// <param name="rateId"></param>
		/// <param name="devAdr"></param>
		/// <param name="amount"></param>
		/// <param name="inTime"></param>
		/// <param name="outTime"></param>
		/// <param name="Charge"></param>
		/// <param name="EntryTime"></param>
		/// <param name="isOverTime"></param>
		/// <returns></returns>
		public PaymentError CouponTckCheck(string barCode, string couponCode, string rateId, string devAdr, out decimal amount, out DateTime inTime, out DateTime outTime, string Charge, string EntryTime,out bool isOverTime)
		{
			// The pay station is read first because its LeaveTm is used for both inTime and
			// outTime below.
			var payStation = dalPC.GetModel(devAdr);

			PaymentError PayError = null;
			PMS.Model.parkCharges.TmpCdInOutInfoTemp model;
			IPaymentErrorList ePayErrList;
			// Every out parameter gets a value up front, so each error path still returns defined
			// values: both times are now, amount is 0 and isOverTime is false.
			inTime = outTime = DateTime.Now;
			isOverTime = false;

			amount = 0;
			// A LanguageType of "2" selects English messages; any other value selects Chinese.
			if (SettingsOperate.GetSettings().LanguageType == "2")
			{
				ePayErrList = new PaymentErrorList_EN();
			}
			else
			{
				ePayErrList = new PaymentErrorList_CHS();
			}

			// With an entry time, the lookup matches both card id and entry time; without one, it
			// uses the barcode alone.
			if (!string.IsNullOrEmpty(EntryTime))
			{
				model = tckBargainInfoTemp.GetModelByCardIDAndInTime(barCode, Convert.ToDateTime(EntryTime));
			}
			else
			{
				model = tckBargainInfoTemp.GetModel(barCode);
			}

			if (model != null)
			{
				var outTm = model.outTm;

				// When payTag is 0, billing starts at inTm; otherwise it restarts at outTm plus
				// LeaveTm, e.g. outTm 10:00 with LeaveTm 15 gives 10:15.
				inTime = (model.payTag == 0) ? Convert.ToDateTime(model.inTm) : Convert.ToDateTime(model.outTm).AddMinutes(payStation.LeaveTm);
				// isOverTime is set only for a positive payTag with a recorded outTm; a negative
				// payTag still moves inTime but leaves this false.
				if (model.payTag > 0 && outTm != null)
				{
					isOverTime = true;
				}

				// 判断该笔交易是否已经使用过优惠券
				if (tckBargainInfoTemp.ExistCoupon(couponCode, model.cd_id))
				{
					PayError = ePayErrList.Coupon_Tck_UsedCounpon;
				}
				else
				{
					// 执行扫优惠信息操作
					decimal discountAmount;
					DateTime discountOutTime;
					// Return codes 1, 2, 4 and 5 have their own branches; any other code, 3 for
					// example, falls through to Coupon_Used.
					int returnCode = bllDiscount.GetDiscountPay(couponCode, model, out discountAmount, out discountOutTime, rateId, Charge, devAdr);
					if (returnCode == 1)
					{
						// 优惠成功
						outTime = discountOutTime.AddMinutes(payStation.LeaveTm);
						amount = discountAmount;
					}
					else if (returnCode == 2)
					{
						// 优惠券不存在
						PayError = ePayErrList.Coupon_Not_Exists;
					}
					else if (returnCode == 4)
					{
						// 优惠券过期
						PayError = ePayErrList.Coupon_Expired;
					}
					else if (returnCode == 5)
					{
						// 无优惠
						PayError = ePayErrList.Coupon_No_Discount;
					}
					else
					{
						// 优惠券已经使用过
						PayError = ePayErrList.Coupon_Used;
					}
				}
			}
			else
			{
				PayError = ePayErrList.Coupon_Tck_Not_Exists;
			}

			// A null result means the coupon was accepted and amount and outTime hold the
			// discount.
			return PayError;
		}


        /// <summary>
        /// 保存操作细节
        /// </summary>
        public static void addCouponDetail(Coupon_ddf CP, string serialNum, string payAddress, string price, string CondValue , string CardTypeId, string CardTypeName, string userCode,string VipCdId,string palte)
        {
            // Any exception, from a missing top-up record or a non-numeric serialNum or price for
            // example, is logged and swallowed, so the caller gets no failure signal.
            try
            {

				var addmontempTemp = new PMS.BLL.parkCharges.AddMonToTmpDealTemp();
				// The record's own serialNum is stored, while AddMonId stores the argument parsed
				// as an int.
				var AddMonTempTemp = addmontempTemp.GetModel(serialNum);
				var CouponBargainInfoTemp = new PMS.BLL.businessSetting.CouponBargainInfoTemp();
				PMS.Model.businessSetting.CouponBargainInfoTemp couponBargainInfoTemp = new PMS.Model.businessSetting.CouponBargainInfoTemp();
                couponBargainInfoTemp.tckCode = palte;
                couponBargainInfoTemp.serialNum = AddMonTempTemp.serialNum;//流水号
				couponBargainInfoTemp.AddMsg1 = userCode;                       // 操作员编号
				couponBargainInfoTemp.AddMsg2 = CondValue;                      // 条件1
				couponBargainInfoTemp.AddMsg3 = CardTypeId;                    // 附加信息1 卡类型id
				couponBargainInfoTemp.AddMonId = Convert.ToInt32(serialNum);	// 流水号
				couponBargainInfoTemp.Vipcardid = VipCdId;                      //防止优惠卷消费集中
				// Without a coupon, the entry gets CouponId -1, an empty AddMsg4 and the card type
				// name.
				if (CP == null)
                {
					couponBargainInfoTemp.AddMsg4 = "";
					couponBargainInfoTemp.name = CardTypeName;
					couponBargainInfoTemp.CouponId = -1;					// 优惠券类型Id
				}
                else
                {
					couponBargainInfoTemp.AddMsg4 = CP.ValidDate.ToString();     // 有效日期
					couponBargainInfoTemp.name = CP.CouponTypeName.ToString();//优惠卷名称
					couponBargainInfoTemp.CouponId = CP.CouponType;              // 优惠类型  
				}
				couponBargainInfoTemp.AddMsg5 = payAddress;                  // 设备编号
                couponBargainInfoTemp.CouponNum = 1;                         // 优惠次数
				couponBargainInfoTemp.DealTime = DateTime.Now;               // 交易时间
                // Price and TotalMoney get the same parsed value, which matches a CouponNum of 1.
                couponBargainInfoTemp.Price = decimal.Parse(price);          // 单价
                couponBargainInfoTemp.TotalMoney = decimal.Parse(price);     // 总金额

                CouponBargainInfoTemp.AddCoupon(couponBargainInfoTemp);

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("PayStation_VIPAutoPay--addCouponDetail异常：" + ex.ToString());
            }
        }


        /// <summary>
        /// 获取支付的金额
        /// </summary>
        /// <param name="tmpCdInOutInfoTempModel"></param>
        /// <param name="tempInTm"></param>
        /// <returns></returns>
        public decimal GetNewPay(PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, DateTime tempInTm, bool CalFreeTime)
        {
            // These defaults go by ref to GetSpecialCardRate, which may overwrite them; a status
            // above 0 routes to the special-card branch.
            string newRateId = "1";
            int status = 0;
            string newRateIdString = String.Empty;

            //获取特殊月卡费率
            string CardID = tmpCdInOutInfoTempModel.inCarNo;
            PMS.BLL.parkCharges.CalFeeNew.GetSpecialCardRate(ref newRateIdString, ref newRateId, ref status, CardID, tmpCdInOutInfoTempModel.parkId);

            string area2Id = tmpCdInOutInfoTempModel.Area2Id;

            //特殊卡(搬运公司的月卡、临时卡)
            if (status > 0)
            {
                PMS.BLL.parkCharges.RateNew2.RateInfo rateInfo = new PMS.BLL.parkCharges.RateNew2.RateInfo();
                rateInfo.nml_rateId = newRateIdString;
                rateInfo.restDay_rateId = newRateIdString;
                rateInfo.feteDay_rateId = newRateIdString;

                // The special rate is applied to normal, rest and holiday days alike, with timeout
                // pay type fixed at 1, and the result is rounded to 2 decimals.
                return Math.Round(PMS.BLL.parkCharges.RateNew2.GetMoney(rateInfo, tmpCdInOutInfoTempModel.leaveTm, tempInTm, DateTime.Now, CalFreeTime, 1), 2);
            }

            // area2Id must parse as an int; the level-2 area supplies the level-1 area whose rates
            // decide the branch.
            PMS.Model.areaSetting.AreaKd2 AreaKd2Model = area2.GetModel(int.Parse(area2Id));
            PMS.Model.areaSetting.AreaKd1 modelKd1 = area1.GetModel(AreaKd2Model.areaKd1_id);
            // Area rates are used when the rest-day or holiday rate is non-empty and differs from
            // the normal rate, or when the transaction has no positive rateId. For example, normal
            // "3" with rest-day "5" takes this branch.
            if ((modelKd1.nml_rateId != modelKd1.restDay_rateId && !string.IsNullOrEmpty(modelKd1.restDay_rateId)) || (modelKd1.nml_rateId != modelKd1.feteDay_rateId && !string.IsNullOrEmpty(modelKd1.feteDay_rateId)) || tmpCdInOutInfoTempModel.rateId <= 0)
            {
                PMS.BLL.parkCharges.RateNew2.RateInfo rateInfoModel = new PMS.BLL.parkCharges.RateNew2.RateInfo();    // 定义一个新的费率集合

                rateInfoModel.nml_rateId = modelKd1.nml_rateId;
                rateInfoModel.restDay_rateId = modelKd1.restDay_rateId;
                rateInfoModel.feteDay_rateId = modelKd1.feteDay_rateId;

                // This branch returns the amount without rounding, unlike the other two branches.
                decimal amount = Convert.ToDecimal(PMS.BLL.parkCharges.RateNew2.GetMoney(rateInfoModel, tmpCdInOutInfoTempModel.leaveTm, tempInTm, System.DateTime.Now, CalFreeTime, modelKd1.TimeOutPayType));
                // Writes the area's normal rate back into the caller's model, so later calls with
                // the same model see a positive rateId.
                tmpCdInOutInfoTempModel.rateId = Int32.Parse(modelKd1.nml_rateId);
                return amount;
            }
            else
            {
                // When all area rates agree, the transaction's own rateId prices every kind of
                // day.
                PMS.BLL.parkCharges.RateNew2.RateInfo rateInfoModel = new PMS.BLL.parkCharges.RateNew2.RateInfo();    // 定义一个新的费率集合
                rateInfoModel.nml_rateId = tmpCdInOutInfoTempModel.rateId.ToString();
                rateInfoModel.restDay_rateId = tmpCdInOutInfoTempModel.rateId.ToString();
                rateInfoModel.feteDay_rateId = tmpCdInOutInfoTempModel.rateId.ToString();
                decimal amount = Math.Round(PMS.BLL.parkCharges.RateNew2.GetMoney(rateInfoModel, tmpCdInOutInfoTempModel.leaveTm, tempInTm, System.DateTime.Now, CalFreeTime, modelKd1.TimeOutPayType), 2);
                return amount;
            }
        }
	}
}
