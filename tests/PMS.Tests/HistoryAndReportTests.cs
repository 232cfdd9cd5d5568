/*
 * Integration tests that drive the business classes, reports and HTTP endpoints against the shared
 * MySQL database and check their results with direct SQL counts. Each test builds a unique key
 * with Key, writes rows tagged with it through Sql or Pay, and filters every query by that key, so
 * rows left by other tests or earlier runs do not change the expected totals. Pays lays down one
 * fixed set of payments that the report tests read back in different shapes. The clearing and init
 * tests go through the server fixture's JSON endpoints, and the init test leaves only seeded rows
 * behind.
 */
using System;
using System.Data;
using System.Linq;
using MySqlConnector;
using MySqlDAL;
using Newtonsoft.Json.Linq;
using PMS.BLL.hisParkMsg;
using PMS.BLL.opDataBase;
using PMS.BLL.reports;
using Xunit;
using B = PMS.BLL.parkCharges;
using M = PMS.Model.parkCharges;

namespace PMS.Tests
{
    /// <summary>
    /// Putting the class in the "server" xUnit collection makes it share one ServerFixture and
    /// keeps its tests from running in parallel with other tests in that collection, which matters
    /// because several tests empty whole tables.
    /// </summary>
    [Collection("server")]
    public class HistoryAndReportTests
    {
        /// <summary>
        /// All fixed records are stamped at T, and S..E is the one-hour window on each side of it
        /// that the queries use; Min fills date pairs that are left open.
        /// </summary>
        private static readonly DateTime T = new DateTime(2002, 2, 2, 10, 0, 0), S = T.AddHours(-1), E = T.AddHours(1), Min = DateTime.MinValue;
        private const string TT = "TmpCdInOutInfoTemp", TH = "TmpCdInOutInfoHis", FB = "ForceOpenBanister";
        /// <summary>
        /// Gives access to the running API through PostJson; the clearing and init tests use it.
        /// </summary>
        private readonly ServerFixture server;

        public HistoryAndReportTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// The prefix plus the first 8 hex digits of a new GUID, e.g. "T11-H" + "3fa85f64", is
        /// unique enough to tag one run's rows.
        /// </summary>
        private static string Key(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        private static object Sql(string sql, params object[] kv) =>
            DbHelperMySQL.GetSingle(sql, Enumerable.Range(0, kv.Length / 2).Select(i => new MySqlParameter(kv[2 * i].ToString(), kv[2 * i + 1])).ToArray());

        /// <summary>
        /// Counts rows whose column (serialNum by default) equals v exactly; the table and column
        /// names are concatenated into the SQL, so only the constants above are passed here.
        /// </summary>
        private static int N(string table, string v, string col = "serialNum") => Convert.ToInt32(Sql("select count(*) from " + table + " where " + col + "=@v", "@v", v));

        private static decimal D(object o) => Convert.ToDecimal(o);

        /// <summary>
        /// Assert.Single fails unless the table has exactly one row, and returns that row.
        /// </summary>
        private static DataRow One(DataTable dt) => Assert.Single(dt.Rows.Cast<DataRow>());

        /// <summary>
        /// serialNum and cd_id are both k+n, and k is stored as both the user code and AddMsg1, so
        /// reports filtered by k find these rows as that cashier's and terminal's. AddMonChange is
        /// always 1, so a change total equals the row count. Remark holds the pay type the reports
        /// group by.
        /// </summary>
        private static void Pay(string k, string n, decimal later, decimal real, decimal tickets, string remark, DateTime tm, string table = "AddMonToTmpDealTemp") =>
            Sql("insert into " + table + "(serialNum,cd_id,addMonLater,addMonReal,ptickets,AddMonChange,addMonUserCode,AddMsg1,Remark,payTm) values (@s,@s,@l,@r,@p,1,@k,@k,@m,@t)",
                "@s", k + n, "@l", later, "@r", real, "@p", tickets, "@k", k, "@m", remark, "@t", tm);

        // cashier/terminal k at T: cash 10/8 (coupon 2), other 5/5, free 6/0, unpaid 7/7; history cash 20/20
        private static void Pays(string k)
        {
            // Remark "1" with 10 due, 8 paid and a 2 coupon.
            Pay(k, "1", 10, 8, 2, "1", T);
            Pay(k, "2", 5, 5, 0, "2", T);
            // Nothing is paid on 6 due; ReportTck counts this row as a free release.
            Pay(k, "3", 6, 0, 0, "1", T);
            // Remark "-1" is left out of the daily, fee and shift totals below; GetHisChargeError
            // still counts it.
            Pay(k, "4", 7, 7, 0, "-1", T);
            // Written to the history table, so only history-aware reports see it.
            Pay(k, "5", 20, 20, 0, "1", T, "AddMonToTmpDealHis");
        }

        [Fact]
        public void History_RecordsAndPhotos_AreFoundByTimePlateAndKind()
        {
            string k = Key("T11-H");
            object kd = Sql("insert into MonCdKdInfo(name) values (@k);select last_insert_id()", "@k", k);
            // Card k has kind k. M1 belongs to card k and M3 does too but is three days old; M2
            // belongs to another card, k+"X". Plates are k+"A" and k+"B".
            Sql("insert into MonCdBscInfo(orderId,cdId,cdCode,kd_id,name) values (@k,@k,@k,@d,@k);insert into MonCdInOutInfoHis(cdId,serialNum,outTm,outCarNo,outPic,dealTag) values "
                + "(@k,@a,@t,@p,@a,1),(@x,@b,@t,@q,@b,1),(@k,@c,@o,@p,@c,1)", "@k", k, "@d", kd, "@x", k + "X", "@a", k + "M1", "@b", k + "M2", "@c", k + "M3", "@t", T, "@o", T.AddDays(-3), "@p", k + "A", "@q", k + "B");
            var his = new HisInOutBusiness();

            DataTable count;
            // Passing k in this position returns both M1 and M2 although neither their cards nor
            // their plates equal k, so k is matched as a fragment. M3 falls outside S..E, and the
            // count table holds the total.
            var rows = his.GetMonCdInOutInfoHis("", "", "", "", "", k, S, E, "", 0, 1, 10, out count, "");
            Assert.Equal(new[] { k + "M1", k + "M2" }, rows.Rows.Cast<DataRow>().Select(r => r["serialNum"].ToString()).OrderBy(s => s));
            Assert.Equal(2, Convert.ToInt32(count.Rows[0][0]));
            // The kind filter k leaves only M1, because only card k is registered with that kind;
            // the row carries the joined kind name and card code.
            var kind = One(his.GetMonCdInOutInfoHis("", "", "", "", "", k, S, E, k, 0, 1, 10, out count, ""));
            Assert.Equal((k + "M1", k, k), (kind["serialNum"], kind["kdName"], kind["cdCode"]));

            Sql("insert into TmpCdInOutInfoHis(cd_id,serialNum,outTm,outCarNo,shouldPay,realPay,ptickets,outPic) values (@a,@a,@t,@k,10,8,2,@a),(@b,@b,@t,@k,5,5,0,@b)", "@a", k + "T1", "@b", k + "T2", "@t", T, "@k", k);
            // The result has five tables: rows first, then one total each.
            var ds = his.GetTmpCdInOutInfoHis("", "", "", S, E, 0, "", k, "", 1, 10, 0, 0);
            Assert.Equal(2, ds.Tables[0].Rows.Count);
            // 15 = 10 + 5 due, 13 = 8 + 5 paid, and 2 coupons. The last 2 equals both the coupon
            // total and the row count, so this check does not tell them apart.
            Assert.Equal((15m, 13m, 2m, 2m), (D(ds.Tables[1].Rows[0][0]), D(ds.Tables[2].Rows[0][0]), D(ds.Tables[3].Rows[0][0]), D(ds.Tables[4].Rows[0][0])));

            var photo = new HisPhotoBusiness();
            // Only M1 comes back, labelled with the monthly-card kind text.
            var pic = One(photo.GetMonCdInOutInfoHisPhotoInfo(k, "", "", "", "", Min, Min, "", S, E));
            Assert.Equal((k + "M1", "月租车"), (pic["outPic"], pic["cdKind"]));
            Assert.Equal(k + "T2", One(photo.GetTmpCdInOutInfoHisPhotoInfo(k + "T2", "", Min, Min, "", S, E, ""))["outPic"]);
        }

        [Fact]
        public void DayEnd_TotalsAndMovesFinishedRecordsToHistory_TicketStatsAreRead()
        {
            string k = Key("T11-D");
            var day = new B.DayStatInfo();
            // The snapshot is taken first because day-end totals cover the whole table, so only
            // the differences can be checked.
            var before = day.DayEndGetInfo();
            // One second ago, so the new rows lie before the moment DayEndGetInfo reads.
            DateTime tm = DateTime.Now.AddSeconds(-1);
            Pay(k, "", 10, 8, 2, "1", tm);
            // One finished pass (dealTag 1 with outTm) and one unfinished pass (dealTag 0 with no
            // outTm); only the finished one adds to tmpCarNum.
            Sql("insert into TmpCdInOutInfoTemp(cd_id,serialNum,inTm,outTm,dealTag) values (@k,@k,@t,@t,1),(@u,@u,@t,null,0)", "@k", k, "@u", k + "U", "@t", tm);
            var after = day.DayEndGetInfo();
            // Adding the payment raises realPay by 8, coupons by 2 and cars by 1.
            Assert.Equal((before.realPay + 8, before.couponMon + 2, before.tmpCarNum + 1), (after.realPay, after.couponMon, after.tmpCarNum));

            // Stamping the record with k lets the test find its DayStatInfo id below.
            after.userCode = k;
            Assert.True(day.Add(after));
            Assert.True(day.DayEndOperate());
            // DayEndOperate moved the finished pass and its payment into the history tables and
            // left the unfinished pass in the temp table.
            Assert.Equal((0, 1, 1, 1, 0), (N(TT, k), N(TH, k), N("AddMonToTmpDealHis", k), N(TT, k + "U"), N(TH, k + "U")));

            var id = Convert.ToInt32(Sql("select max(id) from DayStatInfo where userCode=@k", "@k", k));
            // Ticket stats are attached to the day-end record by DayEndID and read back by the
            // same id.
            Assert.True(new reportsBusiness().AddCityTmp(new M.DayTckInfo { DayEndID = id, tckNum = 3, realPay = 8 }));
            var tck = new StatInfoBusiness().CityTmpTckGetInfoByID(id);
            Assert.Equal((3, 8m), (tck.tckNum, tck.realPay));
            // Removes the day-end rows this test created.
            Sql("delete from DayStatInfo where id=@i;delete from DayTckInfo where DayEndID=@i", "@i", id);
        }

        [Fact]
        public void ShiftChange_ReadsTakings_RecordsHandOver_StartsNewShift()
        {
            string k = Key("T11-S");
            // A minute ago, so the rows fall inside the shift that is still open.
            DateTime tm = DateTime.Now.AddMinutes(-1);
            Pay(k, "1", 10, 8, 2, "1", tm);
            Pay(k, "2", 5, 5, 0, "2", tm);
            Pay(k, "3", 7, 7, 0, "-1", tm);
            Sql("insert into TmpCdInOutInfoTemp(cd_id,serialNum,outTm,outUserCode,dealTag) values (@k,@k,@t,@k,1)", "@k", k, "@t", tm);
            var shift = new B.ChgeUserInfo();

            var info = shift.ChangeUserGetInfo(k);
            // Remark "-1" is left out: 15 = 10 + 5 due and 13 paid, split into 8 cash (remark 1)
            // and 5 other (remark 2). The one car is the temp row whose outUserCode is k.
            Assert.Equal((15m, 13m, 8m, 5m, 2m, 1), (info.shouldPay, info.realPay, info.cashPay, info.otherPay, info.couponMon, info.tmpCarNum));
            Assert.True(shift.ChangeUserOperate(k));
            Assert.Equal(13m, D(Sql("select realPay from ChgeUserInfo where userCode=@k", "@k", k)));
            // After the handover, a new shift starts, and reading again sums nothing.
            Assert.Equal(0m, shift.ChangeUserGetInfo(k).realPay);
        }

        [Fact]
        public void GateOpeningsLogAuthorisationsCitizenPasses_AreWrittenAndRead()
        {
            string k = Key("T11-G");
            // The Employments row for k is added for the gate-opening query and removed at the
            // end.
            Sql("insert into Employments(uCode,uName) values (@k,@k)", "@k", k);
            var gate = new B.ForceOpenBanister();
            Assert.True(gate.Add(new M.ForceOpenBanister { uCode = k, devAdr = k, devName = "Gate", reason = "stuck", dealTm = T }));
            var opened = One(gate.GetForceOpenBanister(k, S, E));
            Assert.Equal(("stuck", "Gate"), (opened["reason"], opened["gateName"]));
            // The opening at T lies outside E..E+1h, so that window is empty.
            Assert.Empty(gate.GetForceOpenBanister(k, E, E.AddHours(1)).Rows);

            var log = new B.Catc_t_collector_operationLog().Add(new M.Catc_t_collector_operationLog { collector_code = k });
            // Add returns the new row id, and operation_time must be filled even though the model
            // leaves it unset.
            Assert.Equal(k, Sql("select collector_code from catc_t_collector_operationLog where operation_time is not null and id=" + log));

            var old = new B.CardImpowerInfo();
            var card = new B.CardImpowerInfoNew();
            var first = old.Add(new M.CardImpowerInfo { cdId = k, UserCode = k, impowerTag = "in" });
            var second = card.Add(new M.CardImpowerInfo { cdId = k, UserCode = k, impowerTag = "out" });
            // Both classes share the same rows: the newest record for card k ("out") is what the
            // old GetModel and GetOperateType report.
            Assert.Equal(("out", "out", true), (old.GetModel(k).impowerTag, card.GetOperateType(k), card.IsCardContain(k)));
            card.Update(k, "R1");
            // Update sets the room number on every record of the card.
            Assert.All(old.GetList(k).Tables[0].Rows.Cast<DataRow>(), r => Assert.Equal("R1", r["RoomNo"]));
            old.Delete(second);
            // Once the newer record is deleted, the earlier one becomes the card's current record
            // again.
            Assert.Equal((first, "in"), (card.GetModel(k).id, card.GetModel(k).impowerTag));

            var now = new B.CitizenInOutInfoTemp();
            now.Add(new M.CitizenInOutInfoTemp { cd_id = k, inTm = T });
            // Temp passes are looked up by card and entry time, then updated in place.
            var pass = now.GetModel(k, T);
            pass.outTm = E;
            now.Update(pass);
            Assert.Equal(E, now.GetModelList("cd_id='" + k + "'").Single().outTm);
            var hisPass = new B.CitizenInOutInfoHis();
            hisPass.Add(new M.CitizenInOutInfoHis { cd_id = k, outTm = E });
            var hid = hisPass.GetModelList("cd_id='" + k + "'").Single().id;
            Assert.Equal(E, hisPass.GetModel(hid).outTm);
            hisPass.Delete(hid);
            now.Delete(pass.id);
            // Both the history and temp pass are deleted by id.
            Assert.False(hisPass.Exists(hid) || now.Exists(pass.id));
            Sql("delete from Employments where uCode=@k", "@k", k);
        }

        [Fact]
        public void ReportsBusiness_TotalsCashiersDay_CountsShortPaymentsWithHistory()
        {
            string k = Key("T11-R");
            Pays(k);
            var reports = new reportsBusiness();
            var day = One(reports.GetDailyReport(S, E, k).Tables[0]);
            // Three current rows, leaving out remark -1: 21 = 10 + 5 + 6 due, 13 = 8 + 5 + 0 paid,
            // and 2 coupons.
            Assert.Equal((3m, 21m, 13m, 2m), (D(day["num"]), D(day["shouldPay"]), D(day["realPay"]), D(day["ptickets"])));
            var err = One(reports.GetHisChargeError(k, ""));
            // Unlike the daily report, this one takes in the -1 row and history: four rows paying
            // 8 + 5 + 0 + 20 = 33, with one row flagged.
            Assert.Equal((4m, 33m, 1m), (D(err["num"]), D(err["realPay"]), D(err["errNum"])));
        }

        [Fact]
        public void Report_DailyAmountSummary_TotalsCurrentOrHistoryPayments()
        {
            string k = Key("T11-B");
            Pays(k);
            // The first argument picks the source: 0 for the current table (3 rows, 13 paid) and 1
            // for history (1 row, 20 paid).
            var now = One(new Report().DailyAmountSummary(0, k, S, E, 1, 10).Tables[0]);
            var his = One(new Report().DailyAmountSummary(1, k, S, E, 1, 10).Tables[0]);
            Assert.Equal((3m, 13m, 1m, 20m), (D(now["num"]), D(now["realPay"]), D(his["num"]), D(his["realPay"])));
        }

        [Fact]
        public void ReportSummary_TotalsFeesByPayTypeAndShiftsByCashier()
        {
            string k = Key("T11-U");
            Pays(k);
            var summary = new ReportSummary();
            var fee = summary.ParkingFeeReport(S, E, k, null).Tables[0];
            // Rows are grouped by pay type. Type 1 has two rows paying 8 + 0 = 8, and its change
            // is 2 because each row stores 1; type 2 has one row paying 5. Formatting as strings
            // and sorting keeps the check independent of row order.
            Assert.Equal(new[] { "1:2:8:2", "2:1:5:1" }, fee.Rows.Cast<DataRow>().Select(r => $"{r["payType"]}:{D(r["num"])}:{D(r["realPay"]):0.##}:{D(r["changeMon"]):0.##}").OrderBy(s => s));
            // Two handovers by cashier k at T are summed into one row: 12.5 + 7.5 = 20 and 2 + 1 =
            // 3 cars.
            Sql("insert into ChgeUserInfo(userCode,pcAdr,chgeTime,realPay,tmpCarNum) values (@k,@k,@t,12.5,2),(@k,@k,@t,7.5,1)", "@k", k, "@t", T);
            var shift = One(summary.GetCashierShift(S, E, k, null));
            Assert.Equal((2m, 20m, 3m), (D(shift["num"]), D(shift["realPay"]), D(shift["tmpCarNum"])));
        }

        [Fact]
        public void ReportAPM_TotalsCashTopUpsAndSalesOfTheOperator()
        {
            string k = Key("T11-A");
            Pays(k);
            Sql("insert into add_mon_to_cash_out_dev_info_tmp(uCode,devAdr,yuan_10,yuan_50,dealTm,dealMon) values (@k,@k,3,0,@t,30),(@k,@k,2,1,@t,70);"
                + "insert into MonCdAddMonInfoTemp(cdId,dealStyle,cashierCode,doTm,payPcAdr,shouldPay,realPay) values (@k,1,@k,@t,@k,100,100)", "@k", k, "@t", T);
            var apm = new ReportAPM();
            var box = One(apm.APMAddCashReport(S, E, k, null));
            // Two cash-box deposits: 30 + 70 = 100, 3 + 2 tens and 0 + 1 fifties.
            Assert.Equal((2m, 100m, 5m, 1m), (D(box["num"]), D(box["dealMon"]), D(box["yuan_10"]), D(box["yuan_50"])));
            // Monthly top-ups and temporary payments are listed together under kind and pay type.
            Assert.Equal(new[] { "monthly/1:1:100", "tmp/1:2:8", "tmp/2:1:5" },
                apm.APMSalesReport(S, E, k, null).Rows.Cast<DataRow>().Select(r => $"{r["kd"]}/{r["payType"]}:{D(r["num"])}:{D(r["realPay"]):0.##}").OrderBy(s => s));
        }

        [Fact]
        public void ReportTck_ListsCollectionsWithTheCarAndTotalsFreeReleases()
        {
            string k = Key("T11-K");
            Pays(k);
            // The entry pass shares serialNum k+"1" with the first payment, which is how the
            // report finds the payment by plate k+"P".
            Sql("insert into " + TT + "(serialNum,cd_id,inTm,inCarNo) values (@s,@s,@t,@c)", "@s", k + "1", "@t", S, "@c", k + "P");
            var tck = new ReportTck();
            var paid = One(tck.CarParkingCollectionsReport(S, E, k, null, k + "P"));
            Assert.Equal((k + "1", 8m), (paid["serialNum"].ToString(), D(paid["addMonReal"])));
            var free = One(tck.LostTicketUsageReport(S, E, k, null));
            // Only the 6-due, 0-paid row counts as a free release.
            Assert.Equal((1m, 6m), (D(free["num"]), D(free["freeMon"])));
        }

        [Fact]
        public void ClearTools_RemoveRangesEntryBusinessHistoryRows_KeepOthers()
        {
            string k = Key("T11-C");
            DateTime inside = new DateTime(2001, 1, 10, 12, 0, 0);
            foreach (string s in new[] { "in", "out" })
            {
                foreach (string t in new[] { TT + "(serialNum,cd_id,inTm)", TH + "(serialNum,cd_id,inTm)", FB + "(serialNum,uCode,dealTm)" })
                {
                    // In each table, the "in" row falls on the day that gets cleared and the "out"
                    // row two days later.
                    Sql("insert into " + t + " values (@s,@s,@t)", "@s", k + s, "@t", s == "in" ? inside : inside.AddDays(2));
                }
            }
            // date1/date2 and date3/date4 combine into start and end times that cover the whole of
            // 2001-01-10.
            var range = new JObject { { "date1", "2001-01-10" }, { "date2", "00:00:00" }, { "date3", "2001-01-10" }, { "date4", "23:59:59" } };
            string[] tables = { TT, FB, TH };
            string[] methods = { "BtnClearEntryBusData_Click", "BtnClearBusData_Click", "BtnClearHisBusData_Click" };
            // tables[i] is the table methods[i] clears. After step i, the "in" rows of tables 0..i
            // are gone and the rest remain, while every "out" row survives.
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal("200", server.PostJson("api/DataBasePro/" + methods[i], range)["statusCode"].ToString());
                for (int j = 0; j < 3; j++)
                {
                    Assert.Equal((j <= i ? 0 : 1, 1), (N(tables[j], k + "in"), N(tables[j], k + "out")));
                }
            }
            range.Remove("date4");
            // Without date4, the call fails with status 201 and the empty-date message, and
            // nothing is cleared.
            var fail = server.PostJson("api/DataBasePro/BtnClearHisBusData_Click", range);
            Assert.Equal(("201", "日期不能为空"), (fail["statusCode"].ToString(), fail["statusMsg"].ToString()));
        }

        [Fact]
        public void SysOptimizeData_RemovesTheTablesRowsOlderThanTheDays()
        {
            string k = Key("T11-O");
            // The rows are dated relative to the database clock, 10 and 1 days ago, so the 5-day
            // cutoff falls between them.
            Sql("insert into " + FB + "(serialNum,dealTm) values (concat(@k,'old'),now()-interval 10 day),(concat(@k,'new'),now()-interval 1 day)", "@k", k);
            var op = new OpDataBase();
            Assert.True(op.SysOptimizeData(FB, 5));
            Assert.Equal((0, 1), (N(FB, k + "old"), N(FB, k + "new")));
            // An unknown table makes the call return false rather than throw.
            Assert.False(op.SysOptimizeData("NoSuchTable", 5));
        }

        // Full init: leaves rows only in the tables db/pms.sql seeds, and numbering restarts (e-mail settings edit row 1)
        [Fact]
        public void InitTools_EmptyMonthlyCardsKindsAndSystem_KeepParksAndSeed()
        {
            string k = Key("T11-I");
            Sql("insert into MonCdKdInfo(name) values (@k);insert into MonCdBscInfo(orderId,cdId) values (@k,@k);insert into ForceOpenBanister(serialNum,dealTm) values (@k,now());"
                + "insert into Employments(uCode,uName) values (@k,@k);insert into Park(name,PMSID) values (@k,@k)", "@k", k);
            // Each init endpoint takes an empty body and reports success as status "200".
            Func<string, string> init = m => server.PostJson("api/DataBasePro/" + m, new JObject())["statusCode"].ToString();
            Action<string> mail = subject => server.PostJson("api/ConfigurationInfoPro/UpdateConfig", new JObject { { "tag", "Email" }, { "addmsg6", "1" }, { "MailSubject", subject } });
            mail(k + "0");

            // Clearing monthly cards removes the card but keeps its kind; clearing kinds comes
            // next.
            Assert.Equal("200", init("BtnInitMonthlyBsc_Click"));
            Assert.Equal((0, 1), (N("MonCdBscInfo", k, "cdId"), N("MonCdKdInfo", k, "name")));
            Assert.Equal("200", init("BtnInitMonthlyKd_Click"));
            Assert.Equal(0, N("MonCdKdInfo", k, "name"));

            Assert.Equal("200", init("BtnInit_Click"));
            // Full init clears gate openings and employees but keeps park rows.
            Assert.Equal((0, 0, 1), (N(FB, k), N("Employments", k, "uCode"), N("Park", k, "PMSID")));
            var tables = DbHelperMySQL.Query("select table_name from information_schema.tables where table_schema=database() and table_type='BASE TABLE'").Tables[0].Rows.Cast<DataRow>();
            // The test lists every base table that still holds rows after init, compared in
            // ordinal order, and there must be exactly these six.
            Assert.Equal(new[] { "EmploymentPowInfo", "Employments", "InitTktInfo", "Park", "RestDayInfo", "SysShow" },
                tables.Select(r => r[0].ToString()).Where(t => Sql("select count(*) from `" + t + "`").ToString() != "0").OrderBy(t => t, StringComparer.Ordinal));
            mail(k + "1");
            mail(k + "2");
            var saved = server.PostJson("api/ConfigurationInfoPro/GetEmailinfoModel", new JObject());
            // The latest subject is returned, so the second save updated the row the first save
            // wrote after init.
            Assert.Equal(k + "2", (string)JArray.Parse(saved["statusMsg"].ToString())[0]["MailSubject"]);
            // The seeded park, display settings, admin rights and ticket rows are back, and the
            // seeded admin can log in.
            Assert.Equal((1, 1, 1, 1), (N("Park", "P0001", "PMSID"), N("SysShow", "P0001", "ParkID"), N("EmploymentPowInfo", "001", "uCode"), N("InitTktInfo", "1", "tckNum")));
            var login = server.PostJson("api/Login/LoginPro", new JObject { { "username", "001" }, { "password", "123456" } });
            Assert.Equal(("200", "管理员"), (login["statusCode"].ToString(), login["AdminName"].ToString()));
            Sql("delete from Park where PMSID=@k", "@k", k);
        }
    }
}
