/*
 * Works out the remaining fee on a ticket after a scanned coupon, using static MySqlDAL
 * data-access objects that every instance shares. GetDiscountPay resolves the code as an issued
 * discount record, or else as a ticket discount code, and loads the coupon definition. It then
 * checks the use count, status, start and end dates and validity days before picking a
 * DiscountType from Addmsg2. It returns a status code and puts the amount due in DiscountPay.
 * GetNewAmount reprices time-based coupons through RateNew2.GetMoney. With no rate id, it walks
 * from the pay station's ParkingAreaID through the device and area records to the area's normal,
 * rest-day and holiday rate ids.
 */
using System;
using MySqlDAL.areaSetting;

namespace PMS.BLL.Payment
{
    /// <summary>
    /// 扫码折扣
    /// </summary>
    public class ScanDiscountEn
    {

        /// <summary>
        /// Area and device lookups, used only by GetNewAmount when it must fall back to the area's
        /// rates.
        /// </summary>
        public static readonly AreaKd2SqlHandle area2 = new AreaKd2SqlHandle();
        public static readonly AreaKd1SqlHandle area1 = new AreaKd1SqlHandle();
        public static readonly MySqlDAL.hardwareSetting.DevConnDevInfo dal_devConnDevInfo = new MySqlDAL.hardwareSetting.DevConnDevInfo();
        /// <summary>
        /// 折扣类型
        /// </summary>
        private enum DiscountType
        {
            /// <summary>
            /// 免费
            /// </summary>
            Free = 0,

            /// <summary>
            /// 免时
            /// </summary>
            MinusTime = 1,

            /// <summary>
            /// 减金额
            /// </summary>
            MinusFee = 2,

            /// <summary>
            /// 打折
            /// </summary>
            Discount = 3,

            /// <summary>
            /// 按半价免
            /// </summary>
            Mexico = 4,

            /// <summary>
            /// 未知
            /// </summary>
            Unknown = 5,
        }

        /// <summary>
        /// Static coupon data access shared by every instance; it serves the discount record,
        /// ticket code and coupon definition lookups.
        /// </summary>
        private static readonly MySqlDAL.businessSetting.CouponBscInfo CouponBscInfobll = new MySqlDAL.businessSetting.CouponBscInfo();

        /// <summary>
        /// Pay station data access, used only when a time-based coupon arrives without a modelPc.
        /// </summary>
        static MySqlDAL.hardwareSetting.PayStation dalPc = new MySqlDAL.hardwareSetting.PayStation();

        /// <summary>
        /// 取得折扣(有返回值)
        /// 返回代码2优惠券无效,1优惠券有效，3使用次数超出，4此优惠卷未到使用时间或者已经过期，5 不支持此优惠卷
        /// </summary>
        /// <param name="DiscountNumber">优惠券码</param>
        /// <param name="tckBargainInfoTempModel"></param>
        /// <param name="DiscountPay"></param>
        /// <param name="OverTm"></param>
        /// <param name="RateID"></param>
        /// <param name="Charge"></param>
        /// <param name="devAdr"></param>
        /// <param name="modelPc"></param>
        /// <returns></returns>
        public int GetDiscountPay(string DiscountNumber, PMS.Model.parkCharges.TmpCdInOutInfoTemp tckBargainInfoTempModel, out decimal DiscountPay, out DateTime OverTm, string RateID, string Charge, string devAdr, PMS.Model.hardwareSetting.PayStation modelPc = null)
        {
            // Assigned up front so every exit, the catch included, has both out values. OverTm is
            // the call time, and DiscountPay is 0 whenever the result is not 1.
            DiscountPay = 0;
            OverTm = DateTime.Now;


            try
            {

                // Defaults for a ticket discount code: the validity window starts now and no uses
                // are counted.
                int DiscountRateID = 0;
                int type;
                DateTime beginTime = DateTime.Now;
                int SQLcount = 0;
                Model.businessSetting.DiscountInfo discountInfo = CouponBscInfobll.GetDiscountModel(DiscountNumber);
                Model.businessSetting.CouponBscInfo begainInfoTemp;
                if (discountInfo != null)
                {
                    // Issued-record path: validity runs from PrintTm, and AddMsg1 holds the uses
                    // so far. Both must parse, or the catch returns 6.
                    type = 1;
                    DiscountRateID = discountInfo.DiscountRateID.Value;
                    //得到优惠券内容
                    begainInfoTemp = CouponBscInfobll.GetModel(DiscountRateID);
                    beginTime = Convert.ToDateTime(discountInfo.PrintTm);
                    SQLcount = int.Parse(discountInfo.AddMsg1);
                }
                else
                {
                    // Ticket-code path, reached only when no issued record matches; an empty code
                    // lookup returns 2.
                    type = 2;
                    //取得折扣码
                    var TickNumber = CouponBscInfobll.GetTckDiscountModel(DiscountNumber);
                    if (string.IsNullOrEmpty(TickNumber))
                    {
                        return 2;
                    }
                    //得到优惠券内容
                    begainInfoTemp = CouponBscInfobll.GetModel(0, TickNumber);
                }

                if (begainInfoTemp != null)
                {//Sql限制条数
                    // The use limit defaults to 1 when empty, and the coupon goes on only while
                    // the limit is above SQLcount. Example: limit "3" with AddMsg1 "3" returns 3.
                    if (string.IsNullOrEmpty(begainInfoTemp.Addmsg5))
                    {
                        begainInfoTemp.Addmsg5 = "1";
                    }
                    if (int.Parse(begainInfoTemp.Addmsg5) > SQLcount)
                    {
                        int FreeTime = begainInfoTemp.Time;
                        decimal ReduceFee = Convert.ToDecimal(begainInfoTemp.Price);

                        // Validity is in days from beginTime, and Addmsg4 is the multiplier for
                        // the Discount type. Both are parsed even when the coupon type does not
                        // use them.
                        int Validity = Convert.ToInt16(begainInfoTemp.Addmsg3);
                        decimal Discount = Convert.ToDecimal(begainInfoTemp.Addmsg4);
                        // For ticket codes only, a status other than "0" means invalid (2).
                        if (type == 2 && begainInfoTemp.Status != "0")
                        {
                            return 2;
                        }

                        DiscountType DiscountMode;
                        // Start and end apply only to ticket codes and compare whole dates. A
                        // start of tomorrow or an end of yesterday returns 4, while today at
                        // either edge passes.
                        if (!string.IsNullOrEmpty(begainInfoTemp.StartTm.ToString()) && type == 2)
                        {
                            if (DateTime.Parse(begainInfoTemp.StartTm.ToString()).Date > DateTime.Now.Date)
                            {
                                return 4;
                            }
                        }
                        if (!string.IsNullOrEmpty(begainInfoTemp.EndTm.ToString()) && type == 2)
                        {
                            if (DateTime.Parse(begainInfoTemp.EndTm.ToString()).Date < DateTime.Now.Date)
                            {
                                return 4;
                            }
                        }
                        DateTime tmExpire = DateTime.Now;

                        //过滤优惠券，如果优惠券满足条件进行优惠计算
                        if (tmExpire < (beginTime.Date.AddDays(Validity)).AddSeconds(-1))
                        {
                            // Stored codes differ from the enum values ("3" is MinusTime, "5" is
                            // Discount); unknown text becomes Unknown and returns 5 in the second
                            // switch.
                            switch (begainInfoTemp.Addmsg2)
                            {
                                case "1":
                                    DiscountMode = DiscountType.Free;
                                    break;
                                case "2":
                                    DiscountMode = DiscountType.MinusFee;
                                    break;
                                case "3":
                                    DiscountMode = DiscountType.MinusTime;
                                    break;
                                case "4":
                                    DiscountMode = DiscountType.Mexico;
                                    break;
                                case "5":
                                    DiscountMode = DiscountType.Discount;
                                    break;
                                default:
                                    DiscountMode = DiscountType.Unknown;
                                    break;
                            }
                            //支付完成不能抵扣时间和墨西哥折扣
                            var payTag = tckBargainInfoTempModel.payTag;
                            // A ticket already marked PayType.SElfPayed can still take Free,
                            // MinusFee and Discount coupons, but MinusTime and Mexico are refused
                            // with 5.
                            if (payTag == (int)BLL.businessSetting.PayType.SElfPayed)
                            {
                                if (DiscountMode == DiscountType.MinusTime || DiscountMode == DiscountType.Mexico)
                                {
                                    return 5;
                                }
                            }
                            switch (DiscountMode)
                            {
                                //免费全免
                                case DiscountType.Free:
                                    // DiscountPay holds what is left to pay, so a free coupon
                                    // leaves nothing due.
                                    DiscountPay = 0;
                                    break;
                                //减免直接用基础设置里的
                                case DiscountType.MinusFee:
                                    // Price is taken off Charge with a floor of zero: Charge 12.50
                                    // and Price 5 give 7.50, and Price 20 gives 0.
                                    DiscountPay = Math.Max(0m, Convert.ToDecimal(Charge) - ReduceFee);
                                    break;
                                //折扣打折只要计算字段就可以了
                                case DiscountType.Discount:
                                    // Charge times Addmsg4, rounded to two decimals through
                                    // "#0.00": 20 × 0.75 gives 15.00.
                                    DiscountPay = Convert.ToDecimal((Convert.ToDecimal(Charge) * Discount).ToString("#0.00"));
                                    break;
                                //重新获取Model
                                //按入场时间计算金额
                                case DiscountType.MinusTime:
                                    // modelPc is fetched by device address only if it is missing.
                                    // GetNewAmount needs it for LeaveTm and, when there is no rate
                                    // id, for ParkingAreaID.
                                    if (modelPc == null)
                                        modelPc = dalPc.GetModel(devAdr);
                                    DiscountPay = GetNewAmount(tckBargainInfoTempModel, RateID, modelPc, FreeTime);
                                    break;
                                //半价免
                                case DiscountType.Mexico:
                                    if (modelPc == null)
                                        modelPc = dalPc.GetModel(devAdr);
                                    // Mexico prices with the rate id stored on the coupon instead
                                    // of the caller's RateID; both time-based types pass the
                                    // coupon's Time minutes.
                                    DiscountPay = GetNewAmount(tckBargainInfoTempModel, begainInfoTemp.rateId.ToString(), modelPc, FreeTime);
                                    break;
                                default:
                                    return 5;
                            }
                            return 1;
                        }
                        // The validity-day deadline has passed.
                        return 4;
                    }
                    return 3;
                }
                return 2;

            }
            catch (Exception ep)
            {
                // Parsing and lookup errors end here; they are logged with the full exception and
                // returned as 6.
                global::Common.ExLog.WriteTxt("GetPayment:  " + ep.ToString());
                return 6;
            }
        }

        /// <summary>
        /// 获取新的金额
        /// </summary>
        /// <param name="tckBargainInfoTempModel"></param>
        /// <param name="rateID"></param>
        /// <param name="modelPc"></param>
        /// <param name="discountTime"></param>
        /// <returns></returns>
        public static decimal GetNewAmount(PMS.Model.parkCharges.TmpCdInOutInfoTemp tckBargainInfoTempModel, string rateID, PMS.Model.hardwareSetting.PayStation modelPc, int discountTime)
        {
            decimal newAmount;

            // One clock read is the end time for every GetMoney call below.
            DateTime now = DateTime.Now;
            //如果没有费率，按区域费率计算
            if (tckBargainInfoTempModel.payTag == (int)BLL.businessSetting.PayType.InPay)
            {
                // With no rate id, the pay station's ParkingAreaID is the device key: device
                // record, then AreaId, AreaKd2 and AreaKd1. The AreaKd1 record's separate normal,
                // rest-day and holiday ids and its TimeOutPayType go to GetMoney.
                if (string.IsNullOrEmpty(rateID))
                {
                    var accessNum = modelPc.ParkingAreaID;
                    var areaId = dal_devConnDevInfo.GetModel(accessNum).AreaId;
                    var areakd2 = area2.GetModel(areaId);
                    var areaKd1 = area1.GetModel(areakd2.areaKd1_id);

                    var rate = new BLL.parkCharges.RateNew2.RateInfo();
                    rate.nml_rateId = areaKd1.nml_rateId;
                    rate.restDay_rateId = areaKd1.restDay_rateId;
                    rate.feteDay_rateId = areaKd1.feteDay_rateId;

                    DateTime OutTm;
                    // The start moves forward by the coupon minutes; the minutes argument in this
                    // branch is discountTime itself, not the time parked.
                    OutTm = Convert.ToDateTime(tckBargainInfoTempModel.inTm).AddMinutes(discountTime);
                    newAmount = BLL.parkCharges.RateNew2.GetMoney(rate, discountTime, OutTm, now, true, areaKd1.TimeOutPayType, null);
                }
                else
                {
                    // A given rate id fills all three day types, and 1 takes the place of the
                    // area's TimeOutPayType.
                    var rate = new BLL.parkCharges.RateNew2.RateInfo();
                    rate.nml_rateId = rateID;
                    rate.restDay_rateId = rateID;
                    rate.feteDay_rateId = rateID;

                    DateTime OutTm;
                    OutTm = Convert.ToDateTime(tckBargainInfoTempModel.inTm).AddMinutes(discountTime);
                    newAmount = BLL.parkCharges.RateNew2.GetMoney(rate, discountTime, OutTm, now, true, 1, null);
                }
            }
            else
            {
                // Not InPay: billing runs from outTm plus the pay station's LeaveTm, with the same
                // area fallback when there is no rate id.
                if (string.IsNullOrEmpty(rateID))
                {
                    var accessNum = modelPc.ParkingAreaID;
                    var areaId = dal_devConnDevInfo.GetModel(accessNum).AreaId;
                    var areakd2 = area2.GetModel(areaId);
                    var areaKd1 = area1.GetModel(areakd2.areaKd1_id);

                    var rate = new BLL.parkCharges.RateNew2.RateInfo();
                    rate.nml_rateId = areaKd1.nml_rateId;
                    rate.restDay_rateId = areaKd1.restDay_rateId;
                    rate.feteDay_rateId = areaKd1.feteDay_rateId;

                    DateTime OutTm;
                    // The start is outTm + LeaveTm + discountTime; again only discountTime is
                    // passed as the minutes.
                    OutTm = Convert.ToDateTime(tckBargainInfoTempModel.outTm).AddMinutes(discountTime + modelPc.LeaveTm);
                    newAmount = BLL.parkCharges.RateNew2.GetMoney(rate, discountTime, OutTm, now, false, areaKd1.TimeOutPayType, null);
                }
                else
                {
                    var rate = new BLL.parkCharges.RateNew2.RateInfo();
                    rate.nml_rateId = rateID;
                    rate.restDay_rateId = rateID;
                    rate.feteDay_rateId = rateID;

                    // Only this branch measures elapsed time: whole minutes since outTm + LeaveTm,
                    // minus discountTime. With outTm 50 minutes ago, LeaveTm 15 and 10 free, it
                    // passes 25; the value can go negative and is passed on unchanged.
                    int discountMoeny = (int)(DateTime.Now - Convert.ToDateTime(tckBargainInfoTempModel.outTm).AddMinutes(modelPc.LeaveTm)).TotalMinutes - discountTime;
                    DateTime OutTm;
                    OutTm = Convert.ToDateTime(tckBargainInfoTempModel.outTm).AddMinutes(discountTime + modelPc.LeaveTm);
                    newAmount = BLL.parkCharges.RateNew2.GetMoney(rate, discountMoeny, OutTm, now, false, 1, null);
                }

            }

            return newAmount;
        }
    }
}
