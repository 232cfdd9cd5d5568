/*
 * Answers recharge queries for two kinds of card by looking up the card record and then its card
 * type. It returns a localized PaymentError when either lookup fails and null when both succeed.
 * The out values carry the type's charge and months for one kind of card, and the card's balance,
 * discount and expiry for the other.
 */
using System;
using PMS.Model.businessSetting;
using MySqlDAL.businessSetting;

namespace PMS.BLL.Payment
{
    public class CardRecharge
    {
        /// <summary>
        /// Loaded when the instance is created, and both methods read LanguageType from it on every
        /// call.
        /// </summary>
        private Common.Settings config = PMS.Common.SettingsOperate.GetSettings();

        /// <summary>
        /// 查询月租卡卡号（充值查询）
        /// </summary>
        /// <param name="cardNo">月租卡的卡号</param>
        /// <param name="basicCharge">返回月租卡充值的基础金额（输出参数）</param>
        /// <param name="basicInterval">返回月租卡充值基础月数（输出参数）</param>
        /// <returns>返回的错误信息，此处根据量产协议错误码项，重写函数返回错误信息</returns>
        public PaymentError MonCardQuery(string cardNo, out Decimal basicCharge, out int basicInterval)
        {
            // The out values are zeroed first, so callers see 0 whenever an error comes back.
            basicCharge = 0;
            basicInterval = 0;
            PaymentError error = null;

            IPaymentErrorList pErrorList;
            // LanguageType "2" selects the English error list, and any other value, including
            // null, selects the Chinese one.
            if (config.LanguageType == "2")
            {
                pErrorList = new PaymentErrorList_EN();
            }
            else
            {
                pErrorList = new PaymentErrorList_CHS();
            }

            //查找月租卡信息MonCdBscInfo,不区分该月租卡对应的出入口，因为只是作充值查询，和找到月租卡对应的最新记录，做充值查询
            MonCdBscInfo MonCdBscInfoModel = new MonCdBscInfoSqlHandle().GetModel(cardNo, "");
            if (MonCdBscInfoModel != null)
            {
                //查找对应的卡类型
                MonCdKdInfo monCdKdInfoModel = new MonCdKdInfoSqlHandle().GetModel(MonCdBscInfoModel.kd_id, 0);
                if (monCdKdInfoModel != null)
                {
                    //得到金额、月数
                    basicCharge =Convert.ToDecimal(monCdKdInfoModel.shouldPay.ToString("#0.00"));
                    basicInterval = monCdKdInfoModel.months;
                }
                else
                {
                    // A card whose type record is missing fails here, and basicCharge and
                    // basicInterval stay 0.
                    return pErrorList.MonRecharge_No_CardType;
                }
            }
            else
            {
                return pErrorList.MonRecharge_No_Card;
            }
            // error is still null at this point, so success returns null.
            return error;
        }

        /// <summary>
        /// 查询预付卡卡号（充值查询）
        /// </summary>
        /// <param name="cardNo">预付卡的卡号</param>
        /// <param name="leftMoney">输出参数，该卡在系统里面还有的余额</param>
        /// <param name="discount">指定卡类型的折扣值</param>
        /// <param name="overTime">该卡的有效期，即卡未使用完毕但已经过了该时间，不可以再次使用，有加时功能的，可在此时间上加相应的时间累积</param>
        /// <returns>返回的错误信息，此处根据量产协议错误码项，重写函数返回错误信息</returns>
        public PaymentError PrepaidCardQuery(string cardNo, out Decimal leftMoney,out decimal discount, out string overTime)
        {
            // Defaults are set first so the out parameters are assigned on the error returns too.
            leftMoney = 0;
            discount = 0;
            overTime = "";

            IPaymentErrorList pErrorList;
            if (config.LanguageType == "2")
            {
                pErrorList = new PaymentErrorList_EN();
            }
            else
            {
                pErrorList = new PaymentErrorList_CHS();
            }
            
            // The card record supplies the balance and expiry, and its cdKdId leads to the card
            // type, which supplies the discount.
            AddMonCdBscInfo addMonCdBscInfoModel = new AddMonCdBscInfoSqlHandle().GetModel(cardNo);
            if (addMonCdBscInfoModel != null)
            {
                AddMonCdKdInfo addMonCdKdInfoModel = new MySqlDAL.businessSetting.AddMonCdKdInfoSqlHandle().GetModel(addMonCdBscInfoModel.cdKdId);
                if (addMonCdKdInfoModel != null)
                {
                    leftMoney = addMonCdBscInfoModel.leftMon;//得到该卡还余额
                    discount = addMonCdKdInfoModel.getDiscount;//得到该卡类型的折扣百分比
                    // The expiry is passed back as the text produced by ToString().
                    overTime = addMonCdBscInfoModel.ov_tm.ToString();//得到截止时间
                }
                else
                {
                    return pErrorList.Prepaid_No_CardType;;
                }
            }
            else
            {
                return pErrorList.Prepaid_No_Card; ;
            }
            return null;
        }
    }
}
