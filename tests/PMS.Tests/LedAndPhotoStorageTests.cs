/*
 * Checks LED screen output and photo storage against device stubs: Bx records what each screen IP
 * was last sent, LedYNetSdk records full-colour sends, and serial-board calls are written to a
 * device log. Tests register control cards, LED rows and areas under "T13-" names and remove them
 * in finally blocks. YBLED and LEDFullColorSetting hold global static state, so each test resets
 * what it changed. The photo tests point object storage at a temporary folder through an
 * environment variable and restore the park's storage row afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LED.BX_5X1Q_YY;
using MySqlConnector;
using MySqlDAL;
using Newtonsoft.Json.Linq;
using PMS.BLL.areaSetting;
using PMS.BLL.hardwareSetting;
using PMS.BLL.sysSetting;
using PMS.Common;
using PMS.Model.areaSetting;
using PMS.Model.hardwareSetting;
using PMS.Model.sysSetting;
using Stubs.Devices;
using Xunit;
using Bx = LED.BX_5X1Q_YY.BX_5X1Q_YY.BX_Communication;

namespace PMS.Tests
{
    [Collection("server")]
    public class LedAndPhotoStorageTests
    {
        /// <summary>
        /// Shared business objects used to add and remove the control cards and areas each test
        /// creates.
        /// </summary>
        private readonly ControlCardBusiness cards = new ControlCardBusiness();
        private readonly AreaKd1Business areas = new AreaKd1Business();

        private void AddCard(int card, string ip, string flag, string title = "")
        {
            // addStr2 "T13-C" plus the card number is the device address that YBLED.devAdr and
            // DeleteLEDInfo use. addStr1 picks the card's role: "2" for a lane screen and "0" for
            // the welcome screen in these tests. SerialBaud carries the title shown before a
            // count.
            Assert.True(cards.Add(new ControlCard { CardAddress = card, IpAddress = ip, NetPort = 5005, SerialBaud = title, addStr1 = flag, addStr2 = "T13-C" + card, ParkID = "P0001" }));
        }

        // 车位引导屏：控制卡（标志1）+ 一块屏 + 它显示的一级区域，返回区域编号
        private int AddSpaceScreen(int card, string ip, string title, int max, int cur, int maxLed, int minLed)
        {
            // Free spaces are max minus cur. The screen limits that number to the range minLed to
            // maxLed, as the screen tests show.
            int area = areas.Add(new AreaKd1 { name = "T13-A" + card, ParkingAreaID = "T13-A" + card, ParkID = "P0001", Status = 1, maxCarNum = max, curCarNum = cur, maxCarNumLED = maxLed, minCarNumLED = minLed });
            AddCard(card, ip, "1", title);
            Assert.True(new LEDInfoBusiness().Add(new LEDInfo { name = "T13-L" + card, cardAdr = card, screeWidth = 64, screeHeight = 16, x_index = 8, area = area.ToString() }));
            return area;
        }

        private void Remove(int card, int area = 0)
        {
            // The LED rows are removed before their card, and the area goes last, only when one
            // was created.
            cards.DeleteLEDInfo("T13-C" + card);
            cards.Delete(card);
            if (area > 0) areas.Delete(area);
        }

        /// <summary>
        /// Returns null until something has been sent to that IP.
        /// </summary>
        private static string ShownText(string ip) => Bx.LastShown(ip)?.Areas[0].AreaText;

        [Fact]
        public void LaneMessage_IsSplitIntoAreasWithVoice_InTwoLineAnd64x64Layouts()
        {
            AddCard(13101, "10.13.1.1", "2");
            // Sends the message to the card registered with this device address.
            YBLED.devAdr = "T13-C13101";
            YBLED.LEDType = 2;
            // Four pipe-separated parts, one for each screen line.
            YBLED.LEDMessage = "粤B12345|临时车|停车3小时|请缴费15元";
            try
            {
                YBLED.IsTwoLine = "1"; YBLED.SoundText = "一路顺风"; YBLED.IsSpeakPlate = "1";
                YBLED.Instance.YBLEDShow();
                Bx5kShow two = Bx.LastShown("10.13.1.1");
                // In two-line mode, only the first and third parts are shown, at y 0 and 16.
                Assert.Equal(new[] { @"\C1粤B12345@0", @"\C1停车3小时@16" }, two.Areas.Select(a => a.AreaText + "@" + a.AreaY));
                // Every area carries the same voice text: the plate followed by the sound text.
                Assert.All(two.Areas, a => Assert.Equal("2 9 粤B12345，一路顺风", a.SoundMode + " " + a.SoundVolume + " " + a.SoundAreaText));

                YBLED.IsTwoLine = "0"; YBLED.Is64X64 = "1"; YBLED.SoundText = "";
                YBLED.Instance.YBLEDShow();
                Bx5kShow big = Bx.LastShown("10.13.1.1");
                // In 64x64 mode, all four parts are stacked at y 0, 16, 32 and 48, and no area has
                // voice.
                Assert.Equal(new[] { @"\C1粤B12345@0,0", @"\C1临时车@0,16", @"\C1停车3小时@0,32", @"\C1请缴费15元@0,48" },
                    big.Areas.Select(a => a.AreaText + "@" + a.AreaX + "," + a.AreaY));
                Assert.All(big.Areas, a => Assert.Equal(0, a.SoundMode));
            }
            finally
            {
                // The static YBLED fields outlive this test, so they are reset to their defaults.
                YBLED.IsTwoLine = "0"; YBLED.Is64X64 = "0"; YBLED.IsSpeakPlate = "0"; YBLED.SoundText = "";
                YBLED.LEDType = 0; YBLED.devAdr = ""; YBLED.LEDMessage = "";
                Remove(13101);
            }
        }

        [Fact]
        public void SpaceScreens_AreShownAtStartAndRefreshedWhenTheCountChanges()
        {
            SysShowBusiness sysShow = new SysShowBusiness();
            SysShow show = sysShow.GetModel();
            string flags = show.sysType;
            AddCard(13201, "10.13.2.1", "0");
            int area = AddSpaceScreen(13202, "10.13.2.2", "余", 50, 10, 30, 2);
            HttpListener listener = null;
            try
            {
                // Sets only the ninth flag character, which makes the server start the
                // space-screen refresh.
                show.sysType = flags.Substring(0, 8) + "1" + flags.Substring(9);
                Assert.True(sysShow.Update(show));
                // Binding to port 0 finds a free port for the server to listen on.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                listener = PMS.Server.Program.Start("http://127.0.0.1:" + port + "/");

                // 欢迎屏（一次）：车场名、入场停车
                Bx5kShow welcome = Bx.LastShown("10.13.2.1");
                Assert.Equal(new[] { MyVar.DtPark.Rows[0]["name"].ToString(), "入场停车" }, welcome.Areas.Take(2).Select(a => a.AreaText));

                // 空位 40 超过屏上限 30：显示 30，方向 0 为绿色 \C2
                Assert.True(SpinWait.SpinUntil(() => ShownText("10.13.2.2") != null, 10000));
                // Here 50 − 10 = 40 free spaces, above the screen maximum of 30, so 30 is shown as
                // four digits.
                Assert.Equal(@"\C2余0030", ShownText("10.13.2.2"));

                // 空位 1 不超过下限 2：显示 2，红色 \C1
                AreaKd1 model = areas.GetModel(area);
                // Now 50 − 49 = 1 free space, below the minimum of 2, so 2 is shown. The wait
                // allows up to three refresh intervals for the timer to pick up the change.
                model.curCarNum = 49;
                Assert.True(areas.Update(model));
                Assert.True(SpinWait.SpinUntil(() => ShownText("10.13.2.2") == @"\C1余0002", 3 * PMS.Server.Program.LEDRefreshInterval));
            }
            finally
            {
                show.sysType = flags;
                sysShow.Update(show);
                // Dispose(WaitHandle) returns true and later signals once running callbacks
                // finish. Waiting on it keeps a timer tick from writing to the screens during
                // cleanup.
                using (ManualResetEvent done = new ManualResetEvent(false))
                    if (PMS.Server.Program.LEDTimer?.Dispose(done) == true) done.WaitOne(5000);
                PMS.Server.Program.LEDTimer = null;
                listener?.Stop();
                Remove(13201);
                Remove(13202, area);
            }
        }

        [Fact]
        public void SpaceRefresh_SendsNothingWhenNoCountChanged()
        {
            // Here 20 − 5 = 15 free spaces, with limits of 0 meaning no clamping.
            int area = AddSpaceScreen(13301, "10.13.3.1", "", 20, 5, 0, 0);
            try
            {
                string msg = "";
                // The first pass sends the count. The second finds no change and reports it
                // through msg instead of sending again.
                for (int i = 0; i < 2; i++)
                {
                    YBLED.Instance.GetBX5kControl(ref msg);
                    YBLED.Instance.YBLEDRefresh(ref msg);
                }
                // Exactly one show reached this screen across both passes.
                Assert.Single(Bx.Shown(), s => s.Ip == "10.13.3.1");
                Assert.Equal(@"\C20015", ShownText("10.13.3.1"));
                Assert.Contains("车位未变", msg);
            }
            finally
            {
                Remove(13301, area);
            }
        }

        [Fact]
        public void FullColour_InitSendsPictureAndClock_AndDynamicTextIsUpdated()
        {
            string jpg = Path.Combine(AppContext.BaseDirectory, "LED.jpg");
            // With no picture file, initialisation fails with a message and sends nothing.
            File.Delete(jpg);
            LedYNetSdk.Clear();
            LEDFullColorSetting.BL = false;
            string msg = "";
            YBLED.Instance.InitFullColor(ref msg);
            Assert.Equal("发送图片失败", msg);
            Assert.Null(LedYNetSdk.LastSent());
            try
            {
                // The file holds just the JPEG start and end markers, which is enough for the init
                // to succeed.
                File.WriteAllBytes(jpg, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                YBLED.Instance.InitFullColor(ref msg);
                Assert.True(LEDFullColorSetting.BL);
                LedYSend init = LedYNetSdk.LastSent();
                // The program is sent to the configured IP with result 0, holding the picture and
                // a clock area.
                Assert.Equal("send_program " + LEDFullColorSetting.ip + " 0", init.Function + " " + init.Ip + " " + init.Result);
                Assert.Equal(jpg, init.Areas().First(a => a.Kind == "pic").Units[0].Path);
                Assert.Equal("%Y-%m-%d 星期%w %H:%M:%S", init.Areas().Single(a => a.Kind == "time").Units[0].Format);

                Send_DynamicStr.Program_dynamictest("0012", "0034");
                LedYSend dyn = LedYNetSdk.LastSent();
                Assert.Equal("update_dynamic_small", dyn.Function);
                // The two dynamic texts are placed at y 42 and 116.
                Assert.Equal(new[] { "0012@42", "0034@116" }, dyn.Areas().Select(a => a.Units[0].Text + "@" + a.Y));
            }
            finally
            {
                File.Delete(jpg);
                LEDFullColorSetting.BL = false;
            }
        }

        [Fact]
        public void SerialBoard_GetsTheTextAndVoiceSCLEDBuilds()
        {
            string log = DeviceLog.FileOf("CommControl");
            // Notes the log's current length so only lines written by this test are read back.
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;
            Assert.Equal(0, SCLED.OpenSerialPort(3));
            LED_Buss.SCLEDMethod("6|粤B12345|停车3小时|请缴费15元");
            SCLED.SetScreenContent(new SCLED.ScreenContentProperty { ShowDate = true, ShowTime = true }, 2, "欢迎光临", 5);
            SCLED.SetDisplay(new[] { new SCLED.SetScreenDisplay { SreenNum = 1, DisplayMethod = 2, SwitchSpeed = 3, PagingTime = 4, StayTime = 5 } }, -1);
            Assert.Equal(0, SCLED.SpeakLicense("粤B12345", 5));
            // The shorter plate is not spoken and returns 1.
            Assert.Equal(1, SCLED.SpeakLicense("粤B123", 5));
            // A cost of 12.5 is sent as cost_int 12 and cost_point 5.
            SCLED.SpeakParkCost(12.5f, 5);
            Assert.Equal(0, SCLED.CloseSerialPort());

            string text = Encoding.UTF8.GetString(File.ReadAllBytes(log).Skip((int)start).ToArray());
            foreach (string expected in new[] {
                "ControlPortInit nport=3 -> 0",
                "ComChangeLed1DisChars wait_ack=10 id=* attr=0x00 arrange=0x00 text=\"粤B12345\"",
                "ComChangeLed2DisChars wait_ack=10 id=* attr=0x00 arrange=0x00 text=\"停车3小时\"",
                "ComChangeLed3DisChars wait_ack=10 id=* attr=0x00 arrange=0x00 text=\"请缴费15元\"",
                "SetControlId id=5 -> 0",
                "ComSetLed2DisChars wait_ack=10 id=5 attr=0xA0 arrange=0x80 text=\"欢迎光临\"",
                "ComSetLedDisConfigData wait_ack=10 id=32767 screen1=1,2,3,4,5 screen2=0,0,0,0,0 screen3=0,0,0,0,0 -> 0",
                "ComControlReport2 wait_ack=10 id=5 plate=\"粤B12345\"",
                "ComControlReport6 wait_ack=10 id=5 cost_point=5 cost_int=12 -> 0",
                "ControlPortClose port=3 -> 0" })
            {
                // The escaped "id=*" in the expected lines is turned into a pattern that matches
                // any numeric id.
                Assert.Matches(Regex.Escape(expected).Replace(@"id=\*", @"id=\d+"), text);
            }
        }

        [Theory]
        [InlineData("oss-cn-t13.aliyuncs.com", "t13-bkt", "t13-bkt/T13P/2024/01/in.jpg")]
        [InlineData("obs.cn-t13.myhuaweicloud.com", "t13-bkt", "t13-bkt/T13P_2024_01_in.jpg")]
        [InlineData("zos.t13.ctyun.cn", "jnimage", "jnimage/T13P_2024_01_in.jpg")]
        public void Photo_IsStoredWhereTheOSSRowPoints(string endpoint, string bucket, string objectPath)
        {
            ParkBusiness parks = new ParkBusiness();
            // Reads the current storage settings so they can be put back afterwards. If none
            // exist, a "T13-OSS" park id is used.
            DataSet before = parks.GetListByParkID_Other("");
            DataRow old = before.Tables[0].Rows.Count > 0 ? before.Tables[0].Rows[0] : null;
            string parkId = old != null ? old["ParkID"].ToString() : "T13-OSS";
            // Records whether the park already had an invoice row; cleanup deletes it only when
            // this test created it.
            bool hadInvoice = before.Tables[1].Select("ParkID='" + parkId + "'").Length > 0;
            string tmp = Path.Combine(Path.GetTempPath(), "t13-" + Guid.NewGuid().ToString("N"));
            // The storage root is read from this variable, so files land under the temporary
            // folder instead of a real service.
            string oldRoot = Environment.GetEnvironmentVariable("PMS_OBJECT_STORAGE");
            parks.ADD_Other(new JObject { { "AccessKeyId", "ak" }, { "AccessKeySecret", "sk" }, { "Endpoint", endpoint }, { "BucketName", bucket } }, new JObject { { "ParkID", parkId } });
            try
            {
                Environment.SetEnvironmentVariable("PMS_OBJECT_STORAGE", Path.Combine(tmp, "store"));
                byte[] photo = Guid.NewGuid().ToByteArray();
                Directory.CreateDirectory(tmp + "/photos/2024/01");
                File.WriteAllBytes(tmp + "/photos/2024/01/in.jpg", photo);

                oss_Data oss = new oss_Data();
                Assert.Equal("success", oss.PutObjectFromFile(tmp + "/photos", "/2024/01/in.jpg", "T13P"));
                // Each endpoint lays out the object path differently under store/endpoint, as the
                // InlineData rows show.
                string stored = Path.Combine(tmp, "store", endpoint, objectPath);
                Assert.Equal(photo, File.ReadAllBytes(stored));

                // Only the first endpoint case also checks download, the returned file URI and
                // delete.
                if (endpoint.Contains("aliyuncs"))
                {
                    Assert.Equal("Get object succeeded", oss.GetObject("T13P/2024/01/in.jpg", tmp));
                    Assert.Equal(photo, File.ReadAllBytes(Path.Combine(tmp, "in.jpg")));
                    Assert.Equal(new Uri(stored).ToString(), oss.GenerateIamgeUri("T13P/2024/01/in.jpg"));
                    Assert.Equal("Delete object succeeded", oss.DeleteObject("T13P/2024/01/in.jpg"));
                    Assert.False(File.Exists(stored));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PMS_OBJECT_STORAGE", oldRoot);
                // Writes the old columns back, turning DBNull into null so absent values stay
                // absent.
                if (old != null)
                    parks.ADD_Other(new JObject(new[] { "AccessKeyId", "AccessKeySecret", "Endpoint", "BucketName" }.Select(c => new JProperty(c, old[c] == DBNull.Value ? null : old[c].ToString()))), new JObject { { "ParkID", parkId } });
                else
                    DbHelperMySQL.ExecuteSql("delete from OSSInfo where ParkID=@p", new MySqlParameter("@p", parkId));
                if (!hadInvoice)
                    DbHelperMySQL.ExecuteSql("delete from InvoiceInfo where ParkID=@p", new MySqlParameter("@p", parkId));
                if (Directory.Exists(tmp)) Directory.Delete(tmp, true);
            }
        }
    }
}
