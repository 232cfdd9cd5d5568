/*
 * Works out what a monthly-card vehicle owes at exit. MonthlyNeedPay sends PaytmType 1, 3 and 5 to
 * an after-entry routine, 4 to a first-exit routine and 2 to a day-rental routine. When none of
 * those charges, it checks restricted time periods, then a restricted area, then an overstay, in
 * that order. Each fee is priced with the inherited GetNewPay and then reduced by a merchant
 * coupon. Results pass back through the shared Pay_Result (payMon, couponMon, tempStayTm) and
 * through the ref parameters NewInTm, StayOverTime and RateID, which later steps read, so the
 * order of calls matters. A fee fully covered by coupons is confirmed at once through
 * AutoPaySuccess_Finish, and a separate routine turns an expired monthly stay into a
 * temporary-card record.
 */
using System;
using System.Linq;
using PMS.Model.parkCharges;
using PMS.Common;
using Common;
using System.Data;
using PMS.Model.businessSetting;
using PMS.BLL.businessSetting;
using PMS.BLL.parkCharges;
using PMS.Model.areaSetting;
using PMS.BLL.areaSetting;

namespace PMS.BLL.Payment
{
    /// <summary>
    /// 月卡收费
    /// </summary>
    public class PaymentByMonthly : PaymentBase
    {
        /// <summary>
        /// Single shared instance. This class declares no instance fields of its own, so per-call
        /// state travels in Pay_Result and the ref parameters.
        /// </summary>
        public static readonly PaymentByMonthly instance = new PaymentByMonthly();

        /// <summary>
        /// Supplies the limit table read in MonthlyNeedPay through GetLimList with the card's
        /// kd_id. Its first row holds one '|'-separated window per weekday column, plus optional
        /// LimDay and IsFreeHolidays columns.
        /// </summary>
        static MonCdKdInfoBusiness monCdKdInfo = new MonCdKdInfoBusiness();

        /// <summary>
        /// Used only by TmpCdToMonthInOutInfoTemp to add, reread and update the temporary-card
        /// record created when a monthly card has expired. AutoPaySuccess_Finish uses the
        /// separately named tmpCdInOutInfoTemp member instead.
        /// </summary>
        static PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempBusiness = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();

        /// <summary>
        /// Holiday source, read by GetMonLeaveTimeNew only when the limit table's IsFreeHolidays
        /// value is "1". Dates listed in its theDay column contribute no charged minutes.
        /// </summary>
        static FeteDayInfoBusiness feteDayBusiness = new FeteDayInfoBusiness();
        /// <summary>
        /// 月卡超过有效期转临时卡
        /// </summary>
        /// <param name="Plate"></param>
        /// <param name="ov_tm"></param>
        /// <param name="tmpCdInOutInfoTempModel"></param>
        /// <param name="ParkID"></param>
        /// <returns></returns>
        public bool TmpCdToMonthInOutInfoTemp(string Plate, DateTime ov_tm, ref PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, string ParkID)
        {
            // Any exception while reading or writing the records is logged and reported as false,
            // so a false result does not tell the caller whether a record was missing or a write
            // failed.
            try
            {
                // Takes the latest monthly in/out record for this plate and park. When none exists
                // the method returns false and leaves the caller's model untouched.
                PMS.Model.parkCharges.MonCdInOutInfoTemp monModel = monCdInOutInfoTemp.GetModelDesc(Plate, ParkID);
                if (monModel != null)
                {
                    // The card id and entry picture are copied before the expiry-year check. A
                    // false return from that check therefore still leaves these two fields set on
                    // the caller's ref model.
                    tmpCdInOutInfoTempModel.cd_id = monModel.cdId;
                    tmpCdInOutInfoTempModel.inPic = monModel.inPic;
                    // An expiry whose year is before 2000 is treated as an unset date. It is
                    // logged and rejected before anything is written.
                    if (ov_tm.Date.Year < 2000)
                    {
                        ExLog.ExceptionLog("月卡转临时卡异常：有效期截至时间变成" + ov_tm.Date.ToString() + "不处理");
                        return false;
                    }
                    // The temporary serial number is the monthly serial with a TP prefix, which
                    // links the new record to the monthly one it replaces.
                    tmpCdInOutInfoTempModel.serialNum = "TP" + monModel.serialNum;
                    // The temporary stay starts at the midnight after the expiry day. For example,
                    // an expiry at 15:30 gives an inTm of 00:00 on the following day, so the last
                    // valid day is not charged as temporary time.
                    tmpCdInOutInfoTempModel.inTm = ov_tm.Date.AddDays(1).Date;//精度日
                    tmpCdInOutInfoTempModel.inUserCode = "1";//系统生成
                    tmpCdInOutInfoTempModel.inDevAdr = monModel.inDevAdr;//入场设备
                    tmpCdInOutInfoTempModel.inCarNo = monModel.inCarNo;
                    tmpCdInOutInfoTempModel.remarks = "";
                    tmpCdInOutInfoTempModel.parkId = monModel.ParkID;

                    tmpCdInOutInfoTempBusiness.Add(tmpCdInOutInfoTempModel);
                    // Keeps a reference to the inserted object, because the next line replaces the
                    // ref variable with whatever the reread returns.
                    PMS.Model.parkCharges.TmpCdInOutInfoTemp addedModel = tmpCdInOutInfoTempModel;
                    // The stored record is read back by card id and park so that the stored
                    // version drives the update and the monthly closing below. When the reread
                    // returns null, the inserted object is used instead.
                    tmpCdInOutInfoTempModel = tmpCdInOutInfoTempBusiness.GetModel(monModel.cdId, monModel.ParkID);
                    if (tmpCdInOutInfoTempModel != null)//会校验入场业务是否已完成
                    {
                        tmpCdInOutInfoTempBusiness.Update(tmpCdInOutInfoTempModel);//入场业务完成
                    }
                    else
                    {
                        tmpCdInOutInfoTempModel = addedModel;
                    }
                    monModel.serialNum = monModel.serialNum;
                    // The monthly record is closed at the temporary record's inTm, so the monthly
                    // stay ends exactly where the temporary stay begins. payTm and deadline take
                    // the same moment.
                    monModel.outTm = tmpCdInOutInfoTempModel.inTm;
                    monModel.payTm = monModel.outTm;
                    monModel.deadline = monModel.outTm;
                    monModel.outDevAdr = tmpCdInOutInfoTempModel.outDevAdr;
                    // dealTag 1 and the remark mark the monthly record as handed over to the
                    // temporary card. The record is then written back.
                    monModel.dealTag = 1;
                    monModel.remarks = "月租出口过期转临时";
                    monCdInOutInfoTemp.Update(monModel);
                    // True means the temporary record was added and the monthly record was updated
                    // without any exception.
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("月卡转临时卡异常：" + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 入场寻找区外模板
        /// </summary>
        /// <returns></returns>
        private string GetTempPayMon(Pay_Result m_result, DateTime NewInTm, DateTime NewOutTm, AreaKd1 area1Model, string RateID)
        {
            // Converts the stay to whole minutes. Convert.ToInt32 rounds the fractional minutes to
            // the nearest integer, with halves going to the even value, instead of truncating:
            // 89.5 minutes become 90 and 90.5 become 90.
            int StayTime = Convert.ToInt32((NewOutTm - NewInTm).TotalMinutes);
            // An interval whose exit is not after its entry is charged as one minute, so GetNewPay
            // always receives a positive duration.
            if (StayTime <= 0)
            {
                StayTime = 1;
            }
            m_result.tempStayTm = StayTime;
            // Re-anchors the stay so it ends now: a 90-minute stay is priced as running from 90
            // minutes ago until now. NewInTm is a value parameter here, so the caller's entry time
            // does not change.
            NewInTm = DateTime.Now.AddMinutes(-StayTime);
            /////计算月租外停留时间该交费用
            m_result.payMon = GetNewPay(ref RateID, StayTime, NewInTm, area1Model);
            // RateID goes to GetNewPay by ref and may be replaced there. Returning it lets callers
            // keep the rate that was actually used for pricing.
            return RateID;
        }

        /// <summary>
        /// 月卡缴费
        /// </summary>
        /// <param name="m_result"></param>
        /// <param name="payTag"></param>
        /// <param name="NewInTm"></param>
        /// <param name="monCdBscInfoModel"></param>
        /// <param name="StayOverTime"></param>
        /// <param name="area1Model"></param>
        /// <param name="RateID"></param>
        /// <param name="isCalFee"></param>
        /// <returns></returns>
        public int MonthlyNeedPay(Pay_Result m_result, int payTag, ref DateTime NewInTm, MonCdBscInfo monCdBscInfoModel, ref int StayOverTime, AreaKd1 area1Model, ref string RateID, bool isCalFee = true)
        {
            // The coupon parameters capture the entry time as it is on arrival. Later changes made
            // to NewInTm through ref by the helpers do not reach them, because DateTime is copied
            // by value.
            PaymentByCoupon.CouponParams param = new PaymentByCoupon.CouponParams { deadline = NewInTm, payTag = payTag, inCarNo = m_result.strplateno, inTm = NewInTm, serialNum = m_result.serialNum };//优惠入场参数
            // One timestamp is used for the total stay and the limit checks, so both see the same
            // exit moment. Helpers that read DateTime.Now themselves may differ from it by the
            // time already spent.
            DateTime NowTm = DateTime.Now;//真实出场时间
            // Codes returned here: 0 free exit, 1 restricted-period fee, 2 restricted-area or
            // overstay fee, 3 after-entry or first-exit fee, 4 day-rental fee, 6 fee covered by
            // coupons and payment confirmed. 200, 201 and 202 are balance outcomes for PaytmType 5
            // and 6.
            int Result = 0;
            // PaytmType 1, 3 and 5 share the after-entry routine. It charges only when
            // Pay_Result.inUserCode is set and not "0"; otherwise it returns 0 and the checks
            // further down run instead.
            if (m_result.PaytmType == 1 || m_result.PaytmType == 3 || m_result.PaytmType == 5)
            {
                #region 先进后缴---后进场先收费/出场收费
                Result = AfterEntryToPay(m_result, ref NewInTm, monCdBscInfoModel, ref StayOverTime, area1Model, ref RateID, param);
                #endregion
            }
            else if (m_result.PaytmType == 4)
            {
                ///防止之前的车未被放行，再次进场后仍旧检查到该记录，收费的时候金额并非最新的
                Result = FirstExitToPayAll(m_result, NewInTm, monCdBscInfoModel, ref StayOverTime, area1Model, ref RateID, param, NowTm);
            }
            else if (m_result.PaytmType == 2)
            {
                ///其他时候计算机管理的方式都是周一到周日，所以日租车收费模式不适合，需要单独添加计费模式
                Result = DayMonthlyToPay(m_result, NewInTm, ref StayOverTime, RateID, area1Model.ParkID);
            }
            // A positive code from any of the three special modes ends the calculation here. The
            // restricted-period, area and overstay checks below run only when those modes produced
            // 0, or when PaytmType matched none of them.
            if (Result > 0)
            {
                // For PaytmType 5 a fee becomes a balance decision instead of being returned as
                // the mode's own code.
                if (m_result.PaytmType == 5)
                {
                    // The alarm test comes first. With AlarmMon 10 and LeftMon 8 the result is 201
                    // even when the balance would cover the fee, and an AlarmMon of 0 disables the
                    // alarm entirely. Next, a fee larger than LeftMon gives 202, and anything else
                    // gives 200.
                    if (monCdBscInfoModel.AlarmMon > 0 && monCdBscInfoModel.LeftMon <= monCdBscInfoModel.AlarmMon)
                    {
                        ///余额不足报警
                        return 201;
                    }
                    else if (m_result.payMon > monCdBscInfoModel.LeftMon)
                    {
                        ///月卡忘带减余额
                        return 202;
                    }
                    else
                        return 200;///需要缴费
                }
                else
                {
                    return Result;
                }
            }
            // Total stay runs from the possibly shifted NewInTm to NowTm. An entry at or after now
            // gives zero or less, which means nothing is owed in any mode below.
            int totalST = Convert.ToInt32((NowTm - NewInTm).TotalMinutes);
            if (totalST <= 0)
            {
                return 0;
            }
            // PaytmType 6 prices the whole stay with no limit windows. Once the stay is positive
            // it always ends in 200, 201 or 202, using the same alarm-then-balance order as
            // PaytmType 5.
            if (m_result.PaytmType == 6)
            {
                // Uses the GetNewPay overload without an area model, unlike the overstay branch
                // and GetTempPayMon.
                decimal onemon = GetNewPay(ref RateID, totalST, NewInTm);
                m_result.payMon = onemon;
                m_result.tempStayTm = totalST;
                if (monCdBscInfoModel.AlarmMon > 0 && monCdBscInfoModel.LeftMon <= monCdBscInfoModel.AlarmMon)
                {
                    return 201;
                }
                else if (onemon > monCdBscInfoModel.LeftMon)
                {
                    return 202;
                }
                else
                    return 200;
            }
            DataTable MyDt = new DataTable();
            // Restricted periods are examined only while StayOverTime is not positive.
            // StayOverTime also serves as the marker that an earlier step has already priced and
            // discounted a fee.
            if (StayOverTime <= 0)
            {
                ///限行不影响入场区域内收费
                MyDt = monCdKdInfo.GetLimList(monCdBscInfoModel.kd_id);
                // Passes totalST as the stay length. When this call finds charged minutes it sets
                // payMon and tempStayTm, and when the fee is positive it also sets couponMon and
                // StayOverTime. With isCalFee true it also shifts NewInTm through ref.
                CalLimitMonthlyAmount(m_result, ref NewInTm, monCdBscInfoModel, ref StayOverTime, ref RateID, isCalFee, param, MyDt, NowTm, totalST);
                if (m_result.payMon > 0)
                {
                    #region 优惠
                    decimal RealSum = m_result.payMon;
                    bool canCoupon = true;
                    // CalLimitMonthlyAmount sets StayOverTime exactly when it discounted a fee
                    // itself. StayOverTime > 0 therefore means the coupon was already applied: its
                    // couponMon is reused and payMon stays as it is. Otherwise the coupon service
                    // is asked now.
                    decimal gainCouponSum = StayOverTime > 0 ? m_result.couponMon : PaymentByCoupon.instance.GetMerchantCouponMon_New(ref RealSum, StayOverTime, param, RateID, 0, area1Model, ref canCoupon);
                    m_result.couponMon = gainCouponSum;
                    // GetMerchantCouponMon_New may lower RealSum itself, and then RealSum is taken
                    // as final. Otherwise the returned coupon is subtracted and floored at zero: a
                    // fee of 10 with a coupon of 3 gives 7, and with a coupon of 15 gives 0.
                    if (RealSum < m_result.payMon || StayOverTime > 0)
                        m_result.payMon = RealSum;
                    else
                        m_result.payMon = RealSum - gainCouponSum > 0 ? RealSum - gainCouponSum : 0;
                    ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "//优惠后金额" + m_result.payMon.ToString() + "元//优惠了金额" + gainCouponSum.ToString() + "元");
                    #endregion
                    // A remaining fee returns 1. A fee fully covered by coupons is confirmed at
                    // once through AutoPaySuccess_Finish with the coupon total, and the vehicle is
                    // released with 6.
                    if (m_result.payMon > 0)
                        return 1;//需要缴费
                    else
                    {
                        AutoPaySuccess_Finish(gainCouponSum, monCdBscInfoModel.cdId, m_result.devAdr, area1Model.ParkID);
                        return 6;//减完优惠金额后不需要缴费，直接放行
                    }
                }
            }

            #region 限制区域
            // The restricted-area check runs only for payTag 0, and only when the period check
            // priced nothing. The period check would have set StayOverTime if it had charged.
            if (payTag == 0 && StayOverTime <= 0)///StayOverTime<=0 限行区域不计算--此处事先不取消则异常，预缴后进场影响计费
            {
                // Prices the minutes that GetPlateAreaStayTime reports for this plate, device and
                // addMsg1. Coupons are applied inside that call, and the StayOverTime test below
                // then stops a second discount.
                CalLimitAreaMonthlyAmount(m_result, ref NewInTm, monCdBscInfoModel, ref StayOverTime, ref RateID, isCalFee, param);
                if (m_result.payMon > 0)
                {
                    #region 优惠
                    bool canCoupon = true;
                    decimal RealSum = m_result.payMon;
                    decimal gainCouponSum = StayOverTime > 0 ? m_result.couponMon : PaymentByCoupon.instance.GetMerchantCouponMon_New(ref RealSum, StayOverTime, param, RateID, 0, area1Model, ref canCoupon);
                    m_result.couponMon = gainCouponSum;
                    if (RealSum < m_result.payMon || StayOverTime > 0)
                        m_result.payMon = RealSum;
                    else
                        m_result.payMon = RealSum - gainCouponSum > 0 ? RealSum - gainCouponSum : 0;
                    ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "//优惠后金额" + m_result.payMon.ToString() + "元//优惠了金额" + gainCouponSum.ToString() + "元");
                    #endregion
                    // Uses the same outcome rule as the period branch, but a remaining fee returns
                    // 2 instead of 1.
                    if (m_result.payMon > 0)
                        return 2;//需要缴费
                    else
                    {
                        AutoPaySuccess_Finish(gainCouponSum, monCdBscInfoModel.cdId, m_result.devAdr, area1Model.ParkID);
                        return 6;//减完优惠金额后不需要缴费，直接放行
                    }
                }
            }
            #endregion

            // An overstay that reaches this point was passed in by the caller or left by the
            // day-rental routine, and no branch above priced it. It is charged by the minute using
            // the area model.
            if (StayOverTime > 0)
            {
                int newLeaveTm = StayOverTime;
                if (newLeaveTm > 0)
                {
                    m_result.tempStayTm = newLeaveTm;
                    // With isCalFee false, payMon is not recomputed. Whatever Pay_Result already
                    // holds is discounted and judged as it stands.
                    if (isCalFee)
                    {
                        ///新的入场时间从现在开始计算
                        NewInTm = DateTime.Now.AddMinutes(-newLeaveTm);
                        ///防止漏减1分钟对应的费率
                        m_result.payMon = GetNewPay(ref RateID, newLeaveTm, NewInTm, area1Model);
                    }
                    if (m_result.payMon > 0)
                    {
                        #region 优惠
                        bool canCoupon = true;
                        decimal RealSum = m_result.payMon;
                        // Unlike the two branches above, this one never reuses couponMon: the
                        // coupon service is always called for this fee.
                        decimal gainCouponSum = PaymentByCoupon.instance.GetMerchantCouponMon_New(ref RealSum, StayOverTime, param, RateID, 0, area1Model, ref canCoupon);
                        m_result.couponMon = gainCouponSum;
                        if (RealSum < m_result.payMon)
                            m_result.payMon = RealSum;
                        else
                            m_result.payMon = RealSum - gainCouponSum > 0 ? RealSum - gainCouponSum : 0;
                        ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "//优惠后金额" + m_result.payMon.ToString() + "元//优惠了金额" + gainCouponSum.ToString() + "元");
                        #endregion
                        if (m_result.payMon > 0)
                            return 2;//需要缴费
                        else
                        {
                            AutoPaySuccess_Finish(gainCouponSum, monCdBscInfoModel.cdId, m_result.devAdr, area1Model.ParkID);
                            return 6;//减完优惠金额后不需要缴费，直接放行
                        }
                    }
                }
            }
            // Reached when no branch produced a positive fee.
            return 0;//不需要缴费直接放行
        }

        /// <summary>
        /// 日租费用
        /// </summary>
        /// <param name="m_result"></param>
        /// <param name="NewInTm"></param>
        /// <param name="StayOverTime"></param>
        /// <param name="RateID"></param>
        /// <param name="parkId"></param>
        /// <returns></returns>
        public int DayMonthlyToPay(Pay_Result m_result, DateTime NewInTm, ref int StayOverTime, string RateID, string parkId)
        {
            // payMon is cleared first so that a stale amount left in Pay_Result cannot produce
            // code 4.
            m_result.payMon = 0;
            // A RateID of one character or less is skipped. CalDayMonthlyAmount parses the text
            // after the first character as a rate list id, which needs at least one more
            // character.
            if (RateID.Length > 1)
            {
                PMS.Model.parkCharges.MonCdInOutInfoTemp MonCdInOutInfoTempModelOld = new PMS.Model.parkCharges.MonCdInOutInfoTemp();
                // Looks up an earlier monthly record for this plate and park on the entry date,
                // formatted yyyy-MM-dd. When one exists, the amount it already charged counts
                // against the first day's cap; null means no cap is applied.
                MonCdInOutInfoTempModelOld = monCdInOutInfoTemp.GetModel_NowDate(m_result.strplateno, NewInTm.Date.ToString("yyyy-MM-dd"), parkId);
                // StayOverTime is always overwritten with the returned value. That value can be a
                // computed stay length even when payMon stays 0, and MonthlyNeedPay's overstay
                // branch then sees it.
                StayOverTime = CalDayMonthlyAmount(m_result, NewInTm, StayOverTime, RateID, MonCdInOutInfoTempModelOld);
                if (m_result.payMon > 0)
                {
                    return 4;
                }
            }
            return 0;
        }
        public int FirstExitToPayAll(Pay_Result m_result, DateTime NewInTm, MonCdBscInfo monCdBscInfoModel, ref int StayOverTime, AreaKd1 area1Model, ref string RateID, PaymentByCoupon.CouponParams param, DateTime NowTm)
        {
            string message = string.Empty;
            // The stay from NewInTm to NowTm is charged only when IsMorethanSpaces_New returns
            // false; a true result returns 0 without any fee. The message filled in by that call
            // is not read here.
            if (!monCdBscInfo.IsMorethanSpaces_New(monCdBscInfoModel.cdId, monCdBscInfoModel.orderId, ref message, m_result.devAdr, 4, "", area1Model.ParkID))
            {
                // GetTempPayMon stores the priced minutes in tempStayTm. Those minutes become
                // StayOverTime, which the coupon service receives as the stay length.
                RateID = GetTempPayMon(m_result, NewInTm, NowTm, area1Model, RateID);
                if (m_result.payMon > 0)
                {
                    StayOverTime = m_result.tempStayTm;
                    #region 优惠
                    bool canCoupon = true;
                    decimal RealSum = m_result.payMon;
                    decimal gainCouponSum = PaymentByCoupon.instance.GetMerchantCouponMon_New(ref RealSum, StayOverTime, param, RateID, 0, area1Model, ref canCoupon);
                    m_result.couponMon = gainCouponSum;
                    if (RealSum < m_result.payMon)
                        m_result.payMon = RealSum;
                    else
                        m_result.payMon = RealSum - gainCouponSum > 0 ? RealSum - gainCouponSum : 0;
                    ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "优惠后金额" + m_result.payMon.ToString() + "元");
                    #endregion
                    if (m_result.payMon > 0)
                        return 3;//需要缴费
                    else
                    {
                        AutoPaySuccess_Finish(gainCouponSum, monCdBscInfoModel.cdId, m_result.devAdr, area1Model.ParkID);
                        return 6;//减完优惠金额后不需要缴费，直接放行
                    }
                }
            }
            return 0;
        }

        public int AfterEntryToPay(Pay_Result m_result, ref DateTime NewInTm, MonCdBscInfo monCdBscInfoModel, ref int StayOverTime, AreaKd1 area1Model, ref string RateID, PaymentByCoupon.CouponParams param)
        {
            ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "缴费模式" + m_result.PaytmType.ToString());

            // Only a non-empty inUserCode other than "0" is charged here. Any other value returns
            // 0 so that MonthlyNeedPay continues with its own checks.
            if (!string.IsNullOrEmpty(m_result.inUserCode) && m_result.inUserCode != "0")
            {
                DateTime NowTm = DateTime.Now;
                // With inUserCode "3", the recorded deadline replaces one end of the interval. For
                // PaytmType 3 it becomes the start, so the charge runs from the deadline to now;
                // for 1 and 5 it becomes the end, so the charge runs from entry to the deadline.
                // Other inUserCode values charge from entry to now.
                if (m_result.inUserCode == "3")
                {
                    if (m_result.PaytmType == 3)
                    {
                        // NewInTm is a ref parameter, so the caller's entry time also moves to the
                        // deadline.
                        NewInTm = Convert.ToDateTime(m_result.deadline);
                        ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "先出场缴费，状态：" + m_result.inUserCode + "，缴费开始时间：" + m_result.deadline);
                    }
                    else if (m_result.PaytmType == 1 || m_result.PaytmType == 5)
                    {
                        NowTm = Convert.ToDateTime(m_result.deadline);
                        ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "后入场缴费，状态：" + m_result.inUserCode + "，缴费截至时间：" + m_result.deadline);
                    }
                }
                // GetTempPayMon re-anchors the interval to end now before pricing. Only its length
                // carries over, whichever end was replaced.
                RateID = GetTempPayMon(m_result, NewInTm, NowTm, area1Model, RateID);
                if (m_result.payMon > 0)
                {
                    // Passing the priced minutes on as StayOverTime keeps the coupon call
                    // consistent with the fee it discounts.
                    StayOverTime = m_result.tempStayTm;
                    #region 优惠
                    bool canCoupon = true;
                    decimal RealSum = m_result.payMon;
                    decimal gainCouponSum = PaymentByCoupon.instance.GetMerchantCouponMon_New(ref RealSum, StayOverTime, param, RateID, 0, area1Model, ref canCoupon);
                    m_result.couponMon = gainCouponSum;
                    if (RealSum < m_result.payMon)
                        m_result.payMon = RealSum;
                    else
                        m_result.payMon = RealSum - gainCouponSum > 0 ? RealSum - gainCouponSum : 0;
                    ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "//优惠后金额" + m_result.payMon.ToString() + "元//优惠了金额" + gainCouponSum.ToString() + "元");
                    #endregion
                    if (m_result.payMon > 0)
                        return 3;//需要缴费
                    else
                    {
                        AutoPaySuccess_Finish(gainCouponSum, monCdBscInfoModel.cdId, m_result.devAdr, area1Model.ParkID);
                        return 6;//减完优惠金额后不需要缴费，直接放行
                    }
                }
            }

            return 0;
        }

        private void CalLimitAreaMonthlyAmount(Pay_Result m_result, ref DateTime NewInTm, MonCdBscInfo monCdBscInfoModel, ref int StayOverTime, ref string RateID, bool isCalFee, PaymentByCoupon.CouponParams param)
        {
            // Minutes this plate spent in a restricted area. Zero or less means no restricted-area
            // charge, and Pay_Result, NewInTm and StayOverTime stay unchanged.
            int PlateLimitTime = monCdBscInfo.GetPlateAreaStayTime(m_result.strplateno, m_result.devAdr, monCdBscInfoModel.addMsg1);
            if (PlateLimitTime > 0)
            {
                m_result.tempStayTm = PlateLimitTime;
                if (isCalFee)
                {
                    // Re-anchors the charged minutes to end now. NewInTm is ref, so the caller
                    // also sees the new entry time.
                    NewInTm = DateTime.Now.AddMinutes(-PlateLimitTime);
                    ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "限制区域收费,新的入场时间是" + NewInTm.ToString());
                    // Priced without an area model, like the restricted-period branch.
                    m_result.payMon = GetNewPay(ref RateID, PlateLimitTime, NewInTm);
                }
                if (m_result.payMon > 0)
                {
                    // Setting StayOverTime marks this fee as priced and discounted. MonthlyNeedPay
                    // checks it so that coupons are not applied a second time.
                    StayOverTime = PlateLimitTime;
                    #region 优惠
                    bool canCoupon = true;
                    decimal RealSum = m_result.payMon;
                    // The area model is passed as null here, unlike in the overstay and
                    // special-mode branches.
                    decimal gainCouponSum = PaymentByCoupon.instance.GetMerchantCouponMon_New(ref RealSum, StayOverTime, param, RateID, 0, null, ref canCoupon);
                    m_result.couponMon = gainCouponSum;
                    if (RealSum < m_result.payMon)
                        m_result.payMon = RealSum;
                    else
                        m_result.payMon = RealSum - gainCouponSum > 0 ? RealSum - gainCouponSum : 0;
                    ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "//优惠后金额" + m_result.payMon.ToString() + "元//优惠了金额" + gainCouponSum.ToString() + "元");
                    #endregion
                }
            }
        }

        private void CalLimitMonthlyAmount(Pay_Result m_result, ref DateTime NewInTm, MonCdBscInfo monCdBscInfoModel, ref int StayOverTime, ref string RateID, bool isCalFee, PaymentByCoupon.CouponParams param, DataTable MyDt, DateTime NowTm, int NewLeaveTm)
        {
            ///不在限制时段收费  
            ExLog.ExceptionLog("开始计算限行时段" + monCdBscInfoModel.cdId);
            // GetLimitTime returns true when no charge period applies, which includes an empty
            // table or any exception. Only a false result leads to counting charged minutes.
            if (!GetLimitTime(NewLeaveTm, NowTm, NewInTm, MyDt))
            {
                // NewLeaveTm is the total stay in minutes. The result is the part of it falling
                // inside restricted windows, or 0 on any error or empty table.
                int LimitTimeMin = GetMonLeaveTimeNew(NewInTm, NewLeaveTm, NowTm, MyDt);
                if (LimitTimeMin > 0)
                {
                    ExLog.ExceptionLog("限行时段,需要收费" + monCdBscInfoModel.cdId + "限行时间：" + LimitTimeMin);
                    m_result.tempStayTm = LimitTimeMin;
                    if (isCalFee)
                    {
                        // Re-anchors so the charged minutes end now: 45 restricted minutes are
                        // priced as the last 45 minutes. NewInTm is ref, so the caller's entry
                        // time moves too.
                        NewInTm = DateTime.Now.AddMinutes(-LimitTimeMin);
                        ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "限时收费,新的入场时间是" + NewInTm.ToString());
                        ///防止没减最后一分钟的时间
                        m_result.payMon = GetNewPay(ref RateID, LimitTimeMin, NewInTm);
                        ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "费率计算为" + m_result.payMon.ToString() + "元");
                    }
                    if (m_result.payMon > 0)
                    {
                        // As in the area branch, StayOverTime records that this fee has already
                        // had its coupon applied.
                        StayOverTime = LimitTimeMin;
                        #region 优惠
                        bool canCoupon = true;
                        decimal RealSum = m_result.payMon;
                        decimal gainCouponSum = PaymentByCoupon.instance.GetMerchantCouponMon_New(ref RealSum, StayOverTime, param, RateID, 0, null, ref canCoupon);
                        m_result.couponMon = gainCouponSum;
                        if (RealSum < m_result.payMon)
                            m_result.payMon = RealSum;
                        else
                            m_result.payMon = RealSum - gainCouponSum > 0 ? RealSum - gainCouponSum : 0;
                        ExLog.ExceptionLog("车牌" + monCdBscInfoModel.cdId + "//优惠后金额" + m_result.payMon.ToString() + "元//优惠了金额" + gainCouponSum.ToString() + "元");
                        #endregion
                    }
                }
            }
        }
        /// <summary>
        /// 计算日租车的缴费情况
        /// </summary>
        /// <param name="m_result"></param>
        /// <param name="NewInTm"></param>
        /// <param name="StayOverTime"></param>
        /// <param name="RateID"></param>
        /// <param name="MonCdInOutInfoTempModelOld"></param>
        /// <returns></returns>
        private int CalDayMonthlyAmount(Pay_Result m_result, DateTime NewInTm, int StayOverTime, string RateID, PMS.Model.parkCharges.MonCdInOutInfoTemp MonCdInOutInfoTempModelOld)
        {
            // With no earlier record on the entry date, the whole stay from NewInTm is priced day
            // by day without any cap.
            if (MonCdInOutInfoTempModelOld == null)
            {
                ExLog.ExceptionLog("日租车" + m_result.strplateno + "未付费,开始计费");
                ///没有收过录费就先缴录费
                CalDayMonthlyPayMon(m_result, NewInTm, RateID);
                // StayOverTime takes tempStayTm even when payMon stays 0, for example for a
                // weekend-only stay.
                StayOverTime = m_result.tempStayTm;
            }
            else
            {
                // The rate list id is RateID without its first character. int.Parse throws for
                // non-numeric text, and nothing in this method or DayMonthlyToPay catches it.
                int RateInfoListID = int.Parse(RateID.Substring(1, RateID.Length - 1));
                RateInfoList1Business RateInfoListBll = new RateInfoList1Business();
                RateInfoList1 RateInfoListModel = RateInfoListBll.GetModel(RateInfoListID);
                if (RateInfoListModel != null)
                {
                    // fstDayMon is the most this plate may pay for the entry day. The shouldPay of
                    // the earlier record counts against that limit.
                    decimal FisrtMaxPayMon = Convert.ToDecimal(RateInfoListModel.fstDayMon);
                    decimal LastTimePayMon = MonCdInOutInfoTempModelOld.shouldPay;
                    ExLog.ExceptionLog("日租车" + MonCdInOutInfoTempModelOld.cdId + "最近一笔入场时间" + MonCdInOutInfoTempModelOld.inTm.ToString() + "最高收费金额" + FisrtMaxPayMon + "上次收费金额" + LastTimePayMon);
                    decimal FirstDayPayMon = 0;
                    // For example, with a cap of 20, an earlier charge of 15 and a computed
                    // first-day fee of 8, the first day becomes 20 − 15 = 5. An earlier charge of
                    // 20 or more makes the first day free.
                    if (LastTimePayMon < FisrtMaxPayMon)
                    {
                        // Cleared because LastDayMon adds to payMon instead of assigning it.
                        m_result.payMon = 0;
                        // The first-day interval ends at the next midnight when entry was before
                        // today, or at now when entry was today.
                        if (NewInTm.Date < DateTime.Now.Date)
                        {
                            DateTime FstDayEnd = NewInTm.AddDays(1).Date;
                            LastDayMon(m_result, RateID, NewInTm, FstDayEnd);
                        }
                        else
                        {
                            DateTime dtNow = DateTime.Now;
                            LastDayMon(m_result, RateID, NewInTm, dtNow);
                        }
                        FirstDayPayMon = m_result.payMon;
                        ExLog.ExceptionLog("日租车" + MonCdInOutInfoTempModelOld.cdId + "第一天收费金额" + FirstDayPayMon);
                        if (LastTimePayMon + FirstDayPayMon > FisrtMaxPayMon)//加上最近的收费金额大于最高收费金额
                        {
                            FirstDayPayMon = FisrtMaxPayMon - LastTimePayMon;
                            ExLog.ExceptionLog("日租车" + MonCdInOutInfoTempModelOld.cdId + "不能超过最大收费,最终第一天收费" + FirstDayPayMon);
                        }
                    }
                    else
                    {
                        FirstDayPayMon = m_result.payMon = 0;
                        ExLog.ExceptionLog("日租车" + MonCdInOutInfoTempModelOld.cdId + "已经超过最大收费,最终第一天收费" + FirstDayPayMon);
                    }
                    // For an entry today, the capped first-day amount is the whole fee. Otherwise
                    // the later days are priced from the next midnight, and the capped first day
                    // is added on top.
                    if (NewInTm.Date == DateTime.Now.Date)
                    {
                        m_result.payMon = FirstDayPayMon;
                        if (m_result.payMon > 0)
                        {
                            StayOverTime = m_result.tempStayTm;
                        }
                    }
                    else
                    {
                        // Cleared because CalDayMonthlyPayMon can add to payMon through LastDayMon
                        // when the next midnight already falls on today.
                        m_result.payMon = 0;
                        DateTime NewInTm2 = NewInTm.AddDays(1).Date;
                        CalDayMonthlyPayMon(m_result, NewInTm2, RateID);
                        m_result.payMon += FirstDayPayMon;
                        if (m_result.payMon > 0)
                        {
                            StayOverTime = m_result.tempStayTm;
                        }
                    }
                }
            }

            // The return value is how the caller's StayOverTime changes. It is the unchanged input
            // when the rate list record is missing.
            return StayOverTime;

        }
        /// <summary>
        /// Rounds minutes up to whole days of 1440: 1440 gives 1, 1441 gives 2 and 0 gives 0.
        /// Because integer division truncates toward zero, any value from −1 to −1439 gives 1.
        /// </summary>
        private static int GetDays(int TotalLeaveTm)
        {
            int nums;
            if (TotalLeaveTm % 1440 == 0)
            {
                nums = TotalLeaveTm / 1440;
            }
            else
            {
                nums = TotalLeaveTm / 1440 + 1;
            }
            return nums;
        }
        /// <summary>
        /// 日租车模式 入场计算出场计算费用
        /// </summary>
        /// <param name="m_result"></param>
        /// <param name="FstDayInTime"></param>
        /// <param name="RateID"></param>
        private void CalDayMonthlyPayMon(Pay_Result m_result, DateTime FstDayInTime, string RateID)
        {
            // An entry before today is split into a first day up to midnight, whole middle days,
            // and today up to now. An entry today is a single last-day interval. An entry on a
            // later date adds nothing and leaves tempStayTm alone.
            if (FstDayInTime.Date < DateTime.Now.Date)
            {
                DateTime FstDayEnd;
                // GetFstPayMon assigns payMon rather than adding to it, so the first day sets the
                // starting amount. It also returns FstDayEnd, the midnight after entry.
                GetFstPayMon(m_result, FstDayInTime, RateID, out FstDayEnd);

                int TotalLeaveTm = Convert.ToInt32((DateTime.Now - FstDayEnd).TotalMinutes);
                int days = GetDays(TotalLeaveTm);
                // One day or less means FstDayEnd is today's midnight, so only the part of today
                // up to now remains.
                if (days <= 1)
                {
                    DateTime NowTime = DateTime.Now;
                    LastDayMon(m_result, RateID, FstDayEnd, NowTime);
                }
                else
                {
                    // Minutes elapsed today are removed so that only whole days in between remain.
                    // For example, entry three days ago at 10:00 with now at 08:00 gives
                    // 2×1440+480 = 3360 minutes, which is 3 days; removing 480 leaves 2880, which
                    // is 2 middle days, followed by today from midnight to 08:00.
                    int LastSecond = Convert.ToInt32((DateTime.Now - DateTime.Now.Date).TotalMinutes);
                    TotalLeaveTm -= LastSecond;
                    days = GetDays(TotalLeaveTm);
                    for (int i = 0; i < days; i++)
                    {
                        // Middle day i stands for the calendar day i+1 after the entry day.
                        MiddleDayMon(m_result, FstDayInTime, RateID, i);
                    }
                    DateTime dt = DateTime.Now;        
                    LastDayMon(m_result, RateID, dt.Date, dt);
                }
            }
            else if (FstDayInTime.Date == DateTime.Now.Date)
            {
                DateTime dt = DateTime.Now;
                LastDayMon(m_result, RateID, FstDayInTime, dt);
            }
            // tempStayTm becomes the full minutes since FstDayInTime, replacing the
            // single-interval value that LastDayMon left behind.
            if (m_result.payMon > 0)
            {
                m_result.tempStayTm = Convert.ToInt32((DateTime.Now - FstDayInTime).TotalMinutes);
            }
        }
        /// <summary>
        /// 中间时段计费费用
        /// </summary>
        /// <param name="m_result"></param>
        /// <param name="FstDayInTime"></param>
        /// <param name="RateID"></param>
        /// <param name="i"></param>
        private void MiddleDayMon(Pay_Result m_result, DateTime FstDayInTime, string RateID, int i)
        {
            int OnceTime = 0;
            DateTime MiddleInTime = FstDayInTime.AddDays(i + 1);
            // Weekend days are free. Monday charges 899 minutes, which is 1439 minus the 540
            // minutes before 09:00, matching the Monday 09:00 start in LastDayMon and
            // GetFstPayMon. Other weekdays charge 1439 minutes. DayOfWeek.ToString gives the
            // English enum names whatever the culture.
            if (MiddleInTime.DayOfWeek.ToString() == "Saturday" || MiddleInTime.DayOfWeek.ToString() == "Sunday")
            {
                m_result.payMon += 0;
            }
            else if (MiddleInTime.DayOfWeek.ToString() == "Monday")
            {
                OnceTime = 899;
            }
            else
            {
                OnceTime = 1439;
            }
            if (OnceTime > 0)
            {
                // The block is passed to GetNewPay as ending now, not on the calendar day it
                // stands for. The amount is added to payMon, and tempStayTm is left alone.
                DateTime NewInTm = DateTime.Now.AddMinutes(-OnceTime);
                decimal MiddlePayMon = GetNewPay(ref RateID, OnceTime, NewInTm);
                m_result.payMon += MiddlePayMon;
            }
        }

        /// <summary>
        /// 最后一天计算费用
        /// </summary>
        /// <param name="m_result"></param>
        /// <param name="RateID"></param>
        /// <param name="FstDayEnd"></param>
        /// <param name="NowTime"></param>
        private void LastDayMon(Pay_Result m_result, string RateID, DateTime FstDayEnd, DateTime NowTime)
        {
            int OnceTime = 0;
            // Exits on a weekend add nothing. On Monday the time up to 09:00 is free: an exit at
            // 08:30 adds nothing. An exit at 11:30 whose interval began before 09:00 charges the
            // 150 minutes from 09:00, and an interval starting after 09:00 charges from its own
            // start.
            if (NowTime.DayOfWeek.ToString() == "Saturday" || NowTime.DayOfWeek.ToString() == "Sunday")
            {
                m_result.payMon += 0;
            }
            else if (NowTime.DayOfWeek.ToString() == "Monday")
            {
                if (NowTime <= NowTime.Date.AddHours(9))
                {
                    m_result.payMon += 0;
                }
                else if (FstDayEnd <= NowTime.Date.AddHours(9))
                {
                    OnceTime = Convert.ToInt32((NowTime - NowTime.Date.AddHours(9)).TotalMinutes);
                }
                else
                {
                    OnceTime = Convert.ToInt32((NowTime - FstDayEnd).TotalMinutes);
                }
            }
            else
            {
                // On the other weekdays the full interval from FstDayEnd to NowTime is charged.
                OnceTime = Convert.ToInt32((NowTime - FstDayEnd).TotalMinutes);
            }
            if (OnceTime > 0)
            {
                // Here the interval keeps its real end time, NowTime, unlike the blocks priced by
                // MiddleDayMon and GetFstPayMon.
                DateTime NewInTm = NowTime.AddMinutes(-OnceTime);
                decimal NewLastPayMon = GetNewPay(ref RateID, OnceTime, NewInTm);
                m_result.payMon += NewLastPayMon;
                // tempStayTm holds only this interval. CalDayMonthlyPayMon overwrites it with the
                // whole stay when a fee results.
                m_result.tempStayTm = OnceTime;
            }
        }

        /// <summary>
        /// 获取第一天日租车费用
        /// </summary>
        /// <param name="m_result"></param>
        /// <param name="FstDayInTime"></param>
        /// <param name="RateID"></param>
        /// <param name="FstDayEnd"></param>
        private void GetFstPayMon(Pay_Result m_result, DateTime FstDayInTime, string RateID, out DateTime FstDayEnd)
        {
            // FstDayEnd is set before the weekend return, so callers receive the midnight after
            // entry in every case.
            FstDayEnd = FstDayInTime.AddDays(1).Date;
            // A weekend entry makes the first day free and resets payMon to 0.
            if (FstDayInTime.DayOfWeek.ToString() == "Saturday" || FstDayInTime.DayOfWeek.ToString() == "Sunday")
            {
                m_result.payMon = 0;
                return;
            }
            int FirstLeaveTm;
            // A Monday entry at or before 09:00 charges from 09:00 to midnight, 900 minutes. Any
            // other weekday entry charges up to midnight; for example, Tuesday at 22:15 gives 105
            // minutes.
            if (FstDayInTime.DayOfWeek.ToString() == "Monday" && FstDayInTime <= FstDayInTime.Date.AddHours(9))
            {
                FirstLeaveTm = Convert.ToInt32((FstDayEnd - FstDayInTime.Date.AddHours(9)).TotalMinutes);
            }
            else
            {
                FirstLeaveTm = Convert.ToInt32((FstDayEnd - FstDayInTime).TotalMinutes);
            }
            // At least one minute is always priced.
            if (FirstLeaveTm <= 0)
            {
                FirstLeaveTm = 1;
            }
            // The interval is re-anchored to end now before pricing, as in MiddleDayMon.
            FstDayInTime = DateTime.Now.AddMinutes(-FirstLeaveTm);
            m_result.payMon = GetNewPay(ref RateID, FirstLeaveTm, FstDayInTime);
        }

        #region 非特殊时间段
        /// <summary>
        /// 判断当天是否限行
        /// </summary>
        /// <param name="MyDt"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool GetLimitDay(System.Data.DataTable MyDt, System.DateTime dt)
        {
            try
            {
                // Compares the LimDay value in the first row with a weekday number, 1 for Monday
                // through 7 for Sunday. The method returns false only when LimDay equals dt's
                // weekday, and true in every other case, including a null or empty table or an
                // exception.
                if (MyDt != null && MyDt.Rows.Count > 0)
                {
                    string strLimitDay = MyDt.Rows[0]["LimDay"].ToString();
                    // The case labels rely on DayOfWeek.ToString producing culture-independent
                    // English names.
                    switch (dt.DayOfWeek.ToString())
                    {
                        case "Monday":
                            if (strLimitDay == "1")
                            { return false; }
                            else
                            { return true; }
                        case "Tuesday":
                            if (strLimitDay == "2")
                            { return false; }
                            else
                            { return true; }
                        case "Wednesday":
                            if (strLimitDay == "3")
                            { return false; }
                            else
                            { return true; }
                        case "Thursday":
                            if (strLimitDay == "4")
                            { return false; }
                            else
                            { return true; }
                        case "Friday":
                            if (strLimitDay == "5")
                            { return false; }
                            else
                            { return true; }
                        case "Saturday":
                            if (strLimitDay == "6")
                            { return false; }
                            else
                            { return true; }
                        case "Sunday":
                            if (strLimitDay == "7")
                            { return false; }
                            else
                            { return true; }
                        default:
                            return true;
                    }
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return true;
            }
        }
        /// <summary>
        /// 判断当前时间是否受限
        /// </summary>
        /// <param name="LeaveTm"></param>
        /// <param name="dt"></param>
        /// <param name="inTm"></param>
        /// <param name="MyDt"></param>
        /// <returns></returns>
        private static bool GetLimitTime(Int32 LeaveTm, System.DateTime dt, System.DateTime inTm, System.Data.DataTable MyDt)
        {
            try
            {
                // Passes on the window column for the weekday of dt, the exit time, split on '|'
                // with empty parts dropped. The result is true, meaning no charge, for a null or
                // empty table or any error.
                if (MyDt != null && MyDt.Rows.Count > 0)
                {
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
                        default:
                            return true;
                    }
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return true;
            }
        }
        /// <summary>
        /// 限制时段判断
        /// </summary>
        /// <param name="Day"></param>
        /// <param name="inTm"></param>
        /// <param name="MyDt"></param>
        /// <param name="LeaveTm"></param>
        /// <param name="dt"></param>
        private static bool IsLimitChargeNew(string[] Day, System.DateTime inTm, System.Data.DataTable MyDt, int LeaveTm, DateTime dt)
        {
            // Returns false when the stay touches a restricted window, after which the caller
            // counts charged minutes, and true when it does not. A window is a set of minute
            // offsets from midnight: start, end and an optional entry minute, where 1439|0 means
            // the day has no window. A cell with fewer than two values, or non-numeric text, ends
            // in the catch and returns true.
            try
            {
                #region
                if (MyDt != null && MyDt.Rows.Count > 0)
                {
                    System.TimeSpan dspCtm = inTm.TimeOfDay;
                    System.TimeSpan dspOutTm = dt.TimeOfDay;
                    System.TimeSpan EndTime = System.TimeSpan.Parse("23:59:59");
                    // Stay minutes beyond what remains of the entry day. For example, entry at
                    // 22:00 leaves 119 minutes to 23:59:59, so a 600-minute stay gives 481, and
                    // DayPerid is 481/1440 + 1 = 1.
                    int TempPartCharge = LeaveTm - (int)(EndTime - dspCtm).TotalMinutes;
                    int DayPerid = (TempPartCharge / 1440) + 1;//计算限时天数
                    // Stays that cross a date walk each day from 0 to DayPerid inclusive. The Day
                    // array passed in is used only on the same-day path.
                    if (inTm.Date != dt.Date)
                    {
                        for (int i = 0; i <= DayPerid; i++)
                        {
                            // Day i reads the column for the weekday i days after entry.
                            string[] Limit = MyDt.Rows[0][(inTm.AddHours(24 * i)).DayOfWeek.ToString()].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                            // First day: a charge applies when entry is at or before the window
                            // end, or, for a window crossing midnight, after its start. An entry
                            // minute above 0 with entry strictly between it and the end also
                            // charges.
                            if (i == 0)
                            {
                                if (Limit[0] == "1439" && Limit[1] == "0")
                                {
                                    continue;
                                }
                                else
                                {
                                    System.TimeSpan dspWeek0 = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Limit[0])).TimeOfDay;
                                    System.TimeSpan dspWeek1 = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Limit[1])).TimeOfDay;
                                    System.TimeSpan dspEntry = new System.TimeSpan();
                                    if (Limit.Length > 2)
                                    {
                                        dspEntry = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Limit[2])).TimeOfDay;
                                        if (dspEntry > DateTime.Parse("00:00:00").TimeOfDay && (dspCtm > dspEntry && dspCtm < dspWeek1))//如果活动时段开始时间大于0
                                        {
                                            return false;
                                        }
                                    }
                                    if (dspCtm <= dspWeek0)  //当前时间小于免费时段开始时间
                                    {
                                        return false;
                                    }
                                    else if (dspCtm <= dspWeek1) // 当前时间大于免费时间开始时间    并小于结束时间
                                    {
                                        return false;
                                    }
                                    else if (dspWeek0 < dspWeek1)  //当前时间大于免费时间结束时间  免费时间在当天
                                    {
                                        if (dspCtm >= dspWeek0 && dspCtm < dspWeek1)
                                        {
                                            return false;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    else if (dspWeek0 > dspWeek1 && dspCtm > dspWeek0) // 当前时间大于免费时间开始时间  免费时间跨天结束
                                    {
                                        return false;
                                    }
                                }
                            }
                            else if (i == DayPerid)   //整除的话也算日期多一天，走前边两个循环
                            {
                                // Last day compares the exit time. For a window with start before
                                // end, an exit at or after the start is charged. For a window
                                // crossing midnight, every exit time is treated as charged. A
                                // window whose start equals its end moves on to the next day.
                                if (Limit[0] == "1439" && Limit[1] == "0")
                                {
                                    continue;
                                }
                                else
                                {
                                    System.TimeSpan dspWeek0 = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Limit[0])).TimeOfDay;
                                    System.TimeSpan dspWeek1 = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Limit[1])).TimeOfDay;
                                    if (dspWeek0 < dspWeek1)
                                    {
                                        if (dspOutTm >= dspWeek0) //开始条件满足
                                        {
                                            return false;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        if (dspWeek0 > dspWeek1)     //在当天结束时间//09:00:00 - 00:00:00
                                        {
                                            if (dspOutTm >= dspWeek0)  // 出场时间大于免费时间开始时间
                                            {
                                                return false;
                                            }
                                            else
                                            {
                                                if (dspOutTm <= dspWeek1)  // 出场时间小于免费时间结束时间
                                                {
                                                    return false;
                                                }
                                                else
                                                {
                                                    if (dspOutTm >= dspWeek1) // 当前时间大于免费时间结束时间
                                                    {
                                                        return false;
                                                    }
                                                    else
                                                        continue;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (i > 0)
                            {
                                // Any middle day whose window start differs from its end makes the
                                // stay charged.
                                if (Limit[0] == "1439" && Limit[1] == "0")
                                {
                                    continue;
                                }
                                else
                                {

                                    System.TimeSpan dspWeek0 = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Limit[0])).TimeOfDay;
                                    System.TimeSpan dspWeek1 = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Limit[1])).TimeOfDay;
                                    if (dspWeek0 != dspWeek1)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A stay on a single date checks the exit day's column, where 1439|0 means
                        // no charge.
                        if (Day[0] == "1439" && Day[1] == "0")
                        {
                            return true;
                        }
                        else
                        {
                            //创建免费时段开始时间
                            TimeSpan dspWeek0 = DateTime.Parse("00:00:00").AddMinutes(Convert.ToInt32(Day[0])).TimeOfDay;
                            //创建免费时段结束时间
                            TimeSpan dspWeek1 = DateTime.Parse("00:00:00").AddMinutes(Convert.ToInt32(Day[1])).TimeOfDay;
                            TimeSpan dspEntry = new System.TimeSpan();
                            // When an entry minute above 0 is configured and entry falls strictly
                            // between it and the window end, the stay is charged.
                            if (Day.Length > 2)
                            {
                                dspEntry = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Day[2])).TimeOfDay;
                                if (dspEntry > DateTime.Parse("00:00:00").TimeOfDay && (dspCtm > dspEntry && dspCtm < dspWeek1))//如果活动时段开始时间大于0
                                {
                                    return false;
                                }
                            }
                            // A stay is charged when it crosses the window start or end, or when
                            // entry or exit lies inside the window. For a window crossing
                            // midnight, inside means at or after the start or before the end. With
                            // a window of 08:00–18:00, entry 07:00 and exit 09:00 is charged,
                            // while entry 19:00 and exit 20:00 is not.
                            if (dspCtm <= dspWeek0 && dspOutTm >= dspWeek0)  //当前时间小于免费时段开始时间
                            {
                                return false;
                            }
                            else if (dspCtm <= dspWeek1 && dspOutTm > dspWeek1) // 当前时间大于免费时间开始时间    并小于结束时间
                            {
                                return false;
                            }
                            else if (dspWeek0 > dspWeek1)  //当前时间大于免费时间结束时间  免费时间跨天结束
                            {

                                if (dspCtm >= dspWeek0 || dspCtm < dspWeek1)
                                {
                                    return false;
                                }
                                else if (dspOutTm >= dspWeek0 || dspOutTm < dspWeek1)
                                {
                                    return false;
                                }

                            }
                            else
                            {
                                if (dspCtm >= dspWeek0 && dspCtm < dspWeek1)
                                {
                                    return false;
                                }
                                else if (dspOutTm >= dspWeek0 && dspOutTm < dspWeek1)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                    // Reached when no rule matched, which means no charge.
                    return true;
                }
                else
                    return true;
                #endregion
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return true;
            }
        }
        /// <summary>
        /// 获取判断的免费时间
        /// </summary> 
        /// <param name="inTm">进出场时间</param>
        /// <param name="leaveTm">停留时间</param>
        /// <param name="NowTm">当前时间</param>
        /// <param name="MyDt">免费时段</param>
        public static int GetMonLeaveTimeNew(System.DateTime inTm, int leaveTm, System.DateTime NowTm, System.Data.DataTable MyDt)
        {
            #region
            // Returns how many minutes of the stay fall inside restricted windows, which
            // CalLimitMonthlyAmount then prices. Any exception, or a null or empty table, yields 0
            // and so no charge.
            try
            {
                if (MyDt != null && MyDt.Rows.Count > 0)
                {
                    int parkDay = 0;  ///限时天数
                    int TotalTm = 0;  ///免费时间                 
                    // tempfreeTm is carried from day to day: each helper adds the unrestricted
                    // minutes it saw. A positive carry makes the next middle day count all 1439
                    // minutes, and makes the last day count everything up to exit when the stay
                    // exceeds 1440 minutes.
                    int tempfreeTm;

                    TimeSpan EndTime = System.TimeSpan.Parse("23:59:59");

                    int TempPartCharge = leaveTm;
                    // Minutes from entry to 23:59:59, truncated to whole minutes; tt is the part
                    // of the stay beyond them.
                    int intInTm = (int)(EndTime - inTm.TimeOfDay).TotalMinutes;
                    int tt = TempPartCharge - intInTm;
                    // parkDay counts the further calendar days the stay reaches. For example,
                    // entry at 20:00 leaves 239 minutes, so a 300-minute stay gives tt = 61 and
                    // parkDay = 1, and days 0 and 1 are walked. A stay that ends within the entry
                    // day leaves parkDay at 0, so only day 0 is examined.
                    if (tt > 0)
                    {
                        parkDay = (tt / 1440) + 1;//计算限时天数                                      
                    }


                    // A LimDay of "2" makes every helper reset the carried tempfreeTm to 0 after
                    // its day. When the column is absent the value stays "0".
                    string LimitDay = "0";//记录限行还是统一管理
                    if (MyDt.Columns.Contains("LimDay"))
                    {
                        LimitDay = MyDt.Rows[0]["LimDay"].ToString();
                    }

                    // When the column is absent, holidays are not excluded.
                    string IsFreeHolidays = "0";
                    if (MyDt.Columns.Contains("IsFreeHolidays"))
                    {
                        IsFreeHolidays = MyDt.Rows[0]["IsFreeHolidays"].ToString();
                    }
                    //补充节假日免费
                    tempfreeTm = 0;
                    //检查是否需要判断  
                    DataTable dtTongJi = null;
                    if (IsFreeHolidays.Equals("1"))//节假日免费
                    {
                        // The holiday table is read with an empty filter and then searched once
                        // for each day of the stay.
                        dtTongJi = feteDayBusiness.GetList("").Tables["FeteDayInfo"];
                    }
                    //对不同日期进行分类计算免费的时间
                    for (int i = 0; i <= parkDay; i++)
                    {

                        // A date found in theDay, compared as yyyy-MM-dd, contributes no minutes
                        // and skips its helper, which also leaves tempfreeTm unchanged.
                        if ((dtTongJi == null || (dtTongJi != null && dtTongJi.AsEnumerable().Where(C => C["theDay"].ToString() == inTm.AddDays(i).Date.ToString("yyyy-MM-dd")).Count() <= 0)))//不是一个节假日 
                        {
                            // Each day reads the column for the weekday i days after entry.
                            // Limit[2], when present, is the entry minute, and only the first-day
                            // helper with start before end uses it.
                            string[] Limit = MyDt.Rows[0][(inTm.AddDays(i)).DayOfWeek.ToString()].ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                            TimeSpan dspWeek0 = DateTime.Parse("00:00:00").AddMinutes(Convert.ToInt32(Limit[0])).TimeOfDay;
                            TimeSpan dspWeek1 = DateTime.Parse("00:00:00").AddMinutes(Convert.ToInt32(Limit[1])).TimeOfDay;
                            TimeSpan dspEntry = new System.TimeSpan();
                            if (Limit.Length > 2)
                            {
                                dspEntry = DateTime.Parse("00:00:00").AddMinutes(int.Parse(Limit[2])).TimeOfDay;
                            }
                            // The first-day helpers assign TotalTm instead of adding to it, so day
                            // 0 must be handled before the others. A window whose start equals its
                            // end contributes nothing.
                            if (i == 0)  //第一天----------------------------------
                            {
                                if (dspWeek0 < dspWeek1)  //开始时间小于结束时间  
                                {
                                    Bgn_less_than_end_fstday(inTm, NowTm, parkDay, ref TotalTm, ref dspWeek0, ref dspWeek1, dspEntry, ref tempfreeTm, LimitDay);

                                }//dspWeek0 < dspWeek1  第一天 end        
                                else if (dspWeek0 > dspWeek1)
                                {
                                    Bgn_more_than_end_fstday(inTm, NowTm, parkDay, ref TotalTm, ref dspWeek0, ref dspWeek1, ref tempfreeTm, LimitDay);
                                }  //dspWeek0>dspWeek1  第一天 end  
                            }			//if(i==0)   end         
                            // The last day is handled only when the stay crosses midnight. For a
                            // stay within one day (parkDay 0), the first-day helper has already
                            // covered entry to exit.
                            if (i == parkDay && parkDay > 0)  //跨两天//最后一天计算免费时间----------------------
                            {
                                if (dspWeek0 < dspWeek1)       //09:00:00 - 00:00:00  end
                                {
                                    TotalTm = Bgn_less_than_end_lastday(NowTm, TotalTm, ref dspWeek0, ref dspWeek1, ref tempfreeTm, leaveTm, LimitDay);  //最后一天计算已完成                              
                                }// dspWeek0 < dspWeek1  最后一天，出场时间小于
                                else if (dspWeek0 > dspWeek1)
                                {
                                    TotalTm = Bgn_more_than_end_lastday(NowTm, TotalTm, ref dspWeek0, ref dspWeek1, ref tempfreeTm, leaveTm, LimitDay);  //最后一天计算已完成   
                                }//if(dspWeek0 > dspWeek1) 最后一天计算免费时间 end    

                            }// if(i==parkDay)  end
                            else if (i > 0 && i < parkDay)
                            {
                                TotalTm = Bgn_end_middleday(TotalTm, ref dspWeek0, ref dspWeek1, ref tempfreeTm, LimitDay);
                            }///中间时段计算时间  end  

                        }//if(dtTongJi != null){} 是一个节假日 并且活动 end
                    }//for循环结束 end               
                    return TotalTm;//返回免费时间
                }
                else
                    return 0;
            }
            catch
            {
                return 0;
            }
            #endregion
        }
        /// <summary>
        /// 结计算中间时段
        /// </summary>
        /// <param name="TotalTm"></param>
        /// <param name="week0"></param>
        /// <param name="week1"></param>
        /// <param name="tempfreeTm"></param>
        /// <param name="LimitDay"></param>
        /// <returns></returns>
        private static int Bgn_end_middleday(int TotalTm, ref TimeSpan week0, ref TimeSpan week1, ref int tempfreeTm, string LimitDay)
        {
            #region
            //免费当天开始
            TimeSpan dspStart = DateTime.Parse("00:00:00").TimeOfDay;
            // A window crossing midnight is measured as start to 23:59:59 plus midnight to end.
            // The int cast drops the final 59 seconds, so 22:00–06:00 gives 119 + 360 = 479.
            TimeSpan dspEnd = DateTime.Parse("23:59:59").TimeOfDay;
            int LimitTm = 1439;
            // With a positive carry from earlier days and a window whose start and end differ, the
            // whole day of 1439 minutes is added.
            if (tempfreeTm > 0 && week0 != week1)   //之前跨天设置就不限需要全部计算
            {
                TotalTm += LimitTm;
            }
            else
            {
                if (week0 < week1)
                {
                    // For a window with start before end, the window length is added; for example,
                    // 07:00–19:00 adds 720.
                    TotalTm += (int)(week1 - week0).TotalMinutes;
                    // The carry grows by 1439 minus the running total across all days so far, not
                    // minus this day's minutes alone.
                    tempfreeTm = tempfreeTm + (LimitTm - TotalTm);
                }
                else if (week0 > week1)
                {
                    TotalTm += (int)(dspEnd - week0).TotalMinutes;
                    TotalTm += (int)(week1 - dspStart).TotalMinutes;


                    tempfreeTm = tempfreeTm + (LimitTm - TotalTm);
                }
                if (TotalTm < 0)
                {
                    TotalTm = 0;
                }
            }
            // The carry is reset when nothing has been counted yet or when LimDay is "2".
            if (TotalTm == 0 || LimitDay == "2")
            {
                tempfreeTm = 0;
            }
            return TotalTm;
            #endregion
        }

        /// <summary>
        /// 结计算最后一天
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="TotalTm"></param>
        /// <param name="week0"></param>
        /// <param name="week1"></param>
        /// <param name="tempfreeTm"></param>
        /// <param name="leaveTm"></param>
        /// <param name="LimitDay"></param>
        /// <returns></returns>
        private static int Bgn_more_than_end_lastday(DateTime dt, int TotalTm, ref TimeSpan week0, ref TimeSpan week1, ref int tempfreeTm, int leaveTm, string LimitDay)

        {
            #region
            //免费当天开始
            TimeSpan dspStart = DateTime.Parse("00:00:00").TimeOfDay;
            TimeSpan outTime = dt.TimeOfDay;
            // LimitTm is the number of minutes from midnight to exit on the last day.
            int LimitTm = (int)(outTime - dspStart).TotalMinutes;//免费当天开始时间
            // With a carry and a stay over 1440 minutes, everything from midnight to exit is
            // counted.
            if (tempfreeTm > 0 && leaveTm > 1440)    //之前跨天设置就不限需要全部计算
            {
                TotalTm += LimitTm;
            }
            else///else//之前跨天设置就不限需要全部计
            {
                // Window crossing midnight: an exit at or before the window end counts all of
                // midnight to exit. An exit after the window start counts the morning part plus
                // start to exit, so 22:00–07:00 with exit 23:00 gives 60 + 420 = 480. An exit
                // between end and start counts only the morning part, so exit 09:30 gives 420.
                if (outTime <= week1)//之前跨天设置就不限需要全部计
                {
                    int intLimitTm = LimitTm;
                    if (intLimitTm >= 0)
                    {
                        TotalTm += intLimitTm;	  //此时获取免费时间为   0：0开始到出场的时间--已经统计出来
                    }
                }
                else if (outTime > week0)//之前跨天设置就不限需要全部计
                {
                    int intLimitTm = (int)(outTime - week0).TotalMinutes;  //I和G之间的时间
                    intLimitTm += (int)(week1 - dspStart).TotalMinutes; ;   //J到L之间的时间  
                    if (intLimitTm >= 0)
                    {
                        TotalTm += intLimitTm;
                    }
                }
                else if (outTime > week1)//之前跨天设置就不限需要全部计
                {
                    int intLimitTm = (int)(week1 - dspStart).TotalMinutes;  //L到M之间的时间
                    if (intLimitTm >= 0)
                    {
                        TotalTm += intLimitTm;
                    }
                }
                if (TotalTm < 0)
                {
                    TotalTm = 0;
                }
                // The carry grows by the minutes since midnight that were not counted in the
                // running total.
                tempfreeTm = tempfreeTm + (LimitTm - TotalTm);
            }
            if (TotalTm == 0 || LimitDay == "2")
            {
                tempfreeTm = 0;
            }
            return TotalTm;
            #endregion
        }

        /// <summary>
        ///计算最后一天免费时间 吗出场时间小于最后一天的结束时间
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="TotalTm"></param>
        /// <param name="week0"></param>
        /// <param name="week1"></param>
        /// <param name="tempfreeTm"></param>
        /// <param name="leaveTm"></param>
        /// <param name="LimitDay"></param>
        /// <returns></returns>
        private static int Bgn_less_than_end_lastday(DateTime dt, int TotalTm, ref TimeSpan week0, ref TimeSpan week1, ref int tempfreeTm, int leaveTm, string LimitDay)    //最后一天计算免费时间
        {
            #region
            //限制 当天开始
            TimeSpan dspStart = DateTime.Parse("00:00:00").TimeOfDay;
            TimeSpan outTime = dt.TimeOfDay;
            // endLimitTm is the number of minutes from midnight to exit on the last day.
            int endLimitTm = (int)(outTime - dspStart).TotalMinutes;//免费当天开始时间
            // With a carry and a stay over 1440 minutes, everything from midnight to exit is
            // counted.
            if (tempfreeTm > 0 && leaveTm > 1440)    //之前跨天设置就不限需要全部计算
            {
                TotalTm += endLimitTm;
            }
            else
            {
                // An exit before the window end counts from start to exit, and adds nothing when
                // the exit is also before the start. A later exit counts the whole window. With
                // 08:00–18:00, exit 10:15 adds 135 and exit 19:00 adds 600.
                if (outTime <= week1)//进场时间小于最后一天的结束时间
                {
                    int intLimitTm = (int)(outTime - week0).TotalMinutes;
                    if (intLimitTm >= 0)
                    {
                        TotalTm += intLimitTm;	//此时获取免费时间为   0：0开始到出场的时间
                    }
                }
                else
                {
                    int intLimitTm = (int)(week1 - week0).TotalMinutes;  //结束时间不小于计算免费时间
                    if (intLimitTm >= 0)
                    {
                        TotalTm += intLimitTm;	   //此时获取免费时间为    计算最后一天免费时间                    
                    }
                }
                if (TotalTm < 0)
                {
                    TotalTm = 0;
                }
                tempfreeTm = tempfreeTm + (endLimitTm - TotalTm);
            }
            if (TotalTm == 0 || LimitDay == "2")
            {
                tempfreeTm = 0;
            }
            return TotalTm;
            #endregion
        }

        //计算第一天免费时间结束  
        private static void Bgn_less_than_end_fstday(DateTime inTm, DateTime dt, int parkDay, ref int TotalTm, ref TimeSpan week0, ref TimeSpan week1, TimeSpan dspEntry, ref int tempfreeTm, string LimitDay)
        {
            //计算第一天免费时间开始
            TimeSpan dspMaxTm = DateTime.Parse("23:59:59").TimeOfDay;//范围最大值  
            TimeSpan inCtm = inTm.TimeOfDay; //入场时间
            TimeSpan outTm = dt.TimeOfDay;//出场时间
            // When the stay crosses midnight, the first day counts from entry, or from the window
            // start if entry was earlier, up to the window end; entry after the end counts 0. The
            // carry is the rest of the entry day: entry at 10:00 with 08:00–18:00 gives 480
            // counted and 839 − 480 = 359 carried.
            if (parkDay > 0)  //限时加上出场时间夸天需要补充一天
            {
                if (week0 <= inCtm)//在限时之前入场收费与否都获取免费时间，计算出场限时差
                {
                    TotalTm = (int)(week1 - inCtm).TotalMinutes;
                }
                else
                {
                    TotalTm = (int)(week1 - week0).TotalMinutes;
                }
                TotalTm = TotalTm < 0 ? 0 : TotalTm;
                int secondTime = (int)(dspMaxTm - inCtm).TotalMinutes;
                tempfreeTm = secondTime - TotalTm;
            }
            else
            {
                // k is the whole stay within the single day.
                int k = (int)(outTm - inCtm).TotalMinutes;
                // When an entry minute above 0 is configured, entry is at or after it and exit is
                // before the window start, the entire stay counts as restricted.
                if (outTm < week0 && inCtm >= dspEntry && dspEntry > DateTime.Parse("00:00:00").TimeOfDay)//如果活动时段开始时间大于0
                {							 //当天 12：30--->1：30 免费  9:00:00   12:30:00   10:00:00 - 12:30:00--100:00
                    int largerM = k;   //入场时间大于活动开始时间
                    TotalTm = largerM;
                }
                else
                {
                    // The exit is capped at the window end, so time after the window is not
                    // counted.
                    if (outTm > week1)
                    {
                        outTm = week1;
                    }
                    int LimitTime;
                    // Counting starts at entry when entry is after the window start or after a
                    // configured entry minute, and at the window start otherwise. With
                    // 08:00–18:00, entry 07:00 and exit 09:00 counts 60 minutes and carries 60. A
                    // negative difference, as for a stay from 19:00 to 20:00, leaves TotalTm as it
                    // was passed in.
                    if (inCtm > week0 || (inCtm >= dspEntry && dspEntry > DateTime.Parse("00:00:00").TimeOfDay))
                    {
                        //当天 12：30--->1：30 免费  10:00:00   12:30:00   25 - 60
                        //当天 12：30--->1：30 免费  14:00:00   12:30:00   14:00:00 - 12:30:00  -90
                        int timsum = (int)(outTm - inCtm).TotalMinutes;
                        LimitTime = timsum;
                    }
                    else
                    {
                        LimitTime = (int)(outTm - week0).TotalMinutes;
                    }
                    if (LimitTime >= 0)
                    {
                        TotalTm = LimitTime;
                    }
                }
                // The carry is the stay minus the counted minutes.
                tempfreeTm = k - TotalTm;
            }
            if (TotalTm < 0)
            {
                TotalTm = 0;
            }
            if (TotalTm == 0 || LimitDay == "2")
            {
                tempfreeTm = 0;
            }
        }

        private static void Bgn_more_than_end_fstday(DateTime inTm, DateTime dt, int parkDay, ref int TotalTm, ref TimeSpan week0, ref TimeSpan week1, ref int tempfreeTm, string LimitDay)  //计算第一天免费时间
        {
            TimeSpan dspMaxTm = DateTime.Parse("23:59:59").TimeOfDay;  //范围最大值                
            TimeSpan inCtm = inTm.TimeOfDay;
            TimeSpan outTm = dt.TimeOfDay;

            if (parkDay > 0)  //限时加上出场时间夸天需要补充一天
            {
                int SecondLimit = 0;
                // When both the stay and the window cross midnight: entry before the window end
                // counts the morning remainder plus start to 23:59:59; entry after the start
                // counts entry to 23:59:59; entry between end and start counts start to 23:59:59.
                // For example, 22:00–07:00 with entry at 06:00 gives 60 + 119 = 179.
                if (inCtm < week1)
                {
                    SecondLimit = (int)(week1 - inCtm).TotalMinutes;
                    SecondLimit += (int)(dspMaxTm - week0).TotalMinutes; ;
                }
                else if (inCtm > week0)
                {
                    SecondLimit = (int)(dspMaxTm - inCtm).TotalMinutes;
                }
                else if (inCtm < week0)
                {
                    SecondLimit = (int)(dspMaxTm - week0).TotalMinutes;
                }
                if (SecondLimit >= 0)
                {
                    TotalTm = SecondLimit;
                }
                int secondTime = (int)(dspMaxTm - inCtm).TotalMinutes;
                tempfreeTm = secondTime - TotalTm;
            }
            else
            {
                //第二天计算免费时间
                int LimitTime = 0;
                // Same-day stay with a window crossing midnight. The whole stay counts when both
                // ends lie in the morning part or both in the evening part. Entry before the end
                // with exit after the start counts both pieces, so entry 06:00 and exit 23:00
                // gives 60 + 60 = 120. Entry after the end with exit after the start counts from
                // start to exit.
                int ValueTime = (int)(outTm - inCtm).TotalMinutes;
                if (inCtm < week1 && outTm < week1)
                {
                    LimitTime = ValueTime;
                }
                else if (inCtm > week0 && outTm > week0)
                {
                    LimitTime = ValueTime;
                }
                else if (inCtm < week0 && outTm > week1 && outTm < week0)////如果进场时间和出场时时间都比免费时段结束大时段开始小
                {
                    LimitTime = (int)(week1 - inCtm).TotalMinutes;
                }
                else if (inCtm < week1 && outTm > week1 && outTm > week0)//出场时间比时段开始大  
                {
                    LimitTime = (int)(week1 - inCtm).TotalMinutes;
                    LimitTime += (int)(outTm - week0).TotalMinutes;
                }
                else if (inCtm > week1 && outTm > week0)
                {
                    LimitTime += (int)(outTm - week0).TotalMinutes;
                }
                if (LimitTime >= 0)
                {
                    TotalTm = LimitTime;
                }
                tempfreeTm = ValueTime - TotalTm;
            }
            // Zero or negative totals are clamped to 0, which also clears the carry just below.
            if (TotalTm <= 0)
            {
                TotalTm = 0;
            }
            if (TotalTm == 0 || LimitDay == "2")
            {
                tempfreeTm = 0;
            }
        }
        #endregion

        /// <summary>
        /// 自动缴费完成业务
        /// </summary>
        /// <param name="CouponMon"></param>
        /// <param name="cdId"></param>
        /// <param name="devAdr"></param>
        /// <param name="parkId"></param>
        /// <param name="payMode"></param>
        public void AutoPaySuccess_Finish(decimal CouponMon, string cdId, string devAdr, string parkId, int payMode = 6)
        {
            // Fetches the temporary record with GetModelDescId(cdId, 2, parkId) and uses it
            // without a null check, so a record must exist for this card.
            PMS.Model.parkCharges.TmpCdInOutInfoTemp TmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelDescId(cdId, 2, parkId);
            // The confirmation is attributed to MyVar.userCode with userType "2" and an empty
            // areaKd2ID.
            PMS.BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm payConfirmModel = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm { areaKd2ID = "", userCode = MyVar.userCode, userType = "2" };
            TmpCdInOutInfoTempModel.payPcAdr = "服务器";
            // payMode defaults to 6, the same value MonthlyNeedPay returns for an exit fully
            // covered by coupons.
            TmpCdInOutInfoTempModel.payTag = payMode;
            DateTime dt = DateTime.Now;
            // Dates with a year before 2000 are treated as unset and filled with one shared
            // current time, so deadline, outTm and payTm agree whenever all three were empty.
            if (TmpCdInOutInfoTempModel.deadline.Year < 2000)
            {
                TmpCdInOutInfoTempModel.deadline = dt;
            }
            if (TmpCdInOutInfoTempModel.outTm.Year < 2000)
            {
                TmpCdInOutInfoTempModel.outTm = dt;
            }
            if (TmpCdInOutInfoTempModel.payTm.Year < 2000)
            {
                TmpCdInOutInfoTempModel.payTm = dt;
            }
            TmpCdInOutInfoTempModel.outDevAdr = devAdr;
            // The coupon total is passed as the first amount and 0 as the second, together with
            // the updated record and the confirmation settings.
            tmpCdInOutInfoTemp.TmpCdPayConfirm(CouponMon, 0, TmpCdInOutInfoTempModel, payConfirmModel);
        }
    }
}
