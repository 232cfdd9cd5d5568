/*
 * Works out what a monthly-pass vehicle owes at exit when its package has rules for restricted
 * parking areas, including areas nested inside the main one. MonthlyNeedPay packs its inputs into
 * a MonthlyNeedPayParams struct. It runs MonthlyNeedPay_OutArea for the outer area and then
 * MonthlyNeedPay_InArea for the nested in/out records; both reach CalAreaRulePayMon, which picks
 * an all-day or time-window rule. The combined minutes are priced with GetNewPay_New and coupons
 * are applied, with PaymentByMonthly used when no rule applies. GetLimitTime, IsLimitChargeNew and
 * GetMonLeaveTimeNew read per-weekday "begin|end|benefit" minute windows. The Bgn_* helpers share
 * a running charged total and a free-minute count by ref.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Common;
using PMS.BLL.businessSetting;
using PMS.BLL.hardwareSetting;
using PMS.Model.areaSetting;
using PMS.Model.businessSetting;
using PMS.Model.parkCharges;

namespace PMS.BLL.Payment
{
    /// <summary>
    /// Derives from PaymentBase and uses its monCdInOutInAreaInfoTemp and tmpCdInOutInfoTemp
    /// helpers and its GetNewPay_New pricing. All state lives in static readonly business objects,
    /// so every caller shares the same helpers.
    /// </summary>
    public class PaymentByMonthlyNew : PaymentBase
    {
        /// <summary>
        /// 默认实例
        /// </summary>
        public static readonly PaymentByMonthlyNew instance = new PaymentByMonthlyNew();
        /// <summary>
        /// 月租车套餐Bll
        /// </summary>
        private static readonly MonCdKdInfoBusiness monCdKdInfo = new MonCdKdInfoBusiness();
        /// <summary>
        /// 设备Bll
        /// </summary>
        private static readonly DevConnDevInfo M_devConnDevInfo = new DevConnDevInfo();
        /// <summary>
        /// 节假日Bll
        /// </summary>
        private static readonly FeteDayInfoBusiness feteDayBusiness = new FeteDayInfoBusiness();
        /// <summary>
        /// 月租车
        /// </summary>
        public struct MonthlyNeedPayParams
        {
            /// <summary>
            /// A struct is copied on assignment. MonthlyNeedPay_OutArea and MonthlyNeedPay_InArea
            /// therefore take it by ref, so the AreaRuleModel and DicInArea they set reach the
            /// caller. CalAreaRulePayMon and its helpers get a copy, so changes they make to the
            /// struct's own fields stay in that copy.
            /// </summary>
            public Pay_Result m_result;
            public int payTag;
            /// <summary>
            /// Entry time into the outer area, copied from the caller's ref argument before
            /// anything changes it.
            /// </summary>
            public DateTime NewInTm;
            public MonCdBscInfo monCdBscInfoModel;
            public AreaKd1 area1Model;
            public int StayOverTime;
            public string RateID;
            /// <summary>
            /// Filled by MonthlyNeedPay_OutArea from the outer area. MonthlyNeedPay_InArea replaces
            /// it with the rule of the first nested record's area when that record counts.
            /// </summary>
            public T_PAK_MonthPackageInfo_AreaRule AreaRuleModel;
            /// <summary>
            /// Keyed only by the plate number, holding that plate's nested in/out records in table
            /// order. It stays null when the lookup returns no rows, so readers test for null
            /// first.
            /// </summary>
            public Dictionary<string, MonCdInOutInAreaInfoTemp[]> DicInArea;

        }

        /// <summary>
        /// 需要缴费的月租车
        /// </summary>
        /// <param name="m_result"></param>
        /// <param name="payTag">支付方式</param>
        /// <param name="NewInTm"></param>
        /// <param name="monCdBscInfoModel"></param>
        /// <param name="StayOverTime"></param>
        /// <param name="area1Model"></param>
        /// <param name="RateID"></param>
        /// <returns>
        /// -1 未获取到区域信息 
        /// -2 月租车免费
        /// -3 未获取到套餐
        /// -4 无效的月租车 过期未续费
        /// 0 不需缴费
        /// 1 下一区收费  
        /// 2 限制时段收费 
        /// 200 月租车需要出场支付缴费 
        /// 201 账户余额不足预警  
        /// 202 需要充电 
        /// 3 账户余额不足 
        /// 4 出场月租车周日不能入场 
        /// 5 出场月租车过期 
        /// 6 优惠金额足够支付金额 
        /// 7 月租车节假日免费 
        /// 8 月租车周末免费    
        /// 10 限制区域收费,后结算
        /// </returns>
        public int MonthlyNeedPay(Pay_Result m_result, int payTag, ref DateTime NewInTm, MonCdBscInfo monCdBscInfoModel, ref int StayOverTime, AreaKd1 area1Model, string RateID)
        {
            // Holds the return code. It keeps its last value when an exception is caught, and is
            // returned as it stands when no earlier branch returns.
            int flag = 0;
            // Keeps the original entry time, because NewInTm is a ref that is back-dated below.
            // Coupons and the PaymentByMonthly fallbacks still need the real entry time.
            DateTime CalInTm = NewInTm;
            try
            {
                MonthlyNeedPayParams monthlyNeedPayParams = new MonthlyNeedPayParams
                {
                    m_result = m_result,
                    payTag = payTag,
                    NewInTm = NewInTm,
                    monCdBscInfoModel = monCdBscInfoModel,
                    StayOverTime = StayOverTime,
                    area1Model = area1Model,
                };
                // Returns -3 when there is no area or no area rule, and -1 when the card data or
                // the area ID is missing. Otherwise it returns the rule result: 0, 1 for a
                // time-window charge, or 2 for an all-day charge.
                flag = MonthlyNeedPay_OutArea(ref monthlyNeedPayParams);
                // Codes 0 and 2 go on to the nested-area pass. With code 1 the window charge set
                // by GetLimitFee is kept and passed through the checks at the end. Negative codes
                // skip straight to those checks.
                if (flag >= 0 && flag != 1)
                {
                    int TmpTime = monthlyNeedPayParams.m_result.tempStayTm;//每次计算，停留时间初始化
                    monthlyNeedPayParams.m_result.payMon = 0;
                    monthlyNeedPayParams.m_result.tempStayTm = 0;
                    // Returns -3 only when a counted nested record has no rule. The whole
                    // calculation is then handed to the ordinary monthly billing, with the
                    // caller's untouched ref arguments and true as the last argument.
                    if (MonthlyNeedPay_InArea(ref monthlyNeedPayParams) == -3)//内嵌区域未获取到套餐，按普通月租车计算
                    {
                        return PaymentByMonthly.instance.MonthlyNeedPay(m_result, payTag, ref NewInTm, monCdBscInfoModel, ref StayOverTime, area1Model, ref RateID, true);
                    }
                    monthlyNeedPayParams.m_result.tempStayTm += TmpTime;
                    // The ref entry time the caller sees is moved back by the combined chargeable
                    // minutes. For example, 195 minutes gives now minus 3 h 15 min, and
                    // GetNewPay_New treats that as the start of the stay it prices.
                    NewInTm = DateTime.Now.AddMinutes(-monthlyNeedPayParams.m_result.tempStayTm);
                    // AreaRuleModel cannot be null here. The outer pass only returns a
                    // non-negative code after finding a rule, and the nested pass returns -3
                    // (handled above) when its rule is null.
                    ExLog.ExceptionLog("费率" + monthlyNeedPayParams.AreaRuleModel.RateID + "," + monthlyNeedPayParams.AreaRuleModel.WeekEndRateID + "," + monthlyNeedPayParams.AreaRuleModel.HolidayRateID);
                    if (monthlyNeedPayParams.area1Model != null)
                    {
                        ExLog.ExceptionLog("区域" + monthlyNeedPayParams.area1Model.name);
                    }

                    // Only a positive number of minutes is priced, using the area's
                    // TimeOutPayType; otherwise the amount is forced to zero.
                    if (monthlyNeedPayParams.m_result.tempStayTm > 0)
                    {
                        monthlyNeedPayParams.m_result.payMon = GetNewPay_New(monthlyNeedPayParams.m_result.tempStayTm, NewInTm, monthlyNeedPayParams.AreaRuleModel, monthlyNeedPayParams.area1Model.TimeOutPayType);
                    }
                    else
                    {
                        monthlyNeedPayParams.m_result.payMon = 0;
                    }
                    ExLog.ExceptionLog("车牌" + monthlyNeedPayParams.m_result.strplateno + "限制区域收费,全天收费" + monthlyNeedPayParams.m_result.payMon.ToString() + "元" + monthlyNeedPayParams.m_result.tempStayTm.ToString() + "分钟");
                    // Copies the struct's results back into the caller's result object before the
                    // coupon steps, which read and change m_result.
                    m_result.payMon = monthlyNeedPayParams.m_result.payMon;
                    m_result.tempStayTm = monthlyNeedPayParams.m_result.tempStayTm;

                    // Both the coupon deadline and the entry time are the original entry time, not
                    // the back-dated one.
                    PaymentByCoupon.CouponParams couponParams = new PaymentByCoupon.CouponParams
                    {
                        deadline = CalInTm,
                        payTag = payTag,
                        inCarNo = m_result.strplateno,
                        inTm = CalInTm,
                        serialNum = m_result.serialNum
                    };

                    // When the area rules produce no charge, ordinary monthly billing decides by
                    // PaytmType. Types 1, 3 and 5 use AfterEntryToPay, 4 uses FirstExitToPayAll,
                    // and 2 uses DayMonthlyToPay. Any other type leaves flag at its area code.
                    if (m_result.payMon <= 0)
                    {
                        // Current time, passed to FirstExitToPayAll as the exit time.
                        DateTime outTm = DateTime.Now;
                        if (m_result.PaytmType == 1 || m_result.PaytmType == 3 || m_result.PaytmType == 5)
                        {
                            flag = PaymentByMonthly.instance.AfterEntryToPay(m_result, ref CalInTm, monCdBscInfoModel, ref StayOverTime, area1Model, ref RateID, couponParams);
                        }
                        else if (m_result.PaytmType == 4)
                        {
                            flag = PaymentByMonthly.instance.FirstExitToPayAll(m_result, CalInTm, monCdBscInfoModel, ref StayOverTime, area1Model, ref RateID, couponParams, outTm);
                        }
                        else if (m_result.PaytmType == 2)
                        {
                            flag = PaymentByMonthly.instance.DayMonthlyToPay(m_result, CalInTm, ref StayOverTime, RateID, area1Model.ParkID);
                        }
                        // A positive code from the branch above, or a leftover area code of 2,
                        // means there may be an amount to discount.
                        if (flag > 0)
                        {
                            bool isMonthly = true;
                            decimal couponMon = m_result.payMon;
                            // Only PaytmType 2 asks for merchant coupons, which may lower
                            // couponMon through its ref. Other types keep the couponMon already on
                            // the result, so couponMon stays equal to payMon.
                            decimal coupon = m_result.PaytmType == 2 ? PaymentByCoupon.instance.GetMerchantCouponMon_New(ref couponMon, StayOverTime, couponParams, RateID, 0, area1Model, ref isMonthly) : m_result.couponMon;
                            m_result.couponMon = coupon;
                            // If the coupon call has already lowered couponMon, or the type is not
                            // 2, couponMon is taken as the final amount. Otherwise the coupon is
                            // subtracted, floored at zero: payMon 10 and coupon 3 gives 7, and
                            // coupon 12 gives 0.
                            if (couponMon < m_result.payMon || m_result.PaytmType != 2)
                            {
                                m_result.payMon = couponMon;
                            }
                            else
                            {
                                m_result.payMon = couponMon - coupon > 0 ? couponMon - coupon : 0;
                            }

                            ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "//优惠后金额" + m_result.payMon + "元//优惠了金额" + coupon + "元");

                            // A stored-value pass (type 5) with something still to pay checks the
                            // balance warning first. AlarmMon 20 and LeftMon 15 gives 201 even for
                            // a 5 charge. Otherwise the code is 202 when the amount exceeds
                            // LeftMon, and 200 when the balance covers it.
                            if (m_result.payMon > 0 && m_result.PaytmType == 5)
                            {
                                if (monCdBscInfoModel.AlarmMon > 0 && monCdBscInfoModel.LeftMon <= monCdBscInfoModel.AlarmMon)
                                {
                                    return 201;
                                }
                                else if (m_result.payMon > monCdBscInfoModel.LeftMon)
                                {
                                    return 202;//余额不足，需要先充值
                                }
                                else
                                {
                                    return 200;//需要（优惠券支付也是需要的）
                                }

                            }
                            else
                            {
                                return flag;
                            }
                        }
                        else
                        {
                            // A code of zero or less from the ordinary billing means nothing is
                            // owed.
                            return 0;
                        }
                    }
                    else
                    {
                        // A positive area charge always gets the merchant-coupon check, whatever
                        // the PaytmType, and uses the same lower-or-subtract rule as above.
                        bool isMonthly = true;
                        decimal couponMon = m_result.payMon;
                        decimal coupon = PaymentByCoupon.instance.GetMerchantCouponMon_New(ref couponMon, StayOverTime, couponParams, RateID, 0, area1Model, ref isMonthly);
                        m_result.couponMon = coupon;
                        if (couponMon < m_result.payMon)
                        {
                            m_result.payMon = couponMon;
                        }
                        else
                        {
                            m_result.payMon = couponMon - coupon > 0 ? couponMon - coupon : 0;
                        }
                        ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "//优惠后金额" + m_result.payMon + "元//优惠了金额" + coupon + "元");
                    }
                }

                // An amount fully covered by a positive coupon is settled at once with pay mode 6,
                // and 6 is returned. This is also reached from code 1, from negative codes and
                // from the positive-charge branch.
                if (m_result.payMon <= 0 && m_result.couponMon > 0)
                {
                    AutoPaySuccess_Finish(m_result.couponMon, monCdBscInfoModel.cdId, m_result.devAdr, area1Model.ParkID, 6);
                    return 6;
                }

                if (monthlyNeedPayParams.AreaRuleModel != null)
                {
                    // A Settle_tag of 1 means the charge is settled later. The struct's amount and
                    // minutes are written back to the result and 10 is returned, so the caller
                    // does not collect now.
                    if (monthlyNeedPayParams.AreaRuleModel.Settle_tag == 1)//后结算
                    {
                        m_result.payMon = monthlyNeedPayParams.m_result.payMon;
                        m_result.tempStayTm = monthlyNeedPayParams.m_result.tempStayTm;

                        ExLog.ExceptionLog("车牌" + monthlyNeedPayParams.m_result.strplateno + "：后结算" + m_result.payMon + "元" + m_result.tempStayTm + "分钟");
                        return 10;
                    }
                }

                // No area or no rule in the outer pass falls back to ordinary monthly billing,
                // which passes true as its last argument.
                if (flag == -3)//未获取到套餐，按普通月租车计算
                {
                    return PaymentByMonthly.instance.MonthlyNeedPay(m_result, payTag, ref NewInTm, monCdBscInfoModel, ref StayOverTime, area1Model, ref RateID, true);
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
            return flag;
        }
        /// <summary>
        /// 计算区域外收费
        /// </summary>
        /// <param name="monthlyNeedPayParams"></param>
        /// <returns></returns>
        private int MonthlyNeedPay_OutArea(ref MonthlyNeedPayParams monthlyNeedPayParams)
        {
            // A missing area returns -3, which sends MonthlyNeedPay to the ordinary monthly
            // billing.
            if (monthlyNeedPayParams.area1Model == null)
            {
                ExLog.ExceptionLog(monthlyNeedPayParams.m_result.strplateno + "未获取到区域信息");
                return -3;//未获取到区域信息
            }
            if (monthlyNeedPayParams.monCdBscInfoModel == null)
            {
                ExLog.ExceptionLog(monthlyNeedPayParams.m_result.strplateno + "未获取到月租基本信息");
                return -1;//未获取到月租基本信息
            }
            string ParkingAreaID = monthlyNeedPayParams.area1Model.ParkingAreaID;
            string MonKdID = monthlyNeedPayParams.monCdBscInfoModel.MonKdID;
            if (string.IsNullOrEmpty(ParkingAreaID))
            {
                ExLog.ExceptionLog(monthlyNeedPayParams.m_result.strplateno + "区域信息ParkingAreaID=null");
                return -1;//区域信息为空
            }
            // A null rule means the package sets no rule for this area, and the method falls
            // through to -3.
            monthlyNeedPayParams.AreaRuleModel = monCdKdInfo.GetAreaRule(ParkingAreaID, MonKdID);//根据套餐ID获得收费标准
            if (monthlyNeedPayParams.AreaRuleModel != null)
            {
                DateTime OldInTime = monthlyNeedPayParams.NewInTm;  //原始入场时间
                // The calculation treats the current time as the exit time.
                DateTime OldOutTime = DateTime.Now;//原始出场时间
                // Loads this plate's nested in/out records since the outer entry time. DicInArea
                // is only filled when rows exist, so an empty result leaves it null.
                DataTable DtInArea = PaymentBase.monCdInOutInAreaInfoTemp.GetModelNew(monthlyNeedPayParams.m_result.strplateno, OldInTime);  //月租车信息
                if (DtInArea.Rows.Count > 0)
                {
                    monthlyNeedPayParams.DicInArea = DataRowToModel(DtInArea, monthlyNeedPayParams.m_result.strplateno);
                }
                // Outer-area mode (false): an all-day rule subtracts closed nested stays from the
                // whole stay.
                return CalAreaRulePayMon(monthlyNeedPayParams, ref OldInTime, OldOutTime, false);
            }
            //未获取到套餐
            return -3;
        }

        /// <summary>
        /// Turns the nested records into an array in row order under a single key, the plate passed
        /// in, not the row's own cdId column. Empty time or tag cells leave the model's defaults. A
        /// cell that fails to parse throws to the caller's catch. An empty table gives an empty
        /// dictionary.
        /// </summary>
        private static Dictionary<string, MonCdInOutInAreaInfoTemp[]> DataRowToModel(DataTable DtInArea, string cdId)
        {
            Dictionary<string, MonCdInOutInAreaInfoTemp[]> DicInArea = new Dictionary<string, MonCdInOutInAreaInfoTemp[]>();
            MonCdInOutInAreaInfoTemp[] _inAreaInfoTemp = new MonCdInOutInAreaInfoTemp[DtInArea.Rows.Count];
            for (int i = 0; i < DtInArea.Rows.Count; i++)
            {
                MonCdInOutInAreaInfoTemp monCdInOutInAreaInfoTemp = new MonCdInOutInAreaInfoTemp
                {
                    cdId = DtInArea.Rows[i]["cdId"].ToString()
                };
                if (DtInArea.Rows[i]["inTm"].ToString() != "") monCdInOutInAreaInfoTemp.inTm = DateTime.Parse(DtInArea.Rows[i]["inTm"].ToString());
                monCdInOutInAreaInfoTemp.inDevAdr = DtInArea.Rows[i]["inDevAdr"].ToString();
                if (DtInArea.Rows[i]["outTm"].ToString() != "") monCdInOutInAreaInfoTemp.outTm = DateTime.Parse(DtInArea.Rows[i]["outTm"].ToString());
                monCdInOutInAreaInfoTemp.outDevAdr = DtInArea.Rows[i]["outDevAdr"].ToString();
                if (DtInArea.Rows[i]["dealTag"].ToString() != "") monCdInOutInAreaInfoTemp.dealTag = int.Parse(DtInArea.Rows[i]["dealTag"].ToString());
                monCdInOutInAreaInfoTemp.inCarNo = DtInArea.Rows[i]["inCarNo"].ToString();
                monCdInOutInAreaInfoTemp.outCarNo = DtInArea.Rows[i]["outCarNo"].ToString();
                _inAreaInfoTemp[i] = monCdInOutInAreaInfoTemp;
            }
            // With no rows no key is added, so readers that test Count skip the lookup.
            if (_inAreaInfoTemp.Length != 0)
                DicInArea.Add(cdId, _inAreaInfoTemp);

            return DicInArea;
        }
        /// <summary>
        /// 计算区域内嵌的限制区域收费
        /// </summary>
        /// <param name="monthlyNeedPayParams_InArea"></param>
        /// <returns></returns>
        private int MonthlyNeedPay_InArea(ref MonthlyNeedPayParams monthlyNeedPayParams_InArea)
        {
            DateTime OldInTime = monthlyNeedPayParams_InArea.NewInTm;//原始车辆入场时间
            if (monthlyNeedPayParams_InArea.DicInArea != null && monthlyNeedPayParams_InArea.DicInArea.Count > 0)
            {
                // This lookup cannot miss, because the only key is the same plate number the outer
                // pass used.
                MonCdInOutInAreaInfoTemp[] _inAreaInfoTemp = monthlyNeedPayParams_InArea.DicInArea[monthlyNeedPayParams_InArea.m_result.strplateno];
                T_PAK_MonthPackageInfo_AreaRule areaRule = null;
                int InTm = 0;
                for (int i = 0; i < _inAreaInfoTemp.Length; i++)
                {
                    MonCdInOutInAreaInfoTemp monCdInOutInAreaInfoTemp = _inAreaInfoTemp[i];
                    // Only records that began after the outer entry count, so stays from earlier
                    // visits are ignored.
                    if (monCdInOutInAreaInfoTemp != null && monCdInOutInAreaInfoTemp.inTm > OldInTime)
                    {
                        // The rule is taken only from the area of the record at index 0. If that
                        // record is filtered out, areaRule stays null and the first record that
                        // does count returns -3.
                        if (i == 0)
                        {
                            string ParkingAreaID = M_devConnDevInfo.GetModel(monCdInOutInAreaInfoTemp.inDevAdr).ParkingAreaID;
                            string MonKdID = monthlyNeedPayParams_InArea.monCdBscInfoModel.MonKdID;
                            areaRule = monCdKdInfo.GetAreaRule(ParkingAreaID, MonKdID);
                            monthlyNeedPayParams_InArea.AreaRuleModel = areaRule;
                        }
                        if (areaRule != null)
                        {
                            DateTime inTm = monCdInOutInAreaInfoTemp.inTm;
                            DateTime outTm = DateTime.Now;
                            // A dealTag of 1 marks a record that has an exit time; open records
                            // are counted up to now. For example, 10:00 to 10:45 adds 45 and an
                            // open record from 11:30 at 12:00 adds 30. The cast drops partial
                            // minutes.
                            if (monCdInOutInAreaInfoTemp.dealTag == 1)
                            {
                                outTm = monCdInOutInAreaInfoTemp.outTm;
                            }
                            InTm += (int)(outTm - inTm).TotalMinutes;
                        }
                        else
                        {
                            return -3;//未获取到套餐
                        }
                    }
                }
                // With no nested minutes the method returns 0 and the amounts zeroed by the caller
                // stay zero.
                if (InTm > 0)
                {
                    DateTime NowTm = DateTime.Now;
                    // For an all-day rule the start is moved to now minus the nested minutes, so
                    // GetAllDayFee's span equals them: 45 minutes gives a span of 45. Other rule
                    // types keep the outer entry time, and GetLimitFee walks the records itself.
                    if (monthlyNeedPayParams_InArea.AreaRuleModel.ParkType == 1)//全天收费按内嵌停留时间计算
                    {
                        OldInTime = NowTm.AddMinutes(-InTm);
                    }
                    // IsInArea true makes the helpers use nested records or the back-dated start
                    // instead of subtracting nested stays.
                    return CalAreaRulePayMon(monthlyNeedPayParams_InArea, ref OldInTime, NowTm, true);
                }
            }
            return 0;
        }
        /// <summary>
        /// 计算收费规则
        /// </summary>
        /// <param name="monthlyNeedPayParams">月租车参数</param>
        /// <param name="NewInTm">入场时间</param>
        /// <param name="OldOutTime">出场时间（督办、交警、限制时段若再限制区域内会变动）</param>
        /// <returns></returns>
        private int CalAreaRulePayMon(MonthlyNeedPayParams monthlyNeedPayParams, ref DateTime NewInTm, DateTime OldOutTime, bool IsInArea)
        {
            // The plate number doubles as the DicInArea key for the helpers.
            string cdId = monthlyNeedPayParams.m_result.strplateno;
            // Types 0, 3 and 4 clear the amounts and charge nothing. An unknown type returns 0
            // without clearing them.
            switch (monthlyNeedPayParams.AreaRuleModel.ParkType)
            {
                case 0://不限制
                    monthlyNeedPayParams.m_result.payMon = 0;
                    monthlyNeedPayParams.m_result.tempStayTm = 0;
                    return 0;
                case 1://全天收费
                    return GetAllDayFee(monthlyNeedPayParams, NewInTm, OldOutTime, IsInArea, cdId);
                case 2://限制时段
                    return GetLimitFee(monthlyNeedPayParams, ref NewInTm, OldOutTime, IsInArea, cdId);
                case 3://交警
                    monthlyNeedPayParams.m_result.payMon = 0;
                    monthlyNeedPayParams.m_result.tempStayTm = 0;
                    return 0;
                case 4://督办
                    monthlyNeedPayParams.m_result.payMon = 0;
                    monthlyNeedPayParams.m_result.tempStayTm = 0;
                    return 0;
            }
            return 0;
        }

        /// <summary>
        /// Returns 1 when restricted-window minutes are found and 0 otherwise. In nested mode it
        /// sets only tempStayTm, and MonthlyNeedPay prices it. In outer mode it also prices the
        /// minutes and moves the ref entry time.
        /// </summary>
        private int GetLimitFee(MonthlyNeedPayParams monthlyNeedPayParams, ref DateTime NewInTm, DateTime OldOutTime, bool IsInArea, string cdId)
        {
            int leaveTm;
            int InTm = 0;
            // Nested mode: for each closed record after the entry time, it sums the minutes that
            // fall inside the rule's window. Open records (dealTag not 1) are skipped.
            if (IsInArea)
            {
                MonCdInOutInAreaInfoTemp[] _inAreaInfoTemp = monthlyNeedPayParams.DicInArea[cdId];
                for (int i = 0; i < _inAreaInfoTemp.Length; i++)
                {
                    MonCdInOutInAreaInfoTemp monCdInOutInAreaInfoTemp = _inAreaInfoTemp[i];
                    if (monCdInOutInAreaInfoTemp != null && monCdInOutInAreaInfoTemp.inTm > NewInTm && monCdInOutInAreaInfoTemp.dealTag == 1)
                    {
                        // The window table is reloaded for each counted record.
                        DataTable MyDt = monCdKdInfo.GetLimList_AreaRule(monthlyNeedPayParams.AreaRuleModel.RuleId);
                        // Convert.ToInt32 rounds a fractional minute count, while the casts
                        // elsewhere in this class drop the fraction.
                        int totalTm = Convert.ToInt32((monCdInOutInAreaInfoTemp.outTm - monCdInOutInAreaInfoTemp.inTm).TotalMinutes);
                        ExLog.ExceptionLog("车牌" + cdId + "第" + (i + 1).ToString() + "次限行时段,停留时间：" + totalTm);
                        // GetLimitTime returns false when the stay touches a window; only then are
                        // the restricted minutes measured.
                        if (!GetLimitTime(totalTm, monCdInOutInAreaInfoTemp.outTm, monCdInOutInAreaInfoTemp.inTm, MyDt))
                        {
                            leaveTm = GetMonLeaveTimeNew(monCdInOutInAreaInfoTemp.inTm, totalTm, monCdInOutInAreaInfoTemp.outTm, MyDt);
                            ExLog.ExceptionLog("车牌" + cdId + "第" + (i + 1).ToString() + "次限行时段,限行时间：" + leaveTm);
                            if (leaveTm > 0)//超时部分
                            {
                                InTm += leaveTm;
                            }
                        }
                    }
                }
                monthlyNeedPayParams.m_result.tempStayTm = InTm;
                if (monthlyNeedPayParams.m_result.tempStayTm > 0)
                {
                    return 1;
                }
            }
            else
            {
                // Outer mode measures the whole stay from entry to exit, with no nested time taken
                // off.
                int totalTm = Convert.ToInt32((OldOutTime - NewInTm).TotalMinutes);
                DataTable MyDt = monCdKdInfo.GetLimList_AreaRule(monthlyNeedPayParams.AreaRuleModel.RuleId);
                if (!GetLimitTime(totalTm, OldOutTime, NewInTm, MyDt))
                {
                    leaveTm = GetMonLeaveTimeNew(NewInTm, totalTm, OldOutTime, MyDt);
                    ExLog.ExceptionLog("限行时段,需要收费" + cdId + "限行时间：" + leaveTm);
                    if (leaveTm > 0)
                    {
                        monthlyNeedPayParams.m_result.tempStayTm = leaveTm;
                        // Moving the ref entry time back by the restricted minutes gives
                        // GetNewPay_New a start time matching the minutes it charges: 90 minutes
                        // gives now minus 1 h 30 min.
                        NewInTm = DateTime.Now.AddMinutes(-leaveTm);
                        ExLog.ExceptionLog("车牌" + cdId + "限时收费,新的入场时间是" + NewInTm.ToString());
                        monthlyNeedPayParams.m_result.payMon = GetNewPay_New(leaveTm, NewInTm, monthlyNeedPayParams.AreaRuleModel, monthlyNeedPayParams.area1Model.TimeOutPayType);
                        if (monthlyNeedPayParams.m_result.tempStayTm > 0)
                        {
                            return 1;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 全天收费
        /// </summary>
        /// <param name="monthlyNeedPayParams"></param>
        /// <param name="OutAreaInTm">区域外的入场时间</param>
        /// <param name="OldOutTime">出场时间</param>
        /// <param name="IsInArea">是否在区域内</param>
        /// <param name="cdId">卡片号</param>
        /// <returns></returns>
        private static int GetAllDayFee(MonthlyNeedPayParams monthlyNeedPayParams, DateTime OutAreaInTm, DateTime OldOutTime, bool IsInArea, string cdId)
        {
            // Returns 2 and sets tempStayTm when there are chargeable minutes, and returns 0
            // otherwise. The amount is priced later in MonthlyNeedPay.
            int InTm = 0;
            int allTm;
            // Outer mode subtracts closed nested stays after entry from the whole stay. For
            // example, entry 08:00 and exit 12:00 gives 240 minutes, and a nested stay from 09:00
            // to 10:30 takes off 90, leaving 150. Open nested records are not subtracted.
            if (!IsInArea)
            {
                if (monthlyNeedPayParams.DicInArea != null && monthlyNeedPayParams.DicInArea.Count > 0)
                {
                    MonCdInOutInAreaInfoTemp[] _inAreaInfoTemp = monthlyNeedPayParams.DicInArea[cdId];
                    for (int i = 0; i < _inAreaInfoTemp.Length; i++)
                    {
                        MonCdInOutInAreaInfoTemp monCdInOutInAreaInfoTemp = _inAreaInfoTemp[i];
                        if (monCdInOutInAreaInfoTemp != null && monCdInOutInAreaInfoTemp.inTm > OutAreaInTm)
                        {
                            ExLog.ExceptionLog("车牌" + cdId + "第" + (i + 1).ToString() + "次内嵌入场时间" + monCdInOutInAreaInfoTemp.inTm.ToString());
                            if (monCdInOutInAreaInfoTemp.dealTag == 1)
                            {
                                ExLog.ExceptionLog("车牌" + cdId + "第" + (i + 1).ToString() + "次内嵌出场时间" + monCdInOutInAreaInfoTemp.outTm.ToString());
                                InTm += Convert.ToInt32((monCdInOutInAreaInfoTemp.outTm - monCdInOutInAreaInfoTemp.inTm).TotalMinutes);
                            }
                        }
                    }
                }
                ExLog.ExceptionLog("车牌" + cdId + "内嵌停留时间" + InTm.ToString());
                allTm = Convert.ToInt32((OldOutTime - OutAreaInTm).TotalMinutes) - InTm;
                ExLog.ExceptionLog("车牌" + cdId + "地面停留时间" + allTm.ToString());
            }
            else
            {
                // Nested mode: the start was already moved back by MonthlyNeedPay_InArea, so this
                // span equals the nested minutes.
                allTm = Convert.ToInt32((OldOutTime - OutAreaInTm).TotalMinutes);
            }
            ExLog.ExceptionLog("车牌" + cdId + "限制区域收费,全天收费" + allTm.ToString() + "分钟");
            if (allTm > 0)
            {
                monthlyNeedPayParams.m_result.tempStayTm = allTm;
                if (monthlyNeedPayParams.m_result.tempStayTm > 0)
                {
                    return 2;
                }
            }

            return 0;
        }

        /// <summary>
        /// 取得星期限制，判断此车是否限时入场
        /// </summary>
        /// <param name="MyDt">限制表</param>
        /// <param name="dt">时间</param>
        /// <returns>true 不在限制内，false 在限制内</returns>
        public static bool GetLimitDay
            (DataTable MyDt, DateTime dt)
        {
            try
            {
                if (MyDt != null && MyDt.Rows.Count > 0)
                    switch (dt.DayOfWeek.ToString())
                    {
                        case "Monday":
                            if (MyDt.Rows[0]["LimDay"].ToString() == "1")
                            {
                                return false;
                            }
                            else
                                return true;
                        case "Tuesday":
                            if (MyDt.Rows[0]["LimDay"].ToString() == "2")
                            {
                                return false;
                            }
                            else
                                return true;
                        case "Wednesday":
                            if (MyDt.Rows[0]["LimDay"].ToString() == "3")
                            {
                                return false;
                            }
                            else
                                return true;
                        case "Thursday":
                            if (MyDt.Rows[0]["LimDay"].ToString() == "4")
                            {
                                return false;
                            }
                            else
                                return true;
                        case "Friday":
                            if (MyDt.Rows[0]["LimDay"].ToString() == "5")
                            {
                                return false;
                            }
                            else
                                return true;
                        case "Saturday":
                            if (MyDt.Rows[0]["LimDay"].ToString() == "6")
                            {
                                return false;
                            }
                            else
                                return true;
                        case "Sunday":
                            if (MyDt.Rows[0]["LimDay"].ToString() == "7")
                            {
                                return false;
                            }
                            else
                                return true;
                    }
                return true;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return true;
            }
        }

        /// <summary>
        /// 取得时间限制，判断此车是否限时入场
        /// </summary>
        /// <param name="inTm">入场时间</param>
        /// <param name="MyDt">限制表</param>
        /// <returns>true 不在限制内，false 在限制内</returns>
        public static bool GetLimitTime(int LeaveTm, DateTime dt, DateTime inTm, DataTable MyDt)
        {
            try
            {
                if (MyDt != null && MyDt.Rows.Count > 0)
                    switch (dt.DayOfWeek.ToString())
                    {
                        case "Monday":
                            return IsLimitChargeNew(MyDt.Rows[0]["Monday"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries), inTm, MyDt, LeaveTm, dt);
                        case "Tuesday":
                            return IsLimitChargeNew(MyDt.Rows[0]["Tuesday"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries), inTm, MyDt, LeaveTm, dt);
                        case "Wednesday":
                            return IsLimitChargeNew(MyDt.Rows[0]["Wednesday"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries), inTm, MyDt, LeaveTm, dt);
                        case "Thursday":
                            return IsLimitChargeNew(MyDt.Rows[0]["Thursday"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries), inTm, MyDt, LeaveTm, dt);
                        case "Friday":
                            return IsLimitChargeNew(MyDt.Rows[0]["Friday"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries), inTm, MyDt, LeaveTm, dt);
                        case "Saturday":
                            return IsLimitChargeNew(MyDt.Rows[0]["Saturday"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries), inTm, MyDt, LeaveTm, dt);
                        case "Sunday":
                            return IsLimitChargeNew(MyDt.Rows[0]["Sunday"].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries), inTm, MyDt, LeaveTm, dt);
                    }
                return true;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return true;
            }
        }

        /// <summary>
        /// 判断此车在某日开始时间与结束时间之间是否有限制入场
        /// 此车入场时间和限制时段可能是隔日的
        /// </summary>
        /// <param name="Day">限制时段</param>
        /// <param name="inTm">入场时刻</param>
        /// <param name="MyDt">限制表</param>
        /// <returns>true 不在限制内，false 在限制内</returns>
        private static bool IsLimitChargeNew(string[] Day, DateTime inTm, DataTable MyDt, int LeaveTm, DateTime dt)
        {
            try
            {
                if (MyDt != null && MyDt.Rows.Count > 0)
                {
                    TimeSpan TsInTm = inTm.TimeOfDay;
                    TimeSpan TsOutTm = dt.TimeOfDay;
                    // Minutes of the stay left after the entry day ends, and the day count from
                    // it. Entry at 22:00 gives 119 minutes to 23:59:59, so a 180-minute stay
                    // leaves 61 and totalDays is 1.
                    int totalLeaveTm = LeaveTm - (int)(TimeSpan.Parse("23:59:59") - TsInTm).TotalMinutes;
                    int totalDays = totalLeaveTm / 1440 + 1;
                    if (inTm.Date != dt.Date)//隔日
                    {
                        // The loop runs from the entry day (i = 0) to day totalDays inclusive, and
                        // any day that touches its window ends it with false.
                        for (int i = 0; i <= totalDays; i++)
                        {
                            string[] arrLimitList = MyDt.Rows[0][inTm.AddHours(24 * i).DayOfWeek.ToString()].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                            // Entry day: the checks below return false unless entry comes after
                            // both start and end and the start is not later than the end. With
                            // 480|1200, entry at 21:00 moves on to later days, but entry at 07:00
                            // returns false.
                            if (i == 0)
                            {
                                //Day[0]除数这天全天有收费 Day[1]除数这天全天限制 
                                if (arrLimitList[0] == "1439" && arrLimitList[1] == "0")
                                {
                                    continue;
                                }
                                TimeSpan _bgnManthlyTm = DateTime.Parse("00:00:00").AddMinutes(int.Parse(arrLimitList[0])).TimeOfDay;
                                TimeSpan _endManthlyTm = DateTime.Parse("00:00:00").AddMinutes(int.Parse(arrLimitList[1])).TimeOfDay;
                                if (arrLimitList.Length > 2)
                                {
                                    TimeSpan EntryIstm = DateTime.Parse("00:00:00").AddMinutes(int.Parse(arrLimitList[2])).TimeOfDay;//微优惠开始的时间
                                    if (EntryIstm > DateTime.Parse("00:00:00").TimeOfDay && TsInTm > EntryIstm && TsInTm < _endManthlyTm)
                                    {
                                        return false;
                                    }
                                }
                                if (TsInTm <= _bgnManthlyTm)
                                {
                                    return false;
                                }
                                else if (TsInTm <= _endManthlyTm)
                                {
                                    return false;
                                }
                                else if (_bgnManthlyTm < _endManthlyTm)
                                {
                                    if (TsInTm >= _bgnManthlyTm && TsInTm < _endManthlyTm)
                                    {
                                        return false;
                                    }
                                }
                                else if (_bgnManthlyTm > _endManthlyTm)
                                {
                                    if (TsInTm > _bgnManthlyTm)
                                    {
                                        return false;
                                    }

                                }
                            }
                            else if (i == totalDays)//最后一天的收费时长
                            {
                                //Day[0]除数这天全天有收费 Day[1]除数这天全天限制 
                                if (arrLimitList[0] == "1439" && arrLimitList[1] == "0")
                                {
                                    continue;
                                }
                                TimeSpan _bgnManthlyTm = DateTime.Parse("00:00:00").AddMinutes(int.Parse(arrLimitList[0])).TimeOfDay;
                                TimeSpan _endManthlyTm = DateTime.Parse("00:00:00").AddMinutes(int.Parse(arrLimitList[1])).TimeOfDay;
                                if (_bgnManthlyTm < _endManthlyTm)//时间断放在当天
                                {
                                    if (TsOutTm >= _bgnManthlyTm)
                                    {
                                        return false;
                                    }
                                }
                                else if (_bgnManthlyTm > _endManthlyTm)//时间断放在2个（除数）隔日
                                {
                                    if (TsOutTm >= _bgnManthlyTm)
                                    {
                                        return false;
                                    }
                                    if (TsOutTm <= _endManthlyTm)
                                    {
                                        return false;
                                    }
                                    if (TsOutTm >= _endManthlyTm)
                                    {
                                        return false;
                                    }

                                }
                            }
                            else if (i > 0)//过夜天
                            {
                                if (arrLimitList[0] == "1439" && arrLimitList[1] == "0")
                                {
                                    continue;
                                }
                                TimeSpan _bgnManthlyTm = DateTime.Parse("00:00:00").AddMinutes(int.Parse(arrLimitList[0])).TimeOfDay;
                                TimeSpan _endManthlyTm = DateTime.Parse("00:00:00").AddMinutes(int.Parse(arrLimitList[1])).TimeOfDay;
                                if (_bgnManthlyTm != _endManthlyTm)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    else//当日
                    {
                        // Same-day stay with no window today is outside any limit.
                        if (Day[0] == "1439" && Day[1] == "0")
                        {
                            return true;
                        }
                        DateTime dt_beginLimit = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Day[0]));
                        DateTime dt_endLimit = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Day[1]));

                        TimeSpan week0 = dt_beginLimit.TimeOfDay;
                        TimeSpan week1 = dt_endLimit.TimeOfDay;
                        if (Day.Length > 2)
                        {
                            DateTime dt_Benfit = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Day[2]));
                            TimeSpan beginBenfit = dt_Benfit.TimeOfDay;//微优惠开始的时间
                            // Entry after a nonzero benefit start but before the window end counts
                            // as inside the limit.
                            if (beginBenfit > DateTime.Parse("00:00:00").TimeOfDay && TsInTm > beginBenfit && TsInTm < week1)
                            {
                                return false;
                            }
                        }
                        // The stay touches the window if it spans the start or the end, or if
                        // entry or exit falls inside it. A window crossing midnight (start > end)
                        // is inside when the time is at or after the start or before the end. With
                        // 480|1200, 06:00 to 07:30 returns true and 06:00 to 09:00 returns false.
                        if (TsInTm <= week0 && TsOutTm >= week0)
                        {
                            return false;
                        }
                        else if (TsInTm <= week1 && TsOutTm > week1)
                        {
                            return false;
                        }
                        else if (week0 > week1)
                        {
                            if (TsInTm >= week0 || TsInTm < week1)
                            {
                                return false;
                            }
                            if (TsOutTm >= week0 || TsOutTm < week1)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            if (TsInTm >= week0 && TsInTm < week1)
                            {
                                return false;
                            }
                            if (TsOutTm >= week0 && TsOutTm < week1)
                            {
                                return false;
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return true;
            }
        }

        /// <summary>
        /// 取得时间的限制长度
        /// </summary>
        /// <param name="inTm">入场时刻</param>
        /// <param name="leaveTm">入场经过的时间</param>
        /// <param name="NowTm">出场时刻</param>
        /// <param name="MyDt">限制表</param>
        /// <returns>返回限制时段间限的分钟数</returns>
        public static int GetMonLeaveTimeNew(DateTime inTm, int leaveTm, DateTime NowTm, DataTable MyDt)
        {
            try
            {
                if (MyDt != null && MyDt.Rows.Count > 0)
                {
                    int totalDays = 0;
                    int TotalTm = 0;
                    TimeSpan msTm24 = TimeSpan.Parse("23:59:59");
                    // parkDay is the number of stay minutes after the entry day ends; totalDays is
                    // then the number of later calendar days, or 0 for a same-day stay. Entry at
                    // 22:00 with 180 minutes gives parkDay 61 and totalDays 1. Entry at 10:00 with
                    // 60 minutes gives 0.
                    int parkDay = leaveTm - (int)(msTm24 - inTm.TimeOfDay).TotalMinutes;
                    if (parkDay > 0)
                    {
                        totalDays = parkDay / 1440 + 1;
                    }
                    // LimDay "2" makes every helper reset the free-minute count after each day.
                    string LimitDay = "0";
                    if (MyDt.Columns.Contains("LimDay"))
                    {
                        LimitDay = MyDt.Rows[0]["LimDay"].ToString();
                    }
                    string HolidayFree = "0";
                    if (MyDt.Columns.Contains("IsFreeHolidays"))
                    {
                        HolidayFree = MyDt.Rows[0]["IsFreeHolidays"].ToString();
                    }
                    // Free minutes carried from day to day by ref. The middle-day and exit-day
                    // helpers use it to decide whether to charge a whole day.
                    int tempfreeTm = 0;
                    DataTable dt_fete = null;
                    if (HolidayFree.Equals("1"))//节假日免费
                    {
                        dt_fete = feteDayBusiness.GetList(string.Empty).Tables["FeteDayInfo"];
                    }
                    for (int i = 0; i <= totalDays; i++)
                    {
                        //如果为免费时段则不计时
                        if (dt_fete == null || dt_fete.AsEnumerable().Where(C => C["theDay"].ToString() == inTm.AddDays(i).Date.ToString("yyyy-MM-dd")).Count() <= 0)
                        {
                            string[] bothTm = MyDt.Rows[0][inTm.AddDays(i).DayOfWeek.ToString()].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                            TimeSpan week0 = DateTime.Parse("00:00:00").AddMinutes(int.Parse(bothTm[0])).TimeOfDay;
                            TimeSpan week1 = DateTime.Parse("00:00:00").AddMinutes(int.Parse(bothTm[1])).TimeOfDay;
                            // A day whose start equals its end has no window and adds nothing.
                            if (week0 != week1)
                            {
                                //第三个参数如有 则为微优惠的开始时间点
                                TimeSpan dspEntry = new TimeSpan();
                                // Without a third entry dspEntry stays zero, which the first-day
                                // helper treats as no benefit start.
                                if (bothTm.Length > 2)
                                {
                                    dspEntry = DateTime.Parse("00:00:00").AddMinutes(int.Parse(bothTm[2])).TimeOfDay;
                                }

                                // On the entry day TotalTm is assigned rather than added to. With
                                // totalDays 0 the first-day helper handles the whole same-day
                                // stay.
                                if (i == 0)//当天入场记费
                                {
                                    if (week0 < week1)
                                    {
                                        Bgn_less_than_end_fstday(inTm, NowTm, totalDays, ref TotalTm, ref week0, ref week1, dspEntry, ref tempfreeTm, LimitDay);
                                    }
                                    else if (week0 > week1)
                                    {
                                        Bgn_more_than_end_fstday(inTm, NowTm, totalDays, ref TotalTm, ref week0, ref week1, ref tempfreeTm, LimitDay);
                                    }
                                }

                                // The exit day is handled separately only for multi-day stays, and
                                // the days in between use the middle-day helper.
                                if (i == totalDays && totalDays > 0)//当天出场记费
                                {
                                    if (week0 < week1)
                                    {
                                        TotalTm = Bgn_less_than_end_lastday(NowTm, TotalTm, ref week0, ref week1, ref tempfreeTm, LimitDay);
                                    }
                                    else if (week0 > week1)
                                    {
                                        TotalTm = Bgn_more_than_end_lastday(NowTm, TotalTm, ref week0, ref week1, ref tempfreeTm, LimitDay);
                                    }
                                }
                                else if (i > 0 && i < totalDays)
                                {
                                    TotalTm = Bgn_end_middleday(TotalTm, ref week0, ref week1, ref tempfreeTm, LimitDay);
                                }
                            }
                        }
                    }
                    return TotalTm;
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 中间日限制时间
        /// </summary>
        /// <param name="TotalTm"></param>
        /// <param name="week0"></param>
        /// <param name="week1"></param>
        /// <param name="tempfreeTm"></param>
        /// <param name="LimitDay"></param>
        /// <returns></returns>
        private static int Bgn_end_middleday(int TotalTm, ref TimeSpan week0, ref TimeSpan week1, ref int tempfreeTm, string LimitDay)
        {
            TimeSpan msTm = TimeSpan.Parse("00:00:00");
            TimeSpan tsTm23 = TimeSpan.Parse("23:59:59");
            int allTm = 1439;
            // With free minutes already carried, the time before the window (or before the end of
            // a window crossing midnight) may join the free count, and the rest of the day is
            // charged. Otherwise the whole day is charged.
            if (tempfreeTm > 0 && week0 != week1)
            {
                int totalTm = 0;
                int ScendTm = 0;
                if (week0 < week1)
                {
                    totalTm = (int)(week1 - week0).TotalMinutes;//停车需要时间
                    ScendTm = (int)(week0 - msTm).TotalMinutes;//不停车时间
                }
                else if (week0 > week1)
                {
                    // A window crossing midnight is two parts: 1320|360 gives 119 minutes up to
                    // 23:59:59 plus 360 after midnight, 479 in all.
                    totalTm += (int)(tsTm23 - week0).TotalMinutes;
                    totalTm += (int)(week1 - msTm).TotalMinutes;
                    ScendTm = (int)(week1 - msTm).TotalMinutes;
                }
                int tempMaxF = allTm - totalTm;
                if (tempfreeTm + ScendTm < tempMaxF)//如果有选此项，则会有免费时间
                {
                    tempfreeTm += ScendTm;
                    TotalTm += allTm - ScendTm;
                }
                else
                {
                    TotalTm += allTm;
                }
            }
            else
            {
                int totalTm = 0;
                if (week0 < week1)
                {
                    totalTm = (int)(week1 - week0).TotalMinutes;//停车需要时间
                }
                else if (week0 > week1)
                {
                    totalTm += (int)(tsTm23 - week0).TotalMinutes;
                    totalTm += (int)(week1 - msTm).TotalMinutes;
                }
                TotalTm += totalTm;//当日停车费
                tempfreeTm += allTm - totalTm;
            }
            if (TotalTm < 0)
            {
                TotalTm = 0;
            }
            // The free count is reset when nothing was charged, when LimDay is "2", or when it
            // went negative.
            if (TotalTm == 0 || LimitDay == "2" || tempfreeTm < 0)//抬杆免费
            {
                tempfreeTm = 0;
            }

            return TotalTm;
        }

        /// <summary>
        /// 最后一天限制时间
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="TotalTm"></param>
        /// <param name="week0"></param>
        /// <param name="week1"></param>
        /// <param name="tempfreeTm"></param>
        /// <param name="LimitDay"></param>
        /// <returns></returns>
        private static int Bgn_more_than_end_lastday(DateTime dt, int TotalTm, ref TimeSpan week0, ref TimeSpan week1, ref int tempfreeTm, string LimitDay)
        {
            TimeSpan msTm = TimeSpan.Parse("00:00:00");
            TimeSpan tsOutTm = dt.TimeOfDay;
            int allTm = (int)(tsOutTm - msTm).TotalMinutes;
            if (tempfreeTm > 0)
            {
                TotalTm += allTm;
            }
            else
            {
                if (tsOutTm <= week1)
                {
                    int temp = allTm;
                    if (temp >= 0)
                    {
                        TotalTm += temp;//停车费总时长
                    }
                }
                else if (tsOutTm > week0)
                {
                    int temp = (int)(tsOutTm - week0).TotalMinutes;
                    temp += (int)(week1 - msTm).TotalMinutes;
                    if (temp >= 0)
                    {
                        TotalTm += temp;//停车费总时长
                    }
                }
                else if (tsOutTm > week1)
                {
                    int temp = (int)(week1 - msTm).TotalMinutes;
                    if (temp >= 0)
                    {
                        TotalTm += temp;//停车费总时长
                    }
                }
                if (TotalTm < 0)
                {
                    TotalTm = 0;
                }
                // Free minutes grow by the minutes since midnight less the running total, which
                // includes earlier days, floored at zero.
                tempfreeTm += (allTm - TotalTm) < 0 ? 0 : (allTm - TotalTm);
            }
            if (TotalTm == 0 || LimitDay == "2")//抬杆免费
            {
                tempfreeTm = 0;
            }
            return TotalTm;
        }

        /// <summary>
        /// 最后一天限制时间
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="TotalTm"></param>
        /// <param name="week0"></param>
        /// <param name="week1"></param>
        /// <param name="tempfreeTm"></param>
        /// <param name="LimitDay"></param>
        /// <returns></returns>
        private static int Bgn_less_than_end_lastday(DateTime dt, int TotalTm, ref TimeSpan week0, ref TimeSpan week1, ref int tempfreeTm, string LimitDay)
        {
            //停车开始小于停车结束
            TimeSpan msTm = TimeSpan.Parse("00:00:00");
            TimeSpan tsOutTm = dt.TimeOfDay;
            int allTm = (int)(tsOutTm - msTm).TotalMinutes;
            int weekTm = (int)(week1 - week0).TotalMinutes;
            if (tempfreeTm >= (1440 - weekTm))
            {
                TotalTm += allTm;
            }
            else
            {
                GetLastDayTotalTm(ref TotalTm, week0, week1, ref tempfreeTm, tsOutTm, allTm, LimitDay);
            }

            return TotalTm;
        }

        /// <summary>
        /// 最后一天停车计费时长
        /// </summary>
        /// <param name="TotalTm"></param>
        /// <param name="week0"></param>
        /// <param name="week1"></param>
        /// <param name="tempfreeTm"></param>
        /// <param name="TsOutTm"></param>
        /// <param name="allTm"></param>
        /// <param name="LimitDay"></param>
        private static void GetLastDayTotalTm(ref int TotalTm, TimeSpan week0, TimeSpan week1, ref int tempfreeTm, TimeSpan TsOutTm, int allTm, string LimitDay)
        {
            if (TsOutTm <= week1)
            {
                int temp = (int)(TsOutTm - week0).TotalMinutes;
                if (temp >= 0)
                {
                    TotalTm += temp;//停车费总时长
                }
            }
            else
            {
                int temp = (int)(week1 - week0).TotalMinutes;
                if (temp >= 0)
                {
                    TotalTm += temp;//停车费总时长
                }
            }
            if (TotalTm < 0)
            {
                TotalTm = 0;
            }
            // Free minutes grow by the minutes since midnight less the running total, floored at
            // zero.
            tempfreeTm += (allTm - TotalTm) < 0 ? 0 : (allTm - TotalTm);
            if (TotalTm == 0 || LimitDay == "2")//抬杆免费
            {
                tempfreeTm = 0;
            }
        }

        /// <summary>
        /// 第一天限制时间
        /// </summary>
        /// <param name="inTm"></param>
        /// <param name="dt"></param>
        /// <param name="parkDay"></param>
        /// <param name="TotalTm"></param>
        /// <param name="week0"></param>
        /// <param name="week1"></param>
        /// <param name="dspEntry"></param>
        /// <param name="tempfreeTm"></param>
        /// <param name="LimitDay"></param>
        private static void Bgn_less_than_end_fstday(DateTime inTm, DateTime dt, int parkDay, ref int TotalTm, ref TimeSpan week0, ref TimeSpan week1, TimeSpan dspEntry, ref int tempfreeTm, string LimitDay)
        {
            TimeSpan maxTs = TimeSpan.Parse("23:59:59");
            TimeSpan tsInTm = inTm.TimeOfDay;
            TimeSpan tsOutTm = dt.TimeOfDay;
            if (parkDay > 0)
            {
                if (week0 <= tsInTm)
                {
                    TotalTm = (int)(week1 - tsInTm).TotalMinutes;
                }
                else
                {
                    TotalTm = (int)(week1 - week0).TotalMinutes;
                }
                TotalTm = TotalTm < 0 ? 0 : TotalTm;
                int allTm = (int)(maxTs - tsInTm).TotalMinutes;
                if (tsInTm <= week0)
                {
                    tempfreeTm = 1439;
                }
                else
                {
                    tempfreeTm = allTm - TotalTm;//另外一段时间停车免费
                }
            }
            else
            {
                // Same-day stay: exit before the start but entry at or after a nonzero benefit
                // start charges the whole stay.
                int allTm = (int)(tsOutTm - tsInTm).TotalMinutes;//停车总时间
                if (tsOutTm < week0 && tsInTm >= dspEntry && dspEntry > DateTime.Parse("00:00:00").TimeOfDay)
                {
                    TotalTm = allTm;
                }
                else
                {
                    // Otherwise exit is clipped to the window end and the charge runs from entry
                    // or window start to it. With 480|1200, 07:00 to 09:00 gives 60, 19:00 to
                    // 21:00 gives 60, and 05:00 to 07:00 is negative, so TotalTm keeps its
                    // incoming 0.
                    if (tsOutTm > week1)
                    {
                        tsOutTm = week1;
                    }
                    if (tsInTm > week0 || (tsInTm >= dspEntry && dspEntry > DateTime.Parse("00:00:00").TimeOfDay))
                    {
                        int temp = (int)(tsOutTm - tsInTm).TotalMinutes;
                        if (temp >= 0)
                        {
                            TotalTm = temp;
                        }
                    }
                    else
                    {
                        int temp = (int)(tsOutTm - week0).TotalMinutes;
                        if (temp >= 0)
                        {
                            TotalTm = temp;
                        }
                    }
                }
                tempfreeTm = allTm - TotalTm;//另一段时间段免费
            }
            if (TotalTm < 0)
            {
                TotalTm = 0;
            }
            if (TotalTm == 0 || LimitDay == "2")//“免费抬杆”为“每周单次免费”时抬杆免费
            {
                tempfreeTm = 0;
            }
        }

        /// <summary>
        /// Entry day with a window crossing midnight, for example 22:00–06:00. A multi-day stay
        /// entering at 05:00 charges 60 + 119, entering at 23:00 charges 59, and entering at 12:00
        /// charges the 119 from 22:00 to 23:59:59.
        /// </summary>
        private static void Bgn_more_than_end_fstday(DateTime inTm, DateTime dt, int parkDay, ref int TotalTm, ref TimeSpan week0, ref TimeSpan week1, ref int tempfreeTm, string LimitDay)
        {
            TimeSpan maxTs = TimeSpan.Parse("23:59:59");
            TimeSpan tsInTm = inTm.TimeOfDay;
            TimeSpan tsOutTm = dt.TimeOfDay;
            if (parkDay > 0)
            {
                int temp = 0;
                if (tsInTm < week1)
                {
                    temp = (int)(week1 - tsInTm).TotalMinutes;
                    temp += (int)(maxTs - week0).TotalMinutes;
                }
                else if (tsInTm > week0)
                {
                    temp = (int)(maxTs - tsInTm).TotalMinutes;
                }
                else if (tsInTm < week0)
                {
                    temp = (int)(maxTs - week0).TotalMinutes;
                }
                if (temp >= 0)
                {
                    TotalTm = temp;
                }
                int allTm = (int)(maxTs - tsInTm).TotalMinutes;
                tempfreeTm = allTm - TotalTm;//另一段时间段免费
            }
            else
            {
                int temp = 0;
                int allTm = (int)(tsOutTm - tsInTm).TotalMinutes;
                // Same-day stay. A stay wholly before the window end or wholly after its start is
                // charged in full. For 05:00 to 07:00 only the 60 minutes before 06:00 are
                // charged. For 12:00 to 14:00 the span is negative and nothing is added.
                if (tsInTm < week1 && tsOutTm < week1)
                {
                    temp = allTm;//全程免费
                }
                else if (tsInTm > week0 && tsOutTm > week0)
                {
                    temp = allTm;//全程免费
                }
                else if (tsInTm < week0 && tsOutTm > week1 && tsOutTm < week0)
                {
                    temp = (int)(week1 - tsInTm).TotalMinutes;//出场在23：59：59后，入场时间在这天00：00：00前的免费停车时间
                }
                else if (tsInTm < week1 && tsOutTm > week1 && tsOutTm > week0)
                {
                    temp = (int)(week1 - tsInTm).TotalMinutes;//入场在停车时间内，出场时间为隔日
                    temp += (int)(tsOutTm - week0).TotalMinutes;
                }
                else if (tsInTm > week1 && tsOutTm > week0)
                {
                    temp += (int)(tsOutTm - week0).TotalMinutes;
                }
                if (temp >= 0)
                {
                    TotalTm = temp;
                }
                // The rest of the stay is recorded as free minutes.
                tempfreeTm = allTm - TotalTm;//另一段时间段免费
            }
            if (TotalTm <= 0)
            {
                TotalTm = 0;
            }
            if (TotalTm == 0 || LimitDay == "2")//抬杆免费
            {
                tempfreeTm = 0;
            }
        }

        /// <summary>
        /// 计算出的收费<=0元时，自动结算
        /// </summary>
        /// <param name="CouponMon">优惠金额</param>
        /// <param name="cdId">卡片号</param>
        /// <param name="devAdr">出场设备地址</param>
        /// <param name="parkId">车场ID</param>
        /// <param name="payMode">支付方式</param>
        public void AutoPaySuccess_Finish(decimal CouponMon, string cdId, string devAdr, string parkId, int payMode = 6)//支付后结算
        {
            // The record is fetched with the fixed selector 2 and the car park ID.
            PMS.Model.parkCharges.TmpCdInOutInfoTemp model = tmpCdInOutInfoTemp.GetModelDescId(cdId, 2, parkId);
            PMS.BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm par = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm
            {
                areaKd2ID = string.Empty,
                userCode = PMS.Common.MyVar.userCode,
                userType = "2",
            };
            model.payPcAdr = "服务器";
            model.payTag = payMode;
            DateTime dt = DateTime.Now;
            // A year below 2000 is treated as unset; a default DateTime has year 1. Such dates are
            // filled with the current time so the settled record has real deadline, exit and pay
            // times.
            if (model.deadline.Year < 2000)
            {
                model.deadline = dt;
            }
            if (model.outTm.Year < 2000)
            {
                model.outTm = dt;
            }
            if (model.payTm.Year < 2000)
            {
                model.payTm = dt;
            }
            model.outDevAdr = devAdr;
            // The coupon amount is passed as the first argument, with the confirm parameters built
            // above.
            tmpCdInOutInfoTemp.TmpCdPayConfirm(CouponMon, 0, model, par, false, "");
        }
    }
}
