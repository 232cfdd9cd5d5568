/*
 * Serves as the base class for the card kinds. The constructor stores the swipe data, replaces
 * implausibly old swipe times with the current time, and picks the message set for the configured
 * language into devError. Check rejects cards whose record is missing or whose isOpen is not 1.
 * Process does nothing by default. The static data-access handles are shared by all instances, and
 * Card_Prepaid uses area1, area2 and dal_devConnDevInfo to find rates.
 */
using System;
using MySqlDAL.parkCharges;
using PMS.BLL.DevActions;
using PMS.Common;
using MySqlDAL.areaSetting;
using MySqlDAL.hardwareSetting;

namespace PMS.BLL.Card
{
    /// <summary>
    /// 卡片
    /// </summary>
    class CardSuper
    {
        static readonly MySqlDAL.parkCharges.AllCdInfo dalCd = new MySqlDAL.parkCharges.AllCdInfo();
        public static readonly AreaKd2SqlHandle area2 = new AreaKd2SqlHandle();
        public static readonly AreaKd1SqlHandle area1 = new AreaKd1SqlHandle();
        public static readonly MySqlDAL.hardwareSetting.DevConnDevInfo dal_devConnDevInfo = new MySqlDAL.hardwareSetting.DevConnDevInfo();
        public string cardNo { get; set; }
        public string requestDev { get; set; }
        public int area1ID { get; set; }
        public DateTime inOrOutTime { get; set; }

        public int CardType { get; set; }

        public IDeviceError devError { get; set; }

        public CardSuper(string cardNo, string requestDev, int area1ID, DateTime InOrOutTime, int CardType)
        {
            this.cardNo = cardNo;
            this.requestDev = requestDev;
            this.area1ID = area1ID;
            //2017-09-25 修改生成硬件的时间 EZ卡SN 堵塞bug
            if (InOrOutTime < DateTime.Now.AddYears(-2))
            {
                // Any swipe time more than two years old is replaced, so a default
                // DateTime.MinValue from hardware becomes the current time.
                this.inOrOutTime = DateTime.Now;
            }
            else
            {
                this.inOrOutTime = InOrOutTime;
            }
            this.CardType = CardType;

            Settings settings = SettingsOperate.GetSettings();

            // 1 selects Chinese, 2 English, 3 Spanish, and any other value English; subclasses
            // take every message from devError.
            if (settings.LanguageMSGType == 2) devError = new DeviceError_EN();
            else if (settings.LanguageMSGType == 1) devError = new DeviceError_CHS();
            else if (settings.LanguageMSGType == 3) devError = new DeviceError_ES();
            else devError = new DeviceError_EN();
        }

        /// <summary>
        /// 检查
        /// </summary>
        /// <returns></returns>
        public virtual DeviceError Check(string parkId)
        {
            var allCdInfo = dalCd.GetModel(cardNo, parkId);
            // A missing record or an isOpen value other than 1 gives MSG_Canceled; null means the
            // card may go on.
            if (allCdInfo == null || allCdInfo.isOpen != 1)
            {
                return devError.MSG_Canceled;
            }
            return null;
        }

        /// <summary>
        /// 处理
        /// </summary>
        /// <returns></returns>
        public virtual DeviceError Process(string parkId, out CardAdditionalAction addAction)
        {
            addAction = null;
            return null;
        }


    }
}
