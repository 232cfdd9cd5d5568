/*
 * Tops up a stored-value card. It finds the card and its kind, writes a top-up record, and raises
 * the balance only when the top-up is credited; it then lets the base class pass the payment on to
 * the cash step. A missing card returns Prepaid_No_Card and a missing kind returns
 * Prepaid_No_CardType, and in both cases no record is written.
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
    /// 储值续费
    /// </summary>
    class Balance_PrepaidRecharge : BalanceSuper
    {
        public Balance_PrepaidRecharge(AuditCash info) : base(info) { }

        public override PaymentError Process()
        {
            PaymentError PayRes = PrepaidCardRecharge(info);
            if (PayRes == null)
            {
                return base.Process();
            }
            return PayRes;
        }

        #region 业务实现

        /// <summary>
        /// 储值卡续费
        /// </summary>
        private PaymentError PrepaidCardRecharge(AuditCash model)
        {
            PaymentError PayError = null;
            MySqlDAL.businessSetting.AddMonCdBscInfoSqlHandle PreBscBLL = new MySqlDAL.businessSetting.AddMonCdBscInfoSqlHandle();
            AddMonCdBscInfo PreModel = PreBscBLL.GetModel(model.TranContent);
            if (PreModel != null)
            {
                MySqlDAL.businessSetting.AddMonCdKdInfoSqlHandle PreKindBLL = new MySqlDAL.businessSetting.AddMonCdKdInfoSqlHandle();
                AddMonCdKdInfo KdModel = PreKindBLL.GetModel(PreModel.cdKdId);
                if (KdModel != null)
                {
                    MySqlDAL.businessSetting.AddMonCdAddMonInfoTempSqlHandle PreAddMonBLL = new MySqlDAL.businessSetting.AddMonCdAddMonInfoTempSqlHandle();
                    AddMonCdAddMonInfoTemp AddMonModel = new AddMonCdAddMonInfoTemp();
                    // When less than Charge was paid and the whole payment came back as change,
                    // the top-up credits nothing. Otherwise Charge is divided by the kind's
                    // getDiscount, so 100 at 0.8 credits 125; a getDiscount of 0 throws
                    // DivideByZeroException.
                    if (decimal.Parse(model.RealPay) < decimal.Parse(model.Charge) && decimal.Parse(model.RealPay) == decimal.Parse(model.oddChange))
                    {
                        AddMonModel.addMon = 0;
                    }
                    else
                    {
                        AddMonModel.addMon = decimal.Parse(model.Charge) / KdModel.getDiscount;
                    }
                    // presentPay is the credit above the amount charged: 125 minus 100 gives 25,
                    // and a zero credit gives minus Charge.
                    AddMonModel.presentPay = AddMonModel.addMon - decimal.Parse(model.Charge);

                    AddMonModel.realPay = decimal.Parse(model.RealPay);
                    AddMonModel.doTag = 1;
                    // The cashier code is fixed at 001 and not taken from UserCode.
                    AddMonModel.cashierCode = "001"; //员工号
                    AddMonModel.payPcAdr = model.ID;
                    AddMonModel.statTag = 0;
                    AddMonModel.cdId = model.TranContent;
                    AddMonModel.addTm = System.DateTime.Parse(model.TransactionTime);
                    AddMonModel.oddChange = decimal.Parse(model.oddChange);
                    PreAddMonBLL.Add(AddMonModel);

                    // This test is the exact negation of the zero-credit test above, so balance,
                    // total and expiry change only for a credited top-up; the same Charge over
                    // getDiscount is added to both leftMon and allAddMon.
                    if (decimal.Parse(model.RealPay) >= decimal.Parse(model.Charge) || decimal.Parse(model.RealPay) != decimal.Parse(model.oddChange))
                    {
                        PreModel.leftMon += decimal.Parse(model.Charge) / KdModel.getDiscount;
                        PreModel.allAddMon += decimal.Parse(model.Charge) / KdModel.getDiscount;
                        PreModel.ov_tm = System.DateTime.Parse(model.OutTime);
                        PreBscBLL.Update(PreModel);
                    }//储值续费处理
                }
                else
                {
                    PayError = Error.Prepaid_No_CardType;
                }
            }
            else
            {
                PayError = Error.Prepaid_No_Card;
            }

            return PayError;
        }
        #endregion
    }
}
