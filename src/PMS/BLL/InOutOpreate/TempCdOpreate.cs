/*
 * Prices a temporary vehicle's stay at a pay station and applies merchant coupons. When a fee is
 * due, it records a pending deal whose serial number comes back through serialNum. It returns 1
 * after recording, 0 when the fee is 0 or less, and -1 after a logged exception. The pay station
 * lookup runs before the try block, so any exception from it reaches the caller.
 */
using Common;
using PMS.BLL.Payment;
using PMS.BLL.parkCharges;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using System;

namespace PMS.BLL.InOutOpreate
{
    public class TempCdOpreate
    {
        public static int SearchPayOpreate(string paystationID, PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel,
            ref string serialNum, ref DateTime payTime, ref DateTime outTime, ref decimal charge,
            ref int tmSum, ref string couponPay_cloud, ref PMS.Model.hardwareSetting.PayStation paystationModel)
        {
            string rateID = string.Empty;
            PMS.BLL.Payment.SearchPayInfo searchModel = new PMS.BLL.Payment.SearchPayInfo { usertype = 0 };
            // Serial numbers starting with "YZ" are recorded with usertype 2, and all others with
            // 0.
            if (tmpCdInOutInfoTempModel.serialNum.StartsWith("YZ"))
                searchModel.usertype = 2;
            DateTime currDate = DateTime.Now;
            int devSubArea;
            PMS.Model.areaSetting.AreaKd1 areaKdModel;
            PMS.BLL.Payment.PaymentByMonthly.instance.GetPayRateAndArea(paystationID, out paystationModel, out devSubArea, out areaKdModel);
            int iPayRoute;

            try
            {
                // A stay of 0 to 60 seconds bills as 1 minute. Longer stays are converted to
                // minutes by Convert.ToInt32, which rounds half to even: 90 s is 1.5 and gives 2,
                // and 150 s is 2.5 and also gives 2. A negative gap gives negative minutes.
                int totalseconds = Convert.ToInt32((currDate - tmpCdInOutInfoTempModel.inTm).TotalSeconds);
                if (totalseconds <= 60 && totalseconds >= 0)
                {
                    tmSum = 1;
                }
                else
                {
                    tmSum = Convert.ToInt32((currDate - tmpCdInOutInfoTempModel.inTm).TotalMinutes);
                }
                charge = CalFeeNew.GetFee(tmpCdInOutInfoTempModel, areaKdModel, ref rateID, DateTime.Now);
                if (charge > 0)
                {
                    iPayRoute = 1;
                    PaymentByCoupon.CouponParams couponParams = new PaymentByCoupon.CouponParams()
                    {
                        deadline = tmpCdInOutInfoTempModel.deadline,
                        payTag = tmpCdInOutInfoTempModel.payTag,
                        inCarNo = tmpCdInOutInfoTempModel.inCarNo,
                        inTm = tmpCdInOutInfoTempModel.inTm,
                        serialNum = tmpCdInOutInfoTempModel.serialNum
                    };
                    // outcharge is the copy that the coupon call may change by ref, and it is the
                    // amount recorded in the deal. The charge returned to the caller keeps the fee
                    // from before coupons.
                    decimal outcharge = charge;
                    bool isFeetotle = true;

                    couponPay_cloud = PaymentByCoupon.instance.GetMerchantCouponMon_New(ref outcharge,
                        tmSum, couponParams,
                        rateID, 0, areaKdModel, ref isFeetotle).ToString();

                    // The leave time is currDate plus the pay station's LeaveTm minutes.
                    outTime = currDate.AddMinutes(paystationModel.LeaveTm);
                    payTime = currDate;

                    searchModel.RateID = rateID;
                    searchModel.payTime = payTime;
                    searchModel.paystationID = paystationID;
                    searchModel.tempStayTime = tmSum;
                    searchModel.charge = outcharge;
                    searchModel.AreaId2 = devSubArea.ToString();
                    serialNum = PMS.BLL.Payment.PaymentByMonthly.instance.AddMonToTmpDealTemp_Add(tmpCdInOutInfoTempModel, searchModel).ToString();
                }
                else
                {
                    // No deal is recorded, so serialNum, payTime, outTime and couponPay_cloud keep
                    // the caller's values, while tmSum and charge have already been set.
                    iPayRoute = 0;
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("SearchPayOpreate异常：" + ex.ToString());
                iPayRoute = -1;
            }
            return iPayRoute;
        }
    }
}
