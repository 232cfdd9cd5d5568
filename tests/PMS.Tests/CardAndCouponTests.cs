/*
 * Integration tests for the parking system's cards, blacklist, coupons, discount tickets, shift
 * groups, logs and e-mail settings. Some steps post JSON to the API of a shared ServerFixture and
 * others call business-layer classes or the MySQL helper directly, and most results are then read
 * back through a different path. Each test builds its rows around a fresh string from Key so that
 * lookups such as Single() match only that test's data. Most tests delete what they create at the
 * end or in finally blocks. Ok fails a step unless statusCode is "200", and Rows unpacks list
 * results that arrive as a JSON string in statusMsg.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using MySqlConnector;
using MySqlDAL;
using Newtonsoft.Json.Linq;
using PMS.BLL.logs;
using PMS.Model.logsManage;
using Xunit;
using AllCd = PMS.BLL.parkCharges.AllCdInfo;
using B = PMS.BLL.businessSetting;
using Blacklist = PMS.BLL.Park_Carkit.T_PAK_CarkitBlackList;
using BlackRow = PMS.Model.Park_Carkit.T_PAK_CarkitBlackList;
using M = PMS.Model.businessSetting;

namespace PMS.Tests
{
    /// <summary>
    /// Monthly, count, prepaid, VIP and room cards, merchants, plates, blacklist, coupons, shift groups, logs and e-mail settings.
    /// </summary>
    [Collection("server")]
    public class CardAndCouponTests
    {
        /// <summary>
        /// Park id that every monthly card, kind, rule and blacklist row in these tests is filed
        /// under and queried by.
        /// </summary>
        private const string Park = "T9-PARK";
        /// <summary>
        /// Supplied by xUnit for the "server" collection, so every test class in that collection
        /// shares the same instance.
        /// </summary>
        private readonly ServerFixture server;

        public CardAndCouponTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Gives "T9" followed by the first eight hex digits of a new GUID, upper-cased, for
        /// example "T9" + "3F2A9C01" = "T93F2A9C01". Tests use it, or it plus a suffix, as card id,
        /// plate, name or serial, so their rows are unlikely to collide with other data in the
        /// shared database.
        /// </summary>
        private static string Key()
        {
            return "T9" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        }

        /// <summary>
        /// Posts to "api/" + path and asserts the reply's statusCode is "200". The failure message
        /// holds the path and the whole reply, and the reply is returned so callers can read
        /// totalCount or statusMsg from it.
        /// </summary>
        private JObject Ok(string path, JObject body)
        {
            JObject res = server.PostJson("api/" + path, body);
            Assert.True("200" == (string)res["statusCode"], path + ": " + res);
            return res;
        }

        /// <summary>
        /// List endpoints put their rows in statusMsg as a serialized array string rather than a
        /// nested array, so the string is parsed a second time. Parsing throws if statusMsg is
        /// missing or not an array.
        /// </summary>
        private static JArray Rows(JObject res)
        {
            return JArray.Parse((string)res["statusMsg"]);
        }

        /// <summary>
        /// Single() throws unless the table has exactly one row, so this both fetches the row and
        /// asserts that exactly one exists.
        /// </summary>
        private static DataRow One(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Single();
        }

        /// <summary>
        /// Every monthly-card listing goes through GetList_Load: api names the list, and json
        /// carries an extra key such as a kind id or rule id, or is empty. Only the first page of
        /// ten rows is requested, so a match past the tenth row would not be seen.
        /// </summary>
        private JObject Load(string api, string json, JObject req)
        {
            return Ok("Monthly/GetList_Load", new JObject { { "api", api }, { "json", json }, { "pageSize", 10 }, { "page", 1 }, { "objReq", req } });
        }

        /// <summary>
        /// Builds a MonthlyProcess body for one card of the test park, with a fixed start time and
        /// amount due. Without an "Id" field the server adds the card; the renewal step below sets
        /// Id to turn the same body into an update.
        /// </summary>
        private static JObject MonthlyCard(string cdId, string plate, int kdId, string ovTm, string cashier)
        {
            return new JObject
            {
                { "cdId", cdId }, { "carNum", plate }, { "ParkID", Park }, { "SeachType", "1" }, { "kd_id", kdId.ToString() }, { "name", "Owner" },
                { "phone", "123" }, { "st_tm", "2024-01-01 00:00:00" }, { "ov_tm", ovTm }, { "shouldPay", "300" }, { "cashierCode", cashier }
            };
        }

        /// <summary>
        /// Weekday time limits that use the same window on Monday and Sunday and leave the other
        /// days blank. The tests read Monday or Sunday back to see which limit was stored.
        /// </summary>
        private static JObject Week(string day)
        {
            return new JObject { { "Monday", day }, { "Tuesday", "" }, { "Wednesday", "" }, { "Thursday", "" }, { "Friday", "" }, { "Saturday", "" }, { "Sunday", day }, { "LimDay", "" } };
        }

        [Fact]
        public void MonthlyCard_IsAddedListedRenewedAndDeleted_WithItsPlateAndALogRow()
        {
            string k = Key();
            // Adding a monthly card also creates a license-plate row keyed by the card id, which
            // the next assertion reads.
            Ok("Monthly/MonthlyProcess", MonthlyCard(k, k + "P", 0, "2099-01-01 00:00:00", k));
            Assert.Equal(k + "P", new B.LicensePlateBusiness().GetModel(k).carNum);

            // The card ends in 2099, so it is listed with isExpired "0" (totalCount "1") and not
            // with isExpired "1".
            JObject req = new JObject { { "SeachType", "1" }, { "ParkID", Park }, { "isExpired", "0" }, { "cdId", k } };
            JObject list = Load("moncdbscinfo", "", req);
            Assert.Equal("1", (string)list["totalCount"]);
            JToken row = Rows(list).Single();
            req["isExpired"] = "1";
            Assert.Empty(Rows(Load("moncdbscinfo", "", req)));

            // The log window starts a minute early and ends a minute late, so the row written by
            // the renewal falls inside it.
            DateTime from = DateTime.Now.AddMinutes(-1);
            JObject renew = MonthlyCard(k, k + "Q", 0, "2100-06-30 00:00:00", k);
            // Passing the listed orderId makes MonthlyProcess update the existing card, so both
            // the end date and the plate change while the card id stays k.
            renew["Id"] = (string)row["orderId"];
            Ok("Monthly/MonthlyProcess", renew);
            M.MonCdBscInfo card = new B.MonCdBscInfoBusiness().GetModel(k, Park);
            Assert.Equal(new DateTime(2100, 6, 30), card.ov_tm);
            Assert.Equal(k + "Q", card.carNum);
            // The renewal must leave exactly one used-card log row of this alarm kind in the
            // window, with carNo set to the card id.
            DataTable log = new LogsBusiness().GetCdUsedLog_ZT(k, from, DateTime.Now.AddMinutes(1), "", (int)AlarmMessage.修改月租信息);
            Assert.Equal(k, One(log)["carNo"]);

            // A body with Status "1" deletes the card. Afterwards both the monthly card and its
            // AllCdInfo row must be gone.
            Ok("Monthly/MonthlyProcess", new JObject { { "Status", "1" }, { "cdId", k }, { "SeachType", "1" }, { "ParkID", Park } });
            Assert.Null(new B.MonCdBscInfoBusiness().GetModel(k, Park));
            Assert.Null(new AllCd().GetModel(k, Park));
        }

        [Fact]
        public void MonthlyKind_IsSavedWithWeekdayLimitsAreasAndRules_AndClearingItDeletesItsCards()
        {
            string k = Key(), rule = "R" + k;
            // SaveMonKdAreaRule takes a JSON array, not an object, so it is posted with
            // server.Post and its reply parsed by hand instead of through Ok. The limit is sent as
            // a JSON string rather than a nested object.
            string reply = server.Post("api/Monthly/SaveMonKdAreaRule", new JArray(new JObject
            {
                { "RuleId", rule }, { "RuleName", "Rule " + k }, { "AreaId", "A-" + k }, { "ParkId", Park }, { "Status", "1" }, { "limit", Week("09:00-17:00").ToString() }
            }).ToString()).Content.ReadAsStringAsync().Result;
            Assert.Equal("200", (string)JObject.Parse(reply)["statusCode"]);
            JObject parkReq = new JObject { { "SeachType", "1" }, { "ParkID", Park } };
            // The park's rule list must contain the new rule with its area.
            Assert.Contains(Rows(Load("moncdkdarearule", "", parkReq)), r => (string)r["RuleId"] == rule && (string)r["AreaId"] == "A-" + k);
            // Here the json argument is the rule id. Sunday holds the window that Week placed on
            // the rule.
            Assert.Equal("09:00-17:00", (string)Rows(Load("moncdlimittminfoAreaRule", rule, parkReq)).Single()["Sunday"]);

            // MonKd_Update takes the kind's string key MonKdID together with its limits, areas and
            // rules. The stored kind also gets a numeric id, which is read back next.
            Ok("Monthly/MonKd_Update", new JObject
            {
                { "MonKdID", k }, { "name", "Kind " + k }, { "psbkSta", "0" }, { "shouldPay", "100" }, { "months", "1" }, { "IntervalTm", "0" },
                { "feteDaySta", "0" }, { "restDaySta", "0" }, { "Status", "1" }, { "ParkID", Park }, { "limit", Week("08:00-18:00") },
                { "MonKdAreaDt", new JArray(new JObject { { "areaId", "A-" + k } }) }, { "AreaRules", new JArray(new JObject { { "RuleId", rule } }) }
            });
            JToken kind = Rows(Load("moncdkdinfo", k, parkReq)).Single();
            Assert.Equal("Kind " + k, (string)kind["name"]);
            // The numeric id keys the kind's time limits and becomes kd_id on cards. The area and
            // rule lists are queried by the string key k instead.
            int kdId = (int)kind["id"];
            Assert.Equal("08:00-18:00", (string)Rows(Load("moncdlimittminfo", kdId.ToString(), parkReq)).Single()["Monday"]);
            Assert.Equal("A-" + k, (string)Rows(Load("moncdkdtoarea", k, parkReq)).Single()["AreaId"]);
            Assert.Equal(rule, (string)Rows(Load("moncdkdtoarearule", k, parkReq)).Single()["RuleId"]);

            // A card of this kind is added first, so that clearing the kind through
            // MonthlyKindInfoProcess can be seen removing that card too.
            Ok("Monthly/MonthlyProcess", MonthlyCard(k, k + "P", kdId, "2099-01-01 00:00:00", k));
            Ok("Monthly/MonthlyKindInfoProcess", new JObject { { "MonKdID", k }, { "cashierCode", k } });
            Assert.Null(new B.MonCdBscInfoBusiness().GetModel(k, Park));
        }

        [Fact]
        public void BlackUpdate_AddsAndRemovesAPlate_SeenByAllCdInfoAndTheBlacklist()
        {
            string k = Key();
            AllCd allCd = new AllCd();
            BlackRow filter = new BlackRow { CarkitNo = k };
            // Status "1" puts the plate on the blacklist and "0" takes it off. The same BlackID is
            // posted both times, so the second post changes the existing entry.
            JObject black = new JObject { { "BlackID", "B" + k }, { "CarkitNo", k }, { "ParkinglotID", Park }, { "OpreateUser", "001" }, { "Status", "1" }, { "Extend1", "2" }, { "SpecialClass", "1" } };

            Ok("Monthly/BlackUpdate", black);
            // While listed, the plate's AllCdInfo row has isDown "2", the value sent in Extend1,
            // and GetBlacklist returns "2" as well.
            Assert.Equal("2", allCd.GetModel(k, Park).isDown);
            Assert.Equal("2", allCd.GetBlacklist(k, "", 1, Park));
            Blacklist blacklist = new Blacklist();
            // The filter sets only CarkitNo, so this finds the plate's single blacklist row
            // whatever its status, and that status must be 1.
            Assert.Equal(1, Convert.ToInt32(One(blacklist.GetList_ZJD(filter, "", 0, 0).Tables[0])["Status"]));

            black["Status"] = "0";
            Ok("Monthly/BlackUpdate", black);
            // After removal, isDown goes back to "0" and GetBlacklist returns "-1". Filtering on
            // Status 1 then finds no rows.
            Assert.Equal("0", allCd.GetModel(k, Park).isDown);
            Assert.Equal("-1", allCd.GetBlacklist(k, "", 1, Park));
            filter.Status = 1;
            Assert.Empty(blacklist.GetList_ZJD(filter, "", 0, 0).Tables[0].Rows);
        }

        [Fact]
        public void LocalCoupon_IsAddedListedUpdatedAndDeleted()
        {
            string k = Key();
            // GetList takes no filter and returns every coupon, so the unique name k is the only
            // way to find this coupon in the list.
            JObject coupon = new JObject
            {
                { "name", k }, { "Addmsg3", "1" }, { "Price", "5" }, { "Time", "60" }, { "TotalTime", "120" }, { "SendCompany", "Shop" },
                { "IsFreeAll", "0" }, { "Addmsg2", "0" }, { "Addmsg4", "0" }, { "Addmsg5", "0" }, { "RateId", "0" }
            };
            Ok("LocalCoupon/BtnAdd_Click", coupon);
            JToken row = Rows(Ok("LocalCoupon/GetList", new JObject())).Single(r => (string)r["name"] == k);
            Assert.Equal(5m, (decimal)row["Price"]);

            // The update needs the database id read from the listing. Price changes from 5 to 8,
            // and the change is checked by listing again.
            coupon["id"] = (string)row["id"];
            coupon["Price"] = "8";
            Ok("LocalCoupon/BtnUpdate_Click", coupon);
            Assert.Equal(8m, (decimal)Rows(Ok("LocalCoupon/GetList", new JObject())).Single(r => (string)r["name"] == k)["Price"]);

            Ok("LocalCoupon/BtnDelete_Click", new JObject { { "id", (string)row["id"] } });
            Assert.DoesNotContain(Rows(Ok("LocalCoupon/GetList", new JObject())), r => (string)r["name"] == k);
        }

        [Fact]
        public void DiscountTicket_NumberIsAdvanced_AndPrintedTicketsAreListed()
        {
            string k = Key();
            // Reads the ticket-number counter. Posting the value just read is expected to leave
            // the counter one higher; for example, 41 becomes 42.
            int before = (int)Ok("DiscountPro/GetDiscountCode", new JObject())["statusMsg"]["discountNum"];
            try
            {
                Ok("DiscountPro/UpdateDiscountCode", new JObject { { "discountNum", before } });
                Assert.Equal(before + 1, (int)Ok("DiscountPro/GetDiscountCode", new JObject())["statusMsg"]["discountNum"]);
            }
            finally
            {
                // Puts the counter back to its starting value even if an assertion failed, so
                // later tests see the number they expect.
                new PMS.BLL.sysSetting.InitTktInfo().UpdateFive(-1, "", -1, before, "");
            }

            // Add's return value is not used, so the new coupon kind's id is looked up by its
            // unique name.
            B.CouponBscInfo coupons = new B.CouponBscInfo();
            coupons.Add(new M.CouponBscInfo { name = k, SendCompany = "Shop", Price = 5 });
            int rateId = coupons.GetModelByname(k).id;
            // Two tickets of this kind are added. With pageSize "1" the first page holds only one
            // of them, and it must be ticket k rather than k + "A".
            Ok("DiscountPro/AddDiscount", new JObject { { "DiscountRateID", rateId.ToString() }, { "DiscountNumber", k + "A" } });
            Ok("DiscountPro/AddDiscount", new JObject { { "DiscountRateID", rateId.ToString() }, { "DiscountNumber", k } });
            JObject all = Ok("DiscountPro/GetAllDiscount", new JObject
            {
                { "isUsed", "0" }, { "timeS", DateTime.Now.AddHours(-1).ToString("s") }, { "timeE", DateTime.Now.AddHours(1).ToString("s") },
                { "type", rateId.ToString() }, { "page", "1" }, { "pageSize", "1" }
            });
            Assert.Equal(2, (int)all["totalCount"]); // every matching ticket, not only those of the page
            JToken ticket = Rows(all).Single();
            Assert.Equal(k, (string)ticket["DiscountNumber"]);
            // The name column carries the coupon kind's name, which is also k.
            Assert.Equal(k, (string)ticket["name"]);
        }

        [Fact]
        public void PrepaidCard_KindRateCardAndTopUp_AreAddedReadUpdatedAndDeleted()
        {
            string k = Key();
            B.AddMonCdKdInfoBusiness kinds = new B.AddMonCdKdInfoBusiness();
            // Add returns the new kind's id, which the rate and card below refer to.
            int kdId = kinds.Add(new M.AddMonCdKdInfo { name = k, getDiscount = 0.9m });
            M.AddMonCdKdInfo kind = kinds.GetModel(kdId);
            kind.name = k + "X";
            Assert.Equal(1, kinds.Update(kind));
            Assert.Equal(k + "X", kinds.GetModel(kdId).name);

            B.AddMonCdRateInfo rates = new B.AddMonCdRateInfo();
            // The rate band runs from 0 to 60 with payMon 5. GetRateByInTm with 30 falls inside
            // that band and returns it.
            int rateId = rates.Add(new M.AddMonCdRateInfo { AddMonKdID = kdId, bgnTm = 0, endTm = 60, payMon = 5 });
            Assert.Equal(5m, rates.GetRateByInTm(kdId.ToString(), 30).payMon);
            Assert.True(rates.Update(new M.AddMonCdRateInfo { id = rateId, AddMonKdID = kdId, bgnTm = 0, endTm = 60, payMon = 6 }));
            Assert.Equal(6m, rates.GetModel(rateId).payMon);

            B.AddMonCdBscInfoBusiness cards = new B.AddMonCdBscInfoBusiness();
            // The card starts with leftMon 100. UpdateAddMonCdBscInfoMon(30, k) deducts from it,
            // leaving 100 − 30 = 70.
            Assert.Equal(1, cards.Add(new M.AddMonCdBscInfo { cdId = k, cdKdId = kdId, carNum = k, st_tm = DateTime.Today, ov_tm = DateTime.Today.AddYears(1), cdStatus = "out", allAddMon = 100, leftMon = 100 }));
            Assert.Equal(1, cards.UpdateAddMonCdBscInfoMon(30, k));
            Assert.Equal(70m, cards.GetModel(k).leftMon);
            int topUp = new B.AddMonCdAddMonInfoTempBusiness().Add(new M.AddMonCdAddMonInfoTemp { cdId = k, addMon = 50, realPay = 50, cashierCode = "001" });
            // The top-up row is read with raw SQL. GetSingle gives null when no row matches, which
            // is how the delete is confirmed.
            Assert.Equal(50m, (decimal)DbHelperMySQL.GetSingle("select addMon from AddMonCdAddMonInfoTemp where id=" + topUp));
            new B.AddMonCdAddMonInfoTempBusiness().Delete(topUp);
            Assert.Null(DbHelperMySQL.GetSingle("select addMon from AddMonCdAddMonInfoTemp where id=" + topUp));

            // Card, rate and kind are deleted in that order, removing the rows that refer to the
            // kind before the kind itself.
            Assert.Equal(1, cards.Delete(k, "001"));
            Assert.Null(cards.GetModel(k));
            Assert.True(rates.Delete(rateId));
            Assert.Equal(1, kinds.Delete(kdId));
            Assert.Null(kinds.GetModel(kdId));
        }

        [Fact]
        public void CountCard_KindAndCard_AreAddedReadToppedUpAndDeleted()
        {
            string k = Key();
            B.NumCdKdInfoBusiness kinds = new B.NumCdKdInfoBusiness();
            int kdId = kinds.Add(new M.NumCdKdInfo { name = k, number = 10, shouldPay = 50 });
            // The update raises number from 10 to 20, which is then read back.
            Assert.True(kinds.Update(new M.NumCdKdInfo { id = kdId, name = k + "X", number = 20, shouldPay = 90 }));
            Assert.Equal(20, kinds.GetModel(kdId).number);

            B.NumCdBscInfoBusiness cards = new B.NumCdBscInfoBusiness();
            Assert.Equal(1, cards.Add(new M.NumCdBscInfo { cdId = k, kd_id = kdId, carNum = k, st_tm = DateTime.Today, ov_tm = DateTime.Today.AddYears(1), allNum = 10, allAddMon = 50 }));
            // UpdateCdNum overwrites allNum and allAddMon with the values given rather than adding
            // to them: 10 becomes 30 (not 40), and 50 becomes 140.
            Assert.Equal(1, cards.UpdateCdNum(new M.NumCdBscInfo { cdId = k, allNum = 30, allAddMon = 140 }));
            M.NumCdBscInfo card = cards.GetModel(k);
            Assert.Equal(30, card.allNum);
            Assert.Equal(140m, card.allAddMon);

            Assert.Equal(1, cards.Delete(k, "001"));
            Assert.Null(cards.GetModel(k));
            Assert.Equal(1, kinds.Delete(kdId));
        }

        [Fact]
        public void VipCardsAndRooms_KindsAndRows_AreAddedReadUpdatedAndDeleted()
        {
            string k = Key();
            B.VIPCdKdInfo vipKinds = new B.VIPCdKdInfo();
            int vipKd = vipKinds.Add(new M.VIPCdKdInfo { name = k, Integral = 500, discount = 0.8m });
            Assert.True(vipKinds.Update(new M.VIPCdKdInfo { id = vipKd, name = k, Integral = 600, discount = 0.7m }));
            // This GetModel looks the kind up by integral and name, so it finds the kind only with
            // the updated integral, 600.
            Assert.Equal(0.7m, vipKinds.GetModel(600, k).discount);

            B.VIPCdBscInfo vips = new B.VIPCdBscInfo();
            M.VIPCdBscInfo vip = new M.VIPCdBscInfo { cdId = k, kd_id = vipKd, name = "V", carNum = k, Integral = 10, st_tm = DateTime.Today, ov_tm = DateTime.Today.AddYears(1), cdStatus = "out" };
            Assert.Equal(1, vips.Add(vip));
            // The same model object is changed and passed to Update, which must then report
            // success and store integral 20.
            vip.Integral = 20;
            Assert.True(vips.Update(vip));
            Assert.Equal(20, vips.GetModel(k).Integral);
            Assert.True(vips.Delete(k));
            Assert.Null(vips.GetModel(k));
            Assert.True(vipKinds.Delete(vipKd));

            B.RoomKdInfo roomKinds = new B.RoomKdInfo();
            int roomKd = roomKinds.Add(new M.RoomKdInfo { name = k, price = 100, deposit = 50 });
            Assert.True(roomKinds.Update(new M.RoomKdInfo { id = roomKd, name = k, price = 120, deposit = 50 }));
            Assert.Equal(120m, roomKinds.GetModel(roomKd).price);

            B.RoomBscInfo rooms = new B.RoomBscInfo();
            int room = rooms.Add(new M.RoomBscInfo { kd_id = roomKd, roomName = k, roomStatus = "0" });
            // Status "1" must then show both in the by-name lookup and in the by-type listing for
            // this room kind.
            Assert.True(rooms.UpdateStatus(k, "1"));
            Assert.Equal("1", rooms.GetStatusByName(k));
            Assert.Equal(k, One(rooms.GetStatusByType("1", roomKd.ToString()).Tables[0])["roomName"]);
            Assert.Equal(1, rooms.Delete(room));
            Assert.Null(rooms.GetModel(room));
            Assert.Equal(1, roomKinds.Delete(roomKd));
        }

        [Fact]
        public void TempCardKindsAndMerchants_AreAddedReadUpdatedAndDeleted()
        {
            string k = Key();
            B.TmpCdKdInfoBusiness tmpKinds = new B.TmpCdKdInfoBusiness();
            int tmpKd = tmpKinds.Add(new M.TmpCdKdInfo { name = k, cdType = 7, rateId = 1 });
            Assert.True(tmpKinds.Update(new M.TmpCdKdInfo { id = tmpKd, name = k, cdType = 7, rateId = 2 }));
            // GetListZL filters on name and card type 7. rateId must be 2 after the update.
            Assert.Equal(2, Convert.ToInt32(One(tmpKinds.GetListZL(k, 7))["rateId"]));
            Assert.Equal(1, tmpKinds.Delete(tmpKd));

            B.TradeCompanyBusiness merchants = new B.TradeCompanyBusiness();
            int id = merchants.Add(new M.TradeCompany { code = k, name = "Shop", getDiscount = 0.9m });
            Assert.Equal(1, merchants.Update(new M.TradeCompany { id = id, code = k, name = "Shop 2", getDiscount = 0.8m }));
            // Adding 100 and paying 30 leaves leftMon 70. A payment of 1000 is more than the
            // balance, returns 0, and leaves the balance at 70.
            Assert.Equal(1, merchants.AddTradeCompanyMon(k, 100));
            Assert.Equal(1, merchants.PayTradeCompanyMon(k, 30));
            Assert.Equal(0, merchants.PayTradeCompanyMon(k, 1000));
            Assert.Equal(1, merchants.AddDiscountReel(k, 3));
            M.TradeCompany merchant = merchants.GetModel(k);
            Assert.Equal("Shop 2", merchant.name);
            Assert.Equal(70m, merchant.leftMon);
            Assert.Equal(3, merchant.discountReel);

            B.TradeCompanyAddMonTempBusiness topUps = new B.TradeCompanyAddMonTempBusiness();
            int topUp = topUps.Add(new M.TradeCompanyAddMonTemp { code = k, addMon = 100, cashierCode = "001" });
            Assert.Equal(1, topUps.Delete(topUp));
            // A discount reel is deleted by both its id and its code, then confirmed gone with a
            // raw count query.
            int reel = new B.TradeCompanyDiscountReelBusiness().Add(new M.TradeCompanyDiscountReel { code = k, drCode = "D" + k, reelNum = 3, cashierCode = "001" });
            new B.TradeCompanyDiscountReelBusiness().Delete(reel, "D" + k);
            Assert.False(DbHelperMySQL.Exists("select count(1) from TradeCompanyDiscountReel where id=" + reel));

            Assert.Equal(1, merchants.Delete(id));
            Assert.Null(merchants.GetModel(k));
        }

        [Fact]
        public void IcSettingsPlatesShiftGroupsAndCouponBargains_AreKept()
        {
            string k = Key();
            // ICInitInfo rows are keyed by id, so a fixed id is used and the finally block deletes
            // that row directly. The second UpdateCus with the same id must overwrite the first,
            // leaving cusName "B" and sectorNum 5.
            const int icId = 9009;
            B.ICInitInfoBusiness ic = new B.ICInitInfoBusiness();
            try
            {
                Assert.Equal(1, ic.UpdateCus(new M.ICInitInfoBusModel { id = icId, cusCode = k, cusName = "A", sectorNum = 3, sectorPwd = "FFFF" }));
                Assert.Equal(1, ic.UpdateCus(new M.ICInitInfoBusModel { id = icId, cusCode = k, cusName = "B", sectorNum = 5, sectorPwd = "FFFF" }));
                DataRow row = ic.GetList().Tables[0].Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["id"]) == icId);
                Assert.Equal("B", row["cusName"]);
                Assert.Equal(5, Convert.ToInt32(row["sectorNum"]));
            }
            finally
            {
                DbHelperMySQL.ExecuteSql("delete from ICInitInfo where id=" + icId);
            }

            B.MonCdBscInfoBusiness monthly = new B.MonCdBscInfoBusiness();
            // AddByParkID also writes a license-plate row for the card with cdKdTag 2, and
            // DeleteByParkID removes that plate row as well.
            monthly.AddByParkID(new M.MonCdBscInfo { cdId = k, carNum = k + "P", ParkID = Park, isOpen = 1, st_tm = DateTime.Today, ov_tm = DateTime.Today.AddYears(1) });
            M.LicensePlate plate = new B.LicensePlateBusiness().GetModel(k);
            Assert.Equal(k + "P", plate.carNum);
            Assert.Equal(2, plate.cdKdTag);
            monthly.DeleteByParkID(k, "001", Park);
            Assert.Null(new B.LicensePlateBusiness().GetModel(k));

            B.ATmWorkBusiness shifts = new B.ATmWorkBusiness();
            // The shift uses fixed times. GetList covers that shift's day, from bgn.Date to the
            // next midnight, and with the unique name must return exactly one row.
            DateTime bgn = new DateTime(2031, 3, 1, 8, 0, 0), end = new DateTime(2031, 3, 1, 16, 0, 0);
            int shift = shifts.Add(new M.ATmWork { name = k, bgnTm = bgn, endTm = end, remark = "day" });
            Assert.True(shifts.Update(new M.ATmWork { id = shift, name = k, bgnTm = bgn, endTm = end, remark = "early" }));
            Assert.Equal("early", shifts.GetModel(k, bgn, end).remark);
            Assert.Single(shifts.GetList(k, bgn.Date, bgn.Date.AddDays(1)).Tables[0].Rows);
            Assert.Equal(1, shifts.Delete(shift));
            Assert.False(shifts.Exists(k));

            B.CouponBargainInfoTemp temp = new B.CouponBargainInfoTemp();
            M.CouponBargainInfoTemp bargain = new M.CouponBargainInfoTemp { serialNum = k, name = "C", CouponId = 4, CouponNum = 1, Price = 5, TotalMoney = 5, DealTime = DateTime.Now };
            // A second AddCoupon with the same serial number and coupon merges into the first row.
            // It returns the same id, and CouponNum becomes 1 + 1 = 2 and TotalMoney 5 + 5 = 10.
            int tempId = temp.AddCoupon(bargain);
            Assert.Equal(tempId, temp.AddCoupon(bargain));
            DataRow tempRow = One(temp.GetCouponList(k));
            Assert.Equal(2, Convert.ToInt32(tempRow["CouponNum"]));
            Assert.Equal(10m, Convert.ToDecimal(tempRow["TotalMoney"]));
            Assert.Equal(1, temp.UpdateById(tempId));
            Assert.Equal(1, temp.DeleteById(tempId));
            Assert.Empty(temp.GetCouponList(k).Rows);

            B.CouponBargainInfoHis his = new B.CouponBargainInfoHis();
            // Update is keyed by serial number and replaces the history row's values, so
            // TotalMoney reads 15.
            his.Add(new M.CouponBargainInfoHis { serialNum = k, name = "C", CouponId = 4, CouponNum = 2, Price = 5, TotalMoney = 10, DealTime = DateTime.Now });
            his.Update(new M.CouponBargainInfoHis { serialNum = k, name = "C", CouponId = 4, CouponNum = 3, Price = 5, TotalMoney = 15, DealTime = DateTime.Now });
            Assert.Equal(15m, his.GetModel(k).TotalMoney);
            his.Delete(k);
            Assert.False(his.Exists(k));
        }

        [Fact]
        public void Logs_AreWrittenAndReadByTimeRange()
        {
            string k = Key();
            LogsBusiness logs = new LogsBusiness();
            // Login, card and data logs are stamped with the current time, so they are read within
            // a minute either side of now. The same window a day earlier must be empty.
            DateTime from = DateTime.Now.AddMinutes(-1), to = DateTime.Now.AddMinutes(1);
            // Error and device rows are inserted with this fixed time, so range queries an hour
            // either side of it find them.
            DateTime old = new DateTime(2001, 2, 3, 10, 0, 0);
            string txt = Path.Combine(Path.GetTempPath(), k + ".log");
            try
            {
                logs.AddLoninLog(k, "login");
                Assert.Equal("login", One(logs.GetLoginLog(k, from, to))["theAction"]);
                Assert.Empty(logs.GetLoginLog(k, from.AddDays(-1), to.AddDays(-1)).Rows);

                logs.AddCdUsedLog(k, "CARD" + k, 0);
                Assert.Equal("CARD" + k, One(logs.GetCdUsedLog_ZT(k, from, to, "", -1))["carNo"]);

                // The last argument is a file path. Reading with that path returns just this
                // entry, while reading with an empty path still lists it by user name.
                logs.AddDataOpLog(k, "", "cleared " + k, txt);
                Assert.Equal("cleared " + k, One(logs.GetDataOpLog(txt))["theAction"]);
                Assert.Contains(logs.GetDataOpLog("").Rows.Cast<DataRow>(), r => (string)r["uName"] == k);

                // Parameterized insert with an explicit errTm, so GetErrorInfo can be tested by
                // time range; the finally block removes the row by its message k.
                DbHelperMySQL.ExecuteSql("insert into ErrorInfo(errTm,errSource,errMsg) values (@t,'T9',@m)", new MySqlParameter("@t", old), new MySqlParameter("@m", k));
                Assert.Contains(logs.GetErrorInfo(old.AddHours(-1), old.AddHours(1), "").Rows.Cast<DataRow>(), r => (string)r["errMsg"] == k);

                Assert.True(new PMS.BLL.logs.UpOrDownInfoTemp().Add(new PMS.Model.logs.UpOrDownInfoTemp { devAdr = k, upOrDown = 1, dealTm = old }));
                // The "en" argument gives English status names, and upOrDown 1 must read "Online".
                DataRow up = logs.GetUpOrDownInfoTemp(old.AddHours(-1), old.AddHours(1), "en").Rows.Cast<DataRow>().Single(r => (string)r["devAdr"] == k);
                Assert.Equal("Online", up["upOrDownName"]);
            }
            finally
            {
                // Deletes the temp file and the rows inserted with raw SQL, even if an assertion
                // failed.
                File.Delete(txt);
                DbHelperMySQL.ExecuteSql("delete from ErrorInfo where errMsg=@m", new MySqlParameter("@m", k));
                DbHelperMySQL.ExecuteSql("delete from UpOrDownInfoTemp where devAdr=@m", new MySqlParameter("@m", k));
            }
        }

        [Fact]
        public void EmailSettings_AreReadAndUpdated()
        {
            string k = Key();
            // Inside namespace PMS.Tests a bare BLL would resolve to PMS.BLL first, so global:: is
            // needed to reach the top-level BLL namespace.
            global::BLL.businessSetting.EmailInfoBusiness email = new global::BLL.businessSetting.EmailInfoBusiness();
            Assert.True(email.Add(k + "@example.org", "sender", "pwd", "to@example.org", "", k, "body", ""));
            // The new row's id is found through its unique subject k, using a where fragment
            // passed as a string.
            int id = Convert.ToInt32(email.GetList("MailSubject='" + k + "'").Tables[0].Rows[0]["id"]);
            try
            {
                PMS.Model.hardwareSetting.EmailInfo model = email.GetModel(id);
                Assert.Equal(k + "@example.org", model.SenderAddress);
                model.SenderUserName = "other";
                Assert.True(email.Update(model));
                Assert.Equal("other", email.GetModelList("id=" + id).Single().SenderUserName);
            }
            finally
            {
                DbHelperMySQL.ExecuteSql("delete from EmailInfo where id=" + id);
            }
        }

        [Fact]
        public void MonthlyProcess_RefusesAnEmptyPlateAndACardOfAnotherType()
        {
            string k = Key();
            // Posted without Ok because a refusal is expected. An empty plate gives statusCode
            // "201" with this message.
            JObject noPlate = server.PostJson("api/Monthly/MonthlyProcess", MonthlyCard(k, "", 0, "2099-01-01 00:00:00", k));
            Assert.Equal("201", (string)noPlate["statusCode"]);
            Assert.Equal("车牌号不可为空！", (string)noPlate["statusMsg"]);

            B.AddMonCdBscInfoBusiness prepaid = new B.AddMonCdBscInfoBusiness();
            // A prepaid card already uses id k, so adding a monthly card with the same id must be
            // refused with statusCode "201". No monthly card may be left behind, and the finally
            // block removes the prepaid card.
            prepaid.Add(new M.AddMonCdBscInfo { cdId = k, carNum = k, st_tm = DateTime.Today, ov_tm = DateTime.Today.AddYears(1), cdStatus = "out" });
            try
            {
                JObject taken = server.PostJson("api/Monthly/MonthlyProcess", MonthlyCard(k, k, 0, "2099-01-01 00:00:00", k));
                Assert.Equal("201", (string)taken["statusCode"]);
                Assert.Equal("添加失败，请检查此卡是否在其他类型卡中出现！", (string)taken["statusMsg"]);
                Assert.Null(new B.MonCdBscInfoBusiness().GetModel(k, ""));
            }
            finally
            {
                prepaid.Delete(k, "001");
            }
        }
    }
}
