/*
 * Decides at an exit whether a ticket holder may leave, based on the ticket's temporary in/out
 * record. ExitWithTck checks the device and the record, then branches on the payment and exit
 * flags. A paid record exits within its deadline. An unpaid record exits only when the fee is zero
 * or fully covered by merchant coupons. An already-exited record passes again only within a short
 * window. Exits that change the record also push an "out" event through PushBase.ZHpost; failures
 * of the update or the push are logged and do not change the result.
 */
using Common;
using PMS.BLL.areaSetting;
using PMS.BLL.otherSysInteface;
using PMS.BLL.parkCharges;
using PMS.BLL.Payment;
using PMS.Common;
using PMS.Model.areaSetting;
using System;

namespace PMS.BLL.DevActions
{
    public class ExitActions
    {
        private static readonly PMS.BLL.hardwareSetting.DevConnDevInfo devConnDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();

        private static readonly AreaKd1Business area1 = new AreaKd1Business();

        private static readonly AreaKd2Business area2 = new AreaKd2Business();

        private static readonly PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTemp = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();

        /// <summary>
        /// Results come from DeviceError_EN, so the English message set is always used. devAdr is
        /// checked against the device configuration and used to find the area, while outdevAdr is
        /// only recorded as the exit device.
        /// </summary>
        public DeviceError ExitWithTck(string devAdr, string outdevAdr, string tckNo, DateTime inTime, string PMSName, string TicketMode)
        {
            IDeviceError deviceError = new DeviceError_EN();
            if (devConnDevInfo.GetModel(devAdr) == null)
            {
                return deviceError.MSG_IlegalTck;
            }

            PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelByCode(tckNo);
            if (tmpCdInOutInfoTempModel == null)
            {
                return deviceError.MSG_No_Enter;
            }

            // A record already marked exited passes again only if this scan comes within
            // tckInOffline / 1000 seconds of outTm; for example, 30000 gives 30 seconds. Outside
            // that window, or with tckInOffline of 1 or less (a zero window), it falls through to
            // the final branch.
            if (tmpCdInOutInfoTempModel != null && tmpCdInOutInfoTempModel.dealTag == 1)
            {
                try
                {
                    PMS.BLL.hardwareSetting.PcInfo pcInfoBll = new PMS.BLL.hardwareSetting.PcInfo();
                    PMS.Model.hardwareSetting.PcInfo pcInfo = pcInfoBll.GetModel(MyVar.config.PcAdr, "");
                    int num = 0;
                    if (pcInfo != null && pcInfo.tckInOffline > 1)
                    {
                        num = pcInfo.tckInOffline / 1000;
                    }

                    if (Convert.ToInt32((DateTime.Now - Convert.ToDateTime(tmpCdInOutInfoTempModel.outTm)).TotalSeconds) < num)
                    {
                        return deviceError.MSG_OK;
                    }
                }
                catch (Exception e)
                {
                    ExLog.ExceptionLog(e.ToString());
                }
            }

            // Paid but not yet exited: the exit is allowed up to the deadline, and the record is
            // then closed with dealTag 1 and the deadline moved to now.
            if (tmpCdInOutInfoTempModel.payTag != 0 && tmpCdInOutInfoTempModel.dealTag == 0)
            {
                if (DateTime.Now <= Convert.ToDateTime(tmpCdInOutInfoTempModel.deadline))
                {
                    try
                    {
                        tmpCdInOutInfoTempModel.outTm = DateTime.Now;
                        tmpCdInOutInfoTempModel.outDevAdr = outdevAdr;
                        tmpCdInOutInfoTempModel.dealTag = 1;
                        tmpCdInOutInfoTempModel.deadline = DateTime.Now;
                        tmpCdInOutInfoTemp.Update(tmpCdInOutInfoTempModel);
                    }
                    catch (Exception e2)
                    {
                        ExLog.ExceptionLog(e2.ToString());
                    }

                    try
                    {
                        PushBase.ZHpost(tmpCdInOutInfoTempModel, "out", PMSName);
                    }
                    catch (Exception e3)
                    {
                        ExLog.ExceptionLog(e3.ToString());
                    }

                    return deviceError.MSG_OK;
                }
                else
                {
                    return deviceError.MSG_Stay_OverTime;
                }
            }
            else if (tmpCdInOutInfoTempModel.payTag == 0 && tmpCdInOutInfoTempModel.dealTag == 0)
            {
                // Unpaid: the fee is computed from the area's three rate ids with free time
                // included. A zero fee lets the car out as a paid record with both amounts at 0.
                PMS.Model.hardwareSetting.DevConnDevInfo model = devConnDevInfo.GetModel(devAdr);
                AreaKd2 model2 = area2.GetModel(model.AreaId == 0 ? model.devwayId : model.AreaId);
                AreaKd1 areaKd1Model = area1.GetModel(model2.areaKd1_id);
                int stayTime = RateNew2.GetParkTime(DateTime.Now, Convert.ToDateTime(tmpCdInOutInfoTempModel.inTm));
                DateTime inTime2 = tmpCdInOutInfoTempModel.inTm;
                decimal shouldPay = Convert.ToDecimal(RateNew2.GetMoney(new RateNew2.RateInfo
                {
                    nml_rateId = areaKd1Model.nml_rateId,
                    restDay_rateId = areaKd1Model.restDay_rateId,
                    feteDay_rateId = areaKd1Model.feteDay_rateId
                }, stayTime, inTime2, DateTime.Now, isCalFreeTime: true, areaKd1Model.TimeOutPayType));
                if (shouldPay <= 0m)
                {
                    try
                    {
                        tmpCdInOutInfoTempModel.outTm = DateTime.Now;
                        tmpCdInOutInfoTempModel.outDevAdr = outdevAdr;
                        tmpCdInOutInfoTempModel.dealTag = 1;
                        tmpCdInOutInfoTempModel.payTm = DateTime.Now;
                        tmpCdInOutInfoTempModel.deadline = DateTime.Now;
                        tmpCdInOutInfoTempModel.payTag = 1;
                        tmpCdInOutInfoTempModel.shouldPay = 0m;
                        tmpCdInOutInfoTempModel.realPay = 0m;
                        // leaveTm stores the parking time returned by RateNew2.GetParkTime.
                        tmpCdInOutInfoTempModel.leaveTm = stayTime;
                        tmpCdInOutInfoTemp.Update(tmpCdInOutInfoTempModel);
                    }
                    catch (Exception e4)
                    {
                        ExLog.ExceptionLog(e4.ToString());
                    }

                    try
                    {
                        PushBase.ZHpost(tmpCdInOutInfoTempModel, "out", PMSName);
                    }
                    catch (Exception e5)
                    {
                        ExLog.ExceptionLog(e5.ToString());
                    }

                    return deviceError.MSG_OK;
                }

                tmpCdInOutInfoTempModel.leaveTm = stayTime;
                // With a positive fee, the fee and free minutes are recomputed through
                // GetNeedPaybyTmpCdModel. Merchant coupons are then applied to the copy
                // shouldPay2, which the coupon call may lower.
                tmpCdInOutInfoTemp.GetNeedPaybyTmpCdModel(tmpCdInOutInfoTempModel, areaKd1Model, out shouldPay, out var _, out var freeMinutes, DateTime.Now);
                PaymentByCoupon.CouponParams couponParams = new PaymentByCoupon.CouponParams
                {
                    deadline = tmpCdInOutInfoTempModel.deadline,
                    payTag = tmpCdInOutInfoTempModel.payTag,
                    inCarNo = tmpCdInOutInfoTempModel.inCarNo,
                    inTm = tmpCdInOutInfoTempModel.inTm,
                    serialNum = tmpCdInOutInfoTempModel.serialNum
                };
                decimal shouldPay2 = shouldPay;
                bool isOpreateDataBase = true;
                decimal merchantCouponMon_New = PaymentByCoupon.instance.GetMerchantCouponMon_New(ref shouldPay2, stayTime, couponParams, areaKd1Model.nml_rateId, freeMinutes, areaKd1Model, ref isOpreateDataBase);
                // Exit is allowed when the coupon value covers the fee and the coupon call left
                // the fee unchanged, or when the remaining fee is zero or less. Example: fee 10
                // with coupons worth 10 and shouldPay2 still 10 passes. Fee 10 lowered to 4 with
                // coupons worth 2 fails with MSG_Stay_OverFreeTime.
                if ((merchantCouponMon_New >= shouldPay2 && shouldPay == shouldPay2) || shouldPay2 <= 0m)
                {
                    tmpCdInOutInfoTempModel.outDevAdr = outdevAdr;
                    // Records the coupon amount as the payment, with payTag 6.
                    AutoPaySuccess_Finish(merchantCouponMon_New, tmpCdInOutInfoTempModel, 6);

                    try
                    {
                        PushBase.ZHpost(tmpCdInOutInfoTempModel, "out", PMSName);
                    }
                    catch (Exception e6)
                    {
                        ExLog.ExceptionLog(e6.ToString());
                    }

                    return deviceError.MSG_OK;
                }

                return deviceError.MSG_Stay_OverFreeTime;
            }
            else
            {
                // Reached whenever dealTag is not 0, which covers records already exited outside
                // the window.
                return deviceError.MSG_Completed_Transaction;
            }
        }

        /// <summary>
        /// Confirms the payment through TmpCdPayConfirm with the coupon amount and 0 as the second
        /// amount, marking the payer as "服务器" with user code "001" and user type "0". Exceptions
        /// are logged and swallowed, so ExitWithTck still returns MSG_OK when confirmation fails.
        /// </summary>
        private void AutoPaySuccess_Finish(decimal CouponMon, PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, int payTag)
        {
            try
            {
                PMS.BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm payConfirm = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm
                {
                    areaKd2ID = "",
                    userCode = "001",
                    userType = "0"
                };
                tmpCdInOutInfoTempModel.payPcAdr = "服务器";
                tmpCdInOutInfoTempModel.payTag = payTag;
                PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempBll = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
                tmpCdInOutInfoTempBll.TmpCdPayConfirm(CouponMon, 0m, tmpCdInOutInfoTempModel, payConfirm);
            }
            catch (Exception e)
            {
                ExLog.ExceptionLog(e.ToString());
            }
        }
    }
}
