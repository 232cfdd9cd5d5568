/*
 * Works out how much merchant coupons take off a temporary car's parking fee.
 * GetMerchantCouponMon_New grants the whole fee for a valid long-term free coupon found by plate.
 * Otherwise it walks the coupons bound to the visit's serial number: full-free, percentage,
 * own-rate and fixed-amount coupons reduce the fee directly, while time coupons are summed and
 * turned into money after the loop through RateNew2.GetMoney. Each coupon's actual amount is saved
 * through T_Trade_CouponInfobll.Update as it is settled. The method returns the reduction and can
 * also change needPay through its ref parameter.
 */
using System;
using System.Collections.Generic;
using PMS.BLL.parkCharges;
using PMS.Common;
using PMS.Model.areaSetting;
using PMS.Model.parkCharges;
using static PMS.BLL.parkCharges.RateNew2;

namespace PMS.BLL.Payment
{
	public class PaymentByCoupon
	{
		public static readonly PaymentByCoupon instance = new PaymentByCoupon();

		private static readonly PMS.BLL.parkCharges.T_Trade_CouponInfo T_Trade_CouponInfobll = new PMS.BLL.parkCharges.T_Trade_CouponInfo();


		/// <summary>
		/// Visit data for coupon pricing; when payTag is above 0, the charged time is recomputed
		/// from deadline and the current time instead of the caller's tmSum.
		/// </summary>
		public struct CouponParams
		{
			public DateTime inTm;
			public string inCarNo;
			public string serialNum;
			public DateTime deadline;
			public int payTag;
		}

		/// <summary>
		/// 商家消费券免费处理
		/// </summary>
		/// <param name="needPay">待处理缴费金额</param>
		/// <param name="tmSum">产生费用的停车时间，分钟</param>
		/// <param name="tmpCdInOutInfoTempModel">本次缴费记录</param>
		/// <param name="rateId">商家消费券时间折扣费率计算</param>
		/// <returns>该返回金不做为最终缴费金额，因为可能还存在其他应用商户优惠券影响</returns>
		public decimal GetMerchantCouponMon_New(ref decimal needPay,int tmSum,CouponParams tmpCdInOutInfoTempModel,string rateId,int freeTime,AreaKd1 area1Model,ref bool isCheckPay)
		{
			// Stays true unless a time-limited full-free coupon is used inside its window, which
			// sets it false.
			isCheckPay = true;
			PMS.Model.parkCharges.T_Trade_CouponInfo T_Trade_CouponInfoModel = new PMS.Model.parkCharges.T_Trade_CouponInfo();

			T_Trade_CouponInfo_LTFreeInfo couponLTInfo = T_Trade_CouponInfobll.GetT_Trade_CouponInfo_LTFreeInfoModel(tmpCdInOutInfoTempModel.inCarNo);
			if(couponLTInfo != null)
			{
				global::Common.ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "长期免费券,有效期" + couponLTInfo.StartTm + "//" + couponLTInfo.EndTm);
				DateTime couponStartTm = DateTime.Parse(couponLTInfo.StartTm).Date;
				DateTime couponEndTm = DateTime.Parse(couponLTInfo.EndTm).Date;
				// Only dates are compared, so the coupon counts for the whole of its start and end
				// days. When it is valid, the full needPay is returned as the reduction and no
				// bound coupons are read.
				if(couponStartTm <= DateTime.Now.Date && couponEndTm >= DateTime.Now.Date)
				{
					global::Common.ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "享有长期免费券,有效期内,可免费金额" + needPay.ToString());
					return needPay;
				}
			}

			decimal reducemoney = 0;
			// The time to price now runs between the paid-up deadline and now.
			if(tmpCdInOutInfoTempModel.payTag > 0)
			{
				tmSum = RateNew2.GetParkTime(DateTime.Now,tmpCdInOutInfoTempModel.deadline);
			}
			try
			{
				Dictionary<string,PMS.Model.parkCharges.T_Trade_CouponInfo> dic_List = new Dictionary<string, PMS.Model.parkCharges.T_Trade_CouponInfo>();
				Dictionary<string,PMS.Model.parkCharges.T_Trade_CouponInfo> dic_cd_list = new Dictionary<string,PMS.Model.parkCharges.T_Trade_CouponInfo>();
				global::Common.ExLog.ExceptionLog(tmpCdInOutInfoTempModel.serialNum + "开始获取优惠券……");
				dic_List = T_Trade_CouponInfobll.GetModel_List(tmpCdInOutInfoTempModel.serialNum);
				int couponTotalTime = 0; //累计优惠时间
				if(dic_List != null && dic_List.Count > 0)

				{
					global::Common.ExLog.ExceptionLog(tmpCdInOutInfoTempModel.serialNum + "获取优惠券成功");
					// Coupons are taken in the dictionary's enumeration order. An own-rate coupon,
					// a bind-time coupon past its window, or an amount coupon that reaches needPay
					// stops the walk, and the coupons after it are not settled.
					foreach(KeyValuePair<string,PMS.Model.parkCharges.T_Trade_CouponInfo> keyValue in dic_List)
					{
						T_Trade_CouponInfoModel = keyValue.Value;
						if(T_Trade_CouponInfoModel != null)
						{
							if(T_Trade_CouponInfoModel.DiscountType == 7) //连续在场多长时长优惠
							{
								DateTime inTm_Dt = Convert.ToDateTime(tmpCdInOutInfoTempModel.inTm);
								// Credits the minutes from entry to the next midnight: entry at
								// 22:30 adds 90 minutes.
								couponTotalTime += (int)( inTm_Dt.Date.AddDays(1) - inTm_Dt ).TotalMinutes;
								dic_cd_list.Add(keyValue.Key,T_Trade_CouponInfoModel);
							}
							else //全免优惠券如果有可免免时间限制，需要判断，如果超出了免费时长免费金额则等绑定时的支付金额
							{
								if(T_Trade_CouponInfoModel.coupon_discount == 0)
								{
									DateTime nowForCoupon = DateTime.Now;
									// A CanUseTmForFree of -1 or less means no time limit, so the
									// whole needPay is taken off.
									if(T_Trade_CouponInfoModel.CanUseTmForFree > -1)
									{
										global::Common.ExLog.ExceptionLog("全免优惠券绑券前查询金额" + T_Trade_CouponInfoModel.coupon_amount);
										decimal monToPay_byBindCouponTm;
										// The bind-time amount is coupon_amount when that is
										// positive; otherwise it is the fee for the stay from
										// entry to the binding time c_time.
										if(T_Trade_CouponInfoModel.coupon_amount > 0)
										{
											monToPay_byBindCouponTm = T_Trade_CouponInfoModel.coupon_amount;
										}
										else
										{
											//绑券时费用
											DateTime inTm = Convert.ToDateTime(tmpCdInOutInfoTempModel.inTm);
											int couponStartMinitus = (int)( T_Trade_CouponInfoModel.c_time - inTm ).TotalMinutes;//停车开始时间到绑券时间需停车时长
											DateTime boundStartTime = nowForCoupon.AddMinutes(-couponStartMinitus); //停车开始时间点

											if(area1Model == null)
											{
												// Without an area, rateId holds a one-character stat
												// tag followed by the rate id, so "123" splits into
												// tag "1" and rate "23". The priced span keeps the
												// entry-to-binding length but ends now.
												string statTagCoupon = rateId.Substring(0,1);
												monToPay_byBindCouponTm = RateNew2.GetMoney(rateId.Substring(1,rateId.Length - 1),statTagCoupon,boundStartTime,ref nowForCoupon,ref freeTime,true,0);
											}
											else
											{
												RateInfo rateInfo = new RateInfo()
												{
													nml_rateId = area1Model.nml_rateId,
													restDay_rateId = area1Model.restDay_rateId,
													feteDay_rateId = area1Model.feteDay_rateId,
												};
												monToPay_byBindCouponTm = Convert.ToDecimal(RateNew2.GetMoney(rateInfo, couponStartMinitus, inTm, DateTime.Now, true, 0, T_Trade_CouponInfoModel.c_time));

											}
										}
										// When the fee has grown past the bind-time amount and the
										// call falls within CanUseTmForFree minutes after binding,
										// needPay and the reduction both become the bind-time
										// amount. After that window, the bind-time amount is saved
										// as the reduction and returned at once.
										if(needPay > monToPay_byBindCouponTm)
										{
											if(nowForCoupon <= T_Trade_CouponInfoModel.c_time.AddMinutes(T_Trade_CouponInfoModel.CanUseTmForFree))
											{
												isCheckPay = false;
												global::Common.ExLog.ExceptionLog("全免优惠券未超过限制免费时间" + T_Trade_CouponInfoModel.CanUseTmForFree + " 商家绑券时优惠是最终优惠金额：" + monToPay_byBindCouponTm + "，目前应收：" + needPay);
												needPay = monToPay_byBindCouponTm;
												reducemoney = monToPay_byBindCouponTm;
												T_Trade_CouponInfoModel.actual_coupon_amount = monToPay_byBindCouponTm;
											}
											else
											{
												global::Common.ExLog.ExceptionLog("全免优惠券已超过限制免费时间" + T_Trade_CouponInfoModel.CanUseTmForFree + " 商家绑券时优惠是最终优惠金额：" + monToPay_byBindCouponTm + "，目前应收：" + needPay);
												reducemoney = monToPay_byBindCouponTm;
												T_Trade_CouponInfoModel.actual_coupon_amount = monToPay_byBindCouponTm;
												T_Trade_CouponInfobll.Update(T_Trade_CouponInfoModel);
												return reducemoney;
											}

										}
										else
										{
											global::Common.ExLog.ExceptionLog("全免优惠券当前计算金额 未超过 绑券时查询金额" + monToPay_byBindCouponTm);
											// The fee is still within the bind-time amount, so the
											// whole needPay is taken off.
											reducemoney = needPay;
											T_Trade_CouponInfoModel.actual_coupon_amount = needPay;
										}
									}
									else
									{
										global::Common.ExLog.ExceptionLog("绑券后可免时间:" + T_Trade_CouponInfoModel.CanUseTmForFree);
										reducemoney = needPay;
										T_Trade_CouponInfoModel.actual_coupon_amount = needPay;
									}
								}
								if(T_Trade_CouponInfoModel.coupon_discount > 0 && T_Trade_CouponInfoModel.coupon_discount < 1)
								{
									// A factor between 0 and 1 adds the share not charged: needPay
									// 20 at 0.8 adds 4.
									reducemoney += needPay - ( needPay * T_Trade_CouponInfoModel.coupon_discount );
								}
								string rateStr = T_Trade_CouponInfoModel.coupon_rateId;
								// A coupon with its own rate reprices the stay from entry to now
								// under that rate and makes needPay that price. The reduction is
								// reset to the drop in price, floored at 0, and the walk ends.
								if(!string.IsNullOrEmpty(rateStr))
								{
									string statTag = rateStr.Substring(0,1);
									string reteId = rateStr.Substring(1,rateStr.Length - 1);
									DateTime inTm = tmpCdInOutInfoTempModel.inTm;
									DateTime outTime = DateTime.Now;
									decimal tempMoney = needPay;
									needPay = RateNew2.GetMoney(reteId,statTag,inTm,ref outTime,ref freeTime,true,0);
									reducemoney = ( tempMoney - needPay ) > 0 ? ( tempMoney - needPay ) : 0;
									global::Common.ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "根据优惠券费率计算的应收金额是：" + needPay.ToString() + "应收金额是：" + tempMoney.ToString() + "优惠金额是：" + reducemoney.ToString());
									T_Trade_CouponInfoModel.actual_coupon_amount = reducemoney;
									T_Trade_CouponInfobll.Update(T_Trade_CouponInfoModel);
									break;
								}
								if(T_Trade_CouponInfoModel.coupon_time > 0) //多个免费类型优化
								{
									// Time coupons are only summed here and converted to money
									// after the walk.
									couponTotalTime += T_Trade_CouponInfoModel.coupon_time;
									dic_cd_list.Add(keyValue.Key,T_Trade_CouponInfoModel);
								}
								else
								{
									decimal tempMoney = 0;
									// Only DiscountType 1 or 9 adds coupon_amount, and the amount
									// recorded is the part still needed. With needPay 10, no
									// earlier reduction and coupon_amount 15, the coupon records
									// 10, the reduction is capped at 10, and the walk stops.
									if(needPay <= reducemoney + ( T_Trade_CouponInfoModel.DiscountType == 1 || T_Trade_CouponInfoModel.DiscountType == 9 ? T_Trade_CouponInfoModel.coupon_amount : 0 ))
									{
										tempMoney = needPay - reducemoney;
									}
									else
									{
										tempMoney = T_Trade_CouponInfoModel.coupon_amount;
									}
									if(T_Trade_CouponInfoModel.coupon_amount > 0)
									{
										if(T_Trade_CouponInfoModel.DiscountType == 1 || T_Trade_CouponInfoModel.DiscountType == 9)
										{
											reducemoney += T_Trade_CouponInfoModel.coupon_amount;
											T_Trade_CouponInfoModel.actual_coupon_amount = tempMoney;
										}
									}

									// The discount factor is copied and the coupon saved even when
									// it changed nothing.
									T_Trade_CouponInfoModel.actual_coupon_discount = T_Trade_CouponInfoModel.coupon_discount;
									T_Trade_CouponInfobll.Update(T_Trade_CouponInfoModel);
									if(needPay <= reducemoney)
									{
										reducemoney = needPay;
										break;
									}
								}
							}
						}
					}
					// Time coupons are turned into money only while part of needPay remains.
					if(couponTotalTime > 0 && reducemoney < needPay)
					{
						decimal couponRemark = 0;
						if(tmSum > couponTotalTime)
						{
							string statTag = rateId.Substring(0,1);
							string reteId = rateId.Substring(1,rateId.Length - 1);
							// The last time coupon's DisTimeType picks the method. With 0, the
							// time the coupons do not cover is priced and the difference is taken
							// off. With any other value, the covered time itself is priced as the
							// reduction.
							if(new List<PMS.Model.parkCharges.T_Trade_CouponInfo>(dic_cd_list.Values)[dic_cd_list.Count - 1].DisTimeType == 0)
							{
								// For example, tmSum 180 with 60 coupon minutes gives remarkTm
								// 119, priced as a stay ending now; the reduction is needPay minus
								// that price, floored at 0.
								int remarkTm = tmSum - couponTotalTime - 1; //不足1分钟按1分钟忽略
								DateTime outTime = DateTime.Now;
								DateTime inTm1 = Convert.ToDateTime(outTime);
								DateTime inTm = inTm1.AddMinutes(-remarkTm);//不足1分钟按1分钟忽略
								decimal tempMoney;
								if(area1Model == null)
								{
									tempMoney = RateNew2.GetMoney(reteId,statTag,inTm,ref outTime,ref freeTime,false,0);
								}
								else
								{
									RateInfo rateInfo = new RateInfo()
									{
										nml_rateId = area1Model.nml_rateId,
										restDay_rateId = area1Model.restDay_rateId,
										feteDay_rateId = area1Model.feteDay_rateId,
									};
									tempMoney = Convert.ToDecimal(RateNew2.GetMoney(rateInfo, remarkTm, inTm, DateTime.Now, false, 0));

								}
								couponRemark = ( needPay - tempMoney ) > 0 ? ( needPay - tempMoney ) : 0;
								global::Common.ExLog.ExceptionLog("等价时间计算,剩余时间" + remarkTm + " 新的应收：" + tempMoney + "最终优惠：" + couponRemark);
							}
							else
							{
								int remarkTm = couponTotalTime;
								// A total that is a multiple of 10 loses one minute, so 60 coupon
								// minutes are priced as 59.
								if(couponTotalTime % 10 == 0) remarkTm = couponTotalTime - 1;
								DateTime outTime = DateTime.Now;
								DateTime inTm1 = Convert.ToDateTime(outTime);
								DateTime inTm = inTm1.AddMinutes(-remarkTm);//不足1分钟按1分钟忽略
								decimal tempMoney;
								if(area1Model == null)
								{
									tempMoney = RateNew2.GetMoney(reteId,statTag,inTm,ref outTime,ref freeTime,false,0);
								}
								else
								{
									RateInfo rateInfo = new RateInfo()
									{
										nml_rateId = area1Model.nml_rateId,
										restDay_rateId = area1Model.restDay_rateId,
										feteDay_rateId = area1Model.feteDay_rateId,
									};
									tempMoney = Convert.ToDecimal(RateNew2.GetMoney(rateInfo, remarkTm, inTm, DateTime.Now, false, 0));

								}
								couponRemark = tempMoney;
								global::Common.ExLog.ExceptionLog("等价金额计算,优惠时间" + remarkTm + " 等价优惠：" + tempMoney + "最终优惠：" + couponRemark);
							}

							// Caps the time reduction so the total reduction never exceeds
							// needPay.
							if(needPay <= reducemoney + couponRemark)
							{
								couponRemark = needPay - reducemoney;
							}
							reducemoney += couponRemark;
						}
						else
						{
							//优惠券总时间超过等于停车时间,不关心优惠时间
							reducemoney = needPay;
							couponRemark = needPay;
						}
						//优惠金额依次按比例减去优惠金额
						int count = dic_cd_list.Count;
						// The time reduction is split in whole units, truncated, and the last
						// coupon takes the rest: 10 over three coupons records 3, 3 and 4. count
						// is at least 1 here, because couponTotalTime only grows when a coupon
						// joins dic_cd_list.
						int money_tm = (int)( couponRemark / count );
						int money_tm_remark = 0;
						int i = 0;
						foreach(KeyValuePair<string,PMS.Model.parkCharges.T_Trade_CouponInfo> dic in dic_cd_list)
						{
							T_Trade_CouponInfoModel = dic.Value;
							T_Trade_CouponInfoModel.actual_coupon_time = T_Trade_CouponInfoModel.coupon_time;
							if(i == count - 1 && count > 1)
							{
								//最后一条需要补差
								T_Trade_CouponInfoModel.actual_coupon_amount = couponRemark - money_tm_remark;
							}
							else if(count == 1)
							{
								T_Trade_CouponInfoModel.actual_coupon_amount = couponRemark;
							}
							else
							{
								T_Trade_CouponInfoModel.actual_coupon_amount = money_tm;
								money_tm_remark += money_tm;
							}
							T_Trade_CouponInfobll.Update(T_Trade_CouponInfoModel);
							i++;
						}
					}

					// T_Trade_CouponInfoModel is the last coupon visited, or the empty model if
					// there was none. Unless that coupon carried its own rate, a reduction
					// reaching needPay is capped at needPay.
					if(string.IsNullOrEmpty(T_Trade_CouponInfoModel.coupon_rateId) && needPay <= reducemoney && needPay > 0)
					{
						reducemoney = needPay;
					}
					global::Common.ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "最终计算的优惠券金额是：" + reducemoney.ToString() + "应收金额是：" + needPay.ToString() + "优惠时间：" + T_Trade_CouponInfoModel.actual_coupon_time);
				}
			}
			catch(Exception ex)
			{
				// A failure is logged and reported as no reduction; coupons already saved keep
				// their updates.
				global::Common.ExLog.ExceptionLog(ex.ToString());
				return 0;
			}
			return reducemoney;
		}
	}
}
