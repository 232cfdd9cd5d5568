/*
 * Drives LED control cards. It reads card rows (IpAddress, NetPort, CardAddress) from
 * ControlCardBusiness, builds one bx_5k_area_edit per screen area and sends the whole array to a
 * card with a single ShowLED call. Static settings such as IsTwoLine, Is64X64, IsSpeakPlate,
 * LEDType, LEDMessage and SoundText are shared by every caller, including the ShowCurCarNum
 * poller, and decide layout and sound when SendToLED runs. For free-space screens, GetBX5kControl
 * must run first to fill htTotalControlCard. YBLEDRefresh then reads that table and sends counts
 * for an IP the first time it sees it, or when the counts differ from those kept in LastledInfo.
 */
using Common;
using LED.BX_5X1Q_YY;
using PMS.BLL.areaSetting;
using PMS.Model.areaSetting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using static LED.BX_5X1Q_YY.BX_Communication_Base;

namespace PMS.BLL.hardwareSetting
{
    public class YBLED
    {
        /// <summary>
        /// Shared instance that ShowCurCarNum sends through; its htTotalControlCard and LastledInfo
        /// tables only work as intended when GetBX5kControl and YBLEDRefresh are called on the same
        /// object.
        /// </summary>
        public static readonly YBLED Instance = new YBLED();
        /// <summary>
        /// 单显设备地址
        /// </summary>
        public static string devAdr = string.Empty;
        /// <summary>
        /// Led信息
        /// </summary>
        public static string LEDMessage = string.Empty;
        /// <summary>
        /// 播放的语音
        /// </summary>
        public static string SoundText = string.Empty;
        /// <summary>
        /// 是否双行
        /// </summary>
        public static string IsTwoLine = "0";
        /// <summary>
        /// 组合字库
        /// </summary>
        public static string Is64X64 = "0";
        /// <summary>
        /// 是否初始化
        /// </summary>
        public static string IsInitLED = "0";
        /// <summary>
        /// LED播报
        /// </summary>
        public static string IsSpeakPlate = "0";
        /// <summary>
        /// LED屏幕类型
        /// </summary>
        public static short LEDType = 0;
        /// <summary>
        /// 车场名称
        /// </summary>
        public static string ParkName = string.Empty;
        /// <summary>
        /// 车位控制
        /// </summary>
        private static readonly ControlCardBusiness ccb = new ControlCardBusiness();
        /// <summary>
        /// LED屏显示
        /// </summary>
        private static readonly BX_5X1Q_YY.BX_Communication led = new BX_5X1Q_YY.BX_Communication();
        /// <summary>
        /// 计算总车位
        /// </summary>
        private static readonly AreaKd1Business area1 = new AreaKd1Business();
        /// <summary>
        /// 计算总车位
        /// </summary>
        private static readonly AreaKd2Business area2 = new AreaKd2Business();
        /// <summary>
        /// 单显内容
        /// </summary>
        private static readonly PMS.BLL.hardwareSetting.DevConnDevInfo M_devConnDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();
        /// <summary>
        /// 控制卡下屏幕
        /// </summary>
        private readonly Hashtable htTotalControlCard = new Hashtable();
        /// <summary>
        /// 控制卡下屏幕信息
        /// </summary>
        private List<LedInfo> LedList = new List<LedInfo>();
        /// <summary>
        /// 上一次显示车位信息
        /// </summary>
        private readonly Hashtable LastledInfo = new Hashtable(); 
        /// <summary>
        /// Source of the per-area rows (cardAdr, car counts, geometry, display limits) that
        /// YBLEDRefresh filters by control card.
        /// </summary>
        private static readonly LEDInfoBusiness ledbussiness = new LEDInfoBusiness();
        /// <summary>
        /// Pushes LEDMessage to every card row returned for devAdr and LEDType, letting each row
        /// override color and volume. Errors are only logged, and because the catch wraps the whole
        /// loop, one failing row skips all later rows.
        /// </summary>
        public void YBLEDShow()
        {
            try
            {
                DataTable dr = ccb.GetListbyArea(devAdr, LEDType);
                for (int i = 0; i < dr.Rows.Count; i++)
                {
                    string IP = dr.Rows[i]["IpAddress"].ToString();
                    // int.Parse throws on an empty or non-numeric NetPort, which ends the loop
                    // through the outer catch.
                    int port = int.Parse(dr.Rows[i]["NetPort"].ToString());
                    string Address = dr.Rows[i]["CardAddress"].ToString();
                    // Default prefix \C1; a non-empty LEDColor value replaces it with a backslash
                    // plus that value, e.g. C2 becomes \C2.
                    string LedColor = "\\C1";
                    if (dr.Columns.Contains("LEDColor") && !string.IsNullOrEmpty(dr.Rows[i]["LEDColor"].ToString()))
                        LedColor = "\\" + dr.Rows[i]["LEDColor"].ToString();
                    // Volume 9 unless the row has a non-empty SoundVolume column.
                    int SoundVolume = 9;
                    if (dr.Columns.Contains("SoundVolume") && !string.IsNullOrEmpty(dr.Rows[i]["SoundVolume"].ToString()))
                        SoundVolume = int.Parse(dr.Rows[i]["SoundVolume"].ToString());
                    string[] tempOrder = new string[4];
                    // Split yields one entry per pipe-separated field, e.g. A|B|C|D gives four;
                    // SendToLED reads index 2 (or 4) in two-line mode and indexes 0 to 3
                    // otherwise.
                    tempOrder = LEDMessage.Split('|');
                    SendToLED(IP, port, Address, tempOrder, LedColor, SoundVolume);
                }

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }
        /// <summary>
        /// Builds the area array for one card and sends it with one ShowLED call. IsTwoLine set to
        /// 1 gives two areas from GetLEDListbyArea_Two; otherwise four areas come from
        /// GetLEDListbyArea6464 or GetLEDListbyArea. An empty TmpSoundText falls back to the static
        /// SoundText.
        /// </summary>
        public void SendToLED(string IP, int port, string Address, string[] tempOrder, string LedColor, int SoundVolume, string TmpSoundText = "")
        {
            bx_5k_area_edit[] ba = new bx_5k_area_edit[4];
            string[] showmsg = new string[4];
            if (IsTwoLine == "1")
            {
                showmsg[0] = tempOrder[0];
                // Second line is the fifth field when there are more than four, else the third:
                // P|a|b|c|d shows P and d, while P|a|b|c shows P and b.
                if (tempOrder.Length > 4)
                {
                    showmsg[1] = tempOrder[4];
                }
                else
                {
                    showmsg[1] = tempOrder[2];
                }

                // Only two areas are built, so the two-line area list must hold at least two
                // entries.
                ba = new bx_5k_area_edit[2];
                ControlCardBusiness.ledarea_edit[] tempba = ccb.GetLEDListbyArea_Two(Address);
                string tempStr = showmsg[0];
                ExLog.LEDLog("向" + LEDType.ToString() + ":" + IP + "发送收费LED信息" + LedColor + "|" + showmsg[0] + "|" + showmsg[1]);
                for (int i = 0; i < ba.Length; i++)
                {
                    ba[i].AreaWidth = tempba[i].AreaWidth;
                    ba[i].AreaHeight = tempba[i].AreaHeight;
                    ba[i].AreaX = tempba[i].AreaX;
                    ba[i].AreaY = tempba[i].AreaY;
                    ba[i].AreaText = LedColor + showmsg[i];
                    if (TmpSoundText == "")
                    {
                        TmpSoundText = SoundText;
                    }
                    // Sound mode 0 when there is nothing to speak, 2 otherwise; the discard only
                    // lets the conditional stand as a statement.
                    _ = TmpSoundText.Equals("") ? ba[i].SoundMode = 0 : ba[i].SoundMode = 2;
                    // With IsSpeakPlate set to 1, text of 8 characters or fewer is prefixed with
                    // the first line and a full-width comma. TmpSoundText keeps this change for
                    // later loop passes. For example, first line P12345 and text Pay give
                    // P12345，Pay (10 characters) for area 0, and area 1 then reuses that text
                    // unchanged.
                    if (!TmpSoundText.Equals("") && IsSpeakPlate.Equals("1") && TmpSoundText.Length <= 8)
                    {
                        TmpSoundText = tempStr + "，" + TmpSoundText;
                    }
                    ba[i].SoundAreaText = TmpSoundText;
                    ba[i].SoundVolume = SoundVolume;
                }
            }
            else
            {
                // showmsg now shares the tempOrder array, so writes through it also change the
                // caller's array.
                showmsg = tempOrder;
                string tempStr = tempOrder[1];
                string tempStr2 = tempOrder[0];
                showmsg[0] = tempStr2;
                showmsg[1] = tempStr;
                ControlCardBusiness.ledarea_edit[] tempba;
                // Is64X64 set to 1 selects the 64X64 area list; either list must hold at least
                // four entries for the loop below.
                if (Is64X64 == "1")
                {
                    tempba = ccb.GetLEDListbyArea6464(Address);
                }
                else
                {
                    tempba = ccb.GetLEDListbyArea(Address);
                }
                ExLog.LEDLog("向" + LEDType.ToString() + ":" + IP + "发送收费LED信息" + LedColor + "|" + showmsg[0] + "|" + showmsg[1] + "|" + showmsg[2] + "|" + showmsg[3]);
                for (int i = 0; i < ba.Length; i++)
                {
                    ba[i].AreaWidth = tempba[i].AreaWidth;
                    ba[i].AreaHeight = tempba[i].AreaHeight;
                    ba[i].AreaX = tempba[i].AreaX;
                    ba[i].AreaY = tempba[i].AreaY;
                    ba[i].AreaText = LedColor + showmsg[i];
                    if (TmpSoundText == "")
                    {
                        TmpSoundText = SoundText;
                    }
                    _ = TmpSoundText.Equals("") ? ba[i].SoundMode = 0 : ba[i].SoundMode = 2;
                    // Same short-text rule as the two-line branch, prefixed with field 0.
                    if (!TmpSoundText.Equals("") && IsSpeakPlate.Equals("1") && TmpSoundText.Length <= 8)
                    {
                        TmpSoundText = tempStr2 + "，" + TmpSoundText;
                    }
                    ba[i].SoundAreaText = TmpSoundText;
                    ba[i].SoundVolume = SoundVolume;
                }
            }
            // One send covers every area built by either branch.
            YBLED.led.ShowLED(IP, port, ba);
        }
        /// <summary>
        /// Startup entry; it only runs GetFirstSendToLED.
        /// </summary>
        public void InitLED()
        {
            GetFirstSendToLED();
        }
        /// <summary>
        /// Sends a four-line startup screen to each card of the current LEDType, with no color
        /// prefix and sound off: park name, a fixed entry line, today's date and the weekday name.
        /// </summary>
        private void GetFirstSendToLED()
        {
            try
            {
                string[] tempOrder = new string[4];
                tempOrder[0] = ParkName;
                tempOrder[1] = "入场停车";
                DateTime tempDatetime = DateTime.Now;
                // Numbers are not zero padded; each is followed by its year, month or day
                // character.
                tempOrder[2] = tempDatetime.Year.ToString() + "年" + tempDatetime.Month.ToString() + "月" + tempDatetime.Day.ToString() + "日";
                // Weekday name comes from the current culture, so its language follows the
                // machine's settings.
                tempOrder[3] = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(tempDatetime.DayOfWeek);
                DataTable dr = ccb.GetListbyArea("", LEDType);
                for (int i = 0; i < dr.Rows.Count; i++)
                {
                    string IP = dr.Rows[i]["IpAddress"].ToString();
                    int port = int.Parse(dr.Rows[i]["NetPort"].ToString());
                    string Address = dr.Rows[i]["CardAddress"].ToString();

                    // Always the plain four-area layout, whatever IsTwoLine or Is64X64 hold.
                    ControlCardBusiness.ledarea_edit[] tempba = ccb.GetLEDListbyArea(Address);
                    bx_5k_area_edit[] ba = new bx_5k_area_edit[4];
                    for (int j = 0; j < ba.Length; j++)
                    {
                        ba[j].AreaWidth = tempba[j].AreaWidth;
                        ba[j].AreaHeight = tempba[j].AreaHeight;
                        ba[j].AreaX = tempba[j].AreaX;
                        ba[j].AreaY = tempba[j].AreaY;
                        ba[j].AreaText = tempOrder[j];
                        ba[j].SoundMode = 0;
                        ba[j].SoundAreaText = "";
                    }
                    YBLED.led.ShowLED(IP, port, ba);
                    ExLog.LEDLog("向" + IP + "发送收费LED信息" + LEDMessage);
                }

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }
        /// <summary>
        /// Rebuilds htTotalControlCard from the card rows of type 1, which is fixed here rather
        /// than taken from LEDType, and lists each card in outMsg as ip,port|. Clearing the table
        /// first means that a card no longer returned is dropped from the next YBLEDRefresh.
        /// </summary>
        public void GetBX5kControl(ref string outMsg)
        {
            try
            {
                htTotalControlCard.Clear();
                outMsg = string.Empty;
                DataTable dr = ccb.GetListbyArea("", 1);
                for (int i = 0; i < dr.Rows.Count; i++)
                {
                    string ip = dr.Rows[i]["IpAddress"].ToString();
                    int port = int.Parse(dr.Rows[i]["NetPort"].ToString());
                    string adr = dr.Rows[i]["CardAddress"].ToString();
                    string title = string.Empty;
                    if (dr.Columns.Contains("SerialBaud"))
                    {
                        // When present, the SerialBaud text becomes the title that YBLEDRefresh
                        // places before every count on this card.
                        title = dr.Rows[i]["SerialBaud"].ToString();
                        ExLog.LEDLog("获取Title:" + title.ToString());
                    }
                    // Keyed by card address, so for a duplicate address only the first row is kept
                    // and listed. YBLEDRefresh splits the value on commas, so a title containing a
                    // comma is cut at its first comma.
                    if (!htTotalControlCard.ContainsKey(adr))
                    {
                        htTotalControlCard.Add(adr, ip + "," + port + "," + title);
                        outMsg = outMsg + ip + "," + port + "|";
                    }
                }
                // No rows means the fixed not-configured message is returned; if an exception
                // stops the loop, outMsg keeps the part already built.
                if (string.IsNullOrEmpty(outMsg))
                {
                    outMsg = "未配置车位引导屏";
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }
        /// <summary>
        /// For each card in htTotalControlCard, turns its GetSpaces_LED rows into count areas and
        /// sends them when the raw free counts for that IP are new or changed. outMsg is appended
        /// to without being cleared, and one exception ends the refresh for all remaining cards.
        /// </summary>
        public void YBLEDRefresh(ref string outMsg)
        {
            try
            {
                DataTable boxTable = ledbussiness.GetSpaces_LED();
                IDictionaryEnumerator enumerator = htTotalControlCard.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    System.Collections.DictionaryEntry de = ((System.Collections.DictionaryEntry)(enumerator.Current));
                    string[] tempcardAdr = htTotalControlCard[de.Key.ToString()].ToString().Split(',');
                    string ip_address = tempcardAdr[0].ToString();
                    // A non-numeric port stored by GetBX5kControl throws here.
                    int port = int.Parse(tempcardAdr[1].ToString());
                    string tempTitle = string.Empty;
                    if (tempcardAdr.Length > 2)
                    {
                        tempTitle = tempcardAdr[2];
                    }
                    // Rows match when cardAdr equals the card key parsed as int, so keys must be
                    // numeric. Field<T> needs the exact column types, Int64 for both car counts
                    // and int for the rest; a different type or a null in an int column throws
                    // InvalidCastException.
                    LedList = boxTable.AsEnumerable().Where(d => d.Field<int>("cardAdr") == int.Parse(de.Key.ToString())).Select
                                                      (d => new LedInfo
                                                      {
                                                          maxCarNum = d.Field<Int64>("maxCarNum"),
                                                          curCarNum = d.Field<Int64>("curCarNum"),
                                                          name = d.Field<string>("name"),
                                                          areakd2Id = d.Field<int>("id"),
                                                          direction = d.Field<int>("direction"),
                                                          x_index = d.Field<int>("x_index"),
                                                          y_index = d.Field<int>("y_index"),
                                                          screeWidth = d.Field<int>("screeWidth"),
                                                          screeHeight = d.Field<int>("screeHeight"),
                                                          maxCarNumLED = d.Field<int>("maxCarNumLED"),
                                                          minCarNumLED = d.Field<int>("minCarNumLED"),
                                                      }).ToList<LedInfo>();


                    if (LedList != null && LedList.Count > 0)
                    {
                        ExLog.LEDLog("开始循环更新车位" + ip_address + "//" + LedList.Count.ToString() + "//" + LedList[0].curCarNum.ToString() + "//" + LedList[0].maxCarNum.ToString());
                        string TmpledInfo = string.Empty;
                        // One area per matched row, in table order.
                        bx_5k_area_edit[] ba = new bx_5k_area_edit[LedList.Count];
                        for (int i = 0; i < ba.Length; i++)
                        {
                            outMsg = outMsg + LedList[i].name;
                            ba[i].AreaWidth = LedList[i].screeWidth;
                            ba[i].AreaHeight = LedList[i].screeHeight;
                            ba[i].AreaX = LedList[i].x_index;
                            ba[i].AreaY = LedList[i].y_index;
                            string ShowCount = string.Empty;
                            // Free spaces. TmpledInfo records these raw values before the limits
                            // below, so the change check also reacts to changes that the limits
                            // hide on screen.
                            long tmpCarNum = LedList[i].maxCarNum - LedList[i].curCarNum;
                            TmpledInfo = TmpledInfo + tmpCarNum.ToString() + "|";
                            string LedYSPosition = LedList[i].direction.ToString();
                            string color = string.Empty;
                            // Direction -1 gives \C1 and any other direction gives \C2.
                            if (LedYSPosition != "-1")
                            {
                                color = "\\C2";
                            }
                            else
                            {
                                color = "\\C1";
                            }
                            // Cap only when maxCarNumLED is positive; e.g. max 100, current 37 and
                            // cap 50 give 63, then 50, shown as 0050.
                            if (tmpCarNum > LedList[i].maxCarNumLED && LedList[i].maxCarNumLED > 0)
                            {
                                tmpCarNum = LedList[i].maxCarNumLED;
                            }
                            // Floor at minCarNumLED, which also forces \C1; e.g. max 10 and
                            // current 12 give -2, and with a floor of 0 the screen shows 0000.
                            if (tmpCarNum <= LedList[i].minCarNumLED)
                            {
                                tmpCarNum = LedList[i].minCarNumLED;
                                color = "\\C1";
                            }

                            // Zero-padded to four digits; a longer count keeps all its digits.
                            ShowCount = tmpCarNum.ToString().PadLeft(4, '0');
                            // Area text is color prefix, then card title, then count, e.g. \C2
                            // followed by the title and 0050.
                            ba[i].AreaText = color + tempTitle + ShowCount;
                            ba[i].SoundMode = 0;
                            ba[i].SoundAreaText = "";
                            outMsg = outMsg + ip_address + ":" + ShowCount + "|";
                            ExLog.LEDLog("向" + ip_address + "发送车位LED信息" + ba[i].AreaText);
                        }
                        // LastledInfo is keyed by IP rather than card address, so cards sharing an
                        // IP share one stored count string; an IP seen for the first time is
                        // always sent.
                        if (!LastledInfo.ContainsKey(ip_address))
                        {
                            YBLED.led.ShowLED(ip_address, port, ba);
                            // When InitFullColor has set BL, each area's text is mirrored without
                            // its color prefix: areas whose name contains B2 go in the second
                            // argument, all others in the first.
                            if (LEDFullColorSetting.BL)
                            {
                                for (int i = 0; i < LedList.Count; i++)
                                {
                                    if (LedList[i].name.Contains("B2"))
                                    {
                                        Send_DynamicStr.Program_dynamictest("", ba[i].AreaText.Replace("\\C1", "").Replace("\\C2", ""));
                                        continue;
                                    }

                                    Send_DynamicStr.Program_dynamictest(ba[i].AreaText.Replace("\\C1", "").Replace("\\C2", ""), "");

                                }
                            }
                            LastledInfo.Add(ip_address, TmpledInfo);
                        }
                        else if (LastledInfo[ip_address].ToString() != TmpledInfo)
                        {
                            // Resend only when some raw count on this IP differs from the stored
                            // string.
                            YBLED.led.ShowLED(ip_address, port, ba);
                            if (LEDFullColorSetting.BL)
                            {
                                for (int i = 0; i < LedList.Count; i++)
                                {
                                    if (LedList[i].name.Contains("B2"))
                                    {
                                        Send_DynamicStr.Program_dynamictest("", ba[i].AreaText.Replace("\\C1", "").Replace("\\C2", ""));
                                        continue;
                                    }

                                    Send_DynamicStr.Program_dynamictest(ba[i].AreaText.Replace("\\C1", "").Replace("\\C2", ""), "");

                                }
                            }
                            // Stored so that an unchanged next pass only notes that nothing
                            // changed.
                            LastledInfo[ip_address] = TmpledInfo;
                        }
                        else
                        {
                            outMsg = outMsg + "车位未变";
                        }
                    }
                    else
                    {
                        // No space rows for this card, so nothing is sent and LastledInfo is left
                        // as it was.
                        outMsg = outMsg + "未找到控制卡下的LED屏信息";
                    }

                }

            }
            catch (Exception ex)
            {

                ExLog.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// Initializes the SDK, creates a playlist sized by LEDFullColorSetting and one program,
        /// and sends pictures. Only if that succeeds does it send the time program and set BL,
        /// which is what makes YBLEDRefresh mirror counts. On failure or exception BL is left as it
        /// was.
        /// </summary>
        public void InitFullColor(ref string outMsg)
        {
            try
            {
                LedYNetSdk.init_sdk();
                IntPtr playlist = LedYNetSdk.create_playlist(LEDFullColorSetting.width, LEDFullColorSetting.height, LEDFullColorSetting.Type);
                IntPtr program = LedYNetSdk.create_program("program_0", "0xff000000");
                if (Send_ProgramPictures.Program_img(playlist, program))
                {
                    Send_ProgramTime.Program_time(playlist, program);
                    LEDFullColorSetting.BL = true;
                }
                else
                {
                    outMsg = "发送图片失败";
                }
            }
            catch (Exception ex)
            {

                ExLog.ExceptionLog(ex.ToString());
            }
        }
        /// <summary>
        /// Free-space poller for one device. ShowCurCarNumToLED never returns, so it blocks the
        /// thread that calls it, and its public fields are read on every pass, so they must be set
        /// first.
        /// </summary>
        protected class ShowCurCarNum
        {
            public string IP;
            public int port; public string Address;
            public int LEDType; public string TempDevAdr; public DateTime _tempstartTime;
            public string ledColor;
            /// <summary>
            /// Lines filled by GetSpaces and passed to SendToLED; they keep their last values
            /// between passes.
            /// </summary>
            private string[] tempOrder = new string[4];
            /// <summary>
            /// While true, the loop keeps sleeping without sending. Clearing it resumes from the
            /// last send time, so a send follows at once if 15 seconds have already passed.
            /// </summary>
            public bool isStopShowSpaces;
            public void ShowCurCarNumToLED()
            {
                // Local copy; resets after each send change only this copy, not _tempstartTime.
                DateTime _startTime = _tempstartTime;
                while (true)
                {
                    // A 10 ms sleep keeps the endless loop from spinning.
                    Thread.Sleep(10);
                    if (!isStopShowSpaces)
                    {
                        if ((DateTime.Now - _startTime).TotalSeconds >= 15)
                        {
                            // This is the nested class's own LEDType field; only type 2 ever
                            // sends.
                            if (LEDType == 2)
                            {
                                string[] spaces = GetSpaces(TempDevAdr);
                                // A null result leaves _startTime unchanged, so the lookup repeats
                                // on every pass until it succeeds.
                                if (spaces != null)
                                {
                                    _startTime = DateTime.Now;
                                    // Clears the static SoundText shared with all other senders;
                                    // SendToLED receives no sound text, falls back to this empty
                                    // value and so sends with sound mode 0.
                                    YBLED.SoundText = string.Empty;
                                    YBLED.Instance.SendToLED(IP, port, Address, tempOrder, ledColor, 10);
                                    ExLog.LEDLog("向" + LEDType.ToString() + ":" + IP + "发送车位LED信息" + tempOrder[0] + tempOrder[1] + tempOrder[2] + tempOrder[3]);
                                }
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Finds the device's AreaKd2, follows areaKd1_id to its AreaKd1 and writes the free
            /// count into tempOrder. It returns null only when the AreaKd2 lookup gives null;
            /// otherwise it returns tempOrder, unchanged from the last pass when a lookup gives
            /// null or throws.
            /// </summary>
            private string[] GetSpaces(string TempDevAdr)
            {
                try
                {
                    if (tempOrder != null)
                    {
                        AreaKd2 areaKd2 = new AreaKd2();
                        PMS.Model.hardwareSetting.DevConnDevInfo tempdevconn = M_devConnDevInfo.GetModel(TempDevAdr);
                        if (tempdevconn != null)
                        {
                            // An AreaId of 0 makes devwayId the id passed to the AreaKd2 lookup.
                            areaKd2 = area2.GetModel(tempdevconn.AreaId == 0 ? tempdevconn.devwayId : tempdevconn.AreaId);
                            if (areaKd2 == null)
                            {
                                return null;
                            }
                            ExLog.LEDLog("向" + LEDType.ToString() + ":" + IP + "发送车位LED信息,设备" + TempDevAdr + "//" + tempdevconn.AreaId.ToString() + "区域" + areaKd2.areaKd1_id.ToString());
                            AreaKd1 AreaKd1 = area1.GetModel(areaKd2.areaKd1_id);
                            if (AreaKd1 != null)
                            {
                                // Free count floored at 0, e.g. max 50 and current 53 give 0.
                                long tmpCarNum = AreaKd1.maxCarNum - AreaKd1.curCarNum < 0 ? 0 : AreaKd1.maxCarNum - AreaKd1.curCarNum;
                                tempOrder[0] = "剩余车位";
                                tempOrder[1] = " ";
                                // Padded to four digits, then to six with spaces: 7 becomes 0007,
                                // then two spaces plus 0007. In two-line mode SendToLED shows
                                // fields 0 and 2, so the screen shows the label and this count.
                                tempOrder[2] = tmpCarNum.ToString().PadLeft(4, '0').PadLeft(6,' ');
                                tempOrder[3] = " ";
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExLog.ExceptionLog(ex.ToString());
                    return tempOrder;
                }
                return tempOrder;
            }
        }
    }
    /// <summary>
    /// One screen area of a control card as YBLEDRefresh reads it: car counts, position and size on
    /// the screen, color direction and display limits.
    /// </summary>
    public class LedInfo
    {
        public Int64 maxCarNum;
        public Int64 curCarNum;
        public string name;
        public int areakd2Id;
        public int direction;
        public int x_index;
        public int y_index;
        public int screeWidth;
        public int screeHeight;
        /// <summary>
        /// Display cap on the free count; 0 or less turns the cap off.
        /// </summary>
        internal int maxCarNumLED;
        /// <summary>
        /// Display floor; a count at or below it is shown as this value with \C1.
        /// </summary>
        internal int minCarNumLED;
    }
}
