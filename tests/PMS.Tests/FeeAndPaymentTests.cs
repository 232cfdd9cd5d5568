/*
 * Checks parking-fee calculation and pay-station payments against a live MySQL database reached
 * through DbHelperMySQL. The static constructor runs once and seeds, under the per-run prefix K,
 * five rates, an area with a sub-area, an exit lane, a pay station on that lane and a monthly
 * package tied to the area. Each test then inserts its own tickets, cards, coupons or calendar
 * rows and asserts the fees, error codes and deal rows that the business classes return or write.
 * The class belongs to the xUnit collection "server", so its tests do not run in parallel with
 * other classes of that collection, which share these tables and the global Settings object.
 */
using System;
using System.Linq;
using MySqlDAL;
using PMS.BLL.InOutOpreate;
using PMS.BLL.parkCharges;
using PMS.BLL.Payment;
using PMS.Common;
using PMS.Model;
using PMS.Model.areaSetting;
using PMS.Model.businessSetting;
using Xunit;
using M = PMS.Model.parkCharges;

namespace PMS.Tests
{
    /// <summary>Parking fees and pay-station payments.</summary>
    [Collection("server")]
    public class FeeAndPaymentTests
    {
        /// <summary>
        /// Prefix of every name and code this run writes: "T12" and five hex digits of a new GUID,
        /// so rows left behind by earlier runs do not collide with this run's lookups.
        /// </summary>
        private static readonly string K = "T12" + Guid.NewGuid().ToString("N").Substring(0, 5);
        /// <summary>
        /// Lane is the exit device address, Station the pay-station id and Area the parking-area
        /// id; all derive from K, so lookups by these ids find only this run's rows.
        /// </summary>
        private static readonly string Lane = K + "D", Station = K + "_PS", Area = K + "PA";
        // R1: 15 free min, 60 min 5, next 60 min 3, then 2/h; R2: day 08-20 as R1 (cap 20), night 2, 1, then 1/h (cap 5)
        // R3: 5/h, first-day cap 30, next-day cap 20; R4: 10/h; R5: 5/h, next-day cap 20 only
        private static readonly string R1, R2, R3, R4, R5;
        /// <summary>
        /// Area2 is the sub-area id given to the record in the coupon test; MonKind is the id of
        /// the monthly card kind of package PK1. Both are read back through last_insert_id in the
        /// static constructor.
        /// </summary>
        private static readonly int Area2, MonKind;

        /// <summary>
        /// Runs once before the first test; the rates are created first because the areas, the
        /// package and the area rule store their ids.
        /// </summary>
        static FeeAndPaymentTests()
        {
            // Rate-level free time 5, which PS5Opreate.GetFreeTime(R1) returns, while the period's
            // last column gives the 15 free minutes the fee cases deduct: 75 minutes less 15
            // leaves one hour, so 5.
            R1 = AddRate(5, 0, 0, "'00:00:00','23:59:59',60,5,60,3,60,2,0,0,15");
            // Two periods make isMutiTm 1. The day period has cap flag 1, maxMon 20 and 15 free
            // minutes; the night period runs past midnight to 07:59:59 with cap 5 and no free
            // time, matching GetFreeTime at 10:00 and 21:00 below.
            R2 = AddRate(0, 0, 0, "'08:00:00','19:59:59',60,5,60,3,60,2,1,20,15", "'20:00:00','07:59:59',60,2,60,1,60,1,1,5,0");
            // Rate-level caps of 30 for the first day and 20 for the next; 1800 minutes from 10:00
            // are expected to cost 30 + 20 = 50.
            R3 = AddRate(0, 30, 20, "'00:00:00','23:59:59',60,5,60,5,60,5,0,0,0");
            // Flat 10 for every started hour; used as rest-day and holiday rate and as the
            // inner-area package rule.
            R4 = AddRate(0, 0, 0, "'00:00:00','23:59:59',60,10,60,10,60,10,0,0,0");
            // Only a next-day cap, so a two-hour first-day stay still costs 2 × 5 = 10.
            R5 = AddRate(0, 0, 20, "'00:00:00','23:59:59',60,5,60,5,60,5,0,0,0");
            int area1 = Id($"insert into AreaKd1(name,ParkingAreaID,ParkID,nml_rateId,feteDay_rateId,restDay_rateId) values ('{K}','{Area}','P0001','{R1}','','')");
            // Sub-area under the area with a leave time of 15 minutes.
            Area2 = Id($"insert into AreaKd2(areaKd1_id,name,leaveTm,ParkID) values ({area1},'{K}',15,'P0001')");
            // Registers Lane as an exit device (devTag '2') in both area levels; GetRateId(Lane)
            // is expected to give R1, the normal rate of this area.
            X($"insert into DevConnDevInfo(devAdr,devTag,AreaId,areaKd1_id,ParkingAreaID,ParkID) values ('{Lane}','2',{Area2},{area1},'{Area}','P0001')");
            // Central pay station (IsCenter 1) placed on Lane with LeaveTm 15; SearchPayOpreate's
            // span of 15 minutes from payment to allowed exit equals this value.
            X($"insert into PayStation(PayStationID,ParkingAreaID,LeaveTm,IsCenter,ParkInfoID) values ('{Station}','{Lane}',15,1,'P0001')");
            // monthly package PK1: all-day fee at rate R1 in the lane's area
            MonKind = Id($"insert into MonCdKdInfo(name,MonKdID,PaytmType,RateId,shouldPay,months) values ('{K}','{K}PK1',1,'{R1}',300.5,3)");
            // Order O1 for plate M1 of kind PK1, valid from now for 30 days; the monthly-plate,
            // card-query and MonthlyNeedPay tests use it.
            X($"insert into MonCdBscInfo(orderId,cdId,kd_id,MonKdID,ParkID,st_tm,ov_tm) values ('{K}O1','{K}M1',{MonKind},'{K}PK1','P0001',now(),now()+interval 30 day)");
            // Rule RU charges R1 on normal days, weekends and holidays in Area; together with the
            // link row after it, a PK1 card is priced by R1 inside this area.
            X($"insert into T_PAK_MonthPackageInfo_AreaRule(RuleId,AreaId,ParkId,RateID,WeekEndRateID,HolidayRateID,ParkType,Status) values ('{K}RU','{Area}','P0001','{R1}','{R1}','{R1}',1,1)");
            X($"insert into T_PAK_MonthPackageInfo_ToAreaRule(RuleId,packageId) values ('{K}RU','{K}PK1')");
        }

        private static void X(string sql) { DbHelperMySQL.ExecuteSql(sql); }
        private static object Q(string sql) { return DbHelperMySQL.GetSingle(sql); }
        /// <summary>
        /// Sends the insert and last_insert_id() as one batch: MySQL keeps the last insert id per
        /// connection, so both statements must run on the same connection.
        /// </summary>
        private static int Id(string insert) { return Convert.ToInt32(Q(insert + ";select last_insert_id()")); }

        /// <summary>
        /// Creates a rate header and one RateInfoList2 row per period string; each string supplies,
        /// in order, bgnTm, overTm, baseTm, baseMon, addTm, addMon, addTwoTm, addTwoMon, isMaxMon,
        /// maxMon and freeTime.
        /// </summary>
        private static string AddRate(int freeTm, int firstDayCap, int nextDayCap, params string[] periods)
        {
            int id = Id($"insert into RateInfoList1(name,freeTm,fstDayMon,thenDayMon,isMutiTm) values ('{K}',{freeTm},{firstDayCap},{nextDayCap},{(periods.Length > 1 ? 1 : 0)})");
            foreach (string p in periods)
                X($"insert into RateInfoList2(rate1_id,bgnTm,overTm,baseTm,baseMon,addTm,addMon,addTwoTm,addTwoMon,isMaxMon,maxMon,freeTime) values ({id},{p})");
            // Returns the id with a leading "1", so id 42 becomes "142"; areas, packages and the
            // fee calls below take rate ids in this form.
            return "1" + id;
        }

        /// <summary>
        /// Stores an unpaid entry record for code cd that entered Lane the given minutes ago; cols
        /// and vals, each starting with a comma, append extra columns such as payTag or deadline.
        /// </summary>
        private static void Ticket(string cd, int minutes, string cols = "", string vals = "")
        {
            X($"insert into TmpCdInOutInfoTemp(cd_id,serialNum,inTm,inDevAdr,inUserCode,inCarNo,parkId{cols}) values ('{cd}','S{cd}',now()-interval {minutes} minute,'{Lane}','1','{cd}','P0001'{vals})");
        }

        private static M.TmpCdInOutInfoTemp Temp(string plate, int minutes)
        {
            // Builds the record in memory only, nothing is inserted; serialNum "S" + plate is the
            // serial the merchant-coupon rows are keyed by.
            return new M.TmpCdInOutInfoTemp { cd_id = plate, inCarNo = plate, serialNum = "S" + plate, parkId = "P0001", inDevAdr = Lane, inTm = DateTime.Now.AddMinutes(-minutes) };
        }

        private static PayParams_In Scan(string code)
        {
            // Pay-station request for a scanned code, carrying the station model loaded from the
            // seeded PayStation row.
            return new PayParams_In { tckNo = code, pcInfo = new MySqlDAL.hardwareSetting.PayStation().GetModel(Station), rateId = "", indevAdr = "", LPNOrCode = 0 };
        }

        /// <summary>
        /// Each case gives a rate selector, an entry time, a stay in minutes, the expected RateNew2
        /// fee and the expected older Rate fee, where -1 skips the older check. With R1, 200
        /// minutes less 15 free leave 185: 5 for the first hour, 3 for the second and 2 for each of
        /// the two started hours after, 12 in all.
        /// </summary>
        [Theory]
        [InlineData(1, "2025-10-02 10:00", 10, 0, 0)]      // within the free time
        [InlineData(1, "2025-10-02 10:00", 75, 5, 8)]      // free time deducted (older: an exact period end counts as over)
        [InlineData(1, "2025-10-02 10:00", 200, 12, 14)]   // base, added and further periods
        [InlineData(2, "2025-10-02 18:00", 240, 12, -1)]   // day segment into the night segment
        [InlineData(3, "2025-10-02 10:00", 1800, 50, 50)]  // first-day and next-day caps
        [InlineData(4, "2025-10-02 10:00", 135, 8, -1)]    // Thursday: normal rate
        [InlineData(4, "2025-10-04 10:00", 120, 20, -1)]   // Saturday: rest-day rate
        [InlineData(4, "2025-10-01 10:00", 60, 10, -1)]    // holiday: holiday rate
        [InlineData(5, "2025-10-01 10:00", 60, 10, -1)]    // holiday with no rest-day rate set: holiday rate
        [InlineData(6, "2025-10-02 10:00", 120, 10, 15)]   // a next-day cap only leaves the first day uncapped
        public void Fee_FollowsFreeTimeSegmentsCapsRestDaysAndHolidays(int rate, string inTime, int minutes, int fee, int olderFee)
        {
            // The selector picks R1 for 1, 4 and 5, R2 for 2, R3 for 3 and R5 for 6; cases 4 and 5
            // give R4 as the other-day rate, so the day type shows in the fee: R1 for 135 minutes
            // is 8, R4 for 120 minutes is 20.
            string nml = new[] { R1, R1, R2, R3, R1, R1, R5 }[rate], other = rate == 4 || rate == 5 ? R4 : nml;
            // The exit time is entry plus the stay, so the entry times in the data decide whether
            // the stay falls on a normal day, a rest day or the holiday row.
            DateTime inTm = DateTime.Parse(inTime), outTm = inTm.AddMinutes(minutes);
            // the calculator takes the rest days of the first RestDayInfo row: put ours first, remove it after
            X($"insert into RestDayInfo(id,RestID,ParkID,Saturday,Sunday) values (-12,'{K}','{K}',1,1);insert into FeteDayInfo(name,theDay,ParkID) values ('{K}','2025-10-01','{K}')");
            // The rest-day row has id -12 so it sorts before seeded rows; finally removes it and
            // the holiday row even when an assertion fails, because other tests read the first
            // RestDayInfo row too.
            try
            {
                // Case 5 leaves the rest-day rate empty to show that the holiday still takes the
                // holiday rate R4.
                var info = new RateNew2.RateInfo { nml_rateId = nml, restDay_rateId = rate == 5 ? "" : other, feteDay_rateId = other };
                // GetParkTime takes the exit time first and the entry time second.
                Assert.Equal(fee, RateNew2.GetMoney(info, RateNew2.GetParkTime(outTm, inTm), inTm, outTm, true, 0, outTm));
                int freeTime = 0;
                // The older Rate.GetMoney takes rate id and minutes and reports free time through
                // the ref argument; for 75 minutes it expects 8 where RateNew2 gives 5.
                if (olderFee >= 0)
                    Assert.Equal(olderFee, Rate.GetMoney(nml, minutes, inTm, ref freeTime, true));
            }
            finally
            {
                X($"delete from RestDayInfo where id=-12;delete from FeteDayInfo where ParkID='{K}'");
            }
        }

        [Fact]
        public void CalFeeNew_ChargesTheStay_NotInTheGrace_ThenFromDeadlineOrByExtension()
        {
            // Area with only a normal rate; rateId is filled by GetFee with the rate it used.
            var area = new AreaKd1 { nml_rateId = R1, restDay_rateId = "", feteDay_rateId = "" };
            string rateId = "";
            // 135 minutes less 15 free leave 120: 5 + 3 = 8.
            Assert.Equal(8m, CalFeeNew.GetFee(Temp(K + "F1", 135), area, ref rateId, DateTime.Now));
            Assert.Equal(R1, rateId);

            M.TmpCdInOutInfoTemp paid = Temp(K + "F2", 200);
            paid.payTag = 1;
            paid.shouldPay = 12;
            // Paid, with the deadline still 5 minutes ahead: nothing more is due.
            paid.deadline = DateTime.Now.AddMinutes(5);
            Assert.Equal(0m, CalFeeNew.GetFee(paid, area, ref rateId, DateTime.Now));
            // Deadline 75 minutes past: 8 is due, less than the 12 the whole 200-minute stay
            // costs.
            paid.deadline = DateTime.Now.AddMinutes(-75);
            Assert.Equal(8m, CalFeeNew.GetFee(paid, area, ref rateId, DateTime.Now));

            area.TimeOutPayType = 1; // extension: the whole stay less what was paid
            paid.shouldPay = 5;
            // Under extension the whole 200-minute stay costs 12; less the 5 recorded as paid that
            // leaves 7.
            Assert.Equal(7m, CalFeeNew.GetFee(paid, area, ref rateId, DateTime.Now));
            // GetFee also writes the rate it used onto the record.
            Assert.Equal(R1, paid.rateId.ToString());
        }

        [Fact]
        public void PS5Opreate_GivesTheLaneRateAndTheFreeMinutes()
        {
            // GetRateId gives the normal rate of the lane's area, and an empty string for an
            // unregistered lane.
            Assert.Equal(R1, PS5Opreate.GetRateId(Lane));
            Assert.Equal("", PS5Opreate.GetRateId(K + "NONE"));
            // Without a time GetFreeTime gives R1's rate-level 5; with a time it uses the covering
            // period: 15 at 10:00 in R2's day period, 0 at 21:00 in its night period.
            Assert.Equal(5, PS5Opreate.GetFreeTime(R1));
            Assert.Equal(15, PS5Opreate.GetFreeTime(R2, DateTime.Today.AddHours(10)));
            Assert.Equal(0, PS5Opreate.GetFreeTime(R2, DateTime.Today.AddHours(21)));
        }

        [Fact]
        public void SearchPayOpreate_ChargesATempCarWithItsMerchantCoupon()
        {
            M.TmpCdInOutInfoTemp car = Temp(K + "S1", 135);
            // Merchant coupon of amount 3 keyed by serial "S" + plate, the serial Temp gives this
            // car.
            X($"insert into T_Trade_CouponInfo(serialNum,CarNo,DiscountType,coupon_discount,coupon_amount,c_time) values ('S{K}S1','{K}S1',1,1,3,now())");
            string serial = "", coupon = "";
            DateTime payTm = default, outTm = default;
            decimal charge = 0;
            int minutes = 0;
            PMS.Model.hardwareSetting.PayStation station = null;

            // Expected result 1 with a charge of 8 for 135 minutes; the coupon comes back as text
            // "3.00" while charge stays 8, and outTm lies 15 minutes after payTm, the station's
            // LeaveTm.
            Assert.Equal(1, TempCdOpreate.SearchPayOpreate(Station, car, ref serial, ref payTm, ref outTm, ref charge, ref minutes, ref coupon, ref station));
            Assert.Equal((8m, "3.00", 135, 15), (charge, coupon, minutes, (int)Math.Round((outTm - payTm).TotalMinutes)));
            // serial is the id of the deal row written for the payment, which holds 8.00 and the
            // station id in AddMsg1.
            Assert.Equal("8.00/" + Station, Q($"select concat(addMonLater,'/',AddMsg1) from AddMonToTmpDealTemp where id={serial} and cd_id='{K}S1'"));

            // A 10-minute stay is inside the 15 free minutes and gives 0.
            Assert.Equal(0, TempCdOpreate.SearchPayOpreate(Station, Temp(K + "S2", 10), ref serial, ref payTm, ref outTm, ref charge, ref minutes, ref coupon, ref station));
        }

        [Fact]
        public void MonLpnOpreate_ChargesAMonthlyPlateInItsPackageArea()
        {
            M.TmpCdInOutInfoTemp car = Temp(K + "M1", 135);
            // Serial starting with "YZ", by which the deal row is found again below.
            car.serialNum = "YZ" + K;
            var card = new MonCdBscInfo { cdId = K + "M1", orderId = K + "O1", kd_id = MonKind, MonKdID = K + "PK1", ParkID = "P0001" };
            string serial = "", minutes = "";
            DateTime payTm = default, outTm = default;
            decimal charge = 0;

            // The same 135-minute stay is charged 8 by R1 through the PK1 area rule, with the
            // minutes returned as text.
            Assert.Equal(1, MonCdOpreate.MonLpnOpreate(Station, K + "M1", car, ref serial, ref payTm, ref outTm, ref charge, ref minutes, card));
            Assert.Equal((8m, "135"), (charge, minutes));
            // The deal row of this monthly plate has AddMsg4 "2", where the barcode payment writes
            // "1" and the group card "4".
            Assert.Equal("8.00/2", Q($"select concat(addMonLater,'/',AddMsg4) from AddMonToTmpDealTemp where id={serial} and serialNum='YZ{K}'"));
        }

        [Fact]
        public void CardTypeOfAPlate_AndTheLaneRestriction()
        {
            // M1 is a monthly card (cdKdTag 2), G1 is of kind 7, and DevLimitInfo with TempCard 1
            // bars temporary cars at Lane.
            X($"insert into AllCdInfo(cdId,cdKdTag,carNum,ParkID) values ('{K}M1',2,'{K}M1','P0001'),('{K}G1',7,'{K}G1','P0001');insert into DevLimitInfo(DevAdr,TempCard) values ('{Lane}',1)");
            // A plate with no AllCdInfo row, such as T1, gets type 1.
            Assert.Equal(new[] { 2, 7, 1 }, new[] { "M1", "G1", "T1" }.Select(p => AllCdOpreate.GetCdType(K + p, "P0001")));

            // With no card model the plate counts as temporary and is refused with a message; the
            // new-energy plate, a registered card and another lane are let through.
            Assert.True(DevLimitCdInOut.IsDevLimitCdInOut(Lane, null, "粤A12345", out string msg));
            Assert.Equal("禁止临停车", msg);
            Assert.False(DevLimitCdInOut.IsDevLimitCdInOut(Lane, null, "粤AD12345", out msg)); // new-energy plates are not barred here
            Assert.False(DevLimitCdInOut.IsDevLimitCdInOut(Lane, new AllCdInfo().GetModel(K + "M1", "P0001"), K + "M1", out msg));
            Assert.False(DevLimitCdInOut.IsDevLimitCdInOut(K + "OTHER", null, "粤A12345", out msg));
        }

        [Fact]
        public void PayByBarcode_ChargesAnUnpaidTicket_LessItsAppCoupon()
        {
            string ticket = K + "B1000000000000";
            // Unpaid ticket of 120 minutes: 120 − 15 = 105 minutes, so 5 + 3 = 8.
            Ticket(ticket, 120);
            // App coupon of price 3 tied to this ticket through TckCode, with status '0'.
            X($"insert into CouponBscInfo(name,Price,Addmsg2,Addmsg3,Addmsg4,Addmsg5,code,Status,TckCode,ParkID) values ('{K}',3,'2',30,'1','1','{K}APP','0','{ticket}','P0001')");

            // PayByBarcode returns null on success; 8 less the coupon's 3 leaves 5 to pay, and the
            // barcode echoes the ticket.
            Assert.Null(new Pay().PayByBarcode(Scan(ticket), out GetPayParams pay));
            Assert.Equal((5m, ticket), (pay.payAmount, pay.barcode));
            // The deal row keeps the full charge 8.00 and has AddMsg4 "1".
            Assert.Equal("8.00/1", Q($"select concat(addMonLater,'/',AddMsg4) from AddMonToTmpDealTemp where serialNum='{pay.tranSerNum}'"));

            string rich = K + "B3000000000000"; // an app coupon worth more than the fee
            Ticket(rich, 120);
            X($"insert into CouponBscInfo(name,Price,Addmsg2,Addmsg3,Addmsg4,Addmsg5,code,Status,TckCode,ParkID) values ('{K}',20,'2',30,'1','1','{K}APP2','0','{rich}','P0001')");
            // A coupon of 20 against a fee of 8 brings the amount to 0, not below.
            Assert.Null(new Pay().PayByBarcode(Scan(rich), out pay));
            Assert.Equal(0m, pay.payAmount);

            string inner = K + "B4000000000000"; // later entered an inner area: still charged
            Ticket(inner, 120);
            // An inner-area record 45 minutes old on the same lane does not waive the charge.
            X($"insert into TmpCdInOutInAreaInfoTemp(cd_id,serialNum,inTm,inDevAdr,parkId) values ('{inner}','SI{inner}',now()-interval 45 minute,'{Lane}','P0001')");
            Assert.Null(new Pay().PayByBarcode(Scan(inner), out pay));
            Assert.True(pay.payAmount > 0);
        }

        [Fact]
        public void PayByBarcode_WrongOrPaidTicket_GivesTheErrorOfTheSelectedLanguage()
        {
            string paid = K + "B2000000000000";
            // Paid ticket whose deadline is still 5 minutes ahead.
            Ticket(paid, 120, ",payTag,payTm,outTm,deadline,shouldPay", ",1,now()-interval 10 minute,now()-interval 10 minute,now()+interval 5 minute,8");
            // The settings object is shared; LanguageType "2" selects English messages, and
            // finally sets it back to "1", the Chinese texts the first assertion expects.
            Settings settings = SettingsOperate.GetSettings();
            Assert.Equal("10003 系统报错！", Text(new Pay().PayByBarcode(Scan("XYZ"), out _)));
            settings.LanguageType = "2";
            try
            {
                Assert.Equal("10003 System Error!", Text(new Pay().PayByBarcode(Scan("XYZ"), out _)));
                // A paid ticket inside its deadline is refused with 10011.
                Assert.Equal("10011 No need to repay!", Text(new Pay().PayByBarcode(Scan(paid), out _)));

                // a ticket whose record the shift settlement moved to the history: the car has left
                string gone = "001" + DateTimeOffset.Now.AddHours(-3).ToUnixTimeSeconds() + new Random().Next(1000000, 9999999);
                // The code has the 20-digit ticket layout: three digits, ten digits of Unix
                // seconds from three hours ago, seven random digits. Only a dealt history row
                // exists for it.
                X($"insert into TmpCdInOutInfoHis(cd_id,serialNum,inTm,inDevAdr,dealTag,parkId) values ('{gone}','S{gone}',now()-interval 3 hour,'{Lane}',1,'P0001')");
                // The code is refused with 10005 and no new entry record is created for it.
                Assert.Equal("10005 Vehicle exited already!", Text(new Pay().PayByBarcode(Scan(gone), out _)));
                Assert.Null(Q($"select id from TmpCdInOutInfoTemp where cd_id='{gone}'"));
            }
            finally
            {
                settings.LanguageType = "1";
            }
        }

        /// <summary>
        /// Joins code and message, or gives "null" when there is no error.
        /// </summary>
        private static string Text(PaymentError e) { return e == null ? "null" : e.ErrorCode + " " + e.ErrorMsg; }

        [Fact]
        public void PayByCard_ChargesTheCardStay_AndRefusesAnUnknownLane()
        {
            DateTime entry = DateTime.Now.AddMinutes(-150);
            // Drops the sub-second part of the entry time, leaving whole seconds.
            entry = entry.AddTicks(-(entry.Ticks % TimeSpan.TicksPerSecond));
            Assert.Null(new Pay().PayByCard(K + "C", Station, entry, Lane, out _, out decimal amount, out string serial, out _, ""));
            // 150 minutes less 15 free leave 135: 5 + 3 + 2 = 10, and the deal row stores 10.00.
            Assert.Equal(10m, amount);
            Assert.Equal("10.00", Q($"select addMonLater from AddMonToTmpDealTemp where serialNum='{serial}' and cd_id='{K}C'").ToString());
            // An entry lane that is not registered gives 13012.
            Assert.Equal("13012", new Pay().PayByCard(K + "C", Station, entry, K + "NONE", out _, out amount, out serial, out _, "").ErrorCode);
        }

        [Fact]
        public void PayByPrepaidCard_DeductsTheFee_OrSaysWhyNot()
        {
            // Two open prepaid cards (cdKdTag 3) with 50 and 2 left, each with a 120-minute stay
            // on Lane.
            X($"insert into AllCdInfo(cdId,cdKdTag,ParkID,isOpen) values ('{K}P1',3,'P0001',1),('{K}P2',3,'P0001',1)");
            X($"insert into AddMonCdBscInfo(cdId,cdKdId,leftMon,cdStatus) values ('{K}P1',1,50,'in'),('{K}P2',1,2,'in')");
            X($"insert into AddMonCdConsumeInfoPersonalTemp(cdId,serialNum,inTm,inDevAdr) values ('{K}P1','{K}P1',now()-interval 120 minute,'{Lane}'),('{K}P2','{K}P2',now()-interval 120 minute,'{Lane}')");
            var pay = new Pay();

            Assert.Null(pay.PayByPrepaidCard(K + "P1", Station, out _, out _, out _));
            // P1 pays 8 for 120 minutes: 50 − 8 = 42 is left and the card is marked out.
            Assert.Equal("42.00/out", Q($"select concat(leftMon,'/',cdStatus) from AddMonCdBscInfo where cdId='{K}P1'"));
            // P2's balance of 2 is short of 8 and gives 13009; a card with no rows gives 13007.
            Assert.Equal("13009", pay.PayByPrepaidCard(K + "P2", Station, out _, out _, out _).ErrorCode);
            Assert.Equal("13007", pay.PayByPrepaidCard(K + "P9", Station, out _, out _, out _).ErrorCode);
        }

        [Fact]
        public void Coupon_ChecksValidExpiredAndUsed_RecordsUse_RecalculatesFee()
        {
            string ticket = K + "CP";
            Ticket(ticket, 100);
            // Coupon kind of price 3 and type '2'; the codes below are printed now, 40 days ago,
            // and one day ago already used.
            int kind = Id($"insert into CouponBscInfo(name,Price,Addmsg2,Addmsg3,Addmsg4,Addmsg5,Status,ParkID) values ('{K}',3,'2',30,'1','1','0','P0001')");
            X($"insert into DiscountInfo(DiscountRateID,DiscountNumber,PrintTm,isUsed,AddMsg1) values ({kind},'{K}OK',now(),0,'0'),({kind},'{K}EXP',now()-interval 40 day,0,'0'),({kind},'{K}USED',now()-interval 1 day,1,'1')");
            // Returns the error code and the out amount joined by "/", an empty code meaning the
            // check passed.
            Func<string, string> check = code => Coupon.Instance.CouponTckCheck(ticket, K + code, "", Station, out decimal amount, out _, out _, "7", "", out _)?.ErrorCode + "/" + amount;

            // The fresh code passes with 4.00; the 40-day-old code gives 20001 and the used one
            // 20002.
            Assert.Equal(new[] { "/4.00", "20001/0", "20002/0" }, new[] { "OK", "EXP", "USED" }.Select(check));
            // a reduction over the charge pays 0; a kind of unknown type is not supported
            int big = Id($"insert into CouponBscInfo(name,Price,Addmsg2,Addmsg3,Addmsg4,Addmsg5,Status,ParkID) values ('{K}',10,'2',30,'1','1','0','P0001')");
            // Same coupon with type '9', which the check below refuses.
            int odd = Id($"insert into CouponBscInfo(name,Price,Addmsg2,Addmsg3,Addmsg4,Addmsg5,Status,ParkID) values ('{K}',3,'9',30,'1','1','0','P0001')");
            X($"insert into DiscountInfo(DiscountRateID,DiscountNumber,PrintTm,isUsed,AddMsg1) values ({big},'{K}BIG',now(),0,'0'),({odd},'{K}ODD',now(),0,'0')");
            // Price 10 passes with an amount of 0; type 9 gives 20005.
            Assert.Equal(new[] { "/0", "20005/0" }, new[] { "BIG", "ODD" }.Select(check));

            // Deal row for the ticket, then the use of code OK recorded against it with a price of
            // 3.
            int deal = Id($"insert into AddMonToTmpDealTemp(serialNum,cd_id,addMonLater,payTm) values ('{K}CPD','{ticket}',7,now())");
            Coupon.addCouponDetail(null, deal.ToString(), Station, "3", "", "1", K + "OK", "001", "", ticket);
            Assert.Equal("3.00", Q($"select Price from CouponBargainInfoTemp where tckCode='{ticket}' and AddMonId={deal}").ToString());
            // Once its use is recorded, the same code is refused with 20003.
            Assert.Equal("20003/0", check("OK"));

            // Reloads the stored record and gives it the sub-area and a leave time; GetNewPay
            // prices the 100-minute stay at 8 by R1 and writes R1 onto the record.
            M.TmpCdInOutInfoTemp record = new TmpCdInOutInfoTemp().GetModel(ticket);
            record.Area2Id = Area2.ToString();
            record.leaveTm = 100;
            Assert.Equal(8m, Coupon.Instance.GetNewPay(record, record.inTm, true));
            Assert.Equal(R1, record.rateId.ToString());
        }

        [Fact]
        public void MerchantCoupon_ReducesByItsDiscount_AndALongTermPassFreesAll()
        {
            // Type-2 merchant coupon with discount 0.8 for plate MC, and a long-term free pass for
            // plate LT running from a day ago to 10 days ahead.
            X($"insert into T_Trade_CouponInfo(serialNum,CarNo,ParkID,DiscountType,coupon_discount,c_time) values ('{K}MC','{K}MC','P0001',2,0.8,now())");
            X($"insert into T_Trade_CouponInfo_LTFreeInfo(CarNo,ParkID,StartTm,EndTm,c_time) values ('{K}LT','P0001',now()-interval 1 day,now()+interval 10 day,now())");
            var car = new PaymentByCoupon.CouponParams { inTm = DateTime.Now.AddMinutes(-200), inCarNo = K + "MC", serialNum = K + "MC" };
            decimal need = 11;
            bool check = true;

            // With 11 due, discount 0.8 takes off 11 × (1 − 0.8) = 2.2, and 0.8 is stored as the
            // actual discount.
            Assert.Equal(2.2m, PaymentByCoupon.instance.GetMerchantCouponMon_New(ref need, 200, car, R1, 0, null, ref check));
            Assert.Equal("0.8000", Q($"select actual_coupon_discount from T_Trade_CouponInfo where serialNum='{K}MC'").ToString());
            car.inCarNo = K + "LT";
            // For the long-term pass plate the whole 11 is returned.
            Assert.Equal(11m, PaymentByCoupon.instance.GetMerchantCouponMon_New(ref need, 200, car, R1, 0, null, ref check));
        }

        [Fact]
        public void MonthlyNeedPay_ChargesInAPackageArea_AndFallsBackOutsideIt()
        {
            var area = new AreaKd1 { ParkingAreaID = Area, ParkID = "P0001", nml_rateId = R1 };
            Pay_Result result = null;
            // Builds a fresh result for the card and a stay of the given minutes at Lane, calls
            // MonthlyNeedPay with area and R1, and returns its code; result stays visible to the
            // checks after the call.
            int Need(MonCdBscInfo card, string serial, int minutes) // the car's stay of the given minutes, priced afresh
            {
                result = new Pay_Result { strplateno = card.cdId, devAdr = Lane, serialNum = K + serial };
                DateTime inTm = DateTime.Now.AddMinutes(-minutes);
                int over = 0;
                return PaymentByMonthlyNew.instance.MonthlyNeedPay(result, 0, ref inTm, card, ref over, area, R1);
            }
            var card = new MonCdBscInfo { cdId = K + "M1", orderId = K + "O1", addMsg1 = K + "O1", kd_id = MonKind, MonKdID = K + "PK1" };
            // PK1 in its rule area: 180 minutes less 15 free leave 165, so 5 + 3 + 2 = 10.
            Assert.Equal(2, Need(card, "MS1", 180));
            Assert.Equal((10m, 180), (result.payMon, result.tempStayTm));

            // PK2: no rule here, limited to another area: PaymentByMonthly charges the time in park
            int kind = Id($"insert into MonCdKdInfo(name,MonKdID,RateId) values ('{K}','{K}PK2','{R1}')");
            // PK2 is limited to area ELSE and has no rule here; its AllCdInfo row says the card
            // went in 95 minutes ago.
            X($"insert into MonCdBscInfo(orderId,cdId,kd_id,MonKdID) values ('{K}O2','{K}M2',{kind},'{K}PK2');insert into T_PAK_MonthPackageInfo_Area(MonKdID,AreaId) values ('{K}PK2','{K}ELSE')");
            X($"insert into AllCdInfo(cdId,cdKdTag,inStatus,lastDoTm,ParkID) values ('{K}M2',2,'in',now()-interval 95 minute,'P0001')");
            card = new MonCdBscInfo { cdId = K + "M2", orderId = K + "O2", addMsg1 = K + "O2", kd_id = kind, MonKdID = K + "PK2" };
            Assert.Equal(2, Need(card, "MS2", 95));
            // 95 minutes less 15 free leave 80: 5 + 3 = 8.
            Assert.Equal((8m, 95), (result.payMon, result.tempStayTm));

            // with a merchant coupon of 3 on the stay: taken off once
            X($"insert into T_Trade_CouponInfo(serialNum,CarNo,DiscountType,coupon_discount,coupon_amount,c_time) values ('{K}MS3','{K}M2',1,1,3,now())");
            Assert.Equal(2, Need(card, "MS3", 95));
            // The coupon of 3 lowers 8 to 5 and is reported in couponMon.
            Assert.Equal((5m, 3m), (result.payMon, result.couponMon));

            // PK1 in an inner area with its own rule (R4, 10/h) for an hour: the stay is charged by the inner rule
            X($"insert into DevConnDevInfo(devAdr,devTag,ParkingAreaID,ParkID) values ('{K}DI','1','{K}IA','P0001'),('{K}DN','1','{K}NA','P0001')");
            // Lane DI lies in inner area IA, whose rule for PK1 is R4; card M3 stayed there from
            // 120 to 60 minutes ago.
            X($"insert into T_PAK_MonthPackageInfo_AreaRule(RuleId,AreaId,ParkId,RateID,WeekEndRateID,HolidayRateID,ParkType,Status) values ('{K}RI','{K}IA','P0001','{R4}','{R4}','{R4}',1,1)");
            X($"insert into T_PAK_MonthPackageInfo_ToAreaRule(RuleId,packageId) values ('{K}RI','{K}PK1')");
            X($"insert into MonCdBscInfo(orderId,cdId,kd_id,MonKdID,ParkID,st_tm,ov_tm) values ('{K}O3','{K}M3',{MonKind},'{K}PK1','P0001',now(),now()+interval 30 day)");
            X($"insert into MonCdInOutInAreaInfoTemp(cdId,inCarNo,inTm,inDevAdr,outTm,dealTag) values ('{K}M3','{K}M3',now()-interval 120 minute,'{K}DI',now()-interval 60 minute,1)");
            card = new MonCdBscInfo { cdId = K + "M3", orderId = K + "O3", addMsg1 = K + "O3", kd_id = MonKind, MonKdID = K + "PK1" };
            Assert.Equal(2, Need(card, "MS4", 180));
            // The whole 180-minute stay is priced at 10 per hour: 3 × 10 = 30.
            Assert.Equal((30m, 180), (result.payMon, result.tempStayTm));

            // an inner area without a rule for the package: charged as a plain monthly card
            X($"update MonCdInOutInAreaInfoTemp set inDevAdr='{K}DN' where cdId='{K}M3'");
            // Lane DN's area NA has no PK1 rule: code 0 and nothing to pay.
            Assert.Equal(0, Need(card, "MS5", 180));
            Assert.Equal(0m, result.payMon);
        }

        [Fact]
        public void GroupNeedPay_ChargesARentPeriodCardUpToItsDeadline()
        {
            // Card kind with rate R1 and settle_tag 0.
            int kind = Id($"insert into TmpCdKdInfo(name,rateId,settle_tag) values ('{K}',{R1},0)");
            // Entered 60 minutes ago with a deadline 120 minutes ahead.
            Ticket(K + "G", 60, ",deadline,phone", ",now()+interval 120 minute,'1'");
            var result = new Pay_Result { strplateno = K + "G" };
            M.TmpCdInOutInfoTemp record = new TmpCdInOutInfoTemp().GetModel(K + "G", "P0001");

            Assert.Equal(0, PaymentByMonthlyGroup.instance.NeedPay(result, record, new TmpCdBscInfo { cdId = K + "G", kd_id = kind }));
            // The stay is charged up to the deadline: 60 + 120 = 180 minutes, less 15 free gives
            // 165, so 5 + 3 + 2 = 10.
            Assert.Equal((10m, 180), (result.payMon, result.tempStayTm));
            // serialNum of the result holds the deal row id; that row has AddMsg4 "4".
            Assert.Equal("10.00/4", Q($"select concat(addMonLater,'/',AddMsg4) from AddMonToTmpDealTemp where id={result.serialNum} and cd_id='{K}G'"));
        }

        [Fact]
        public void CardRecharge_QueriesMonthlyAndPrepaidCards_AndRefusesUnknownOnes()
        {
            int kind = Id("insert into AddMonCdKdInfo(name,getDiscount) values ('T12',0.85)");
            X($"insert into AddMonCdBscInfo(cdId,cdKdId,leftMon,ov_tm) values ('{K}R1',{kind},88.5,'2030-12-31 23:59:59')");
            var recharge = new CardRecharge();

            Assert.Null(recharge.MonCardQuery(K + "M1", out decimal charge, out int months));
            // M1's kind PK1 gives shouldPay 300.5 and 3 months; an unknown card gives 14001.
            Assert.Equal((300.5m, 3), (charge, months));
            Assert.Equal("14001", recharge.MonCardQuery(K + "NONE", out _, out _).ErrorCode);

            // Balance, discount of the kind and expiry as text; an unknown card gives 23001.
            Assert.Null(recharge.PrepaidCardQuery(K + "R1", out decimal left, out decimal discount, out string overTm));
            Assert.Equal((88.5m, 0.85m, new DateTime(2030, 12, 31, 23, 59, 59)), (left, discount, DateTime.Parse(overTm)));
            Assert.Equal("23001", recharge.PrepaidCardQuery(K + "NONE", out _, out _, out _).ErrorCode);
        }

        [Fact]
        public void ThirdPayment_GoesToScanToPayWithTheParkConfig_AndReportsUnpaid()
        {
            // Payment config rows under park id K, removed in finally.
            X($"insert into AlipayInfo(ParkID,alipay_app_id) values ('{K}','{K}ali');insert into WeChatPayInfo(ParkID,WeChatAPPID) values ('{K}','{K}wx')");
            try
            {
                // ScanToPayOrders records every call; clearing it first leaves only this test's
                // four calls.
                global::ScanToPay.ScanToPayOrders.Clear();
                string aliMsg = "", aliQuery = "", wxMsg = "", wxQuery = "", ali = "", wx = "";
                // Results come back through the ref strings, and ali and wx receive the order
                // numbers the queries then use.
                ThirdPayment.AliPay("280000000000000000", "0.01", "fee", ref aliMsg, ref ali);
                ThirdPayment.AliQueryByTradeNo(ali, ref aliQuery);
                ThirdPayment.WeChatPay("130000000000000000", "0.01", "fee", ref wxMsg, ref wx);
                ThirdPayment.WeChatQueryByTradeNo(wx, ref wxQuery);

                // Alipay reports the buyer still paying and waiting; WeChat Pay reports a failure
                // and not paid.
                Assert.Equal(("ErrorCode:10003;Msg:USERPAYING", "WAIT_BUYER_PAY", "Failed", "NOTPAY"), (aliMsg, aliQuery, wxMsg, wxQuery));
                var park = new PMS.BLL.sysSetting.ParkBusiness();
                string a = park.GetModel_Alipay().ToString(), w = park.GetModel_WechatPay().ToString();
                // Each recorded call carries the API name, order number and the config text the
                // park models give, in call order.
                Assert.Equal(new[] { "AliPay.Pay " + ali + a, "AliPay.Query " + ali + a, "WeChat.Pay " + wx + w, "WeChat.Query " + wx + w },
                    global::ScanToPay.ScanToPayOrders.Calls.Select(c => c.Api + " " + c.OrderNo + c.Config));
            }
            finally
            {
                X($"delete from AlipayInfo where ParkID='{K}';delete from WeChatPayInfo where ParkID='{K}'");
            }
        }
    }
}
