/*
 * Entry point for settling a payment: it asks BalanceFactory for a handler, runs it, and returns
 * its PaymentError, where null means success.
 */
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
    /// 缴费业务处理
    /// </summary>
    public class BalanceProcess
    {
        static readonly MySqlDAL.parkCharges.MonCdInOutInfoTemp monCdInOutInfoTemp = new MySqlDAL.parkCharges.MonCdInOutInfoTemp();
        /// <summary>
        /// 根据TranType，返回对应的缴费类型的处理机制
        /// </summary>
        /// <param name="info">缴费信息</param>
        /// <returns>如果是不可识别TranType，则返回Charge_No_Type</returns>
        public PaymentError Process(AuditCash info, ref string otherInfo)
        {
            BalanceFactory f = new BalanceFactory();
            BalanceSuper b = f.CreateBalance(info);
            if (b != null)
            {
                PaymentError paymentError = b.Process();
                otherInfo = getOtherInfo(info.TranContent);
                return paymentError;
            }
            IPaymentErrorList PayError;
            if (Common.SettingsOperate.GetSettings().LanguageType == "2")
            {
                PayError = new PaymentErrorList_EN();
            }
            else
            {
                PayError = new PaymentErrorList_CHS();
            }

            return PayError.Charge_No_Type;
        }


        private string getOtherInfo(string cdId)
        {
            var model = monCdInOutInfoTemp.GetModelTao(cdId);
            if (model != null)
            {
                return JsonConvert.SerializeObject(new BalanceSuper.OtherInfo { entry_img = model.inPic, exit_img = model.outPic });
            }
            return giveDefaultOtherInfo();

        }

        /// <summary>
        /// With Newtonsoft's default settings this gives an object whose entry_img and exit_img are
        /// both empty strings, so the caller receives both keys either way.
        /// </summary>
        private string giveDefaultOtherInfo()
        {
            return JsonConvert.SerializeObject(new BalanceSuper.OtherInfo { entry_img = string.Empty, exit_img = string.Empty });
        }
    }
}
