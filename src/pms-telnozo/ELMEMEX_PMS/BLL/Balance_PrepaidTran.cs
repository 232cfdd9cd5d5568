/*
 * Settles a stored-value card leaving the park. It closes the card's consumption record with the
 * amounts paid and marks the card as out. When no error was set, it lets the base class pass the
 * payment to the cash step. An unknown card returns Charge_No_PreCard before anything is written
 * or changed.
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
    /// 储值出场
    /// </summary>
    class Balance_PrepaidTran : BalanceSuper
    {
        public Balance_PrepaidTran(AuditCash info) : base(info) { }

        public override PaymentError Process()
        {
            PaymentError PayRes = null;
            PrepaidProcess(info, ref PayRes);
            if (PayRes == null)
            {
                return base.Process();
            }
            return PayRes;
        }

        #region 业务实现

        /// <summary>
        /// 储值卡消费
        /// </summary>
        private void PrepaidProcess(AuditCash model, ref PaymentError PayRes)
        {
            //判断卡(场内内卡
            MySqlDAL.businessSetting.AddMonCdBscInfoSqlHandle preCdBscBll = new MySqlDAL.businessSetting.AddMonCdBscInfoSqlHandle();
            AddMonCdBscInfo preCdBscModel = preCdBscBll.GetModel(model.TranContent);
            if (preCdBscModel == null)
            {
                PayRes = Error.Charge_No_PreCard;
                return;
            }
            MySqlDAL.parkCharges.AddMonCdConsumeInfoPersonalTemp PreConsumeBLL = new MySqlDAL.parkCharges.AddMonCdConsumeInfoPersonalTemp();
            AddMonCdConsumeInfoPersonalTemp PreConsumeModel = PreConsumeBLL.GetModel(model.TranContent);
            if (PreConsumeModel != null)
            {
                PreConsumeModel.dealTag = 1;
                PreConsumeModel.isPerson = 1; //pms中间件，不存在全员蹭车
                // Stay length and exit time use the server clock, not TransactionTime; the int
                // cast truncates, so 95.7 minutes become 95.
                PreConsumeModel.leaveTm = (int)(DateTime.Now - PreConsumeModel.inTm).TotalMinutes;
                PMS.Model.hardwareSetting.PayStation pointModel = payStationbll.GetModel(model.ID);
                // The pay station for model.ID must exist, because its ParkingAreaID is read
                // without a null check.
                PreConsumeModel.outDevAdr = pointModel.ParkingAreaID;
                PreConsumeModel.outTm = System.DateTime.Now;
                PreConsumeModel.outUserCode = "001";
                PreConsumeModel.payMon = decimal.Parse(model.Charge);
                PreConsumeModel.payPcAdr = model.ID;
                PreConsumeModel.realPay = decimal.Parse(model.RealPay);
                PreConsumeModel.oddChange = decimal.Parse(model.oddChange);
                PreConsumeBLL.Update(PreConsumeModel);
            }
            else
            {
                // This is a string comparison, so only exactly 0 counts as a free exit; a Charge
                // of 0.00 sets Charge_PreCard_No_Entry.
                if (model.Charge != "0") //为0表示为免费车直接离场
                {
                    PayRes = Error.Charge_PreCard_No_Entry;
                }
            }
            PMS.BLL.businessSetting.AddMonCdBscInfoBusiness BLL = new PMS.BLL.businessSetting.AddMonCdBscInfoBusiness();
            // The card is marked out even when Charge_PreCard_No_Entry was just set, though
            // Process then skips the cash step.
            BLL.UpdateCdStatus(model.TranContent, "out");
        }
        #endregion
    }
}
