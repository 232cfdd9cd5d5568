/*
 * Works out what a car must pay when its ticket code or plate is scanned at a pay station.
 * OpreateTicket drives the flow: CheckTicket finds the in-park record by code or plate, or creates
 * an offline one from the code when none exists. NoPayOpreate then prices an unpaid stay from its
 * entry time, while HavePayOpeate prices only the time past an earlier payment's deadline, and
 * both results pass through the discount check. Each step answers with an int code that
 * OpreateTicket returns unchanged, with 0 meaning go on or charge. The record travels by ref and
 * is changed in place, using the business objects of the shared Instance.
 */
using Common;
using PMS.BLL;
using PMS.BLL.sysSetting;
using PMS.Common;
using PMS.Model;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using PMS.Model.sysSetting;
using System;

namespace PMS.BLL.Payment
{
    public class ScanTicket
    {
        #region 单例
        public static readonly ScanTicket Instance = new ScanTicket();
        #endregion

        #region 已完成

        #region 变量
        readonly BLL.parkCharges.TmpCdInOutInfoTemp tckBargainInfoTemp = new BLL.parkCharges.TmpCdInOutInfoTemp();
        private static readonly BLL.parkCharges.TmpCdInOutInfoTemp tckBargainInfoHis = new BLL.parkCharges.TmpCdInOutInfoTemp();

        public readonly BLL.areaSetting.AreaKd2Business area2 = new BLL.areaSetting.AreaKd2Business();
        public readonly BLL.areaSetting.AreaKd1Business area1 = new BLL.areaSetting.AreaKd1Business();
        public readonly BLL.hardwareSetting.DevConnDevInfo B_devConnDevInfo = new BLL.hardwareSetting.DevConnDevInfo();
        private static readonly MySqlDAL.businessSetting.CouponBscInfo CouponBscInfobll = new MySqlDAL.businessSetting.CouponBscInfo();
        private static readonly ScanDiscountEn bllDiscount = new ScanDiscountEn();
        private static readonly MySqlDAL.businessSetting.UserType dalUser = new MySqlDAL.businessSetting.UserType();

        #endregion
        /// <summary>
        /// 获取出入口识别器对应ID
        /// </summary>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        public int GetAreaId2( string devAdr)
        {
            int area2ID = 0;
            var devAdrModel = B_devConnDevInfo.GetModel(devAdr);
            if (devAdrModel != null)
                area2ID = devAdrModel.AreaId;
            return area2ID;
        }
        /// <summary>
        /// 无牌车出场扫码操作（优惠判断条件驶离优先级为100）
        /// </summary>
        /// <param name="params_in">普通扫码支付参数</params>
        /// <param name="tckBargainInfoTempModel">在场信息</params>
        /// <param name="tckBargainInfoTempTempHisModel">历史场信息</params>
        /// <param name="OverTm">离场时间</param>
        /// <param name="discountPay">金额</param>
        /// <returns></returns>
        public int OpreateTicket(PayParams_In params_in, ref TmpCdInOutInfoTemp tckBargainInfoTempModel, ref TmpCdInOutInfoTemp tckBargainInfoTempTempHisModel, out DateTime OverTm, out decimal discountPay)
        {
            int result = 0;
            OverTm = DateTime.Now;
            discountPay = 0;
            // Both ref records are replaced at once, so whatever the caller passed in is
            // discarded.
            tckBargainInfoTempModel = new TmpCdInOutInfoTemp();
            tckBargainInfoTempTempHisModel = new TmpCdInOutInfoTemp();
            try
            {
                DateTime OutTm;
                //检查小票
                int CheckTicketResult = CheckTicket(params_in, ref tckBargainInfoTempModel);
                //小票检查正确 开始按支付状态处理流程
                if (CheckTicketResult == 0)
                {
                    // payTm and payPcAdr are set before branching so both paths carry the scan
                    // time and this pay station's ID.
                    tckBargainInfoTempModel.payTm = DateTime.Now;
                    //付款机编号
                    tckBargainInfoTempModel.payPcAdr = params_in.pcInfo.PayStationID;
                    //未支付
                    if (tckBargainInfoTempModel.payTag == 0)
                    {
                        // The code from NoPayOpreate is what the caller receives, even after the
                        // free-exit and discount steps below.
                        int ReturnCode = NoPayOpreate(ref tckBargainInfoTempModel, params_in.pcInfo, out OutTm, params_in.rateId, null, params_in.indevAdr);

                        #region 自由离场配置参数， 若当前车辆应收0元，则临时车记录更新为支付
                        // Free exit applies when entry 127 of the park's free-exit setting is "1",
                        // the fee is 0 and the request is not from the app; the record is then
                        // marked paid with outTm now plus the station's LeaveTm minutes, and
                        // saved. NoPayOpreate writes shouldPay only for a non-zero fee, so
                        // otherwise it keeps the value loaded with the record.
                        if (MyVar.GetParkInfo(MyVar.ParkInfoType.freestay_exit, params_in.pcInfo.ParkInfoID)[127].ToString() == "1" && tckBargainInfoTempModel.shouldPay == 0 && params_in.IsFromAPP != 1)
                        {
                            tckBargainInfoTempModel.payTag = 1;
                            tckBargainInfoTempModel.outTm = DateTime.Now.AddMinutes(params_in.pcInfo.LeaveTm);
                            tckBargainInfoTemp.Update(tckBargainInfoTempModel);
                        }
                        #endregion
                        #region 检查折扣
                        // When GetDiscountPay does not return 1, the full shouldPay is used as the
                        // amount to pay.
                        if (bllDiscount.GetDiscountPay(tckBargainInfoTempModel.cd_id, tckBargainInfoTempModel, out discountPay,
                            out OverTm, params_in.rateId, tckBargainInfoTempModel.shouldPay.ToString(), "", params_in.pcInfo) != 1)
                        {
                            discountPay = tckBargainInfoTempModel.shouldPay;
                        }
                        #endregion
                        return ReturnCode;
                    }
                    //已支付
                    else
                    {
                        return HavePayOpeate(ref tckBargainInfoTempModel, params_in.pcInfo, out OutTm, params_in.rateId, params_in.indevAdr, out discountPay);
                    }
                }
                else
                {
                    return CheckTicketResult;
                }
            }
            catch (Exception ex)
            {
                // Exceptions not caught by the steps themselves, such as those from HavePayOpeate,
                // the settings lookup or the discount check, end here as code 99.
                global::Common.ExLog.ExceptionLog("OpreateTicket:  " + ex.ToString());
                result = 99;
            }
            return result;
        }
        /// <summary>
        /// 小票检查
        /// </summary>
        /// <param name="params_in">扫码参数</params>
        /// <param name="tckBargainInfoTempModel">小票信息</params>
        /// <returns></returns>
        public int CheckTicket(PayParams_In params_in, ref TmpCdInOutInfoTemp tckBargainInfoTempModel)
        {
            int retCode = 0;
            string cdId = params_in.tckNo;
            tckBargainInfoTempModel = new TmpCdInOutInfoTemp();
            try
            {
                // A scan is treated as a ticket code when LPNOrCode is 0 or the string has 20 or
                // more characters; otherwise it is looked up as a plate.
                if (params_in.LPNOrCode == 0 || cdId.Length >= 20)
                {
                    #region 判断优惠券
                    // A code that matches a coupon returns 8 at once, before any ticket lookup.
                    var couponModel = CouponBscInfobll.GetDiscountModel(cdId);
                    if (couponModel != null)
                    {
                        return 8;
                    }
                    #endregion
                    //根据二维码查
                    tckBargainInfoTempModel = tckBargainInfoTemp.GetModel(cdId);
                }
                else
                {
                    tckBargainInfoTempModel = tckBargainInfoTemp.GetModelByLPN(cdId);
                }
                if (tckBargainInfoTempModel == null)
                {
                    // Only code scans (LPNOrCode 0 or 3) may create a record; a plate with no
                    // in-park record returns 5.
                    if (params_in.LPNOrCode == 0 || params_in.LPNOrCode == 3)
                    {
                        #region 校验二维码是否在离场表
                        // A code already in the exit table returns 5 instead of getting a new
                        // record.
                        if (tckBargainInfoHis.Exists(cdId))
                        {
                            retCode = 5;
                            return retCode;
                        }
                        #endregion
                        tckBargainInfoTempModel = new TmpCdInOutInfoTemp();

                        #region 获取入场时间
                        DateTime inTm;
                        // Entry time comes from fixed positions in the code. For long codes it is
                        // nine digits at offset 11 when the code begins with eight zeros, else ten
                        // digits at offset 3, both read through GetTime. For shorter LPNOrCode 3
                        // codes the last ten digits go through GetTime1970 and everything before
                        // them becomes the entry device, e.g. GATE01 followed by ten digits gives
                        // indevAdr GATE01. A code too short for these offsets throws and ends as
                        // 3.
                        if (params_in.LPNOrCode == 0 || cdId.Length >= 20)
                        {
                            if (cdId.Substring(0, 8) == "00000000")
                            {
                                inTm = CommonFunction.GetTime(Convert.ToInt64(cdId.Substring(11, 9)));
                            }
                            else
                            {
                                inTm = CommonFunction.GetTime(Convert.ToInt64(cdId.Substring(3, 10)));
                            }
                        }
                        else
                        {
                            inTm = CommonFunction.GetTime1970(Convert.ToInt64(cdId.Substring(cdId.Length - 10, 10)));
                            params_in.indevAdr = cdId.Substring(0, cdId.Length - 10);
                        }
                        #endregion
                        tckBargainInfoTempModel.inDevAdr = params_in.indevAdr;
                        tckBargainInfoTempModel.inTm = inTm;
                        // The serial number is CHECK, the current time to the millisecond and the
                        // entry device, which keeps created records apart.
                        tckBargainInfoTempModel.serialNum = "CHECK" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + params_in.indevAdr;
                        tckBargainInfoTempModel.inCarNo = "";
                        tckBargainInfoTempModel.cd_id = cdId;
                        //未支付
                        tckBargainInfoTempModel.inUserCode = "1";
                        //添加都是离线添加
                        tckBargainInfoTempModel.offInsert = 1;
                        tckBargainInfoTempModel.parkId = params_in.pcInfo.ParkInfoID;
                        try
                        {
                            // A failed insert sets 3 but does not stop: the in-memory record is
                            // still returned with payTag 0, and OpreateTicket stops on the
                            // non-zero code.
                            tckBargainInfoTemp.Add(tckBargainInfoTempModel);
                        }
                        catch (Exception ex)
                        {
                            global::Common.ExLog.ExceptionLog(ex.ToString());
                            retCode = 3;
                        }
                        tckBargainInfoTempModel.payTag = 0;
                        tckBargainInfoTempModel.is_offLine = 0;
                    }
                    else
                    {
                        retCode = 5;
                        return retCode;
                    }
                }
                MyVar.GetParkInfo(MyVar.ParkInfoType.freestay_exit, params_in.pcInfo.ParkInfoID);//自由离场配置
                //驶离
                if (tckBargainInfoTempModel.dealTag == 1)
                {
                    retCode = 5;
                    return retCode;
                }
            }
            catch (Exception ex)
            {
                global::Common.ExLog.ExceptionLog(ex.ToString());
                retCode = 3;
            }
            return retCode;
        }
        /// <summary>
        /// 未支付状态处理
        /// </summary>
        /// <param name="tckBargainInfoTempModel">优惠券信息</params>
        /// <param name="pcInfoModel">当前缴费机</params>
        /// <param name="OverTm">折扣时间</params>
        /// <returns></returns>
        public int NoPayOpreate(ref TmpCdInOutInfoTemp tckBargainInfoTempModel, PMS.Model.hardwareSetting.PayStation pcInfoModel, out DateTime OverTm, string RateId, DateTime? inTime, string inDev = "")
        {
            int result = 0;
            OverTm = DateTime.Now;
            try
            {
                //计算支付金额
                DateTime OutTm = DateTime.Now;
                decimal payMoney = 0;
                string cdId = tckBargainInfoTempModel.cd_id;
                // When inTime is given it replaces the stored entry time for duration and pricing;
                // the stored time still feeds the free-time lookup and the comparison with the
                // other record.
                DateTime tempTicketInTime = Convert.ToDateTime(tckBargainInfoTempModel.inTm);
                DateTime tempTicketCompareTime = inTime == null ? tempTicketInTime : Convert.ToDateTime(inTime);
                tckBargainInfoTempModel.outTm = OutTm;
                // Duration counts one extra minute and is rounded by Convert.ToInt32, e.g. entry
                // 10:00 and now 10:30 give leaveTm 31. A negative value, meaning entry after now,
                // returns 1.
                tckBargainInfoTempModel.leaveTm = Convert.ToInt32((Convert.ToDateTime(tckBargainInfoTempModel.outTm) - (inTime == null ? tempTicketInTime.AddMinutes(-1) : Convert.ToDateTime(inTime).AddMinutes(-1))).TotalMinutes);
                if (tckBargainInfoTempModel.leaveTm < 0)
                {
                    return 1;
                }
                // tckBargainInfoTempOther is the record GetInArea finds for the same code; when it
                // exists and entered after this ticket, only the gap between the two entries is
                // charged.
                TmpCdInOutInfoTemp tckBargainInfoTempOther = tckBargainInfoTemp.GetInArea(cdId);
                if (string.IsNullOrEmpty(RateId))
                {
                    // Without a RateId, rates come from the level-1 area above the level-2 area of
                    // the entry device, or of the pay station's ParkingAreaID when inDev is empty.
                    string devId = string.IsNullOrEmpty(inDev) ? pcInfoModel.ParkingAreaID : inDev;
                    var area2Model = area2.GetModel(GetAreaId2(devId));
                    var area1Model = area1.GetModel(area2Model.areaKd1_id);
                    BLL.parkCharges.RateNew2.RateInfo rateInfo = new BLL.parkCharges.RateNew2.RateInfo()
                    {
                        nml_rateId = area1Model.nml_rateId,
                        restDay_rateId = area1Model.restDay_rateId,
                        feteDay_rateId = area1Model.feteDay_rateId,
                    };
                    if (tckBargainInfoTempOther != null && (tckBargainInfoTempOther.inTm > tckBargainInfoTempModel.inTm))
                    {
                        int resultNew = (int)(tckBargainInfoTempOther.inTm - tempTicketInTime).TotalMinutes;
                        // The rate id is read without its first character, e.g. X12 gives 12. The
                        // gap is charged only when it exceeds that rate's free time; otherwise
                        // payMoney stays 0 and the method returns 2.
                        int rateID = int.Parse(rateInfo.nml_rateId.Substring(1, rateInfo.nml_rateId.Length - 1));
                        var area2FreeTime = BLL.parkCharges.RateNew2.GetFreeTime(rateID.ToString(), tempTicketInTime);
                        if (resultNew > area2FreeTime)
                        {
                            payMoney = BLL.parkCharges.RateNew2.GetMoney(rateInfo, resultNew, tempTicketCompareTime, OutTm, true, area1Model.TimeOutPayType);
                        }
                    }
                    else
                    {
                        int tempTicketLeaveTm = (int)(OutTm - tempTicketCompareTime).TotalMinutes;
                        payMoney = BLL.parkCharges.RateNew2.GetMoney(rateInfo, tempTicketLeaveTm, tempTicketCompareTime, OutTm, true, area1Model.TimeOutPayType);
                    }
                }
                else
                {
                    BLL.parkCharges.RateNew2.RateInfo rateInfo = new BLL.parkCharges.RateNew2.RateInfo()
                    {
                        nml_rateId = RateId,
                        restDay_rateId = RateId,
                        feteDay_rateId = RateId,
                    };
                    // An explicit RateId fills all three rate fields, and a stay within its free
                    // minutes returns 2 before any price is computed.
                    int rateID = int.Parse(RateId.Substring(1, RateId.Length - 1));
                    var area2FreeTime = BLL.parkCharges.RateNew2.GetFreeTime(rateID.ToString(), tempTicketInTime);
                    if (tckBargainInfoTempModel.leaveTm <= area2FreeTime)
                    {
                        return 2;
                    }
                    if (tckBargainInfoTempOther != null && (tckBargainInfoTempOther.inTm > tckBargainInfoTempModel.inTm))
                    {
                        int resultNew = (int)(tckBargainInfoTempOther.inTm - tempTicketInTime).TotalMinutes;
                        if (resultNew > area2FreeTime)
                        {
                            payMoney = BLL.parkCharges.RateNew2.GetMoney(rateInfo, Convert.ToInt32(tckBargainInfoTempModel.leaveTm), (inTime == null ? tempTicketInTime : Convert.ToDateTime(inTime)), OverTm, true, 1);
                        }
                        else
                        {
                            // When the gap is within free time, the other record's entry device
                            // picks the area rates and the whole stay from the compare time to now
                            // is charged.
                            var area2Model = area2.GetModel(GetAreaId2(tckBargainInfoTempOther.inDevAdr));
                            var area1Model = area1.GetModel(area2Model.areaKd1_id);
                            rateInfo = new BLL.parkCharges.RateNew2.RateInfo()
                            {
                                nml_rateId = area1Model.nml_rateId,
                                restDay_rateId = area1Model.restDay_rateId,
                                feteDay_rateId = area1Model.feteDay_rateId,
                            };
                            int tempTicketLeaveTm = (int)(OutTm - tempTicketCompareTime).TotalMinutes;
                            payMoney = BLL.parkCharges.RateNew2.GetMoney(rateInfo, tempTicketLeaveTm, tempTicketCompareTime, OutTm, true, area1Model.TimeOutPayType);
                        }
                    }
                    else
                    {
                        payMoney = BLL.parkCharges.RateNew2.GetMoney(rateInfo, Convert.ToInt32(tckBargainInfoTempModel.leaveTm), (inTime == null ? tempTicketInTime : Convert.ToDateTime(inTime)), OverTm, true, 1);
                    }
                }
                // A zero fee returns 2 and leaves shouldPay and rateId unsaved; a non-zero fee is
                // stored, with rateId 0 when no RateId was given.
                if (payMoney == 0)
                {
                    return 2;
                }
                else
                {
                    tckBargainInfoTempModel.shouldPay = payMoney;
                    tckBargainInfoTempModel.rateId = string.IsNullOrEmpty(RateId) ? 0 : Convert.ToInt32(RateId);
                    tckBargainInfoTemp.UpdateRateID(tckBargainInfoTempModel);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a null area model, is logged and returned as 3.
                global::Common.ExLog.ExceptionLog(ex.ToString());
                result = 3;
            }
            return result;
        }
        /// <summary>
        /// 支付状态处理
        /// </summary>
        /// <param name="tckBargainInfoTempModel">优惠券信息</params>
        /// <param name="pcInfoModel">当前缴费机</params>
        /// <param name="OverTm">折扣时间</params>
        /// <returns></returns>
        public int HavePayOpeate(ref TmpCdInOutInfoTemp tckBargainInfoTempModel, PMS.Model.hardwareSetting.PayStation pcInfoModel, out DateTime OverTm, string RateId, string inDev, out decimal discountPay)
        {
            int result = 0;
            OverTm = DateTime.Now;
            DateTime OutTm = DateTime.Now;
            discountPay = 0;
            int b = Convert.ToInt32((DateTime.Now - Convert.ToDateTime(tckBargainInfoTempModel.inTm).AddMinutes(-1)).TotalMinutes);
            tckBargainInfoTempModel.leaveTm = b;
            //检查支付时间
            if (Convert.ToDateTime(tckBargainInfoTempModel.deadline) >= DateTime.Now)
            {
                result = 7;
                return result;
            }
            //检查离场时间
            DateTime tmOut = Convert.ToDateTime(tckBargainInfoTempModel.outTm);

            // After the deadline only the overrun is priced: leaveTm becomes the minutes from
            // deadline to now, e.g. deadline 10:15 and now 10:40 give 25, and GetMoney starts from
            // the deadline.
            tckBargainInfoTempModel.leaveTm = Convert.ToInt32((DateTime.Now - Convert.ToDateTime(tckBargainInfoTempModel.deadline)).TotalMinutes);

            if (tckBargainInfoTempModel.leaveTm < 0)
            {
                result = 1;
                return result;
            }

            // The area comes from inDev when given, else from the record's own entry device.
            string devId = string.IsNullOrEmpty(inDev) ? tckBargainInfoTempModel.inDevAdr : inDev;
            var area2Model = area2.GetModel(GetAreaId2(devId));
            var area1Model = area1.GetModel(area2Model.areaKd1_id);

            var money = BLL.parkCharges.RateNew2.GetMoney(new BLL.parkCharges.RateNew2.RateInfo()
            {
                nml_rateId = area1Model.nml_rateId,
                restDay_rateId = area1Model.restDay_rateId,
                feteDay_rateId = area1Model.feteDay_rateId,
            }, tckBargainInfoTempModel.leaveTm, Convert.ToDateTime(tckBargainInfoTempModel.deadline), OverTm, false, area1Model.TimeOutPayType);
            tckBargainInfoTempModel.shouldPay = money;
            tckBargainInfoTempModel.realPay = money;
            #region 检查折扣
            // As in OpreateTicket, a discount result other than 1 makes discountPay the full
            // overrun fee.
            if (bllDiscount.GetDiscountPay(tckBargainInfoTempModel.cd_id, tckBargainInfoTempModel, out discountPay, out OverTm, RateId, tckBargainInfoTempModel.shouldPay.ToString(), "", pcInfoModel) != 1)
            {
                discountPay = tckBargainInfoTempModel.shouldPay;
            }
            #endregion
            tckBargainInfoTempModel.rateId = string.IsNullOrEmpty(RateId) ? 0 : Convert.ToInt32(RateId);
            tckBargainInfoTemp.UpdateRateID(tckBargainInfoTempModel);
            // A zero overrun fee also returns 7. This method has no try, so its exceptions reach
            // OpreateTicket and become 99.
            if (tckBargainInfoTempModel.shouldPay == 0)
            {
                result = 7;
                return result;
            }
            return result;
        }
        #endregion
    }
}
