/*
 * Shared static helpers for parking devices: they build and decode ticket codes, check whether an
 * area is full, and decide whether a temporary vehicle may enter. GetTicketCode produces a
 * 14-hex-character code, and GetTckCode turns that code into a 20-digit decimal form.
 * ProcessTicket accepts the 20-digit form and maps its first three digits back to a device
 * address. Area lookups resolve a device to its AreaKd2 record, using devwayId when AreaId is 0,
 * and then to the parent AreaKd1. IsCanEntry chains the user-type, device and two blacklist checks
 * and stops at the first refusal.
 */
using Common;
using PMS.BLL.areaSetting;
using PMS.BLL.businessSetting;
using PMS.BLL.hardwareSetting;
using PMS.BLL.InOutOpreate;
using PMS.BLL.parkCharges;
using PMS.BLL.sysSetting;
using PMS.Common;
using PMS.Model.areaSetting;
using PMS.Model.businessSetting;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using PMS.Model.sysSetting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;

namespace PMS.BLL.DevActions
{
    public class DevicePublicMethod
    {
        /// <summary>
        /// The business objects below are static, created once and shared by all calls.
        /// </summary>
        private static readonly PMS.BLL.parkCharges.TmpCdInOutInfoTemp tckCdInOutInfoTemp = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();

        private static readonly PMS.BLL.parkCharges.PressInfo press = new PMS.BLL.parkCharges.PressInfo();

        private static readonly PMS.BLL.parkCharges.AllCdInfo allCdInfo = new PMS.BLL.parkCharges.AllCdInfo();

        private static readonly AreaKd2Business area2 = new AreaKd2Business();

        private static readonly AreaKd1Business area1 = new AreaKd1Business();

        private static readonly PMS.BLL.hardwareSetting.DevConnDevInfo devConnDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();

        private static readonly MonCdBscInfoBusiness monCdBscInfo = new MonCdBscInfoBusiness();

        private static readonly MonCdKdInfoBusiness monCdKdInfo = new MonCdKdInfoBusiness();

        /// <summary>
        /// Turns a 14-hex-character code into decimal digits: the device address as at least 3
        /// digits, the first 8 hex characters as 10 digits and the next 6 as 7 digits. Example:
        /// devAdr "0A" with code "0000000F00001F" gives "010" + "0000000015" + "0000031". PadLeft
        /// never truncates, so an address above 999 makes the result longer than 20 digits.
        /// </summary>
        public static string GetTckCode(string OldTckCode, string devAdr)
        {
            string text = Convert.ToInt32(devAdr, 16).ToString().PadLeft(3, '0');
            string text2 = Convert.ToInt32(OldTckCode.Substring(0, 8), 16).ToString().PadLeft(10, '0');
            string text3 = Convert.ToInt32(OldTckCode.Substring(8, 6), 16).ToString().PadLeft(7, '0');
            return text + text2 + text3;
        }

        /// <summary>
        /// Reads the counter from the first row of the ticket settings and stores counter + 1. It
        /// then builds 8 hex digits of seconds since 2010-01-01 followed by 6 hex digits of the
        /// counter, upper-cased. Example: counter 255 and 4096 seconds give "00001000" + "0000FF" =
        /// "000010000000FF", and ticketCode is set to "255".
        /// </summary>
        public static string GetTicketCode(out string ticketCode)
        {
            PMS.BLL.sysSetting.InitTktInfo initTktInfo = new PMS.BLL.sysSetting.InitTktInfo();
            DataSet list = initTktInfo.GetList();
            int num2 = int.Parse(list.Tables[0].Rows[0]["tckNum"].ToString());
            initTktInfo.Update(num2 + 1, "", -1);
            ticketCode = num2.ToString();
            string s = Convert.ToString(num2, 16);
            for (int num3 = s.Length; num3 < 6; num3++)
            {
                s = "0" + s;
            }
            // Convert.ToInt32 rounds the fractional seconds to the nearest whole second.
            string text = Convert.ToString(Convert.ToInt32((DateTime.Now - DateTime.Parse("2010-1-1 00:00:00")).TotalSeconds), 16);
            for (int num4 = text.Length; num4 < 8; num4++)
            {
                text = "0" + text;
            }
            return (text + s).ToUpper();
        }

        /// <summary>
        /// Returns the temporary in/out record tied to this device, passing 0 as the second lookup
        /// argument.
        /// </summary>
        public static PMS.Model.parkCharges.TmpCdInOutInfoTemp GetPlateCurrDev(string devAdr)
        {
            return tckCdInOutInfoTemp.GetModelByIndevice(devAdr, 0);
        }

        /// <summary>
        /// Expects the device record to exist: a missing one throws when AreaId is read.
        /// </summary>
        public static void GetAreaInfo(string PcAdr, out AreaKd2 area2Model, out AreaKd1 area1Model)
        {
            PMS.Model.hardwareSetting.DevConnDevInfo model = devConnDevInfo.GetModel(PcAdr);
            area2Model = new AreaKd2();
            area2Model = ((model.AreaId == 0) ? area2.GetModel(model.devwayId) : area2.GetModel(model.AreaId));
            area1Model = area1.GetModel(area2Model.areaKd1_id);
        }

        /// <summary>
        /// Returns "SPF0" when the area is at or over capacity and its Isfull flag is 0. Returns
        /// "SPF1" when 1 to 25 spaces remain, "None" otherwise, and "Err" on any exception, such as
        /// an empty list. For "SPF0" and "SPF1" the list is replaced with the area's devices tagged
        /// "出票机" or "1". Example: maxCarNum 100 and curCarNum 80 leave 20 spaces, so the result is
        /// "SPF1".
        /// </summary>
        public static string FullCar(ref List<string> devAdr)
        {
            try
            {
                int num = 0;
                PMS.Model.hardwareSetting.DevConnDevInfo model = devConnDevInfo.GetModel(devAdr[0]);
                if (model != null)
                {
                    // An unknown device leaves the area id at 0, and the lookup of area 0 then
                    // decides the outcome.
                    num = ((model.AreaId == 0) ? Convert.ToInt32(model.devwayId) : model.AreaId);
                }
                AreaKd2 model2 = area2.GetModel(num);
                if (model2 == null)
                {
                    return "None";
                }
                AreaKd1 model3 = area1.GetModel(model2.areaKd1_id);
                _ = devConnDevInfo.GetModel(devAdr[0]).devTag;
                ExLog.ExceptionLog("curCarNum:" + model3.curCarNum + "maxCarNum:" + model3.maxCarNum);
                // A full area whose Isfull is not 0 returns "None" and leaves the list untouched.
                if (model3.curCarNum >= model3.maxCarNum)
                {
                    if (model3.Isfull == 0)
                    {
                        ExLog.ExceptionLog("limit parking full");
                        DataTable devByArea = area1.GetDevByArea1(model2.areaKd1_id);
                        List<string> source = (from d in devByArea.AsEnumerable()
                                               where d.Field<string>("devTag") == "出票机" || d.Field<string>("devTag") == "1"
                                               select d.Field<string>("devAdr")).ToList();
                        devAdr = source.ToList();
                        return "SPF0";
                    }
                    return "None";
                }
                int num2 = model3.maxCarNum - model3.curCarNum;
                if (num2 < 26 && num2 > 0)
                {
                    DataTable devByArea2 = area1.GetDevByArea1(model2.areaKd1_id);
                    List<string> source2 = (from d in devByArea2.AsEnumerable()
                                            where d.Field<string>("devTag") == "出票机" || d.Field<string>("devTag") == "1"
                                            select d.Field<string>("devAdr")).ToList();
                    devAdr = source2.ToList();
                    return "SPF1";
                }
                return "None";
            }
            catch
            {
                return "Err";
            }
        }

        /// <summary>
        /// Builds devAdr followed by month, day, hour, minute and second, two digits each, then
        /// ColorCode and the fixed suffix "EF". With a two-character devAdr, the time fields sit at
        /// positions 2 to 11, which is where GetTime_Singapore reads them back.
        /// </summary>
        public static string GetTicketCode_Singapore(string devAdr, string ColorCode)
        {
            string format = "{0:D2}";
            string format2 = "{0:D2}";
            string format3 = "{0:D2}";
            string format4 = "{0:D2}";
            string format5 = "{0:D2}";
            DateTime now = DateTime.Now;
            string text = devAdr + string.Format(format, now.Month) + string.Format(format2, now.Day) + string.Format(format3, now.Hour) + string.Format(format4, now.Minute) + string.Format(format5, now.Second);
            string text2 = "EF";
            return text + ColorCode + text2;
        }

        /// <summary>
        /// Like the list rewrite in FullCar, but keeps only devices tagged "出票机" and drops those
        /// tagged "1".
        /// </summary>
        private static void SendDevlist(AreaKd1Business area1, int areaKd1_id, ref List<string> devAdr)
        {
            DataTable dataTable = area1.GetDevByArea1(areaKd1_id);
            List<string> list = (from d in dataTable.AsEnumerable()
                                 where d.Field<string>("devTag") == "出票机"
                                 select d.Field<string>("devAdr")).ToList();
            devAdr = list.ToList();
        }

        /// <summary>
        /// True only for a device tagged "出票机" in an area whose temporary-car count has reached a
        /// positive limit, so a MaxTempCarNum of 0 never counts as full. Any exception, including
        /// one from a missing device record, is logged and gives false.
        /// </summary>
        private static bool FullTempCar(string devAdr)
        {
            try
            {
                AreaKd1 area1Model = null;
                PMS.Model.hardwareSetting.DevConnDevInfo DevConnDevInfoM = null;
                GetAreaId2(devAdr, ref area1Model, ref DevConnDevInfoM);
                if (DevConnDevInfoM.devTag == "出票机" && area1Model.MaxTempCarNum > 0 && area1Model.CurTempCarNum >= area1Model.MaxTempCarNum)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                ExLog.ExceptionLog(e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Fills both ref values. When the device is unknown, the area id stays 0 and
        /// DevConnDevInfoM is left null.
        /// </summary>
        private static void GetAreaId2(string devAdr, ref AreaKd1 area1Model, ref PMS.Model.hardwareSetting.DevConnDevInfo DevConnDevInfoM)
        {
            int parentAreaId = 0;
            DevConnDevInfoM = devConnDevInfo.GetModel(devAdr);
            if (DevConnDevInfoM != null)
            {
                parentAreaId = ((DevConnDevInfoM.AreaId == 0) ? Convert.ToInt32(DevConnDevInfoM.devwayId) : DevConnDevInfoM.AreaId);
            }
            AreaKd2 model = area2.GetModel(parentAreaId);
            area1Model = area1.GetModel(model.areaKd1_id);
        }

        /// <summary>
        /// Asks DevLimitCdInOut whether this device restricts entry, passing the record allCdInfo
        /// returns for the device address and park. It logs when entry is restricted.
        /// </summary>
        private static bool LimitDevice(string devAdr, string parkId)
        {
            bool result = false;
            PMS.Model.parkCharges.AllCdInfo model = allCdInfo.GetModel(devAdr, parkId);
            if (DevLimitCdInOut.IsDevLimitCdInOut(devAdr, model, "", out var _))
            {
                result = true;
                ExLog.ExceptionLog("设备地址：" + devAdr + ",限制临时用户进场");
            }
            return result;
        }

        /// <summary>
        /// Returns false (no restriction) when character 6 or character 5 of sysType is '1', and
        /// true otherwise. sysType needs at least seven characters, because index 6 is read first.
        /// </summary>
        private static bool LimitUserType(string devAdr, PMS.Model.sysSetting.SysShow setModel)
        {
            if (setModel.sysType[6] == '1' || setModel.sysType[5] == '1')
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks run in order and the first failure returns false: user-type setting, device
        /// restriction, then both blacklist checks on the most recent plate read at this device.
        /// When no plate read exists, entry is allowed.
        /// </summary>
        public static bool IsCanEntry(string devAdr, PMS.Model.sysSetting.SysShow setModel)
        {
            bool flag = true;

            if (LimitUserType(devAdr, setModel))
            {
                ExLog.ExceptionLog("限制临时用户入场");
                return false;
            }

            if (LimitDevice(devAdr, setModel.ParkID))
            {
                ExLog.ExceptionLog("设备限制临时用户入场");
                return false;
            }

            PMS.Model.parkCharges.PressInfo model = press.GetModel(devAdr);
            if (model != null)
            {
                ExLog.ExceptionLog("检测车牌：" + model.carNum);
                
                PMS.Model.parkCharges.AllCdInfo allCdInfoModel = allCdInfo.GetModel(model.carNum, setModel.ParkID);
                if (!OpreateBlackList(model.carNum, allCdInfoModel))
                {
                    ExLog.ExceptionLog("检测到黑名单车或者月租车" + model.carNum);
                    return false;
                }

                // The second check uses the blacklist tag for this plate, device and park. cdKdTag
                // defaults to 1 when the plate has no record.
                string blacklist = allCdInfo.GetBlacklist(model.carNum, model.devAdr, 1, setModel.ParkID);
                int cdKdTag = 1;
                if (allCdInfoModel != null)
                {
                    cdKdTag = allCdInfoModel.cdKdTag;
                }

                if (!OpreateBlackListNew(model.carNum, blacklist, cdKdTag))
                {
                    return false;
                }
            }
            else
            {
                ExLog.ExceptionLog("未获取到最近车牌");
            }

            return flag;
        }

        /// <summary>
        /// Returns true for a null record. For cdKdTag 2, it returns false when the record is still
        /// valid today and its MonCdKdInfo has PaytmType above 0; that lookup uses length 3 when
        /// cdId has at least 8 characters, else 1. Otherwise isDown decides: null, "", "0", "-1"
        /// and "3" return true, and any other value, "1" included, returns false.
        /// </summary>
        public static bool OpreateBlackList(string plate, PMS.Model.parkCharges.AllCdInfo allCdInfoModel)
        {
            bool result = true;
            if (allCdInfoModel != null)
            {
                if (allCdInfoModel.cdKdTag == 2)
                {
                    MonCdBscInfo model = monCdBscInfo.GetModel(plate, allCdInfoModel.ParkID);
                    if (model != null && model.ov_tm.Date >= DateTime.Now.Date)
                    {
                        int cdLength = 1;
                        if (model.cdId.Length >= 8)
                        {
                            cdLength = 3;
                        }

                        MonCdKdInfo model2 = monCdKdInfo.GetModel(model.kd_id, cdLength);
                        if (model2 != null && model2.PaytmType > 0)
                        {
                            return false;
                        }
                    }
                }

                if (allCdInfoModel.isDown == null || allCdInfoModel.isDown == "" || allCdInfoModel.isDown == "0" || allCdInfoModel.isDown == "-1")
                {
                    return true;
                }
                if (allCdInfoModel.isDown == "1")
                {
                    result = false;
                }

                if (allCdInfoModel.isDown != "3")
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// "", "-1", "0" and "3" return true, and every other value, null included, returns false.
        /// Past the early returns the message is always logged, in English when MyVar.languageName
        /// is "en". For "3" with a cdKdTag other than 1, the logged text is empty.
        /// </summary>
        private static bool OpreateBlackListNew(string plate, string BlackTag, int cdKdTag)
        {
            bool result = true;
            if (BlackTag == "" || BlackTag == "-1")
            {
                return true;
            }

            if (BlackTag == "0")
            {
                ExLog.ExceptionLog(plate + "黑名单,当前区域可停");
                return true;
            }

            string empty = string.Empty;
            if (BlackTag == "1")
            {
                empty = "黑名单" + plate + "不允许进出停车场，请注意";
                result = false;
            }

            if (BlackTag != "3")
            {
                empty = "黑名单" + plate + "不允许入场，请注意";
                result = false;
            }

            if (cdKdTag == 1 && BlackTag == "3")
            {
                empty = "黑名单" + plate + "不允许入场，请注意";
                result = true;
            }

            if (MyVar.languageName == "en")
            {
                ExLog.ExceptionLog("The card" + plate + " has not yet opened or limit the use of！");
            }
            else
            {
                ExLog.ExceptionLog(empty);
            }

            return result;
        }

        /// <summary>
        /// 参数是从2010年1月1日至当前时间的总秒数
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public static DateTime GetTime(int seconds)
        {
            // Converts a count of seconds back to a time from the fixed base; 86400 gives exactly
            // one day after the base. This inverts the hex seconds prefix from GetTicketCode once
            // that prefix is parsed as hexadecimal.
            DateTime result = DateTime.Parse("2010-1-1 00:00:00");
            result = result.AddSeconds(seconds);
            return result;
        }

        /// <summary>
        /// Reads month, day, hour, minute and second from positions 2 to 11 and takes the year from
        /// the current clock.
        /// </summary>
        public static DateTime GetTime_Singapore(string tckNo)
        {
            int year = DateTime.Now.Year;
            string value = year.ToString().PadLeft(4, '0');
            string value2 = tckNo.Substring(2, 2);
            string value3 = tckNo.Substring(4, 2);
            string value4 = tckNo.Substring(6, 2);
            string value5 = tckNo.Substring(8, 2);
            string value6 = tckNo.Substring(10, 2);
            return DateTime.Parse(value + "-" + value2 + "-" + value3 + " " + value4 + ":" + value5 + ":" + value6);
        }

        /// <summary>
        /// Returns "1" when the ticket is accepted, "2" when a plain barcode is not 20 characters,
        /// and an error text otherwise. newBarcode receives the extracted ticket number. Two
        /// URL-style forms are recognised before the plain 20-digit form.
        /// </summary>
        public static string ProcessTicket(string barcode, ref string newBarcode)
        {
            newBarcode = string.Empty;
            if (barcode.Contains("code=") && barcode.Contains("&plate="))
            {
                // Takes the text between the first '=' and the next '&'; for "code=123&plate=X"
                // that is "123".
                string[] array = barcode.Split('=')[1].Split('&');
                newBarcode = array[0];
            }
            else if (barcode.Contains("park_code=") && barcode.Contains("&vpl_number="))
            {
                // Takes the value after the third '=' up to the next '&', URL-decodes it as UTF-8
                // and upper-cases it.
                string[] array2 = barcode.Split('=')[3].Split('&');
                newBarcode = array2[0];
                newBarcode = HttpUtility.UrlDecode(newBarcode, System.Text.Encoding.UTF8).ToUpper();
            }
            else
            {
                if (barcode.Length != 20)
                {
                    return "2";
                }

                Regex regex = new Regex("^[0-9]+$");
                if (regex.Match(barcode).Success)
                {
                    newBarcode = barcode;
                }
                else
                {
                    return "非法票信息";
                }
            }

            // Only 20-character values are checked against the device table. A shorter value taken
            // from a URL form is accepted as "1" without that check.
            if (newBarcode.Length == 20)
            {
                try
                {
                    // The first three digits are the decimal device number written by GetTckCode;
                    // they are turned back into hex and prefixed with "40". Example: "010..."
                    // gives 10, hex "a", padded "0a", address "400a". A non-numeric prefix throws
                    // and is reported as an illegal ticket.
                    string devAdr = "40" + Convert.ToString(int.Parse(newBarcode.Substring(0, 3)), 16).PadLeft(2, '0');
                    if (devConnDevInfo.GetModel(devAdr) != null)
                    {
                        return "1";
                    }
                    return "非本停车场的票";
                }
                catch
                {
                    return "非法票信息";
                }
            }
            return "1";
        }
    }
}
