/*
 * Decides whether the device at devAdr bars a vehicle's card category, returning true with a
 * message in English or Chinese when the device's matching limit flag equals 1. The category comes
 * from the card info's cdKdTag and the device's flags come from a lookup through the shared
 * ChCtrlInfo instance. A switch then pairs each category with one flag. Any exception counts as
 * not barred.
 */
using PMS.Model.hardwareSetting;

namespace PMS.BLL.InOutOpreate
{
    public class DevLimitCdInOut
    {
        /// <summary>
        /// Shared by all calls, and the only source of the device limit settings used here.
        /// </summary>
        private static readonly PMS.BLL.hardwareSetting.ChCtrlInfo devLimitBll = new BLL.hardwareSetting.ChCtrlInfo();
        /// <summary>
        /// Returns false when the device has no limit row, when the category is not 1, 2, 3, 4 or
        /// 7, or when the matching flag is anything but 1; msg stays empty in those cases. Only lan
        /// equal to "en" selects English text; any other value gives Chinese.
        /// </summary>
        public static bool IsDevLimitCdInOut(string devAdr, PMS.Model.parkCharges.AllCdInfo allCdInfoModel, string strplateno, out string msg, string lan = "zh-CN")
        {
            bool isDevLimit = false;
            msg = "";
            try
            {
                int cdKd = 0;
                // A null card record and a tag of 1 both map to category 1; every other tag is
                // used as is, so a tag of 5 or 6 reaches the switch and matches no case.
                if (allCdInfoModel == null || (allCdInfoModel != null && allCdInfoModel.cdKdTag == 1))
                    cdKd = 1;//10米车道写的是1，其实就是临时车
                else
                    cdKd = allCdInfoModel.cdKdTag;
                // A null result means the device has no limit settings, so nothing is barred.
                DevLimitInfo devLimitModel = devLimitBll.GetModel(devAdr);
                if (devLimitModel!=null)
                {
                    switch (cdKd)
                    {
                        case 1:
                            // Category 1 splits on plate length: an 8-character plate checks
                            // NumCard, and any other length checks TempCard. A null plate throws
                            // here and ends in the catch, which returns false.
                            if (strplateno.Length == 8)
                            {
                                if (devLimitModel.NumCard == 1)
                                {
                                    isDevLimit = true;
                                    if (lan == "en")
                                        msg = "Limit temporary users";
                                    else
                                        msg = "禁止新能源临停车";
                                }
                            }
                            else
                            {
                                if (devLimitModel.TempCard == 1)
                                {
                                    isDevLimit = true;
                                    if (lan == "en")
                                        msg = "Limit temporary users";
                                    else
                                        msg = "禁止临停车";
                                }
                            }
                            break;
                        case 2:
                            if (devLimitModel.MonthCard == 1)
                            {
                                isDevLimit = true;
                                if (lan == "en")
                                    msg = "Limit monthly users";
                                else
                                    msg = "禁止固定车";
                            }
                            break;
                        case 3:
                            if (devLimitModel.AddMonCard == 1)
                            {
                                isDevLimit = true;
                                if (lan == "en")
                                    msg = "Limit recharge users";
                                else
                                    msg = "禁止充值车";
                            }
                            break;
                        case 4:
                            if (devLimitModel.BusinessCard == 1)
                            {
                                isDevLimit = true;
                                if (lan == "en")
                                    msg = "Limit business users";
                                else
                                    msg = "禁止商务车";
                            }
                            break;
                        // Category 7 is paired with the ETCCard flag.
                        case 7:
                            if (devLimitModel.ETCCard == 1)
                            {
                                isDevLimit = true;
                                if (lan == "en")
                                    msg = "Limit monthly group users";
                                else
                                    msg = "禁止群组车";
                            }
                            break;
                    }
                }
            }
            catch
            {
                // Failures, such as a failing settings lookup, leave the vehicle unrestricted.
                isDevLimit = false;
            }
            return isDevLimit;
        }
    }
}
