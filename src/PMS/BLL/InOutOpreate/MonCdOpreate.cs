/*
 * Computes what a monthly-card vehicle owes at a pay station. When a positive fee is due, it
 * records a pending deal and hands back the deal's serial number. GetPayRateAndArea supplies the
 * pay station, sub-area and area kind, the card kind supplies the pay-time type and rate ID, and
 * PaymentByMonthlyNew.MonthlyNeedPay fills the fee and stay into a Pay_Result. Results return
 * through the ref parameters, and the return value is a route code, or -1 after a logged
 * exception.
 */
using Common;
using PMS.BLL.businessSetting;
using PMS.BLL.Payment;
using PMS.Model.areaSetting;
using PMS.Model.businessSetting;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using System;

namespace PMS.BLL.InOutOpreate
{
    public class MonCdOpreate
    {
        /// <summary>
        /// A shared lookup used to fetch the card kind by kd_id and type.
        /// </summary>
        private static readonly PMS.BLL.businessSetting.MonCdKdInfoBusiness monCdKdInfo = new MonCdKdInfoBusiness();
        public static int MonLpnOpreate(string paystationID, string lpn, TmpCdInOutInfoTemp monCdInOutInfoTempModel,
           ref string serialNum, ref DateTime payTime, ref DateTime outTime, ref decimal charge,
            ref string tmSum, MonCdBscInfo monCdBscInfoModel)
        {
            try
            {
                PMS.Model.hardwareSetting.PayStation paystationModel;
                int devSubArea;
                AreaKd1 areaKdModel;
                PaymentByMonthly.instance.GetPayRateAndArea(paystationID, out paystationModel, out devSubArea, out areaKdModel);
                Pay_Result pay = new Pay_Result()
                {
                    devAdr = paystationModel.ParkingAreaID,
                    strplateno = lpn
                };
                string payRateId = string.Empty;
                int ReachTopFree = 0;
                // When payTag is above 0, the calculation starts from deadline instead of inTm.
                int tempPay = monCdInOutInfoTempModel.payTag;
                DateTime inTm = monCdInOutInfoTempModel.inTm;
                if (tempPay > 0)
                {
                    inTm = monCdInOutInfoTempModel.deadline;
                }

                int monType = 1;
                // A cd_id of 8 or more characters, such as "12345678", looks up the card kind with
                // type 3; shorter ids use type 1.
                if (monCdInOutInfoTempModel.cd_id.Length >= 8) monType = 3;
                MonCdKdInfo monCdKdInfoModel = monCdKdInfo.GetModel(monCdBscInfoModel.kd_id, monType);
                pay.PaytmType = monCdKdInfoModel.PaytmType;
                payRateId = monCdKdInfoModel.RateId;

                pay.serialNum = monCdInOutInfoTempModel.serialNum;
                pay.inUserCode = monCdInOutInfoTempModel.inUserCode;

                pay.deadline = monCdInOutInfoTempModel.deadline;

                // inTm and ReachTopFree are passed by ref, and the fee and stay are read back from
                // pay afterwards.
                int iRoute = PMS.BLL.Payment.PaymentByMonthlyNew.instance.MonthlyNeedPay(pay, tempPay,
                        ref inTm, monCdBscInfoModel, ref ReachTopFree, areaKdModel, payRateId);
                charge = pay.payMon;
                tmSum = pay.tempStayTm.ToString(); ;
                // The leave deadline is now plus the pay station's LeaveTm minutes; for example, a
                // LeaveTm of 15 at 10:00 gives 10:15.
                outTime = DateTime.Now.AddMinutes(paystationModel.LeaveTm);
                payTime = DateTime.Now;
                // A deal is recorded only for a positive fee with a route other than 10, and the
                // route then becomes 1. Otherwise serialNum keeps the caller's value.
                if (charge > 0 && iRoute != 10)
                {
                    SearchPayInfo searchModel = new SearchPayInfo()
                    {
                        usertype = 2,
                        RateID = payRateId,
                        payTime = payTime,
                        paystationID = paystationID,
                        tempStayTime = pay.tempStayTm,
                        charge = charge,
                        AreaId2 = devSubArea.ToString()
                    };
                    serialNum = PMS.BLL.Payment.PaymentByMonthly.instance.AddMonToTmpDealTemp_Add(monCdInOutInfoTempModel, searchModel).ToString();
                    iRoute = 1;
                }
                return (int)iRoute;
            }
            catch (Exception ex)
            {
                // Ref values that were assigned before the failure keep the values they were
                // given.
                ExLog.ExceptionLog("MonCdOpreate异常：" + ex.ToString());
                return -1;
            }
        }
    }
}
