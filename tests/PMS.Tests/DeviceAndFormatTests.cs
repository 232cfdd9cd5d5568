/*
 * Tests the device, print-format, LED and pay-station configuration code against the shared
 * running server. Some tests post JSON to a handler through ServerFixture.PostJson and read the
 * stored rows back through the business classes. Others write through the business classes
 * directly and check what they return. Keys are built from the per-run prefix K, so device
 * addresses and names from separate runs stay apart. Tests that change singleton rows (pay-station
 * configuration, the ticket counter) capture the prior values first and restore them in finally.
 * The last theory checks that handlers answer bad requests with statusCode 201 and a fixed
 * message.
 */
using System;
using System.Data;
using System.Linq;
using MySqlConnector;
using MySqlDAL;
using MySqlDAL.businessSetting;
using Newtonsoft.Json.Linq;
using PMS.BLL.areaSetting;
using PMS.BLL.sysSetting;
using PMS.Model.areaSetting;
using Xunit;
using Bll = PMS.BLL.hardwareSetting;
using M = PMS.Model.hardwareSetting;

namespace PMS.Tests
{
    /// <summary>
    /// Lane devices, PCs and cameras, print formats, LED control cards, pay-station configuration and the ticket counter.
    /// </summary>
    [Collection("server")]
    public class DeviceAndFormatTests
    {
        /// <summary>
        /// Key prefix, new for each run (upper-case: GetModelByCache upper-cases the address it looks up).
        /// </summary>
        private static readonly string K = "DVF" + (DateTime.UtcNow.Ticks / 10000 % 100000000);

        /// <summary>
        /// xUnit injects one fixture instance into every class in the "server" collection, and
        /// tests in that collection do not run in parallel with each other.
        /// </summary>
        private readonly ServerFixture server;
        /// <summary>
        /// xUnit creates a new instance of the test class for each test, so this business object is
        /// never shared between tests.
        /// </summary>
        private readonly Bll.DevConnDevInfo devices = new Bll.DevConnDevInfo();

        public DeviceAndFormatTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Posts to api/&lt;handlerMethod&gt; and fails the test unless statusCode is the string
        /// "200". The whole reply is returned so callers can read statusMsg themselves. Failure
        /// replies are checked only in the theory at the end, where they carry "201".
        /// </summary>
        private JObject Ok(string handlerMethod, JObject body)
        {
            JObject res = server.PostJson("api/" + handlerMethod, body);
            Assert.Equal("200", res["statusCode"].ToString());
            return res;
        }

        /// <summary>
        /// Handlers put their payload into statusMsg as a JSON string, not a nested array, so it
        /// has to be parsed a second time. JArray.Parse throws if statusMsg holds a plain message
        /// or an object.
        /// </summary>
        private static JArray Rows(JObject res)
        {
            return JArray.Parse(res["statusMsg"].ToString());
        }

        [Fact]
        public void LaneDevice_IsAddedAndUpdated_ThenListedAndFollowedByTheCache()
        {
            string dev = K + "-LANE";
            // The area must exist before the post, because the assertions below expect the handler
            // to resolve areaId into areaName, ParkID and a positive areaKd1_id.
            new AreaKd1Business().Add(new AreaKd1 { name = "Lane area", ParkingAreaID = K + "-AREA", ParkID = "P0001", Status = 1 });
            JObject body = new JObject { { "devAdr", dev }, { "devName", "Lane 1" }, { "devTag", "1" }, { "devWay", "in" }, { "devStatus", 0 },
                { "areaId", K + "-AREA" }, { "Status", true }, { "ServerPC", K + "-SRV" }, { "ClientPC", K + "-CLI" },
                { "extend2", "127.0.0.11" }, { "AlarmIP", "127.0.0.12" }, { "cameraType", "hik" }, { "CameraSerialno", "SN-1" } };
            // The same body is posted twice, first as sent and later with changed fields. The test
            // relies on DevInfo_Update inserting the device when devAdr is new and updating it
            // otherwise.
            Ok("DevConnDevInfo/DevInfo_Update", body);

            M.DevConnDevInfo model = devices.GetModel(dev);
            Assert.Equal("Lane area", model.areaName);
            Assert.Equal("P0001", model.ParkID);
            Assert.True(model.areaKd1_id > 0);
            // The boolean Status true is expected to be stored as 1. The value sent as extend2 is
            // expected back as DevIP.
            Assert.Equal(1, model.Status);
            Assert.Equal("127.0.0.11", model.DevIP);
            Assert.Equal("SN-1", model.CameraSerialno);
            // A lower-case key must still hit the cached device. This works only because every key
            // built from K is upper-case.
            Assert.Equal("Lane 1", devices.GetModelByCache(dev.ToLower()).devName);

            body["devName"] = "Lane 1 north";
            // Status false must come back as 0 in the detail reply below.
            body["Status"] = false;
            body["AlarmIP"] = "127.0.0.13";
            Ok("DevConnDevInfo/DevInfo_Update", body);

            // DevType "Detail" with a DevAdr answers with a single object rather than a list, so
            // statusMsg is parsed as a JObject instead of going through Rows.
            JObject detail = JObject.Parse(Ok("DevConnDevInfo/DevInfo_GetListByPage", new JObject { { "DevType", "Detail" }, { "DevAdr", dev } })["statusMsg"].ToString());
            Assert.Equal("Lane 1 north", detail["devName"].ToString());
            Assert.Equal(0, (int)detail["Status"]);
            // No refresh is called, so the cached copy must already show the second update's name
            // and AlarmIP.
            M.DevConnDevInfo cached = devices.GetModelByCache(dev);
            Assert.Equal("Lane 1 north", cached.devName);
            Assert.Equal("127.0.0.13", cached.AlarmIP);
        }

        [Fact]
        public void PlateCameraAndOpenGateLinks_AreSavedThroughRelevanceMan()
        {
            string dev = K + "-CAM", pc = K + "-PC";
            Bll.PcPlateIdentify plates = new Bll.PcPlateIdentify();
            JObject cam = new JObject { { "id", 0 }, { "videoCode", "1" }, { "devAdr", dev }, { "devIP", "127.0.0.21" }, { "msg", pc },
                { "CameraSerialno", K + "-SN" }, { "status", "1" } };
            // With id 0 the post creates the camera link. msg carries the client PC address that
            // GetModel returns as link.msg.
            Ok("RelevanceMan/UpdatePlateIdentify", cam);
            M.PcPlateIdentify link = plates.GetModel(dev);
            Assert.Equal(pc, link.msg);
            // The serial number is expected back lower-cased, while devAdr keeps its case.
            Assert.Equal(K.ToLower() + "-sn", link.CameraSerialno);
            Assert.Equal(1, link.status);

            // A non-zero id turns the same call into an update of that row. status is sent as the
            // string "0" and read back as the integer 0.
            cam["id"] = link.id;
            cam["devIP"] = "127.0.0.22";
            cam["status"] = "0";
            Ok("RelevanceMan/UpdatePlateIdentify", cam);
            link = plates.GetModel(dev);
            Assert.Equal("127.0.0.22", link.devIP);
            Assert.Equal(0, link.status);
            // With the other three filters empty, GetDevAdr finds the device from the upper-case
            // serial alone, even though the serial was stored lower-cased.
            Assert.Equal(dev, plates.GetDevAdr("", "", "", K + "-SN").Tables[0].Rows[0]["devAdr"]);

            Bll.DevSettingBusiness gates = new Bll.DevSettingBusiness();
            JObject gate = new JObject { { "id", 0 }, { "devAdr", dev }, { "ClientPC", pc }, { "status", "1" } };
            // The open-gate link is read back as a DevSetting row for the device, with the posted
            // ClientPC in pcAdr.
            Ok("RelevanceMan/UpdateOpenGate", gate);
            DataRow row = gates.GetListByDevadr(dev).Tables[0].Rows[0];
            Assert.Equal(pc, row["pcAdr"]);

            // Passing the existing row id makes the second post change that binding, so GetPcByDev
            // then reports the new PC.
            gate["id"] = Convert.ToInt32(row["id"]);
            gate["ClientPC"] = pc + "B";
            Ok("RelevanceMan/UpdateOpenGate", gate);
            Assert.Equal(pc + "B", gates.GetPcByDev(dev));
        }

        [Fact]
        public void PcCameraAndLaneSideRows_AreWrittenAndRead()
        {
            string dev = K + "-BIZ", pc = K + "-BPC";

            Bll.PcInfo pcs = new Bll.PcInfo();
            // The PC's devCom value is what GetPcIPByDev returns below, reached through the
            // DevSetting row that ties the device to this PC.
            Assert.True(pcs.Add(new M.PcInfo { pcAdr = pc, pcName = "Booth", devCom = "127.0.0.31", ParkID = "P0001" }));
            M.PcInfo pcModel = pcs.GetModel(pc, "P0001");
            pcModel.pcName = "Booth 2";
            Assert.True(pcs.Update(pcModel));
            // The test expects GetModel to find the PC with an empty park id as well as with
            // "P0001".
            Assert.Equal("Booth 2", pcs.GetModel(pc, "").pcName);
            new Bll.DevSettingBusiness().Add(new M.DevSetting { devAdr = dev, pcAdr = pc, status = 1 });
            Assert.Equal("127.0.0.31", new Bll.DevSettingBusiness().GetPcIPByDev(dev));

            Bll.PcVideoConnDev videos = new Bll.PcVideoConnDev();
            // Positional arguments are PC address, video code and device address. The video code
            // is changed from "1" to "2" by the Update below.
            Assert.True(videos.Add(pc, "1", dev));
            // Add returns only a bool, so the new row's id is read back from the PC's list.
            int videoId = Convert.ToInt32(videos.GetList(pc).Tables[0].Rows[0]["id"]);
            Assert.True(videos.Update(videoId, pc, "2", dev));
            // UpdateState addresses the row by PC and device rather than by id. The state it sets
            // is the one read through GetListByGateAdr.
            Assert.True(videos.UpdateState(pc, dev, 0));
            DataRow video = videos.GetListByGateAdr(dev).Tables[0].Rows[0];
            Assert.Equal("2", video["videoCode"]);
            Assert.Equal(0, Convert.ToInt32(video["state"]));
            Assert.True(videos.Delete(videoId));
            Assert.Empty(videos.GetList(pc).Tables[0].Rows);

            Bll.ETCBusiness etc = new Bll.ETCBusiness();
            Assert.Equal(1, etc.Update(new M.ETCModel { devAdr = dev, pcAdr = pc, devIP = "127.0.0.32", status = 1 }));
            // The second call with the same devAdr and pcAdr must overwrite the first row's IP
            // rather than add a row. Both the Single check and the lookup by the new IP depend on
            // that.
            Assert.Equal(1, etc.Update(new M.ETCModel { devAdr = dev, pcAdr = pc, devIP = "127.0.0.33", status = 1 }));
            Assert.Single(etc.GetListIP(pc).Tables[0].Rows);
            Assert.Equal(dev, etc.GetDevAdr("127.0.0.33", "", pc).Tables[0].Rows[0]["devAdr"]);
            Assert.Equal(1, etc.Delete(dev, pc));

            Bll.ChCtrlInfo ctrls = new Bll.ChCtrlInfo();
            // Add returns the new id, which Update, the Select filter and Delete then use.
            int ctrlId = ctrls.Add(new M.ChCtrlInfo { devAdr = dev, ctrlAdr = "C1", ctrlName = "loop", status = 1 });
            Assert.True(ctrls.Update(new M.ChCtrlInfo { id = ctrlId, devAdr = dev, ctrlAdr = "C1", ctrlName = "loop", hasCar = 1, status = 1 }));
            // The row is picked out of the full list with DataTable.Select on its id, so rows from
            // other tests do not matter.
            Assert.Equal(1, Convert.ToInt32(ctrls.GetAllList().Tables[0].Select("id=" + ctrlId)[0]["hasCar"]));
            Assert.Equal(1, ctrls.Delete(ctrlId));
            // False after the delete shows that no control row remains for the device.
            Assert.False(ctrls.Exists(dev));
            // AddOrUpdate and GetModel here work on DevLimitInfo models, not ChCtrlInfo ones, so
            // the delete above does not affect them.
            Assert.Equal(1, ctrls.AddOrUpdate(new M.DevLimitInfo { DevAdr = dev, MonthCard = 1 }));
            Assert.Equal(1, ctrls.GetModel(dev).MonthCard);

            Bll.AreaSlipSetting areaSlips = new Bll.AreaSlipSetting();
            int areaSlipId = areaSlips.Add(new M.AreaSlipSetting { ASID = dev, AreaID = 1, SlipID = 2, ParkID = "P0001" });
            // Update locates the row by ASID, not id, so the new SlipID is read back through the
            // id that Add returned.
            areaSlips.Update(new M.AreaSlipSetting { ASID = dev, AreaID = 1, SlipID = 3, ParkID = "P0001" });
            Assert.Equal(3, areaSlips.GetModel(areaSlipId, "").SlipID);
            areaSlips.Delete(dev);
            // GetModel takes either an id or an ASID. After Delete by ASID, a lookup with id 0 and
            // that ASID is expected to return null.
            Assert.Null(areaSlips.GetModel(0, dev));

            Bll.CommunicateDevManagerBusiness comms = new Bll.CommunicateDevManagerBusiness();
            comms.Add(new M.CommunicateDevManager { devAdr = dev, devName = "Board", devType = "LED", IP = "127.0.0.34", status = 1 });
            // Update is keyed by devAdr and adds the VedioIP that GetVedioIP then returns.
            comms.Update(new M.CommunicateDevManager { devAdr = dev, devName = "Board", devType = "LED", IP = "127.0.0.34", VedioIP = "127.0.0.35", status = 1 });
            Assert.Equal("127.0.0.35", comms.GetVedioIP(dev));
            comms.Delete(dev);
            Assert.False(comms.Exists(dev));
        }

        [Fact]
        public void PrintTemplates_ComeBackFromGetFormat_AndDiscountHeadsUpdate()
        {
            Bll.SlipFormationBusiness slips = new Bll.SlipFormationBusiness();
            Assert.True(slips.Add(K + "-SLIP", "", "No.", "In", "Expires", "Stay", "Total", "Web", "example.org", "", "", "", "Thanks", 0, "GST", "incl."));
            Assert.True(slips.Add(K + "-MONTHLY", "", "No.", "In", "Expires", "Stay", "Total", "Web", "example.org", "", "", "", "Thanks", 1, "GST", "incl."));
            // The two templates differ only in the integer argument (0 versus 1). GetSlipFormation
            // must list the one added with 0 and leave out the one added with 1.
            JArray slipRows = Rows(Ok("GetFormat/GetSlipFormation", new JObject()));
            Assert.Contains(slipRows, s => (string)s["sliptHead1"] == K + "-SLIP");
            Assert.DoesNotContain(slipRows, s => (string)s["sliptHead1"] == K + "-MONTHLY");

            // A ticket format with ticketType 0 is expected in the GetTicketFormat reply.
            Assert.True(new Bll.TicketFormationBusiness().Add(new M.TicketFormat { ticketHead1 = K + "-TICKET", ticketNoTitle = "No.", ticketType = 0 }));
            Assert.Contains(Rows(Ok("GetFormat/GetTicketFormat", new JObject())), t => (string)t["ticketHead1"] == K + "-TICKET");

            Bll.DiscountFormat discounts = new Bll.DiscountFormat();
            // Add takes ten header strings and returns the new id.
            int id = discounts.Add(K + "-D1", "D2", "", "", "", "", "", "", "", "");
            Assert.True(discounts.Update(new M.DiscountFormat { id = id, DiscountHead1 = K + "-D1", DiscountHead2 = "D2b" }));
            Assert.Equal("D2b", discounts.GetList("id=" + id).Tables[0].Rows[0]["DiscountHead2"]);
            // Exists and Delete match on all ten header values, not on id. The test expects empty
            // strings to match the heads that the Update model left unset.
            Assert.True(discounts.Exists(K + "-D1", "D2b", "", "", "", "", "", "", "", ""));
            Assert.True(discounts.Delete(K + "-D1", "D2b", "", "", "", "", "", "", "", ""));
        }

        [Fact]
        public void ExitAndEntryDeviceSettings_AreUpdatedAndListed()
        {
            string exit = K + "-EXIT", entry = K + "-ENTRY";
            // AddTckInInfo receives the exit address and AddTckOutInfo the entry address. The Exit
            // listing below reports the first and the Entry listing the second.
            Assert.True(devices.AddTckInInfo(new M.DevConnDevInfo { devAdr = exit, devName = "Exit 1", devTag = "2", ParkID = "P0001" }));
            Assert.True(devices.AddTckOutInfo(new M.DevConnDevInfo { devAdr = entry, devName = "Entry 1", devTag = "1", ParkID = "P0001" }));

            // The tckType and slipID set here are what the Exit listing must report for this
            // device.
            new Bll.TckInInfo().Update(new M.TckInInfo { devAdr = exit, devName = "Exit 1", ParkID = "P0001", tckType = 1, slipID = 5, Status = 1 });
            new Bll.TckOutInfo().Update(new M.TckOutInfo { devAdr = entry, devName = "Entry 1", ParkID = "P0001", tckType = 2, ticketID = 7, Status = 1 });
            Assert.Equal(7, new Bll.TckOutInfo().GetModel(entry).ticketID);

            JObject exits = Ok("DevConnDevInfo/DevInfo_GetListByPage", new JObject { { "DevType", "Exit" } });
            // The request has no paging fields, so the test expects every Exit row in one reply
            // and the row count to equal totalCount.
            Assert.Equal(Rows(exits).Count, (int)exits["totalCount"]);
            Assert.Equal(5, (int)Rows(exits).Single(r => (string)r["devAdr"] == exit)["slipID"]);
            JArray entries = Rows(Ok("DevConnDevInfo/DevInfo_GetListByPage", new JObject { { "DevType", "Entry" } }));
            Assert.Equal(2, (int)entries.Single(r => (string)r["devAdr"] == entry)["tckType"]);
        }

        [Fact]
        public void LedControlCardAndSpaceScreen_AreAddedUpdatedAndDeleted()
        {
            Bll.ControlCardBusiness cards = new Bll.ControlCardBusiness();
            // NetPort is a number but the screen sizes are strings. The test expects "64.0" to be
            // stored as the integer 64 and LEDType to come back in addStr1.
            JObject card = new JObject { { "name", K + "-CARD" }, { "NetPort", 5005 }, { "LEDTitle", "9600" }, { "ScreemHeight", "32" },
                { "ScreemWidth", "64.0" }, { "IpAddress", "127.0.0.41" }, { "LEDType", "1" } };
            Ok("LED_Spaces/ExecProcess_ControlCard", card);
            // The post returns no id, so the card is found by its name, stored in addStr2. Its
            // CardAddress is then used as the card's key.
            int cardAdr = Convert.ToInt32(cards.GetList().Tables[0].Select("addStr2='" + K + "-CARD'")[0]["CardAddress"]);

            // Sending Id makes the same handler update that card. The whole body is posted again,
            // so unchanged fields keep their values.
            card["Id"] = cardAdr;
            card["NetPort"] = 5006;
            card["ScreemHeight"] = "48";
            Ok("LED_Spaces/ExecProcess_ControlCard", card);
            M.ControlCard saved = cards.GetModel(cardAdr);
            Assert.Equal(5006, saved.NetPort);
            Assert.Equal(48, saved.ScreemHeight);
            Assert.Equal(64, saved.ScreemWidth);
            Assert.Equal("1", saved.addStr1);

            Bll.LEDInfoBusiness screens = new Bll.LEDInfoBusiness();
            JObject screen = new JObject { { "devAdr", K + "-SCREEN" }, { "cardAdr", cardAdr }, { "screeHeight", 16 }, { "screeWidth", 64 },
                { "x_index", 0 }, { "y_index", 0 }, { "area", "" }, { "direction", 1 } };
            Ok("LED_Spaces/ExecProcess", screen);
            DataRow row = screens.GetListByCardAdr(cardAdr).Rows[0];
            Assert.Equal(K + "-SCREEN", row["name"]);
            // The screen's devAdr is stored as name, and an empty area is stored as "0".
            Assert.Equal("0", row["area"]);

            // The screen's Id is sent as a string, unlike the card's integer Id.
            screen["Id"] = row["id"].ToString();
            screen["y_index"] = 16;
            Ok("LED_Spaces/ExecProcess", screen);
            Assert.Equal(16, Convert.ToInt32(screens.GetListByCardAdr(cardAdr).Rows[0]["y_index"]));

            // A body with only Id and Status "1" deletes the row instead of saving it. The screen
            // is removed first, then the card.
            Ok("LED_Spaces/ExecProcess", new JObject { { "Id", row["id"].ToString() }, { "Status", "1" } });
            Assert.Empty(screens.GetListByCardAdr(cardAdr).Rows);
            Ok("LED_Spaces/ExecProcess_ControlCard", new JObject { { "Id", cardAdr }, { "Status", "1" } });
            Assert.Null(cards.GetModel(cardAdr));
        }

        [Fact]
        public void PayStationConfig_IsSavedAndReadBack()
        {
            // Recording max(id) lets the finally block delete only the configuration and email
            // rows added during the test. ?? 0 gives 0 when GetSingle returns null.
            int configBefore = Convert.ToInt32(DbHelperMySQL.GetSingle("select max(id) from ConfigurationInfo") ?? 0);
            int emailBefore = Convert.ToInt32(DbHelperMySQL.GetSingle("select max(id) from EmailInfo") ?? 0);
            // Email row 1 is kept whole so its fields can be written back afterwards. If it does
            // not exist, nothing is restored.
            M.EmailInfo email = new EmailInfoSqlHandle().GetModel(1);
            try
            {
                // Each post's tag selects which group of fields the handler takes from the body.
                Ok("ConfigurationInfoPro/UpdateConfig", new JObject { { "tag", "LostTic" }, { "OperatTime", 30 }, { "LedNormal", K + " welcome" }, { "LostTicMoney", "25" } });
                JObject warn = new JObject { { "tag", "SetWarning" } }, alarm = new JObject { { "tag", "SetAlarm" } };
                // Every level gets a Warn field of 10 in one body and an Alarm field of 3 in the
                // other, for example CashOut1Warn=10 and BillCountAlarm=3, which the read-back
                // checks.
                foreach (string level in new[] { "CashOut01", "CashOut05", "CashOut02", "CashOut1", "CashOut5", "BillCount", "CoinInCount" })
                {
                    warn[level + "Warn"] = 10;
                    alarm[level + "Alarm"] = 3;
                }
                Ok("ConfigurationInfoPro/UpdateConfig", warn);
                Ok("ConfigurationInfoPro/UpdateConfig", alarm);

                // GetModel answers with the configuration as a JSON array. The first element must
                // carry the results of all three posts.
                JToken config = Rows(Ok("ConfigurationInfoPro/GetModel", new JObject()))[0];
                Assert.Equal("25", (string)config["LostTicMoney"]);
                Assert.Equal(K + " welcome", (string)config["LedNormal"]);
                Assert.Equal(10, (int)config["CashOut1Warn"]);
                Assert.Equal(3, (int)config["BillCountAlarm"]);

                Ok("ConfigurationInfoPro/UpdateConfig", new JObject { { "tag", "Email" }, { "addmsg6", "1" }, { "SenderAddress", K + "@example.org" }, { "MailSubject", "Cash low" } });
                JToken mail = Rows(Ok("ConfigurationInfoPro/GetEmailinfoModel", new JObject()))[0];
                Assert.Equal(K + "@example.org", (string)mail["SenderAddress"]);
                Assert.Equal("Cash low", (string)mail["MailSubject"]);

                // LED texts are read back by ParkID and show type, so the query repeats ParkID K
                // and "0". The reply names fields in lower camel case (inWord), unlike the posted
                // InWord.
                Ok("ConfigurationInfoPro/UpdateConfig", new JObject { { "tag", "LED" }, { "ShowType", "0" }, { "InWord", "Welcome" }, { "OutWord", "Bye" }, { "PayWord", "Please pay" }, { "ParkID", K } });
                JToken led = Rows(Ok("ConfigurationInfoPro/GetLeddevinfoModel", new JObject { { "ParkID", K }, { "showType", "0" } }))[0];
                Assert.Equal("Welcome", (string)led["inWord"]);
                Assert.Equal("Please pay", (string)led["payWord"]);
            }
            finally
            {
                // Removes only the rows with ids above the recorded maximum, that is, those added
                // while the test ran.
                DbHelperMySQL.ExecuteSql("delete from ConfigurationInfo where id>" + configBefore);
                DbHelperMySQL.ExecuteSql("delete from EmailInfo where id>" + emailBefore);
                if (email != null)
                {
                    new EmailInfoSqlHandle().Update(email);
                }
            }
        }

        [Fact]
        public void TicketCounterAndImageFolder_AreReadAndUpdated()
        {
            InitTktInfo tkt = new InitTktInfo();
            // The first row is captured before any change and written back column by column in
            // finally.
            DataRow seed = tkt.GetList().Tables[0].Rows[0];
            try
            {
                // The three arguments set tckNum, imageAdr and isStat, as the reads below confirm.
                Assert.True(tkt.Update(42, "/tmp/" + K, 1));
                DataRow row = tkt.GetList().Tables[0].Rows[0];
                Assert.Equal(42, Convert.ToInt32(row["tckNum"]));
                Assert.Equal(1, Convert.ToInt32(row["isStat"]));
                Assert.Equal("/tmp/" + K, tkt.GetImageAdr());

                // The test expects -1 and "" in the first three arguments to leave tckNum at 42,
                // so only discountNum and currencySymbol change.
                Assert.True(tkt.UpdateFive(-1, "", -1, 7, "$"));
                DataRow dn = tkt.GetListDN().Tables[0].Rows[0];
                Assert.Equal(7, Convert.ToInt32(dn["discountNum"]));
                Assert.Equal("$", dn["currencySymbol"]);
                Assert.Equal(42, Convert.ToInt32(dn["tckNum"]));
                // With every argument -1 or empty, Update is expected to report false.
                Assert.False(tkt.Update(-1, "", -1));

                // Exists matches on the code column: the seed row's code is found, and the run
                // prefix K is not.
                Assert.True(tkt.Exists(seed["code"].ToString()));
                Assert.False(tkt.Exists(K));
            }
            finally
            {
                // Values from the captured DataRow may be DBNull, which the parameters write back
                // as NULL.
                DbHelperMySQL.ExecuteSql("update InitTktInfo set tckNum=@tckNum,imageAdr=@imageAdr,isStat=@isStat,discountNum=@discountNum,currencySymbol=@currencySymbol where id=@id",
                    new MySqlParameter("@tckNum", seed["tckNum"]), new MySqlParameter("@imageAdr", seed["imageAdr"]), new MySqlParameter("@isStat", seed["isStat"]),
                    new MySqlParameter("@discountNum", seed["discountNum"]), new MySqlParameter("@currencySymbol", seed["currencySymbol"]), new MySqlParameter("@id", seed["id"]));
            }
        }

        /// <summary>
        /// Every case sends a body the handler cannot act on: an update without Status, an unknown
        /// DevType, a detail lookup or LED lookup for a missing key, an unknown tag, deletes of ids
        /// that do not exist, and an open-gate update of an id that does not exist. The open-gate
        /// message embeds ClientPC and devAdr from the body, joined by a backslash.
        /// </summary>
        [Theory]
        [InlineData("DevConnDevInfo/DevInfo_Update", "{'devAdr':'DVF-NO-STATUS'}", "Opreate Failed！")]
        [InlineData("DevConnDevInfo/DevInfo_GetListByPage", "{'DevType':'Nope'}", "Get Information Failed！")]
        [InlineData("DevConnDevInfo/DevInfo_GetListByPage", "{'DevType':'Detail','DevAdr':'DVF-NO-SUCH'}", "Get Information Failed！")]
        [InlineData("ConfigurationInfoPro/UpdateConfig", "{'tag':'Nope'}", "设置失败")]
        [InlineData("ConfigurationInfoPro/GetLeddevinfoModel", "{'ParkID':'DVF-NO-SUCH'}", "获取列表失败")]
        [InlineData("LED_Spaces/ExecProcess", "{'Status':'1','Id':'2000000000'}", "操作失败")]
        [InlineData("LED_Spaces/ExecProcess_ControlCard", "{'Status':'1','Id':'2000000000'}", "操作失败")]
        [InlineData("RelevanceMan/UpdateOpenGate", "{'id':2000000000,'devAdr':'DVF-G','ClientPC':'DVF-P','status':'1'}", "DVF-P\\DVF-G开闸关联地址更新绑定失败")]
        public void MissingFieldOrUnknownRow_GetsTheHandlersFailureReply(string handlerMethod, string body, string message)
        {
            // Posted without Ok, because failures carry statusCode 201 and a plain-text statusMsg
            // that Ok and Rows would reject.
            JObject res = server.PostJson("api/" + handlerMethod, JObject.Parse(body));

            Assert.Equal("201", res["statusCode"].ToString());
            Assert.Equal(message, res["statusMsg"].ToString());
        }
    }
}
