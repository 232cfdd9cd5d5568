/*
 * Works out rent-period charges for vehicles under the monthly group rule and settles or records
 * the resulting deal. NeedPay turns the in/out record's entry time, deadline and rent mode (held
 * in the phone field) into minutes. GetRentPayMoney prices those minutes through the rate looked
 * up by GetKdModel_Rent. NeedPay then either marks the record paid, completes it at the exit
 * through CompleteDealToExit, or queues a pending payment. TmpCdToMonthGroupInOutInfoTemp
 * separately copies an existing record for a plate into a new one that starts the day after a
 * given time. Every write goes through the shared tmpCdInOutInfoTempBusiness field.
 */
using System;
using PMS.BLL.parkCharges;
using PMS.Model.parkCharges;
using Common;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Common;

namespace PMS.BLL.Payment
{
    //按月计费-群组规则

    public class PaymentByMonthlyGroup : PaymentBase
    {

        /// <summary>
        /// Data-access object shared by every method here; all Add, GetModel and Update calls on
        /// in/out records go through it.
        /// </summary>
        private readonly PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempBusiness = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
        /// <summary>
        /// Shared instance built once at type load; the public constructor still allows separate
        /// instances.
        /// </summary>
        public static readonly PaymentByMonthlyGroup instance = new PaymentByMonthlyGroup();

        #region 构造函数
        public PaymentByMonthlyGroup() { }
        #endregion

        #region 计算费用

        /// <summary>
        /// 计算费用
        /// </summary>
        /// <param name="m_result">计费结构体</param>
        /// <param name="TmpCdInOutInforTempModel">进出场记录</param>
        /// <param name="model">封顶收费记录</param>
        /// <returns>是否计算结算 1：结算 0：不结算</returns>
        public int NeedPay(Pay_Result m_result, PMS.Model.parkCharges.TmpCdInOutInfoTemp TmpCdInOutInforTempModel, TmpCdBscInfo model)
        {
            // Holds the rate's settle tag once known and is returned at the end, including after a
            // caught exception.
            int settleTag = 0;
            try
            {
                DateTime nowTime = DateTime.Now;
                // From here nowTime holds the entry time, not the current time.
                nowTime = TmpCdInOutInforTempModel.inTm;
                // Example: entry 45 s ago gives leaveTm 1. Entry 150 s ago gives 2.5 minutes,
                // which Convert.ToInt32 rounds to even, giving 2. An entry time in the future
                // gives a negative value and takes the else branch.
                int diffSeconds = Convert.ToInt32((DateTime.Now - nowTime).TotalSeconds);
                if (diffSeconds <= 60 && diffSeconds >= 0)
                {//60秒内的订单优化未1
                    TmpCdInOutInforTempModel.leaveTm = 1;
                }
                else
                {
                    TmpCdInOutInforTempModel.leaveTm = Convert.ToInt32((DateTime.Now - nowTime).TotalMinutes);
                }
                m_result.tempStayTm = TmpCdInOutInforTempModel.leaveTm;

                // Deadlines before 2000-01-01 are treated as unset and replaced by the current
                // time, so the later minute spans stay bounded.
                if (TmpCdInOutInforTempModel.deadline < DateTime.Parse("2000-01-01"))
                {
                    TmpCdInOutInforTempModel.deadline = DateTime.Now;
                }
                TmpCdKdInfo kdInfoModel = new TmpCdKdInfo();
                decimal rentMoney = 0;
                // The phone field carries the rent mode: the shown branches use "1" for renewal
                // and "2" for back-fill. A non-numeric value makes int.Parse throw, which the
                // catch logs, and 0 is returned.
                if (!string.IsNullOrEmpty(TmpCdInOutInforTempModel.phone) && int.Parse(TmpCdInOutInforTempModel.phone) > 0) //租期
                {
                    kdInfoModel = GetKdModel_Rent(model);
                    if (kdInfoModel != null)
                    {
                        if (TmpCdInOutInforTempModel.payTag == 0)
                        {
                            //未支付场合，一次性计算服务期间的金额
                            m_result.tempStayTm = Convert.ToInt32((TmpCdInOutInforTempModel.deadline - nowTime).TotalMinutes);
                            rentMoney = GetRentPayMoney(nowTime, m_result.tempStayTm, kdInfoModel);

                        }
                        else
                        {
                            //支付场合，通过支付类型，判断计算时间段


                            DateTime startTime = DateTime.Now;
                            // If phone is neither "1" nor "2", startTime stays now and tempStayTm
                            // keeps the leaveTm value set above.
                            DateTime endTime = DateTime.Now;
                            if (TmpCdInOutInforTempModel.phone == "1")
                            {
                                //租续期
                                startTime = TmpCdInOutInforTempModel.deadline;
                                // Renewal charges from the old deadline up to now; a deadline
                                // still in the future gives a non-positive span.
                                m_result.tempStayTm = Convert.ToInt32((endTime - startTime).TotalMinutes);

                            }
                            else if (TmpCdInOutInforTempModel.phone == "2")
                            {//补租期    ---  计算上次支付日至补录到期日
                                // Back-fill charges from the last out/pay time up to the recorded
                                // deadline.
                                startTime = TmpCdInOutInforTempModel.outTm;
                                endTime = TmpCdInOutInforTempModel.deadline;
                                m_result.tempStayTm = Convert.ToInt32((endTime - startTime).TotalMinutes);
                            }
                            if (m_result.tempStayTm > 0)
                            {
                                rentMoney = Convert.ToDecimal(GetRentPayMoney(startTime, m_result.tempStayTm, kdInfoModel));

                            }
                            else
                            {
                                // No billable minutes: the record is closed (at an exit device) or
                                // just saved, and 2 is returned instead of a settle tag.
                                CompleteDealToExit(TmpCdInOutInforTempModel, rentMoney, m_result.devAdr);
                                return 2;
                            }
                        }
                        // Added to shouldPay rather than assigned, so earlier charges on the
                        // record are kept.
                        TmpCdInOutInforTempModel.shouldPay += rentMoney;
                        TmpCdInOutInforTempModel.rateId = kdInfoModel.rateId;
                    }
                    settleTag = kdInfoModel != null ? kdInfoModel.settle_tag : 0;
                    m_result.payMon = rentMoney;
                    // A device address means the call comes from an exit lane; the exit photo,
                    // plate and device are copied onto the record.
                    if (!string.IsNullOrEmpty(m_result.devAdr))
                    {
                        TmpCdInOutInforTempModel.outPic = m_result.strfullpic;
                        TmpCdInOutInforTempModel.outCarNo = m_result.strplateno;
                        TmpCdInOutInforTempModel.outDevAdr = m_result.devAdr;

                        // A rate whose settle tag is success counts the rent as paid immediately
                        // and saves the record as a completed scan payment.
                        if (kdInfoModel != null && kdInfoModel.settle_tag == (int)SETTLE_TAG.SETTLE_TAG_SUCCESS)
                        {
                            TmpCdInOutInforTempModel.realPay += rentMoney;
                            TmpCdInOutInforTempModel.payTag = (int)PAY_TAG.PAY_TAG_SCAN;
                            TmpCdInOutInforTempModel.dealTag = (int)DEAL_TAG.DEAL_TAG_SUCCESS;

                            tmpCdInOutInfoTempBusiness.Update(TmpCdInOutInforTempModel, 1);

                            if (settleTag == (int)SETTLE_TAG.SETTLE_TAG_SUCCESS)
                            {
                                return settleTag;
                            }
                        }
                        else
                        {
                            // Otherwise the deal is completed only when nothing is owed; with
                            // rentMoney above zero the record is just saved.
                            CompleteDealToExit(TmpCdInOutInforTempModel, rentMoney, m_result.devAdr);
                        }
                    }
                    else  //不到期，可以直接缴费
                    {
                        // Without an exit device, a success settle tag ends here with no pending
                        // payment created.
                        if (settleTag == (int)SETTLE_TAG.SETTLE_TAG_SUCCESS)
                        {
                            return settleTag;
                        }
                    }
                    // kdInfoModel is non-null here because rentMoney can only be positive after a
                    // rate was found.
                    if (rentMoney > 0 && string.IsNullOrEmpty(m_result.devAdr))
                    {
                        //没有有效时间
                        SearchPayInfo info = new SearchPayInfo()
                        {
                            usertype = Convert.ToInt32(BRABERIO_USERTYPE.BRABERIO_RENT),
                            RateID = kdInfoModel.rateId.ToString(),
                            payTime = TmpCdInOutInforTempModel.payTm,
                            paystationID = "",
                            tempStayTime = m_result.tempStayTm,
                            charge = rentMoney,
                            AreaId2 = ""
                        };
                        // The pending deal's returned id becomes the result's serial number for
                        // the payment that follows.
                        m_result.serialNum = AddMonToTmpDealTemp_Add(TmpCdInOutInforTempModel, info).ToString();
                    }

                }
                else
                {
                    CompleteDealToExit(TmpCdInOutInforTempModel, rentMoney, m_result.devAdr);
                }




            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed; callers get whatever settleTag held when
                // it was thrown.
                ExLog.ExceptionLog(ex.ToString());

            }

            return settleTag;
        }

        /// <summary>
        /// 完成一笔交易  出口完成结算操作
        /// </summary>
        /// <param name="TmpCdInOutInforTempModel"></param>
        /// <param name="tempShouldpay"></param>
        /// <param name="devAdr"></param>
        private void CompleteDealToExit(PMS.Model.parkCharges.TmpCdInOutInfoTemp TmpCdInOutInforTempModel, decimal tempShouldpay, string devAdr)
        {
            // Only an exit call with nothing left to pay stamps the pay/out time, cashier, pay
            // station and success flags. Any other call just persists the record as it is.
            if (!string.IsNullOrEmpty(devAdr) && tempShouldpay <= 0)
            {
                //出口操作   确保出口操作信息完整
                TmpCdInOutInforTempModel.payTm = DateTime.Now;
                TmpCdInOutInforTempModel.outTm = TmpCdInOutInforTempModel.payTm;
                TmpCdInOutInforTempModel.cashierCode = "001";
                TmpCdInOutInforTempModel.payPcAdr = MyVar.config.PcAdr;
                TmpCdInOutInforTempModel.payTag = 1;
                TmpCdInOutInforTempModel.dealTag = (int)DEAL_TAG.DEAL_TAG_SUCCESS;
            }

            // Runs in every case, so changes made by NeedPay before this call are saved even when
            // no exit fields are set.
            tmpCdInOutInfoTempBusiness.Update(TmpCdInOutInforTempModel, 1);
        }
        /// <summary>
        /// 群组转临时
        /// </summary>
        /// <param name="Plate"></param>
        /// <param name="ov_tm"></param>
        /// <param name="tmpCdInOutInfoTempModel"></param>
        /// <returns></returns>
        public bool TmpCdToMonthGroupInOutInfoTemp(string Plate, DateTime ov_tm, ref PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel)
        {
            try
            {
                PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempBll = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
                // Looks up the existing record for the plate; returns false when there is none.
                PMS.Model.parkCharges.TmpCdInOutInfoTemp model = tmpCdInOutInfoTempBll.GetModel(Plate);
                if (model != null)
                {

                    tmpCdInOutInfoTempModel.cd_id = model.cd_id;
                    tmpCdInOutInfoTempModel.serialNum = model.serialNum;
                    tmpCdInOutInfoTempModel.inPic = model.inPic;
                    // Entry is moved to midnight starting the day after ov_tm. Example: ov_tm at
                    // 15:30 gives 00:00 of the next day.
                    tmpCdInOutInfoTempModel.inTm = ov_tm.Date.AddDays(1).Date;
                    tmpCdInOutInfoTempModel.inUserCode = "1";
                    tmpCdInOutInfoTempModel.inDevAdr = model.inDevAdr;
                    tmpCdInOutInfoTempModel.inCarNo = model.inCarNo;
                    tmpCdInOutInfoTempModel.parkId = model.parkId;


                    tmpCdInOutInfoTempBusiness.Add(tmpCdInOutInfoTempModel);
                    // The ref argument is replaced by the reloaded row (matched on cd_id and
                    // parkId), so the caller sees stored values or null.
                    tmpCdInOutInfoTempModel = tmpCdInOutInfoTempBusiness.GetModel(model.cd_id, model.parkId);
                    if (tmpCdInOutInfoTempModel != null)
                    {
                        tmpCdInOutInfoTempBusiness.Update(tmpCdInOutInfoTempModel);
                    }
                    // Returns true once the add is done, even if the reload found nothing.
                    return true;

                }
                return false;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("群组转临时卡异常：" + ex.ToString());
                return false;
            }
        }

        #endregion

        #region 租期计算

        /// <summary>
        /// 计算服务期间的金额
        /// </summary>
        /// <param name="inTm"></param>
        /// <param name="stayTm"></param>
        /// <param name="kdModel"></param>
        /// <returns></returns>
        private decimal GetRentPayMoney(DateTime inTm, int stayTm, TmpCdKdInfo kdModel)
        {
            string rateID = kdModel.rateId.ToString();
            // The priced period starts at the current time minus stayTm minutes; rateID is passed
            // by ref and may be changed by GetNewPay.
            return GetNewPay(ref rateID, stayTm, DateTime.Now.AddMinutes(-stayTm), null);
        }
        /// <summary>
        /// 获取折扣率Model
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private TmpCdKdInfo GetKdModel_Rent(TmpCdBscInfo model)
        {
            TmpCdKdInfoBusiness tmpCdKdInfoBusiness = new TmpCdKdInfoBusiness();
            // Looks up the rate record by the basic record's kd_id; NeedPay treats a null result
            // as no rent due.
            return tmpCdKdInfoBusiness.GetModel(model.kd_id);
        }
        #endregion
    }
}
