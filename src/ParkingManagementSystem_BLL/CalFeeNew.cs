/*
 * Works out the parking fee still owed for a car in the temporary in/out record. It first picks a
 * charging start point from the payment tag, the discount expiry st_tm, or a same-day reservation
 * held in remarks. It then prices the time since that point through RateNew2. A matching
 * special-card rate from GetSpecialCardRate is preferred to the record's own rate id, and the
 * area's normal, rest-day and festival rates are the last resort. GetFee writes back into the
 * model it is given (leaveTm, and sometimes rateId) and into the ref rateID, so the caller sees
 * the rate that was used.
 */
using System;
using PMS.Model.parkCharges;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.Model.areaSetting;
using Common;

namespace PMS.BLL.parkCharges
{
    public class CalFeeNew
    {
        /// <summary>
        /// Static card lookup shared by every call to GetSpecialCardRate.
        /// </summary>
        protected static readonly AllCdInfo allCdInfo = new AllCdInfo();///卡信息模块

        /// <summary>
        /// 方法功能：计算当前费用.
        /// </summary>
        /// <param name="tmpCdInOutInfoTempModel">当前车信息</param>
        /// <param name="area1Model">收费员登录收费点的配置</param>
        /// <param name="rateID">费率Id</param>
        /// <param name="st_tm">优惠到期时间</param>
        public static decimal GetFee(PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, AreaKd1 area1Model,ref string rateID, DateTime st_tm)
        {
            // Passed unchanged to RateNew2.GetMoney. The branches below clear it for payment-tag
            // and reservation cases, and tag 996 sets it back to true.
            bool payTagFlag = true;
            decimal money;
            money = 0;
            int minuteFreePark = 0;///免费时间
            DateTime tmNow = DateTime.Now;
            // Charging start point. It stays at the entry time unless a branch below moves it to
            // payTm or deadline.
            DateTime chargeStandard = tmpCdInOutInfoTempModel.inTm;
            // A positive payTag marks an earlier payment. The start point then depends on whether
            // st_tm's date is still after today.
            if (tmpCdInOutInfoTempModel.payTag > 0)///在宽限时间内补交
            {
                if (st_tm.Date > DateTime.Now.Date)//优惠日期未到还有效不超时
                {
                    ExLog.ExceptionLog(tmpCdInOutInfoTempModel.inCarNo + "有效期还未到,st_tm=" + st_tm.Date +
                            "payTag=" + tmpCdInOutInfoTempModel.payTag +"payTm=" + tmpCdInOutInfoTempModel.payTm);
                    switch(tmpCdInOutInfoTempModel.payTag)
                    {
                        // 997 keeps the entry time as the start point and leaves payTagFlag true,
                        // so the whole stay is priced.
                        case 997://延续计费
                            {
                                break;
                            }
                        // 998 restarts charging from the last payment time.
                        case 998://优惠顺延
                            {
                                payTagFlag = false;
                                chargeStandard = tmpCdInOutInfoTempModel.payTm;
                                break;
                            }
                        // Any other positive tag charges from the record's deadline.
                        default:
                            {
                                payTagFlag = false;
                                chargeStandard = tmpCdInOutInfoTempModel.deadline;
                                break;
                            }
                    }
                }
                else
                {
                    // If st_tm's date is today or earlier, charging restarts from deadline
                    // whatever the tag value.
                    payTagFlag = false;
                    chargeStandard = tmpCdInOutInfoTempModel.deadline;
                }
            }
            else if (tmpCdInOutInfoTempModel.remarks != null)
            {
                // remarks needs at least three '|'-separated fields. The third is parsed as a
                // DateTime before the first is checked, so an unparsable date throws even when the
                // first field isn't "1".
                if (tmpCdInOutInfoTempModel.remarks.Split('|').Length > 2)
                {
                    DateTime orderInfo = DateTime.Parse(tmpCdInOutInfoTempModel.remarks.Split('|')[2]);
                    if (tmpCdInOutInfoTempModel.remarks.Split('|')[0] == "1")
                    {
                        // This qualifies when the second field exceeds WarnTime/60 and WarnTime is
                        // positive, or when WarnTime is 0. For example, WarnTime 1800 gives 30, so
                        // a second field of 45 qualifies and 20 does not. A negative WarnTime
                        // never qualifies.
                        if ((int.Parse(tmpCdInOutInfoTempModel.remarks.Split('|')[1]) > (area1Model.WarnTime / 60) && area1Model.WarnTime > 0) || area1Model.WarnTime == 0)
                        {
                            if (orderInfo.Date == DateTime.Now.Date)
                            {
                                payTagFlag = false;//进场时订单预定
                            }
                        }
                    }
                }
            }
            // 996 is positive, so the branch above has already moved chargeStandard. Only the flag
            // is restored here.
            if(tmpCdInOutInfoTempModel.payTag == 996)//入场交款不考虑超时
            {
                payTagFlag = true;
            }
            // Convert.ToInt32 rounds the seconds to the nearest integer and throws
            // OverflowException past int range. The value is negative when chargeStandard is in
            // the future.
            int timeIn = Convert.ToInt32(tmNow.Subtract(chargeStandard).TotalSeconds);//计费起点至今秒数
            int time;
            // Anything from 0 to 60 seconds after the start point counts as time 1. Every other
            // span, including a negative one, goes to RateNew2.GetParkTime.
            if (timeIn <= 60 && timeIn >= 0)
            {
                time = 1;
            }
            else
            {
                time = RateNew2.GetParkTime(tmNow, chargeStandard);
            }
            //当前时间更小则暂时不超时
            if (chargeStandard > tmNow)
            {
                // A start point still in the future means nothing is due yet. 0 is returned before
                // leaveTm, rateID or the record's rateId are touched.
                ExLog.ExceptionLog(tmpCdInOutInfoTempModel.cd_id + "//" + tmpCdInOutInfoTempModel.inCarNo + "超时时间=" + chargeStandard + "未超时" );
                return 0;
            }
            // When time is 0 or less, money stays 0 and only the final log runs.
            if (time > 0)//不执行的话默认是计算出场时间的停留时间
            {
                tmpCdInOutInfoTempModel.leaveTm = time;
                string flag = "1";
                int id = 0;
                DateTime tm = tmNow;
                string inCarNo = tmpCdInOutInfoTempModel.inCarNo;
                // The defaults flag "1" and id 0 are replaced only when an applicable special card
                // is found.
                GetSpecialCardRate(ref rateID, ref flag, ref id, inCarNo, tmpCdInOutInfoTempModel.parkId);///查找残疾车优惠
                // The record's rateId is split into first digit = flag and the remaining digits =
                // id. For example, 1023 gives flag "1" and id 23. Single-digit ids are skipped.
                if (tmpCdInOutInfoTempModel.rateId.ToString().Length > 1 && id==0)
                {
                    rateID = tmpCdInOutInfoTempModel.rateId.ToString();
                    flag = rateID.Substring(0, 1);
                    id = int.Parse(rateID.Substring(1, rateID.Length - 1));
                }
                // timeOutPayType stays 0 unless the record has a positive payTag, in which case
                // the area's setting is used.
                int timeOutPayType = 0;
                if (tmpCdInOutInfoTempModel.payTag > 0)
                {
                    timeOutPayType = area1Model.TimeOutPayType;
                    // Mode 1 reprices the whole stay from inTm and returns only the difference
                    // from shouldPay, skipping the final log. For example, a new total of 30 with
                    // shouldPay 20 returns 10. The result is not clamped, so it is negative when
                    // shouldPay exceeds the new total.
                    if (area1Model.TimeOutPayType == 1)
                    {
                        // This uses flag and id as already chosen, which may come from a special
                        // card rather than from the record.
                        if (tmpCdInOutInfoTempModel.rateId.ToString().Length > 1)
                        {
                            int time1 = RateNew2.GetParkTime(tmNow, tmpCdInOutInfoTempModel.inTm);
                            decimal money1 = Convert.ToDecimal(RateNew2.GetMoney(id.ToString(), flag, tmpCdInOutInfoTempModel.inTm, ref tm, ref minuteFreePark, true, timeOutPayType));
                            money = money1 - tmpCdInOutInfoTempModel.shouldPay;
                            ExLog.ExceptionLog(tmpCdInOutInfoTempModel.cd_id + "//" + tmpCdInOutInfoTempModel.inCarNo +
                                "延续计费超时,原来费用=" + tmpCdInOutInfoTempModel.shouldPay + "总费用="+ money1 + "新费用=" + money + "总时间=" + time1);
                            return money;
                        }
                        else
                        {
                            // A record without its own rate is given the area's normal rate id,
                            // which is parsed to an int and split the same way.
                            tmpCdInOutInfoTempModel.rateId = int.Parse(area1Model.nml_rateId);
                            rateID = tmpCdInOutInfoTempModel.rateId.ToString();
                            flag = rateID.Substring(0, 1);
                            id = int.Parse(rateID.Substring(1, rateID.Length - 1));
                            int time1 = RateNew2.GetParkTime(tmNow, tmpCdInOutInfoTempModel.inTm);
                            decimal money1 = Convert.ToDecimal(RateNew2.GetMoney(id.ToString(), flag, tmpCdInOutInfoTempModel.inTm, ref tm, ref minuteFreePark, true, timeOutPayType));
                            money = money1 - tmpCdInOutInfoTempModel.shouldPay;
                            ExLog.ExceptionLog(tmpCdInOutInfoTempModel.cd_id + "//" + tmpCdInOutInfoTempModel.inCarNo +
                                "延续计费超时,原来费用=" + tmpCdInOutInfoTempModel.shouldPay + "总费用=" + money1 + "新费用=" + money + "总时间=" + time1);
                            return money;
                        }
                    }
                }
                // A record rate id of two or more digits, or a special-card id, routes pricing to
                // the single-rate GetMoney from chargeStandard. tm and minuteFreePark are passed
                // by reference, and minuteFreePark is only used in the log.
                if (tmpCdInOutInfoTempModel.rateId.ToString().Length > 1 || id > 0)
                {
                    money = Convert.ToDecimal(RateNew2.GetMoney(id.ToString(), flag, chargeStandard, ref tm, ref minuteFreePark, payTagFlag, timeOutPayType));//使用当前新费用
                }
                else
                {
                    // With no usable rate, the area's three rate ids are handed to RateNew2
                    // together with the computed time.
                    RateNew2.RateInfo rateInfo = new RateNew2.RateInfo()
                    {
                        nml_rateId = area1Model.nml_rateId,
                        restDay_rateId = area1Model.restDay_rateId,
                        feteDay_rateId = area1Model.feteDay_rateId
                    };
                    money = Convert.ToDecimal(RateNew2.GetMoney(rateInfo,time, chargeStandard, DateTime.Now, payTagFlag, timeOutPayType,null));
                    // rateID here still holds the caller's incoming value unless a special card
                    // set it. If it is non-empty it is stored on the record; otherwise the caller
                    // gets the area's normal rate id.
                    if(!string.IsNullOrEmpty(rateID))
                    {
                        tmpCdInOutInfoTempModel.rateId = int.Parse(rateID);
                    }
                    else
                    {
                        rateID = area1Model.nml_rateId;
                    }
                }
            }
            ExLog.ExceptionLog(tmpCdInOutInfoTempModel.cd_id + "//" + tmpCdInOutInfoTempModel.inCarNo +
                                "计算的费用=" + money + "免费时间=" + minuteFreePark + "计费时间=" + time + "费率=" +
                                rateID + "超时时间=" + chargeStandard + "上次支付方式=" + tmpCdInOutInfoTempModel.payTag);
            return money;
        }
        /// <summary>
        /// Looks up the car's special card for the park and, when it applies, overwrites rateID,
        /// flag and id. When no card is found, the card is out of date, or its discount is already
        /// used, the three refs are left unchanged.
        /// </summary>
        public static void GetSpecialCardRate(ref string rateID, ref string flag, ref int id, string inCarNo, string parkId)
        {
            JObject jObject = allCdInfo.GetObject_SpecialCard(inCarNo,parkId);///查询优惠卡信息
            if(jObject!=null)///非空时进行优惠计算
            {
                DateTime beginTime = Tools.GetInfoFromJObjectDateTime(jObject, "begin_Time");
                DateTime endTime = Tools.GetInfoFromJObjectDateTime(jObject, "end_Time");
                // Extend1 "1" is bounded by the begin and end dates; "2" is refused once record_id
                // is set. Any other value applies nothing.
                string type = Tools.GetInfoFromJObject(jObject, "Extend1");
                if (type == "1")//通用优惠
                {
                    // Only the dates are compared, so the whole of the begin day and the end day
                    // count.
                    if (beginTime.Date <= DateTime.Now.Date && endTime.Date >= DateTime.Now.Date)
                    {
                        // CommRateID must have at least two characters. The first becomes flag and
                        // the rest is parsed as the integer id.
                        rateID = Tools.GetInfoFromJObject(jObject, "CommRateID");
                        flag = rateID.Substring(0, 1);
                        id = int.Parse(rateID.Substring(1, rateID.Length - 1));
                    }
                    else
                    {
                        ExLog.ExceptionLog(inCarNo + "残疾车优惠不在有效期内");
                        return;
                    }
                }
                else if (type == "2")
                {
                    // A non-empty record_id means the discount is already tied to a record, so no
                    // rate is applied.
                    string record_id = Tools.GetInfoFromJObject(jObject, "record_id");
                    if(!string.IsNullOrEmpty(record_id))
                    {
                        ExLog.ExceptionLog(inCarNo + "当日当次优惠已使用,关联流水是" + record_id);
                        return;
                    }
                    rateID = Tools.GetInfoFromJObject(jObject, "CommRateID");
                    flag = rateID.Substring(0, 1);
                    id = int.Parse(rateID.Substring(1, rateID.Length - 1));
                }
            }
        }
    }
}
