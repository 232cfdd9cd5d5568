/*
 * Base for the payment handlers: each subclass runs its own card step in an overridden Process
 * and, only when that step returns null, calls this Process to hand the AuditCash to
 * CashReceiveSendProcess.CashRandC. The constructor picks the English error list when the
 * configured LanguageType is "2" and the Chinese one otherwise. The three static DAL handles are
 * shared by every instance.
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
    class BalanceSuper
    {
        public AuditCash info { get; set; }

        public static readonly MySqlDAL.hardwareSetting.PayStation payStationbll = new MySqlDAL.hardwareSetting.PayStation();
        public static readonly MySqlDAL.businessSetting.MonCdBscInfoSqlHandle monCdBscInfo = new MySqlDAL.businessSetting.MonCdBscInfoSqlHandle();
        public static readonly MySqlDAL.businessSetting.MonCdKdInfoSqlHandle monCdKdInfo = new MySqlDAL.businessSetting.MonCdKdInfoSqlHandle();

        /// <summary>
        /// 错误枚举
        /// </summary>
        public IPaymentErrorList Error { get; set; }

        public string otherInfo { get; set; }

        public BalanceSuper(AuditCash info)
        {
            this.info = info;
            if (Common.SettingsOperate.GetSettings().LanguageType == "2")
            {
                this.Error = new PaymentErrorList_EN();
            }
            else
            {
                this.Error = new PaymentErrorList_CHS();
            }
        }

        /// <summary>
        /// 支付处理
        /// </summary>
        /// <returns></returns>
        public virtual PaymentError Process()
        {
            CashReceiveSendProcess cashBLL = new CashReceiveSendProcess();
            cashBLL.CashRandC(info);
            // A null result is what the overrides and BalanceProcess treat as success.
            return null;
        }

        /// <summary>
        /// Picture paths that the handlers serialize to JSON as the otherInfo string.
        /// </summary>
        internal class OtherInfo
        {
            public string entry_img { get; set; }
            public string exit_img { get; set; }
        }
    }
}
