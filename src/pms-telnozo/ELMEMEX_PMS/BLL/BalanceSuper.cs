using PMS.Model.businessSetting;
using PMS.Model;
using PMS.Model.parkCharges;
using Common;
using PMS.Common;
using PMS.Model.basicSetting;
using PMS.Model.Communication;
using System.Diagnostics;
using PMS.BLL.Image;
using PMS.Model.AliInterface.Response;
using PMS.BLL.businessSetting;
using PMS.Model.AliInterface.ESB;
using Newtonsoft.Json;
using System.Web;
using PMS.Model.AliInterface;
using PMS.Model.AliInterface.Request;
using PMS.BLL.videoDeal;
using PMS.Model.ThirdService.Query;
using PMS.BLL.Communication;

namespace PMS.BLL.Payment.Balance
{
    class BalanceSuper
    {
        public AuditCash info { get; set; }

        public static readonly PMS.MySqlDAL.hardwareSetting.PayStation payStationbll = new PMS.MySqlDAL.hardwareSetting.PayStation();
        public static readonly PMS.MySqlDAL.businessSetting.MonCdBscInfoSqlHandle monCdBscInfo = new PMS.MySqlDAL.businessSetting.MonCdBscInfoSqlHandle();
        public static readonly PMS.MySqlDAL.businessSetting.MonCdKdInfoSqlHandle monCdKdInfo = new PMS.MySqlDAL.businessSetting.MonCdKdInfoSqlHandle();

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
            return null;
        }

        internal class OtherInfo
        {
            public string entry_img { get; set; }
            public string exit_img { get; set; }
        }
    }
}
