/*
 * Runs one card swipe through the card classes. CardFactory builds the card, Check runs first and
 * Process runs only if Check returned null. The error from whichever step stopped is returned.
 */
using System;
using PMS.BLL.DevActions;
using PMS.Common;

namespace PMS.BLL.Card
{
    /// <summary>
    /// 卡片处理类,方法
    /// </summary>
    public class CardProcess
    {
        public DeviceError Process(string cardNo, string parkId, string requestDev, int area1ID, DateTime InOrOutTime, int CardType, out CardAdditionalAction addAction)
        {
            DeviceError deviceError = null;
            addAction = null;
            CardFactory cardFactory = new CardFactory();

            CardSuper cardSuper = cardFactory.CreateCard(cardNo, parkId, requestDev, area1ID, InOrOutTime, CardType);

            if (cardSuper != null)
            {
                deviceError = cardSuper.Check(parkId);

                // A null DeviceError means the check passed; a non-null one is returned without
                // processing, so addAction stays null.
                if (deviceError == null)
                {
                    deviceError = cardSuper.Process(parkId, out addAction);
                }

                return deviceError;
            }
            else
            {
                //查询当前语言
                IDeviceError del;
                // With no card object there is no devError to use, so the message set is chosen
                // here: 1 is Chinese, 2 English, 3 Spanish, and any other value falls back to
                // English.
                Settings settings = SettingsOperate.GetSettings();
                if (settings.LanguageMSGType == 2)
                {
                    del = new DeviceError_EN();
                }
                else if (settings.LanguageMSGType == 1)
                {
                    del = new DeviceError_CHS();
                }
                else if (settings.LanguageMSGType == 3)
                {
                    del = new DeviceError_ES();
                }
                else
                {
                    del = new DeviceError_EN();
                }

                return del.MSG_Not_Exist;
            }
        }
    }

}
