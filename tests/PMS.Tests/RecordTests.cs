/*
 * Integration tests that write parking records straight into the MySQL database and then read them
 * back, either through the business-layer classes or through the JSON API of the shared test
 * server. Each test makes its values unique with Key, so rows left by earlier runs or other tests
 * do not change its counts. The Post, Rec and InPark helpers build request bodies from flat
 * name/value argument lists, and One runs parameterised SQL for tables that have no business class
 * in these tests. The InCar and MonCar helpers insert temporary-car and monthly-card in/out rows
 * and assert that each insert succeeded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlConnector;
using MySqlDAL;
using Newtonsoft.Json.Linq;
using PMS.BLL.nowParkMsg;
using PMS.BLL.parkCharges;
using PMS.BLL.sysSetting;
using PMS.Model.nowParkMsg;
using Xunit;
using M = PMS.Model.parkCharges;

namespace PMS.Tests
{
    /// <summary>
    /// xUnit runs the tests of one named collection one after another and gives them the same
    /// ServerFixture, so InPhotos can change the shared SysShow row without other tests in this
    /// collection seeing it.
    /// </summary>
    [Collection("server")]
    public class RecordTests
    {
        /// <summary>
        /// The shared fixture; Post and Rec send their JSON bodies to the API through it.
        /// </summary>
        private readonly ServerFixture server;
        /// <summary>
        /// Shared business objects that InCar, MonCar and several tests use to add, update and look
        /// up temporary-car and monthly-card rows.
        /// </summary>
        private readonly TmpCdInOutInfoTemp tmp = new TmpCdInOutInfoTemp();
        private readonly MonCdInOutInfoTemp mon = new MonCdInOutInfoTemp();

        public RecordTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Appends the first 8 hex digits of a new Guid, so Key("T10-IP") gives something like
        /// "T10-IP" plus 8 hex characters, a value a later query can filter on alone.
        /// </summary>
        private static string Key(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Yields the even indexes of a flat name/value array; a length of 5 gives 0 and 2, so an
        /// unpaired last item is ignored.
        /// </summary>
        private static IEnumerable<int> Pairs(object[] kv) => Enumerable.Range(0, kv.Length / 2).Select(i => 2 * i);

        /// <summary>
        /// Each even item becomes a MySqlParameter name and the next item its value; GetSingle
        /// returns a single value, and the purge test expects null when the query finds no row.
        /// </summary>
        private static object One(string sql, params object[] kv) =>
            DbHelperMySQL.GetSingle(sql, Pairs(kv).Select(i => new MySqlParameter(kv[i].ToString(), kv[i + 1])).ToArray());

        /// <summary>
        /// Builds a JObject from name/value pairs; JToken.FromObject lets DateTime, int and nested
        /// JObject values pass through as typed tokens.
        /// </summary>
        private static JObject Req(params object[] kv) => new JObject(Pairs(kv).Select(i => new JProperty(kv[i].ToString(), JToken.FromObject(kv[i + 1]))));

        /// <summary>
        /// Reads one column as strings and sorts them, so assertions compare fixed ordered arrays
        /// whatever order the query returned.
        /// </summary>
        private static List<string> Col(DataTable dt, string col) => dt.Rows.Cast<DataRow>().Select(r => r[col].ToString()).OrderBy(x => x).ToList();

        /// <summary>
        /// The list endpoints return their rows as a JSON string inside statusMsg, so it is parsed
        /// a second time here.
        /// </summary>
        private static JArray Rows(JObject res) => JArray.Parse(res["statusMsg"].ToString());

        /// <summary>
        /// Prefixes "api/" so callers pass only the controller and action path.
        /// </summary>
        private JObject Post(string path, params object[] kv) => server.PostJson("api/" + path, Req(kv));

        /// <summary>
        /// Posts to a ParkingRecord action with default paging and a time window of 5 minutes
        /// either side of now.
        /// </summary>
        private JObject Rec(string method, params object[] kv)
        {
            // Merge replaces default values with any same-named caller values, so
            // Rec("GetDailyRecord", "pageSize", 1) sends pageSize 1 instead of 10.
            JObject o = Req("page", 1, "pageSize", 10, "timeS", DateTime.Now.AddMinutes(-5), "timeE", DateTime.Now.AddMinutes(5));
            o.Merge(Req(kv));
            return server.PostJson("api/ParkingRecord/" + method, o);
        }

        /// <summary>
        /// Posts to one generic list action; api names the list to query and json carries the plate
        /// filter, with filters such as SeachType and ParkID nested inside objReq.
        /// </summary>
        private JObject InPark(string plate, int pageSize, JObject objReq, string api = "tmpcdinoutinfotemp") =>
            Post("InOut/GetList_Load", "api", api, "json", plate, "pageSize", pageSize, "page", 1, "objReq", objReq);

        /// <summary>
        /// serialNum is "S" plus the cd id, so serial-based lookups and deletes of these rows must
        /// use m.serialNum, not the cd id.
        /// </summary>
        private M.TmpCdInOutInfoTemp InCar(string cd, string plate = "", string parkId = "", string dev = "", DateTime? inTm = null)
        {
            var m = new M.TmpCdInOutInfoTemp { cd_id = cd, serialNum = "S" + cd, inTm = inTm ?? DateTime.Now, inCarNo = plate, parkId = parkId, inDevAdr = dev, inPic = "in.jpg" };
            Assert.True(tmp.Add(m));
            return m;
        }

        /// <summary>
        /// Unlike InCar, the serialNum equals the cd id and ParkID is always "T10-PARK".
        /// </summary>
        private M.MonCdInOutInfoTemp MonCar(string cd, DateTime? inTm = null, string plate = "", string dev = "")
        {
            var m = new M.MonCdInOutInfoTemp { cdId = cd, serialNum = cd, inTm = inTm ?? DateTime.Now, inCarNo = plate, inDevAdr = dev, ParkID = "T10-PARK" };
            Assert.True(mon.Add(m));
            return m;
        }

        /// <summary>
        /// Runs once for each list name that InPark accepts, each time with an empty and a "1"
        /// SeachType, and expects success with no rows for a plate that is never inserted.
        /// </summary>
        [Theory]
        [InlineData("tmpcdinoutinfotemp")]
        [InlineData("moncdinoutinfotemp")]
        [InlineData("addmontotmpdealtemp")]
        [InlineData("T_Trade_Couponinfo")]
        [InlineData("T_Trade_Couponinfo_LTFreeinfo")]
        public void InParkList_AnswersEachNamedListFilteredByPlate(string api)
        {
            foreach (string searchType in new[] { "", "1" })
            {
                JObject res = InPark("T10-NO-SUCH-PLATE", 10, Req("SeachType", searchType, "ParkID", "P0001"), api);
                Assert.Equal("200", res["statusCode"].ToString());
                Assert.Equal(0, (int)res["totalCount"]);
            }
        }

        [Fact]
        public void TempCarsInPark_ArePagedFilteredByParkAndDeletedBySelection()
        {
            // Both cars get the same plate, so the plate filter alone selects exactly these two
            // rows.
            string plate = Key("T10-IP");
            var a = InCar(plate + "A", plate, "T10-PARK");
            InCar(plate + "B", plate, "T10-PARK");
            // With pageSize 1, totalCount still reports both matching rows while the page holds
            // only one.
            JObject res = InPark(plate, 1, new JObject());
            Assert.Equal(2, (int)res["totalCount"]);
            Assert.Single(Rows(res));
            // SeachType "1" makes the ParkID filter apply; the cars are in T10-PARK, so asking for
            // T10-OTHER finds nothing.
            Assert.Equal(0, (int)InPark(plate, 10, Req("SeachType", "1", "ParkID", "T10-OTHER"))["totalCount"]);

            // tag picks the table to delete from: 0 removes the temporary-car row by serial, and 2
            // removes a monthly-card row as the later step shows. An empty statusMsg means
            // success.
            Func<string, int, string> delete = (serial, tag) => Post("InOut/DeleteSelectInfo", "objReq", Req("serialNum", serial), "tag", tag)["statusMsg"].ToString();
            // Deleting car A leaves B as the only row for this plate.
            Assert.Equal("", delete(a.serialNum, 0));
            Assert.Equal(plate + "B", Rows(InPark(plate, 10, new JObject())).Single()["cd_id"].ToString());
            // Deleting the same serial again no longer answers with an empty message.
            Assert.Equal("删除失败", delete(a.serialNum, 0));
            MonCar(plate + "M");
            // MonCar uses the cd id as serialNum, so plate + "M" is also the serial passed to the
            // delete.
            Assert.Equal("", delete(plate + "M", 2));
            Assert.Null(mon.GetModelBySerialNum(plate + "M"));
        }

        [Fact]
        public void RecordsScreen_ListsOutRecordsGateClassDailyAndCouponRecords()
        {
            string k = Key("T10-RS");
            var t = InCar(k + "T", k, "T10-PARK");
            var m = MonCar(k + "M", null, k);
            // Giving both cars an out time, exit plate and dealTag 1 makes them completed out
            // records that GetListByPage can return.
            t.outTm = m.outTm = DateTime.Now;
            t.outCarNo = m.outCarNo = k;
            t.dealTag = m.dealTag = 1;
            Assert.True(tmp.Update(t) && mon.Update(m));
            string[] serials = { t.serialNum, m.serialNum };
            // tag 0 asks for the temporary-car record and tag 1 for the monthly one, so
            // serials[tag] gives the expected serial for each.
            for (int tag = 0; tag < 2; tag++)
            {
                JObject res = Rec("GetListByPage", "carNum", k, "ParkID", "T10-PARK", "bgnTm", DateTime.Today, "endTm", DateTime.Today.AddDays(1), "tag", tag);
                Assert.Equal(serials[tag], Rows(res).Single()["serialNum"].ToString());
                Assert.Equal("1", res["totalCount"].ToString());
            }
            // A tag outside 0 and 1 is answered with a fixed error message instead of rows.
            Assert.Equal("输入参数有误！", Rec("GetListByPage", "tag", 2)["statusMsg"].ToString());

            // One statement inserts one gate-open row and one shift row, both keyed by k in the
            // user and device columns, so the two filters below each find one row.
            One("insert into ForceOpenBanister(uCode,devAdr,dealTm) values (@u,@u,now());insert into ChgeUserInfo(userCode,pcAdr,chgeTime,realPay) values (@u,@u,now(),12.5)", "@u", k);
            Assert.Equal("1", Rec("GetGateRecord", "userCode", k, "devAdr", k)["totalCount"].ToString());
            JObject shift = Rec("GetClassRecord", "userCode", k, "pcAdr", k);
            Assert.Equal("1", shift["totalCount"].ToString());
            // The shift response also carries a summed amount, which equals the single row's
            // realPay of 12.5.
            Assert.Equal(12.5m, (decimal)shift["taxrateamount"]);

            // The daily table is not filtered by k, so the test compares counts and sums taken
            // before and after the insert instead of absolute values.
            JObject before = Rec("GetDailyRecord", "pageSize", 1);
            One("insert into DayStatInfo(statTm,userCode,realPay) values ('2099-01-01',@u,7)", "@u", k);
            JObject daily = Rec("GetDailyRecord", "pageSize", 1);
            // One new row adds 1 to the count and its realPay of 7 to taxrateamount; the row's
            // far-future statTm is what the single-row first page is expected to show.
            Assert.Equal((int)before["totalCount"] + 1, (int)daily["totalCount"]);
            Assert.Equal((decimal)before["taxrateamount"] + 7, (decimal)daily["taxrateamount"]);
            Assert.Equal(k, Rows(daily).Single()["userCode"].ToString());

            // A random six-digit DiscountRateID keeps the coupon counts apart from other rows.
            int type = new Random().Next(100000, 999999);
            One("insert into DiscountInfo(DiscountRateID,DiscountNumber,PrintTm,isUsed) values (@t,@u,now(),1)", "@t", type, "@u", k);
            // The coupon was stored with isUsed 1, so the filter isUse 1 counts it and isUse 0
            // does not.
            Assert.Equal(1, (int)Rec("LocalCouponRecord", "type", type, "isUse", 1)["totalCount"]);
            Assert.Equal(0, (int)Rec("LocalCouponRecord", "type", type, "isUse", 0)["totalCount"]);
        }

        [Fact]
        public void TempCarRecord_IsFoundRecordsItsExitCouponAndClearsExitInfoByArea()
        {
            string k = Key("T10-TR");
            // cd id k, plate k+"P", park T10-PARK and entry device k+"IN" each let one lookup
            // below find the same row.
            var m = InCar(k, k + "P", "T10-PARK", k + "IN");
            Assert.Equal(k, tmp.GetModelBySerialNum(m.serialNum).cd_id);
            Assert.Equal(m.serialNum, tmp.GetModelByLPN(k + "P").serialNum);
            Assert.Equal(m.serialNum, tmp.GetModel(k, "T10-PARK").serialNum);
            // GetModel with a cd id and park id also matches on the park, so another park finds
            // nothing.
            Assert.Null(tmp.GetModel(k, "T10-OTHER"));
            Assert.Equal(m.serialNum, tmp.GetModelByIndevice(k + "IN", 0).serialNum);
            Assert.False(tmp.ExistCoupon(k + "C", k));

            // Completing the exit with dealTag 1 and a coupon number makes GetModel(k) return null
            // afterwards, while GetModelByCode and ExistCoupon still find the row.
            var r = tmp.GetModel(k);
            r.outTm = DateTime.Now; r.dealTag = 1; r.offLineTckNum = k + "C";
            Assert.True(tmp.Update(r));
            Assert.Null(tmp.GetModel(k));
            Assert.Equal(1, tmp.GetModelByCode(k).dealTag);
            Assert.True(tmp.ExistCoupon(k + "C", k));

            // The exit device is linked to an area through DevConnDevInfo, so ClearExitInfoByArea
            // for that area is expected to blank the row's outDevAdr.
            var w = InCar(k + "W");
            w.outDevAdr = k + "GATE";
            Assert.True(tmp.Update(w));
            One("insert into DevConnDevInfo(devAdr,ParkingAreaID) values (@d,@a)", "@d", k + "GATE", "@a", k + "AREA");
            Assert.True(tmp.ClearExitInfoByArea(k + "AREA", "0"));
            Assert.Equal("", tmp.GetModel(k + "W").outDevAdr);
        }

        [Fact]
        public void MonthlyCountPassbackAndInAreaRecords_AreWrittenAndRead()
        {
            string k = Key("T10-MR");
            MonCar(k, null, "", k + "IN");
            // The lookup by cd id and park finds the new row; after dealTag is set to 1 the lookup
            // below returns null.
            var m = mon.GetModelDesc(k, "T10-PARK");
            m.dealTag = 1;
            Assert.True(mon.Update(m));
            // GetModelDesc(k, "") returns null once the row is marked dealt.
            Assert.Null(mon.GetModelDesc(k, ""));

            var pass = new MonCdPassbackInOutInfoTemp();
            Assert.True(pass.Add(new M.MonCdPassbackInOutInfoTemp { cdId = k, serialNum = k, dealTm = DateTime.Now }));
            Assert.Single(pass.GetMonCdPassbackInOutInfoTempByCdId(k).Rows);
            var monArea = new MonCdInOutInAreaInfoTemp();
            Assert.True(monArea.Add(new M.MonCdInOutInAreaInfoTemp { cdId = k, serialNum = k + "A", inTm = DateTime.Now }));
            Assert.Equal(k + "A", monArea.GetModel(k).serialNum);

            var num = new NumCdInOutInfoTempBusiness();
            Assert.True(num.Add(new M.NumCdInOutInfoTemp { cdId = k, serialNum = k + "N", inTm = DateTime.Now }));
            var n = num.GetModel(k);
            n.outTm = DateTime.Now; n.dealTag = 1;
            Assert.True(num.Update(n));
            Assert.Null(num.GetModel(k));
            var numArea = new NumCdInOutInAreaInfoTempBusiness();
            Assert.True(numArea.Add(new M.NumCdInOutInAreaInfoTemp { cdId = k, serialNum = k + "NA", inTm = DateTime.Now }));
            Assert.Equal(k + "NA", numArea.GetModel(k).serialNum);
            // The passback row's dealDevAdr matches the device passed to
            // GetNumCdPassbackInOutInfoTempByCdId, which is expected to return exactly this row.
            Assert.True(new NumCdPassbackInOutInfoTempBusiness().Add(new M.NumCdPassbackInOutInfoTemp { cdId = k, serialNum = k + "N", dealTm = DateTime.Now, dealDevAdr = k + "IN" }));
            Assert.Single(new NowCdDealBusiness().GetNumCdPassbackInOutInfoTempByCdId(k, k + "IN").Rows);
        }

        [Fact]
        public void TopUpConsumptionChargeAndPaymentRecords_AreWrittenAndRead()
        {
            string k = Key("T10-PAY");
            // Both top-up Add methods return the new row id, which the following selects use to
            // read back addNum 3 and realPay 100.
            int numTopUp = new NumCdAddMonInfoTempBusiness().Add(new M.NumCdAddMonInfoTemp { cdId = k, addNum = 3 }, DateTime.Today, DateTime.Today.AddMonths(1));
            Assert.Equal(3, Convert.ToInt32(One("select addNum from NumCdAddMonInfoTemp where id=@i", "@i", numTopUp)));
            int monTopUp = new MonCdAddMonInfoTempBusiness().Add(new M.MonCdAddMonInfoTemp { cdId = k, realPay = 100 }, DateTime.Today, DateTime.Today.AddMonths(1));
            Assert.Equal(100m, One("select realPay from MonCdAddMonInfoTemp where id=@i and cdId=@c", "@i", monTopUp, "@c", k));
            Assert.True(new AddMonToTckDealInfo().Add(new M.AddMonToTckDealInfo { serialNum = k + "T", cd_id = k, addMonReal = 6 }));
            Assert.Equal(6m, One("select addMonReal from AddMonToTckDealInfo where serialNum=@s", "@s", k + "T"));

            var consume = new AddMonCdConsumeInfoPersonalTemp();
            Assert.True(consume.Add(new M.AddMonCdConsumeInfoPersonalTemp { cdId = k, serialNum = k + "C", inTm = DateTime.Now }));
            var c = consume.GetModel(k);
            c.outTm = DateTime.Now; c.dealTag = 1; c.payMon = 8;
            Assert.True(consume.Update(c));
            Assert.Equal(8m, consume.GetModel(k + "C").payMon);

            var deal = new AddMonToTmpDealTemp();
            // Remark "-1" marks the deal as unpaid: GetModel_NoPay finds it by cd id alone, and
            // after Remark becomes "0" it no longer does.
            int pending = deal.Add(new M.AddMonToTmpDealTemp { serialNum = k + "P", cd_id = k, addMonLater = 10, Remark = "-1", AddMsg1 = "PS1" });
            Assert.Equal(pending, deal.GetModel_NoPay("", k).id);
            var paid = deal.GetModel(pending.ToString());
            paid.Remark = "0";
            deal.Update(paid);
            // GetModel_NoPay returns null once the only unpaid deal for this cd id has Remark "0".
            Assert.Null(deal.GetModel_NoPay(k + "P", k));
            deal.Add(new M.AddMonToTmpDealTemp { serialNum = k + "Q", cd_id = k, Remark = "-1", AddMsg1 = "PS1" });
            // DeleteByCdid with AddMsg1 "PS1" is expected to remove the unpaid deal Q but keep the
            // paid one, which GetModelByCd_id then shows with Remark "0".
            Assert.True(deal.DeleteByCdid(k, "PS1"));
            Assert.Equal("0", deal.GetModelByCd_id(k).Remark);
            Assert.True(deal.Delete(pending));
        }

        [Fact]
        public void LanePressSpaceCountsAreaCarsAndVideoDevices()
        {
            string k = Key("T10-AR");
            var press = new PressInfo();
            // A second press row on another device checks that lookups by devAdr do not return it.
            press.Add(new M.PressInfo { devAdr = k, carNum = k + "P" });
            press.Add(new M.PressInfo { devAdr = k + "X", carNum = k + "X" });
            Assert.Equal(k + "P", press.GetModel(k).carNum);
            Assert.Equal(new[] { k + "P" }, Col(press.GetListInOutPicture("devAdr='" + k + "'").Tables[0], "carNum"));
            press.UpdatePressVehicles(k, 1);
            Assert.Equal(1, press.GetPressVehiclesModel(k));
            int loop = new Random().Next(100000, 999999);
            // Add_Loop and Get_Loop are called with the same random loop number and flag, and the
            // test expects both calls to return the same value.
            Assert.Equal(press.Add_Loop(loop, true), press.Get_Loop(loop, true));

            // Builds a level-1 area with 10 spaces, a level-2 area under it, and a device in that
            // area; both cars then enter through that device.
            int area1 = Convert.ToInt32(One("insert into AreaKd1(name,maxCarNum) values (@n,10);select last_insert_id()", "@n", k));
            int area2 = Convert.ToInt32(One("insert into AreaKd2(areaKd1_id) values (@a);select last_insert_id()", "@a", area1));
            // The device gets a video PC address of "PC" + k, which GetVideoID is expected to
            // find.
            One("insert into DevConnDevInfo(devAdr,devName,devTag,AreaId) values (@d,@d,'1',@a);insert into PcVideoConnDev(pcAdr,devAdr) values (concat('PC',@d),@d)", "@d", k, "@a", area2);
            InCar(k + "T", k + "T", "", k);
            MonCar(k + "M", null, k + "M", k);

            var spaces = new ParkingNumberManage();
            spaces.Add(area1);
            var count = spaces.GetModel(area1);
            Assert.Equal((1, 1), (count.TmpCdCarsNumber, count.MonCdCarsNumber));
            // 8 equals maxCarNum 10 minus the two cars counted above.
            Assert.Equal(8, Convert.ToInt32(spaces.GetList("AreaKd1Id=" + area1).Tables[0].Rows[0]["leftCarNum"]));
            var cars = new AreaCarInfo();
            // Both the level-1 and the level-2 query return the two cars that entered through the
            // area's device.
            Assert.Equal(new[] { k + "M", k + "T" }, Col(cars.GetAreaOneCarInfo(area1).Tables[0], "cdId"));
            Assert.Equal(new[] { k + "M", k + "T" }, Col(cars.GetInAreaCarInfo(area2).Tables[0], "cdId"));

            var video = new PcVideoDevDetailViewYS();
            string pc = Col(video.GetVideoID(k).Tables[0], "pcAdr").Single();
            // The device has devTag '1' and appears in the in-video list, while the out-video list
            // for the same PC is empty.
            Assert.Equal(new[] { k }, Col(video.GetAllInVideo(pc).Tables[0], "devName"));
            Assert.Empty(video.GetAllOutVideo(pc).Tables[0].Rows);
        }

        [Fact]
        public void CurrentRecordAndPhotoLists_ShowTheCarsInAndOut()
        {
            string k = Key("T10-NOW");
            DateTime from = DateTime.Now.AddMinutes(-5), to = DateTime.Now.AddMinutes(5);
            var t = InCar(k + "T", k + "T");
            MonCar(k + "M", null, k + "M");
            Assert.Single(new NowCdDealBusiness().GetMonCdInInfoTemp("", "", "", "", "", "", k, from, to, "", 1, 10, out _).Rows);
            One("insert into MonCdAddMonInfoTemp(cdId,realPay,doTm,payPcAdr) values (@c,30,now(),@k),(@c,20.5,now(),@k)", "@c", k + "M", "@k", k);
            // pageSize 1 gives one row on the page, while renewals holds the totals of all
            // matches, checked on the next line.
            Assert.Single(new NowCdDealBusiness().GetMonCdAddInfoTemp("", "", "", "", "", "", null, null, from, to, "", k, 1, 1, out DataTable renewals).Rows);
            Assert.Equal((2, 50.5m), (Convert.ToInt32(renewals.Rows[0][0]), (decimal)renewals.Rows[0]["realPaySum"])); // the count and paid sum of every page

            var photo = new NowDealPhotoBusiness();
            Assert.Equal(1, photo.UpdateTmpInCarNoInfo(t.serialNum, "new.jpg"));
            Assert.Equal(new[] { "new.jpg" }, Col(photo.GetTmpCdInPhotoInfo("", from, to, k + "T", ""), "inPic"));

            // Builds a 20-digit cd id, "10" followed by the current tick count padded to 18
            // digits, so the value is new on each run and GetTckBargainInInfoTemp can find it.
            string ticket = "10" + DateTime.Now.Ticks.ToString().PadLeft(18, '0');
            InCar(ticket, k + "K");
            Assert.Single(new NowTckDealBusiness().GetTckBargainInInfoTemp(ticket, "", "", from, to, "", 1, 10, out _).Rows);

            DataTable total = null;
            // The combined view matches plates that contain k, so the ticket car, monthly car and
            // temporary car all appear, and total reports 3.
            DataTable all = new NowUserIOViewBusiness().GetInOutInfo(new UserInOutView { carNo = k, PageIndex = 1, PageSize = 10 }, ref total);
            Assert.Equal(new[] { k + "K", k + "M", k + "T" }, Col(all, "inCarNo"));
            Assert.Equal(3, Convert.ToInt32(total.Rows[0][0]));
        }

        // in-photo list with only the given sysType flags set on the first SysShow row (restored after)
        private static List<string> InPhotos(DateTime at, params int[] flags)
        {
            var setBll = new SysShowBusiness();
            var set = setBll.GetModel();
            string original = set.sysType;
            // Keeps the length of sysType and sets only the given positions: with flags {6}, a
            // 10-character value becomes "0000001000".
            set.sysType = new string(original.Select((c, i) => flags.Contains(i) ? '1' : '0').ToArray());
            // The finally block restores the saved value even when Update or the query throws, so
            // later tests read the original flags.
            try
            {
                Assert.True(setBll.Update(set));
                return Col(new NowDealPhotoBusinessClient().GetInPhotoInfo("", at, at, "", "zh-CN"), "cdId");
            }
            finally
            {
                // The restore Update is not asserted, so a failed restore does not hide the result
                // of the try block.
                set.sysType = original;
                setBll.Update(set);
            }
        }

        [Fact]
        public void InPhotoList_ShowsTempMonthlyAndPrepaidCarsByTheirSysShowFlags()
        {
            string k = Key("T10-PH");
            // A random second within roughly a year from a fixed start date gives an inTm that no
            // other row is expected to share, since the photo query below asks for that exact
            // moment.
            DateTime at = new DateTime(2003, 1, 1).AddSeconds(new Random().Next(0, 30000000));
            InCar(k + "T", "", "", "", at);
            MonCar(k + "M", at);
            Assert.True(new AddMonCdConsumeInfoPersonalTemp().Add(new M.AddMonCdConsumeInfoPersonalTemp { cdId = k + "A", serialNum = k + "A", inTm = at }));
            // Flag 6 lists the temporary car, flag 7 the monthly card and flag 3 the prepaid
            // consumer row.
            Assert.Equal(new[] { k + "T" }, InPhotos(at, 6));
            Assert.Equal(new[] { k + "M" }, InPhotos(at, 7));
            Assert.Equal(new[] { k + "A" }, InPhotos(at, 3));
        }

        [Fact]
        public void ExpiredMonthlyCards_ArePurgedWithTheirRecordsAndValidOnesKept()
        {
            string k = Key("T10-EXP");
            // The OLD card expired one day ago and the NEW one expires in a year; each also gets
            // an in/out row so the purge can be checked on both tables.
            One("insert into MonCdBscInfo(orderId,cdId,ov_tm) values (@o,@o,@t),(@n,@n,@u)", "@o", k + "OLD", "@t", DateTime.Now.AddDays(-1), "@n", k + "NEW", "@u", DateTime.Now.AddYears(1));
            MonCar(k + "OLD");
            MonCar(k + "NEW");
            var purge = new ParkDataOperate();
            Assert.True(purge.MonthPackage_Delete());
            Assert.Null(One("select id from MonCdBscInfo where orderId=@o", "@o", k + "OLD"));
            Assert.Null(mon.GetModelBySerialNum(k + "OLD"));
            Assert.NotNull(One("select id from MonCdBscInfo where orderId=@o", "@o", k + "NEW"));
            Assert.NotNull(mon.GetModelBySerialNum(k + "NEW"));
            // A second purge returns false once no expired card remains to delete.
            Assert.False(purge.MonthPackage_Delete());
        }

        [Fact]
        public void CloudSync_ReadsRowsNotYetUploadedAndMarksThemUploaded()
        {
            string k = Key("T10-CL");
            string s = InCar(k).serialNum;
            var cloud = new PMS.BLL.CloudOPR.TmpCdInOutInfoTemp();
            var cloudMon = new PMS.BLL.CloudOPR.MonCdInOutInfoTemp();
            Func<DataSet, List<string>> serials = ds => Col(ds.Tables[0], "serialNum");

            // Each pair of asserts shows that the row is listed as not yet uploaded, is marked
            // with UpdateByLeft or UpdatePicByLeft, and then drops out of that list; the data flag
            // and the picture flag are set separately.
            Assert.Contains(s, serials(cloud.GetListByLeft()));
            Assert.True(cloud.UpdateByLeft(s, 0));
            Assert.DoesNotContain(s, serials(cloud.GetListByLeft()));
            Assert.Contains(s, serials(cloud.GetPicListByLeft()));
            Assert.True(cloud.UpdatePicByLeft(s, 0));
            Assert.DoesNotContain(s, serials(cloud.GetPicListByLeft()));

            Assert.True(cloudMon.Add(new M.MonCdInOutInfoTemp { cdId = k, serialNum = k + "M", inTm = DateTime.Now }) > 0);
            Assert.Contains(k + "M", serials(cloudMon.GetListByLeft()));
            Assert.True(cloudMon.UpdateByLeft(k + "M", 0));
            Assert.DoesNotContain(k + "M", serials(cloudMon.GetListByLeft()));

            new AddMonToTmpDealTemp().Add(new M.AddMonToTmpDealTemp { serialNum = k + "D", cd_id = k });
            Assert.Contains(k + "D", serials(cloud.GetAllCd_Report_ListByLeft()));
            // The table name tells the generic update which table's row to mark as uploaded, after
            // which it leaves the report list.
            Assert.True(cloud.PushInfoDetail_ToCloud_UpdateResult_Tao(k + "D", "AddMonToTmpDealTemp"));
            Assert.DoesNotContain(k + "D", serials(cloud.GetAllCd_Report_ListByLeft()));
        }
    }
}
