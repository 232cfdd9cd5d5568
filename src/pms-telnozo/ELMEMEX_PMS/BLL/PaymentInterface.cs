/*
 * Maps a payment's TranType to the handler that settles it. CodeNo and LostCodeNo both get
 * Balance_Tmp. Recharge and FixedCard look the card up in AllCdInfo by TranContent and parkId and
 * choose by its cdKdTag: 2 for a monthly card and 3 for a stored-value card. Any other TranType,
 * an unknown card or another tag gives a null handler, which BalanceProcess turns into
 * Charge_No_Type.
 */
using PMS.Model.businessSetting;
using PMS.Model;
using PMS.Model.parkCharges;
using Common;
using PMS.Common;
using PMS.Model.Communication;
using PMS.BLL.businessSetting;

namespace PMS.BLL.Payment.Balance
{
    /// <summary>
    /// 工厂类
    /// </summary>
    class BalanceFactory
    {
        /// <summary>
        /// 创建code read
        /// 创建Recharge
        /// 创建FixedCard
        /// </summary>
        /// <returns></returns>
        public BalanceSuper CreateBalance(AuditCash info)
        {
            BalanceSuper error = null;
            // The match is exact and case-sensitive, so recharge in lower case falls to default
            // and yields null.
            switch (info.TranType)
            {
                case "CodeNo":
                    error = new Balance_Tmp(info);
                    break;
                case "LostCodeNo":
                    error = new Balance_Tmp(info);
                    break;
                case "Recharge":
                    error = CreateRechargeBalance(info);
                    break;
                case "FixedCard":
                    error = CreateFixedcardBalance(info);
                    break;
                default:
                    break;
            }
            return error;
        }

        /// <summary>
        /// For Recharge, tag 2 renews a monthly card and tag 3 tops up a stored-value card.
        /// </summary>
        private BalanceSuper CreateRechargeBalance(AuditCash info)
        {
            BalanceSuper bb = null;
            AllCdInfo model = new MySqlDAL.parkCharges.AllCdInfo().GetModel(info.TranContent, info.parkId);
            if (model != null)
            {
                switch (model.cdKdTag)
                {
                    case 2:
                        bb = new Balance_MonRecharge(info);
                        break;
                    case 3:
                        bb = new Balance_PrepaidRecharge(info);
                        break;
                    default:
                        break;
                }
            }
            return bb;
        }

        /// <summary>
        /// For FixedCard, tag 2 is a monthly card exit and tag 3 is a stored-value card exit; the
        /// lookup is the same as in CreateRechargeBalance.
        /// </summary>
        private BalanceSuper CreateFixedcardBalance(AuditCash info)
        {
            BalanceSuper bb = null;
            AllCdInfo modelAll = new MySqlDAL.parkCharges.AllCdInfo().GetModel(info.TranContent, info.parkId);
            if (modelAll != null)
            {
                switch (modelAll.cdKdTag)
                {
                    case 2:
                        bb = new Balance_MonthlyExit(info);
                        break;
                    case 3:
                        bb = new Balance_PrepaidTran(info);
                        break;
                    default:
                        break;
                }
            }
            return bb;
        }
    }
}
