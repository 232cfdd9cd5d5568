/*
 * Renews a monthly card. It finds the card by TranContent and parkId, writes or updates a renewal
 * record, moves the card's expiry to OutTime, and then lets the base class pass the payment on to
 * the cash step. A card missing from that park ends with Charge_No_MonCard, and the cash step does
 * not run.
 */
using System;
using PMS.Model.businessSetting;
using PMS.Model;
using PMS.Model.parkCharges;
using Common;
using PMS.Common;
using PMS.Model.Communication;
using System.Diagnostics;
using PMS.BLL.businessSetting;
using Newtonsoft.Json;
using System.Web;

namespace PMS.BLL.Payment.Balance
{
    /// <summary>
    /// 月卡续费
    /// </summary>
    class Balance_MonRecharge : BalanceSuper
    {
        public Balance_MonRecharge(AuditCash info) : base(info) { }

        public override PaymentError Process()
        {
            PaymentError PayRes = MonCardRecharge(info);
            if (PayRes == null)
            {
                return base.Process();
            }
            return PayRes;
        }

        #region 业务实现

        /// <summary>
        /// 月卡续费
        /// </summary>
        private PaymentError MonCardRecharge(AuditCash model)
        {
            PaymentError PayError = null;
            MySqlDAL.businessSetting.MonCdBscInfoSqlHandle MonBscBLL = new MySqlDAL.businessSetting.MonCdBscInfoSqlHandle();
            MonCdBscInfo MonModel = MonBscBLL.GetModel(model.TranContent, model.parkId);
            if (MonModel != null)
            {
                // The renewal record is written before the expiry changes; the card's start time
                // st_tm, not its expiry, is passed as the start of the renewal period.
                AddMonRecharge(model, MonModel);
                //月卡到期时间
                MonModel.ov_tm = System.DateTime.Parse(model.OutTime);

                // UpdateDateD persists the OutTime expiry set just above; if OutTime does not
                // parse as a date, DateTime.Parse throws out of Process.
                MonBscBLL.UpdateDateD(MonModel);
            }
            else
            {
                PayError = Error.Charge_No_MonCard;
            }
            return PayError;
        }

        /// <summary>
        /// 月卡续费记录
        /// </summary>
        private void AddMonRecharge(AuditCash model, MonCdBscInfo MonModel)
        {
            // A record that already exists for the same card and transaction time is updated, not
            // added again.
            MySqlDAL.parkCharges.MonCdAddMonInfoTempSqlHandle MonAddMonBLL = new MySqlDAL.parkCharges.MonCdAddMonInfoTempSqlHandle();
            MonCdAddMonInfoTemp model_add = MonAddMonBLL.GetModel(model.TranContent, Convert.ToDateTime(model.TransactionTime));
            MySqlDAL.parkCharges.MonCdAddMonInfoTempSqlHandle bll = new MySqlDAL.parkCharges.MonCdAddMonInfoTempSqlHandle();
            MonCdAddMonInfoTemp model_t = new MonCdAddMonInfoTemp();
            if (model_add == null)
            {
                model_t.cdId = model.TranContent; //卡号
                // A new record counts Charge as both shouldPay and PresentPay, whereas the update
                // path below sets PresentPay to RealPay.
                model_t.PresentPay = model_t.shouldPay = Single.Parse(model.Charge);
                model_t.realPay = Single.Parse(model.RealPay);
                model_t.doTm = Convert.ToDateTime(model.TransactionTime); //交易时间
                model_t.cashierCode = model.UserCode;
                model_t.payPcAdr = model.ID; //机器ID
                model_t.dealStyle = 1; //续费缴费
                model_t.statTag = 0; //平台处理
                model_t.oddChange = Single.Parse(model.oddChange);
                // The period runs from the card's st_tm to OutTime; the Single.Parse calls above
                // throw on an amount that is not a number.
                bll.Add(model_t, MonModel.st_tm, Convert.ToDateTime(model.OutTime)); //起始时间，结束时间
            }
            else
            {
                model_add.cdId = model.TranContent; //卡号
                model_add.cashierCode = model.UserCode;
                model_add.doTm = Convert.ToDateTime(model.TransactionTime); //交易时间
                model_add.shouldPay = Single.Parse(model.Charge);
                model_add.PresentPay = model_add.realPay = Single.Parse(model.RealPay);
                model_add.oddChange = Single.Parse(model.oddChange);
                model_add.payPcAdr = model.ID; //机器ID
                model_add.dealStyle = 1; //续费缴费

                bll.Update(model_add);
            }
        }
        #endregion
    }
}
