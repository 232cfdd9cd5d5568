/*
 * Drives the area and rate endpoints through ServerFixture.PostJson, then reads the stored rows
 * back through the business classes, so each test checks both the HTTP reply and what reached the
 * database. Keys come from Key, so rows from earlier runs or other tests are told apart by
 * filtering on the key rather than by counting every row. Most updates are posted twice with the
 * same key to show that the second call edits the row it found instead of adding another. The
 * login test changes the shared language setting and puts "1" back in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using PMS.BLL.areaSetting;
using PMS.BLL.businessSetting;
using PMS.BLL.sysSetting;
using PMS.BLL.UserActions;
using PMS.Common;
using Xunit;
using UserTypeModel = PMS.Model.businessSetting.UserType;

namespace PMS.Tests
{
    /// <summary>
    /// Joins the "server" collection, so xUnit hands it the shared ServerFixture and does not run
    /// it in parallel with the other classes in that collection.
    /// </summary>
    [Collection("server")]
    public class AreaAndRateTests
    {
        private readonly ServerFixture server;
        /// <summary>
        /// These objects only read back what the HTTP calls wrote. xUnit builds a new class
        /// instance for each test, so each test gets its own set.
        /// </summary>
        private readonly RateInfoList1Business rate1Business = new RateInfoList1Business();
        private readonly RateInfoList2Business rate2Business = new RateInfoList2Business();
        private readonly SpecialRateInfoOneBusiness special1Business = new SpecialRateInfoOneBusiness();
        private readonly SpecialRateOneConnInfoBusiness special2Business = new SpecialRateOneConnInfoBusiness();

        public AreaAndRateTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Appends the first ten hex digits of a new GUID to the prefix. The prefix shows which
        /// test made a row, and the suffix keeps runs apart.
        /// </summary>
        private static string Key(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        [Fact]
        public void Area_IsAddedWithItsSubAreaAndSpaces_AndListedByAreaType()
        {
            string key = Key("TA-PA-");
            JObject area = new JObject
            {
                { "ParkingAreaID", key }, { "ParkingAreaName", key }, { "CommRateID", "CR1" }, { "HolidayRateID", "HR1" },
                { "WeekEndRateID", "WR1" }, { "SlipName", "slip" }, { "IsShowLEDSpaces", "1" }, { "TotalSpace", "50" },
                { "CurUseSpace", "5" }, { "LeaveTime", "15" }, { "Grade", "1" }, { "ParkinglotID", "TA-PARK" }
            };
            // Every field is sent as a string. A reply of "200" means the area was stored.
            Assert.Equal("200", server.PostJson("api/Area/Area_Update", area)["statusCode"].ToString());
            string blank = Key("TA-PB-"); // a blank number is refused, nothing stored
            // new JObject(area) copies the request, so only the id, the name and an empty
            // UsableSpace differ. The fresh id lets the later DoesNotContain check prove that
            // nothing was stored under it.
            JObject bad = new JObject(area) { ["ParkingAreaID"] = blank, ["ParkingAreaName"] = blank, ["UsableSpace"] = "" };
            Assert.Equal("201", server.PostJson("api/Area/Area_Update", bad)["statusCode"].ToString());

            // The list is asked for without page arguments. statusMsg carries the rows as a JSON
            // string, which is parsed again, and totalCount must equal the parsed count.
            JObject level1 = server.PostJson("api/Area/Area_GetListByPage", new JObject { { "AreaType", "Area1" } });
            JArray rows = JArray.Parse(level1["statusMsg"].ToString());
            Assert.Equal(rows.Count, (int)level1["totalCount"]);
            // The stored row reports fields under other names: CommRateID comes back as
            // nml_rateId, TotalSpace as maxCarNum and CurUseSpace as curCarNum. Its numeric id
            // links to the second level.
            JToken row = rows.Single(r => r["ParkingAreaID"].ToString() == key);
            Assert.Equal("CR1", row["nml_rateId"].ToString());
            Assert.Equal(50, (int)row["maxCarNum"]);
            Assert.Equal(5, (int)row["curCarNum"]);
            int id = (int)row["id"];
            Assert.DoesNotContain(rows, r => r["ParkingAreaID"].ToString() == blank);

            // Asking for Area2 under that id finds exactly one child, named "Sub" plus the area
            // key and carrying LeaveTime as leaveTm. So adding an area is expected to create this
            // child as well.
            JObject level2 = server.PostJson("api/Area/Area_GetListByPage", new JObject { { "AreaType", "Area2" }, { "Area1Id", id.ToString() } });
            Assert.Equal(1, (int)level2["totalCount"]);
            JToken sub = JArray.Parse(level2["statusMsg"].ToString())[0];
            Assert.Equal("Sub" + key, sub["name"].ToString());
            Assert.Equal(15, (int)sub["leaveTm"]);
            // AreaKd1Business reads the space count by the same id and must give the 50 that was
            // sent as TotalSpace.
            Assert.Equal(50, new AreaKd1Business().GetAreaByParkingSpace(id.ToString()).totalNum);

            // An AreaType other than Area1 or Area2 answers "201" with a fixed failure text.
            JObject unknown = server.PostJson("api/Area/Area_GetListByPage", new JObject { { "AreaType", "Area9" } });
            Assert.Equal("201", unknown["statusCode"].ToString());
            Assert.Equal("Get Information Failed！", unknown["statusMsg"].ToString());
        }

        /// <summary>
        /// Builds a normal rate group request in which every value is text, including
        /// calWithFirstPeriod. RateOneID is the key that makes a second post with the same key edit
        /// the group instead of adding one.
        /// </summary>
        private static JObject Rate1(string rateOneId, string name)
        {
            return new JObject
            {
                { "name", name }, { "promotion", "1" }, { "freeTm", "15" }, { "fstDayMon", "20" }, { "thenDayMon", "30" },
                { "maxMon", "50" }, { "isMaxMon", "1" }, { "isForBuss", "0" }, { "isMutiTm", "1" }, { "Status", "1" },
                { "RateOneID", rateOneId }, { "calWithFirstPeriod", "false" }, { "freeTimeCalType", "0" },
                { "timePoint", "" }, { "ParkID", "TA-PARK" }
            };
        }

        /// <summary>
        /// Builds one time segment for the group rateOneId. An id of 0 adds a segment and an
        /// existing id edits it. baseMon is the only value the tests vary.
        /// </summary>
        private static JObject Rate2(string rateOneId, int id, string baseMon)
        {
            return new JObject
            {
                { "id", id.ToString() }, { "RateOneID", rateOneId }, { "bgnTm", "08:00:00" }, { "overTm", "20:00:00" },
                { "baseTm", "60" }, { "baseMon", baseMon }, { "addTm", "30" }, { "addMon", "2" }, { "addTwoTm", "0" },
                { "addTwoMon", "0" }, { "isMaxMon", "0" }, { "maxMon", "0" }, { "Status", "1" }, { "freeTime", "10" }
            };
        }

        [Fact]
        public void NormalRate_GroupAndTimeSegment_AreAddedAndUpdated()
        {
            string key = Key("TA-CS-");
            Assert.Equal("200", server.PostJson("api/RateInfo/RateInfo1_Update", Rate1(key, "day rate"))["statusCode"].ToString());
            // The numeric id is found through the text key. After the second post the same key
            // still gives the same id and the new name, proving the post edited the group.
            int rate1Id = rate1Business.GetModelRateOneID(key);
            Assert.Equal(20f, rate1Business.GetModel(rate1Id).fstDayMon);
            Assert.Equal("200", server.PostJson("api/RateInfo/RateInfo1_Update", Rate1(key, "day rate 2"))["statusCode"].ToString());
            Assert.Equal(rate1Id, rate1Business.GetModelRateOneID(key));
            Assert.Equal("day rate 2", rate1Business.GetModel(rate1Id).name);

            Assert.Equal("200", server.PostJson("api/RateInfo/RateInfo2_Update", Rate2(key, 0, "5"))["statusCode"].ToString());
            // The new segment's id is read from the first row under the group's numeric id and
            // sent back with baseMon 6. The group must still hold a single segment, with 6 and the
            // text key in RateOneID.
            DataTable segments = rate2Business.GetList(rate1Id).Tables[0];
            int segmentId = (int)segments.Rows[0]["id"];
            Assert.Equal("200", server.PostJson("api/RateInfo/RateInfo2_Update", Rate2(key, segmentId, "6"))["statusCode"].ToString());
            segments = rate2Business.GetList(rate1Id).Tables[0];
            Assert.Single(segments.Rows);
            Assert.Equal(6f, Convert.ToSingle(segments.Rows[0]["baseMon"]));
            Assert.Equal(key, segments.Rows[0]["RateOneID"]);
        }

        [Fact]
        public void SpecialRate_GroupAndStep_AreAddedAndUpdated()
        {
            string key = Key("TA-SPF-");
            JObject rate1 = new JObject
            {
                { "freeTm", "10" }, { "name", "special" }, { "fstDayMon", "8" }, { "thenDayMon", "9" }, { "isForBuss", "0" },
                { "promotion", "1" }, { "RateOneID", key }, { "Status", "1" }, { "ParkId", "TA-PARK" }
            };
            // Posting the same RateOneID twice must leave one group row carrying the second name.
            Assert.Equal("200", server.PostJson("api/RateInfo/SpeciaRateInfo1_Update", rate1)["statusCode"].ToString());
            rate1["name"] = "special 2";
            Assert.Equal("200", server.PostJson("api/RateInfo/SpeciaRateInfo1_Update", rate1)["statusCode"].ToString());
            DataTable groups = special1Business.GetList(0, "RateOneID='" + key + "'", "").Tables[0];
            Assert.Single(groups.Rows);
            Assert.Equal("special 2", groups.Rows[0]["name"]);
            int fatherId = (int)groups.Rows[0]["id"];

            // The step is sent with id 0 and father_id 0, yet it is found later under the group's
            // numeric id, so RateOneId is what ties it to the group.
            JObject step = new JObject { { "id", "0" }, { "father_id", "0" }, { "perMon", "2" }, { "perOrder", "1" }, { "perTm", "30" }, { "RateOneId", key } };
            Assert.Equal("200", server.PostJson("api/RateInfo/SpeciaRateInfo2_Update", step)["statusCode"].ToString());
            // Sending back the stored id makes the second post an edit: one step remains, now with
            // perMon 3.
            step["id"] = special2Business.GetList(fatherId).Tables[0].Rows[0]["id"].ToString();
            step["perMon"] = "3";
            Assert.Equal("200", server.PostJson("api/RateInfo/SpeciaRateInfo2_Update", step)["statusCode"].ToString());
            DataTable steps = special2Business.GetList(fatherId).Tables[0];
            Assert.Single(steps.Rows);
            Assert.Equal(3f, Convert.ToSingle(steps.Rows[0]["perMon"]));
        }

        /// <summary>
        /// Each of the four rate endpoints gets a body that holds only RateOneID. All four must
        /// answer "201" with the same message, leading space included.
        /// </summary>
        [Theory]
        [InlineData("RateInfo1_Update")]
        [InlineData("RateInfo2_Update")]
        [InlineData("SpeciaRateInfo1_Update")]
        [InlineData("SpeciaRateInfo2_Update")]
        public void RateUpdate_WithAMissingField_AnswersAddFailed(string method)
        {
            JObject res = server.PostJson("api/RateInfo/" + method, new JObject { { "RateOneID", "TA-MISSING" } });

            Assert.Equal("201", res["statusCode"].ToString());
            Assert.Equal(" Add Failed", res["statusMsg"].ToString());
        }

        [Fact]
        public void RateByPlateColor_IsAddedThenUpdatedById()
        {
            // The key is used as ParkID, so the list read back holds only this test's rows.
            string park = Key("TA-RPC-");
            JObject req = new JObject
            {
                { "Status", "1" }, { "id", "0" }, { "plateColor", "blue" }, { "CommRateID", "CR1" }, { "HolidayRateID", "HR1" },
                { "WeekEndRateID", "WR1" }, { "ParkID", park }, { "ParkingAreaID", "TA-PA" }
            };
            Assert.Equal("200", server.PostJson("api/RatePlateColor/Update", req)["statusCode"].ToString());
            // The row is listed by park and status "1". It carries RateType "color" even though
            // the request never sent one, and it keeps the ParkingAreaID.
            DataTable rows = new ParkBusiness().GetT_PAK_RatePlateColorList(park, "1").Tables[0];
            Assert.Equal("color", rows.Rows[0]["RateType"]);
            Assert.Equal("TA-PA", rows.Rows[0]["ParkingAreaID"]);

            // Sending the stored id edits that row. The park still has a single row, now yellow.
            req["id"] = rows.Rows[0]["id"].ToString();
            req["plateColor"] = "yellow";
            Assert.Equal("200", server.PostJson("api/RatePlateColor/Update", req)["statusCode"].ToString());
            rows = new ParkBusiness().GetT_PAK_RatePlateColorList(park, "1").Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal("yellow", rows.Rows[0]["plateColor"]);
        }

        /// <summary>
        /// Needs UserType empty for the rate branch (only the user type added here is put there, and removed).
        /// </summary>
        [Fact]
        public void LoginRateList_ListsRatesOrUserTypes_InTheConfiguredLanguage()
        {
            string key = Key("TA-LOG-");
            // Adds a rate group directly through the business class. Its returned numeric id shows
            // up in the login list with "1" in front, so an id of 42 would appear as RateID "142".
            int rateId = rate1Business.RateInfoList1_ADD_Cloud_Tao_WBM(new PMS.Model.businessSetting.RateInfoList1 { name = key, RateOneID = key, Status = 1 });
            PMS.BLL.businessSetting.UserType userTypes = new PMS.BLL.businessSetting.UserType();
            // The test changes LanguageType on this object and then builds a new LogInActions,
            // expecting it to pick up the change. finally writes "1" back.
            Settings settings = SettingsOperate.GetSettings();
            List<LogInActions.RateInfo> list;
            string contentType;
            try
            {
                settings.LanguageType = "1";
                LogInActions chinese = new LogInActions();
                // Argument "1" answers with rates: no error, contentType "0", and the group just
                // added by its prefixed id and name.
                Assert.Null(chinese.GetRateList("1", out list, out contentType));
                Assert.Equal("0", contentType);
                Assert.Contains(list, r => r.RateID == "1" + rateId && r.RateName == key);
                // With no user types stored, argument "3" gives an error whose text follows the
                // language: the Chinese message for "1" and the English one for "2".
                Assert.Equal("没有费率信息！", chinese.GetRateList("3", out list, out contentType).ErrorMsg);

                settings.LanguageType = "2";
                Assert.Equal("There is no Rate Info！", new LogInActions().GetRateList("3", out list, out contentType).ErrorMsg);

                // Once a user type exists, the same "3" call succeeds with contentType "1" and
                // lists user types by UserTypeID and name. This is why the error branch needs the
                // table to start empty.
                Assert.True(userTypes.Add(new UserTypeModel { UserTypeID = key, name = "staff", rateId = "", feteDay_rateId = "", restDay_rateId = "" }));
                Assert.Null(new LogInActions().GetRateList("3", out list, out contentType));
                Assert.Equal("1", contentType);
                Assert.Contains(list, r => r.RateID == key && r.RateName == "staff");
            }
            finally
            {
                settings.LanguageType = "1";
                // Deletes the user type even when an assertion failed, so the next run of the
                // error branch still finds the table empty. The rate group added above stays.
                userTypes.Delete(key);
            }
        }
    }
}
