/*
 * Drives card swipes at a lane pair, lane-device helpers, ticket exits and pay-station settlement
 * against the live MySQL database. The static constructor picks an unused pair of device
 * addresses, seeds park P with one area, a flat rate of 5 per started hour, a pay station on the
 * exit lane, display flags and two cash denominations. Tests call CardProcess.Process through
 * Swipe, ExitActions.ExitWithTck through Exit and BalanceProcess.Process through Settle, then read
 * the resulting rows back with Row. The static fields act and other hold the last swipe's action
 * and the last settlement's extra output, so tests read them right after the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MySqlDAL;
using PMS.BLL.Card;
using PMS.BLL.DevActions;
using PMS.BLL.otherSysInteface;
using PMS.BLL.Payment.Balance;
using PMS.Common;
using PMS.Model.Communication;
using PMS.Model.sysSetting;
using Xunit;
using CdInfo = PMS.Model.parkCharges.AllCdInfo;

namespace PMS.Tests
{
    /// <summary>Card swipes at lanes, lane-device helpers, ticket exit and pay-station settlement.</summary>
    [Collection("server")]
    public class LaneAndSettlementTests
    {
        /// <summary>
        /// K prefixes every id of this run; P is the park, Station the pay station, R10 and C5 the
        /// two denomination ids.
        /// </summary>
        private static readonly string K = "T15" + Guid.NewGuid().ToString("N").Substring(0, 5), P = K + "P", Station = K + "S", R10 = K + "R", C5 = K + "C";
        private static readonly string In, Out; // "40hh" entry, "41hh" exit: tickets and pushes read the lane number from the address
        /// <summary>
        /// Id of the area that Swipe passes to CardProcess and whose car count the lot-full test
        /// changes.
        /// </summary>
        private static readonly int Area1;
        /// <summary>
        /// Overwritten by every Swipe with that swipe's additional action; tests read its Type or
        /// Info right after.
        /// </summary>
        private static CardAdditionalAction act;
        /// <summary>
        /// Extra output of the last Settle, cleared before each call; the monthly exit test finds
        /// the entry picture in it.
        /// </summary>
        private static string other;

        static LaneAndSettlementTests()
        {
            // Tries h from 16 to 255, so h.ToString("x2") always has two hex digits, and takes the
            // first value with neither address registered; First throws if all are taken.
            int h = Enumerable.Range(16, 240).First(i => S($"select count(*) from DevConnDevInfo where devAdr in ('40{i:x2}','41{i:x2}')") == "0");
            In = "40" + h.ToString("x2");
            Out = "41" + h.ToString("x2");
            int rate = Id($"insert into RateInfoList1(name) values('{K}')"); // all day: 5 the first hour, 5 each further hour
            // One all-day period: 5 for the first 60 minutes, then 5 per further 60; a 90-minute
            // stay costs 10 and 150 minutes cost 15.
            X($"insert into RateInfoList2(rate1_id,bgnTm,overTm,baseTm,baseMon,addTm,addMon,addTwoTm,addTwoMon) values({rate},'00:00:00','23:59:59',60,5,60,5,60,5)");
            // maxCarNum 100 is the capacity the lot-full cases measure the car count against.
            Area1 = Id($"insert into AreaKd1(name,ParkID,nml_rateId,feteDay_rateId,restDay_rateId,maxCarNum) values('{K}','{P}','1{rate}','','',100)");
            int area2 = Id($"insert into AreaKd2(areaKd1_id,name,leaveTm,ParkID) values({Area1},'{K}',15,'{P}')");
            // Entry (devTag '1') and exit (devTag '2') lanes in the area, a non-central pay
            // station on the exit lane, 150 display flags all '0', and denominations R10 of type
            // 'R' worth 10 and C5 of type 'C' worth 5 under currency h + 15000.
            X($"insert into DevConnDevInfo(devAdr,devTag,AreaId,areaKd1_id,ParkID) values('{In}','1',{area2},{Area1},'{P}'),('{Out}','2',{area2},{Area1},'{P}');"
                + $"insert into PayStation(PayStationID,ParkingAreaID,LeaveTm,IsCenter,ParkInfoID) values('{Station}','{Out}',15,0,'{P}');"
                + $"insert into SysShow(sysType,ParkID) values('{new string('0', 150)}','{P}');"
                + $"insert into Denomination(denominationID,CurrencyID,type,currencyType,isAvailable,denomination) values('{R10}',{h + 15000},'R','cash',1,10),('{C5}',{h + 15000},'C','cash',1,5)");
        }

        private static void X(string sql) => DbHelperMySQL.ExecuteSql(sql);
        /// <summary>
        /// Gives null when the query returns no value, else its text.
        /// </summary>
        private static string S(string sql) => DbHelperMySQL.GetSingle(sql)?.ToString();
        /// <summary>
        /// MySQL's concat_ws skips NULL arguments instead of leaving an empty slot, so an empty
        /// field between two pipes is an empty string, and a NULL column shifts the later values
        /// left.
        /// </summary>
        private static string Row(string cols, string from) => S($"select concat_ws('|',{cols}) from {from}");
        /// <summary>
        /// Insert and last_insert_id() go in one batch so both run on the same connection, which
        /// MySQL needs to return this insert's id.
        /// </summary>
        private static int Id(string insert) => Convert.ToInt32(S(insert + ";select last_insert_id()"));
        private static string Text(DeviceError e) => e.ErrorCode + " " + e.ErrorMsg;

        /// <summary>
        /// Swipes card at dev for park P and Area1, at the given time or now, and stores the
        /// resulting action in act.
        /// </summary>
        private static string Swipe(string card, string dev, DateTime? at = null) =>
            Text(new CardProcess().Process(card, P, dev, Area1, at ?? DateTime.Now, 1, out act));

        /// <summary>
        /// Sets the message language for body and restores the previous value even when an
        /// assertion throws, because the settings object is shared; 1 gives the Chinese and 2 the
        /// English texts below.
        /// </summary>
        private static void InLanguage(int lang, Action body)
        {
            Settings settings = SettingsOperate.GetSettings();
            int old = settings.LanguageMSGType;
            settings.LanguageMSGType = lang;
            try { body(); } finally { settings.LanguageMSGType = old; }
        }

        /// <summary>
        /// New monthly kind; the tests pass psbkSta 0, 5 for the passback window and -2 for a kind
        /// without passback check.
        /// </summary>
        private static int MonKind(int psbkSta) => Id($"insert into MonCdKdInfo(name,psbkSta,ParkID) values('{K}',{psbkSta},'{P}')");

        /// <summary>
        /// Monthly card: an AllCdInfo row of type 2 plus a base record valid from `from` to `to`
        /// days relative to today, with the given in or out status.
        /// </summary>
        private static void MonCard(string card, int kind, int from, int to, string status = "out") =>
            X($"insert into AllCdInfo(cdId,cdKdTag,kd_id,ParkID) values('{card}',2,{kind},'{P}');"
              + $"insert into MonCdBscInfo(orderId,cdId,kd_id,st_tm,ov_tm,ParkID,inStatus) values('o{card}','{card}',{kind},curdate()+interval {from} day,curdate()+interval {to} day,'{P}','{status}')");

        /// <summary>
        /// Entry record made 90 minutes ago at In and not yet dealt with; at 5 per started hour the
        /// stay costs 10.
        /// </summary>
        private static void Ticket(string tck, string cols = "", string vals = "") =>
            X($"insert into TmpCdInOutInfoTemp(cd_id,serialNum,inTm,inDevAdr,dealTag,parkId{cols}) values('{tck}','S{tck}',now()-interval 90 minute,'{In}',0,'{P}'{vals})");

        [Fact]
        public void TempCard_EntersAndLeaves_InTheSelectedLanguage()
        {
            // The join pairs the stay record with the card's base row, so cdStatus is read with
            // it.
            string card = K + "T", rec = "inDevAdr,outDevAdr,payTag,dealTag,leaveTm,cdStatus",
                from = $"TmpCdInOutInfoTemp r join TmpCdBscInfo b on b.cdId=r.cd_id where r.cd_id='{card}'";
            X($"insert into AllCdInfo(cdId,cdKdTag,ParkID) values('{card}',1,'{P}');insert into TmpCdBscInfo(cdId,cdStatus) values('{card}','out')");
            DateTime inTm = DateTime.Now.AddMinutes(-30);
            InLanguage(2, () =>
            {
                // Under language 2 the texts are English; an unknown card gives 6.
                Assert.Equal("6 Card does not exist", Swipe(K + "none", In));
                // Entry opens a record with an empty exit lane and sets the card in; exit fills
                // the exit lane, sets payTag and dealTag to 1, leaveTm to 30 and the card out.
                Assert.Equal("0 OK", Swipe(card, In, inTm));
                Assert.Equal($"{In}||0|0|0|in", Row(rec, from));
                Assert.Equal("0 OK", Swipe(card, Out, inTm));
                Assert.Equal($"{In}|{Out}|1|1|30|out", Row(rec, from));
                // With isOpen 0 the card is refused with 7.
                X($"update AllCdInfo set isOpen=0 where cdId='{card}'");
                Assert.Equal("7 Card cancelled", Swipe(card, In));

                // leaving with no entry record: the exit is recorded
                X($"insert into AllCdInfo(cdId,cdKdTag,ParkID) values('{card}2',1,'{P}');insert into TmpCdBscInfo(cdId,cdStatus) values('{card}2','in')");
                // Card 2 is in but has no entry record; its exit still creates a record with the
                // exit lane and both tags 1.
                Assert.Equal("0 OK", Swipe(card + "2", Out, inTm));
                Assert.Equal($"{Out}|1|1", Row("outDevAdr,payTag,dealTag", $"TmpCdInOutInfoTemp where cd_id='{card}2'"));
            });
        }

        [Fact]
        public void MonthlyCard_EntersAndLeavesOnce_WhileValid()
        {
            int kind = MonKind(0);
            // The aggregates return one row even with no record, and count(*) shows how many stays
            // exist.
            string card = K + "M", expired = K + "MX", rec = "count(*),max(inDevAdr),max(outDevAdr),max(dealTag),max(r.ParkID),max(inStatus)",
                from = $"MonCdInOutInfoTemp r join MonCdBscInfo b on b.cdId=r.cdId where r.cdId='{card}'";
            // One card valid from 10 days ago to 20 days ahead, one that ran out 2 days ago.
            MonCard(card, kind, -10, 20);
            MonCard(expired, kind, -40, -2);
            InLanguage(1, () =>
            {
                // A valid entry gives code 0 and an action of type Monthly_OK.
                Assert.Equal("0 成功", Swipe(card, In));
                Assert.Equal(CardAddActionType.Monthly_OK, act.Type);
                Assert.Equal($"1|{In}||0|{P}|in", Row(rec, from));
                // A second entry while in gives 13 and a second exit 14; the count stays at one
                // stay.
                Assert.Equal("13 月卡已入场", Swipe(card, In));
                Assert.Equal("0 成功", Swipe(card, Out));
                Assert.Equal($"1|{In}|{Out}|1|{P}|out", Row(rec, from));
                Assert.Equal("14 卡已出场", Swipe(card, Out));
                // The expired card gives 9 in both languages.
                Assert.Equal("9 卡已过期", Swipe(expired, In));

                string direct = K + "MD"; // a kind without passback check, leaving with no entry record: the exit is recorded
                MonCard(direct, MonKind(-2), -10, 20, "in");
                Assert.Equal("0 成功", Swipe(direct, Out));
                Assert.Equal($"1|{Out}|1", Row("count(*),max(outDevAdr),max(dealTag)", $"MonCdInOutInfoTemp where cdId='{direct}'"));
            });
            InLanguage(2, () => Assert.Equal("9 Card expired", Swipe(expired, In)));
        }

        [Fact]
        public void MonthlyCard_SwipedAgainWithinThePassbackWindow_IsRefused()
        {
            string card = K + "MP";
            // Kind with psbkSta 5, card valid from yesterday for ten days.
            MonCard(card, MonKind(5), -1, 9);
            InLanguage(1, () =>
            {
                Assert.Equal("0 成功", Swipe(card, In));
                // Entry writes a passback row for the card at In.
                Assert.Equal("1", S($"select count(*) from MonCdPassbackInOutInfoTemp where cdId='{card}' and dealDevAdr='{In}'"));
                // An immediate second swipe at the same lane gives 12, while the exit lane still
                // accepts the card.
                Assert.Equal("12 刷卡过快", Swipe(card, In));
                Assert.Equal("0 成功", Swipe(card, Out));
            });
        }

        [Fact]
        public void PrepaidCard_PaysFromTheBalance_AndIsRefusedShortExpiredOrOnDaysOff()
        {
            // Kind needing at least 10 on the card to enter.
            int kind = Id($"insert into AddMonCdKdInfo(name,minEntryAmount) values('{K}',10)");
            // day is today's weekday name, such as "Monday", used as a RestDayInfo column; bal and
            // use filter the balance and stay tables to this card.
            string card = K + "V", day = DateTime.Now.DayOfWeek.ToString(), bal = $"AddMonCdBscInfo where cdId='{card}'", use = $"AddMonCdConsumeInfoPersonalTemp where cdId='{card}'";
            X($"insert into AddMonCdBscInfo(cdId,cdKdId,st_tm,ov_tm,cdStatus,leftMon) values('{card}',{kind},now()-interval 1 day,now()+interval 30 day,'out',50)");
            // Card updates the balance row; Stay backdates the open stay (dealTag 0) so the exit
            // sees that many minutes.
            void Card(string set) => X($"update AddMonCdBscInfo set {set} where cdId='{card}'");
            void Stay(int minutes) => X($"update AddMonCdConsumeInfoPersonalTemp set inTm=now()-interval {minutes} minute where cdId='{card}' and dealTag=0");
            InLanguage(1, () =>
            {
                // Exit before any entry gives 16; entry opens a stay at In and sets the card in; a
                // second entry gives 15.
                Assert.Equal("16 储值卡未入场", Swipe(card, Out));
                Assert.Equal("0 成功", Swipe(card, In));
                Assert.Equal($"{In}|0|in", Row($"inDevAdr,dealTag,(select cdStatus from {bal})", use));
                Assert.Equal("15 储值卡已入场", Swipe(card, In));
                Stay(90);
                // 90 minutes cost 10: the balance falls from 50 to 40, the stay keeps payMon,
                // realPay 10 and leaveTm 90, and allPayMon becomes 10.
                Assert.Equal("0 成功", Swipe(card, Out));
                Assert.Equal("40.00", ((PrepaidOK)act.Info).leftAmount);
                Assert.Equal($"{Out}|1|10.00|10.00|90|40.00|10.00|out", Row($"outDevAdr,dealTag,payMon,realPay,leaveTm,(select concat_ws('|',leftMon,allPayMon,cdStatus) from {bal})", use));

                Card("leftMon=12");
                // 12 is at least the entry minimum 10, so the card enters.
                Assert.Equal("0 成功", Swipe(card, In));
                Stay(150);
                // 150 minutes cost 15, more than 12: refused with 18, act carries the 15 due, and
                // balance, total and in status stay as they were.
                Assert.Equal("18 余额不足", Swipe(card, Out));
                Assert.Equal(15m, ((PrepaidNotEnough)act.Info).payAmount);
                Assert.Equal("12.00|10.00|in", Row("leftMon,allPayMon,cdStatus", bal));
                Card("leftMon=5,cdStatus='out'");
                // A balance of 5 is below the minimum 10, so entry gives 17.
                Assert.Equal("17 余额不足，禁止入场", Swipe(card, In));

                // the calendar is global: today a holiday, then a rest day (first RestDayInfo row); removed after
                Card("leftMon=50");
                // With holiday and rest-day flags 0 on the kind, the two steps below refuse entry.
                X($"update AddMonCdKdInfo set feteDaySta=0,restDaySta=0 where id={kind}");
                try
                {
                    // Today as a holiday for P, and an empty rest-day row with id -15, which sorts
                    // first.
                    X($"insert into FeteDayInfo(name,theDay,ParkID) values('{K}','{DateTime.Now:yyyy-MM-dd}','{P}');insert into RestDayInfo(id,RestID,ParkID) values(-15,'{K}','{P}')");
                    Assert.Equal("10 节假日禁止通行", Swipe(card, In));
                    // With the holiday removed and today's weekday flagged on the first row, entry
                    // gives 11.
                    X($"delete from FeteDayInfo where name='{K}';update RestDayInfo set {day}=1 where id=-15");
                    Assert.Equal("11 休息日禁止通行", Swipe(card, In));
                }
                finally
                {
                    // Removes both rows even if an assertion failed, because other tests read the
                    // first RestDayInfo row.
                    X($"delete from FeteDayInfo where name='{K}';delete from RestDayInfo where id=-15");
                }
                // An expiry in the past gives 9.
                Card("ov_tm=now()-interval 1 day");
                Assert.Equal("9 卡已过期", Swipe(card, In));
            });
        }

        [Fact]
        public void PrepaidCard_ThatChecksRestDays_EntersOnTheSeededRestDayRow()
        {
            string card = K + "VD";
            int kind = Id($"insert into AddMonCdKdInfo(name,restDaySta) values('{K}',0)");
            X($"insert into AddMonCdBscInfo(cdId,cdKdId,st_tm,ov_tm,cdStatus,leftMon) values('{card}',{kind},now()-interval 1 day,now()+interval 30 day,'out',50)");
            // The first RestDayInfo row by id must be the seeded P0001 row with no weekday
            // flagged; a leftover -12 or -15 row from other tests would be read instead.
            Assert.Equal("P0001|0", Row("ParkID,Monday+Tuesday+Wednesday+Thursday+Friday+Saturday+Sunday", "RestDayInfo order by id limit 1"));
            InLanguage(1, () => Assert.Equal("0 成功", Swipe(card, In)));
        }

        [Fact]
        public void TicketCode_TakesTheCounter_AndIsParsedBackToThisPark()
        {
            // GetTicketCode advances the counter, so finally writes the value read here back.
            string counterSql = "select tckNum from InitTktInfo order by id limit 1", before = S(counterSql), code = "";
            try
            {
                // GetTicketCode gives a code and the counter value it used; GetTckCode joins it
                // with the lane part of In into a 20-digit ticket.
                string tck = DevicePublicMethod.GetTckCode(DevicePublicMethod.GetTicketCode(out string counter), In.Substring(2));
                Assert.Equal(before, counter);
                Assert.Equal(int.Parse(before) + 1, int.Parse(S(counterSql)));
                Assert.Matches("^[0-9]{20}$", tck);
                // The first three digits are the lane number in decimal: for In "4010" they read
                // as 16.
                Assert.Equal(Convert.ToInt32(In.Substring(2), 16), int.Parse(tck.Substring(0, 3)));
                // Digits from 13 on hold the counter; digits 3 to 12 are Unix seconds, which
                // GetTime turns into a time within a minute of now.
                Assert.Equal(int.Parse(before), int.Parse(tck.Substring(13)));
                Assert.InRange(DevicePublicMethod.GetTime(int.Parse(tck.Substring(3, 10))), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

                // Our ticket gives "1" and is copied to code; prefix 999 is refused as another
                // park's ticket, a short code gives "2", and letters give the invalid-ticket text.
                Assert.Equal("1", DevicePublicMethod.ProcessTicket(tck, ref code));
                Assert.Equal(tck, code);
                Assert.Equal("非本停车场的票", DevicePublicMethod.ProcessTicket("999" + tck.Substring(3), ref code));
                Assert.Equal("2", DevicePublicMethod.ProcessTicket("123", ref code));
                Assert.Equal("非法票信息", DevicePublicMethod.ProcessTicket("1234567890ABCDEFGHIJ", ref code));
            }
            finally
            {
                X($"update InitTktInfo set tckNum={before} order by id limit 1");
            }
        }

        [Fact]
        public void LotFull_IsSignalledNearlyFullAndFull_ToTheAreasEntryLanes()
        {
            // Sets the area's car count and full flag, lets FullCar act on a one-lane list, and
            // returns its result and the list.
            string Full(int cars, int signalled, string dev)
            {
                X($"update AreaKd1 set curCarNum={cars},Isfull={signalled} where id={Area1}");
                var lanes = new List<string> { dev };
                return DevicePublicMethod.FullCar(ref lanes) + ":" + string.Join(",", lanes);
            }
            // 10 of 100: nothing. 90: SPF1, with the list replaced by the area's entry lane In.
            // 100: SPF0. Already flagged full: nothing. A device outside any area: nothing, list
            // kept.
            Assert.Equal($"None:{Out}", Full(10, 0, Out));
            Assert.Equal($"SPF1:{In}", Full(90, 0, Out));
            Assert.Equal($"SPF0:{In}", Full(100, 0, Out));
            Assert.Equal($"None:{Out}", Full(100, 1, Out));
            Assert.Equal($"None:{K}", Full(100, 0, K));
        }

        [Fact]
        public void EntryPermission_FollowsTheFlagsTheLaneLimitAndTheBlacklist()
        {
            string plate = "粤" + K;
            var show = new SysShow { sysType = new string('0', 150), ParkID = P };
            // With every flag '0' entry is not allowed; with the sixth flag '1' and the plate
            // waiting at In it is.
            Assert.False(DevicePublicMethod.IsCanEntry(In, show));
            show.sysType = "000001" + new string('0', 144);
            X($"insert into PressInfo(devAdr,carNum) values('{In}','{plate}')"); // the plate waiting at our lane
            Assert.True(DevicePublicMethod.IsCanEntry(In, show));
            // A temporary-car limit on In refuses the plate again; after the limit is removed, the
            // blacklist row with status 1 refuses it.
            X($"insert into DevLimitInfo(DevAdr,TempCard) values('{In}',1)");
            Assert.False(DevicePublicMethod.IsCanEntry(In, show));
            X($"delete from DevLimitInfo where DevAdr='{In}';insert into T_PAK_CarkitBlackList(BlackID,CarkitNo,ParkinglotID,Status,Extend1) values('{K}','{plate}','{P}',1,'1')");
            Assert.False(DevicePublicMethod.IsCanEntry(In, show));
            // For a temporary card (cdKdTag 1), isDown "" and "3" give true, "1" and "2" false.
            Assert.Equal(new[] { true, false, false, true },
                new[] { "", "1", "2", "3" }.Select(d => DevicePublicMethod.OpreateBlackList(plate, new CdInfo { cdKdTag = 1, isDown = d })));
        }

        /// <summary>
        /// Exit with ticket tck read at dev, In by default, with Out as the exit lane.
        /// </summary>
        private static string Exit(string tck, string dev = null) => Text(new ExitActions().ExitWithTck(dev ?? In, Out, tck, DateTime.Now, "pms", ""));

        [Fact]
        public void TicketExit_LetsAPaidTicketOutAndPushesIt_RefusesTheOthers()
        {
            // flags saves PushBase.sysType for finally; tck is paid with 10 minutes left, late
            // paid with its deadline 25 minutes past, unpaid never paid.
            string tck = K + "E1", late = K + "E3", unpaid = K + "E4", flags = PushBase.sysType;
            Ticket(tck, ",payTag,deadline", ",1,now()+interval 10 minute");
            Ticket(late, ",payTag,deadline", ",1,now()-interval 25 minute");
            Ticket(unpaid);
            // Binds port 0 so the system picks a free port, then releases it for the HTTP
            // listener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var got = new List<string>();
            var web = new HttpListener();
            web.Prefixes.Add(url + "/");
            web.Start();
            // Records path and body of every request; once the listener is closed GetContext
            // throws, which ends the loop.
            Task.Run(() =>
            {
                for (HttpListenerContext c; (c = web.GetContext()) != null; c.Response.Close())
                    lock (got) got.Add(c.Request.Url.AbsolutePath + "?" + new StreamReader(c.Request.InputStream).ReadToEnd());
            });
            // Invoice config of park P pointing at the local listener, with park_code K.
            X($"insert into InvoiceInfo(ParkID,park_code,appid,appsecret,url) values('{P}','{K}','app','sec','{url}')");
            // 200 flags with only position 66 set, the setting under which the exit push below is
            // expected.
            PushBase.sysType = new string('0', 66) + "1" + new string('0', 133);
            try
            {
                // The paid ticket leaves with dealTag 1 and exit lane Out; leaving again gives 5.
                Assert.Equal("0 OK", Exit(tck));
                Assert.Equal($"1|{Out}", Row("dealTag,outDevAdr", $"TmpCdInOutInfoTemp where cd_id='{tck}'"));
                Assert.Equal("5 Transaction completed", Exit(tck));
                // Unknown read device: 1; unknown ticket: 2; deadline passed: 3; never paid and
                // past the free time: 4.
                Assert.Equal("1 Invalid ticket", Exit(unpaid, K + "none"));
                Assert.Equal("2 No entry record", Exit(K + "none"));
                Assert.Equal("3 Overstayed after payment, please pay", Exit(late));
                Assert.Equal("4 Free time exceeded, please pay", Exit(unpaid));
                // Exactly one push arrived, for the ticket that left, to /api/Outdata with the
                // park code and record id "S" + ticket.
                lock (got) Assert.Matches($"^/api/Outdata\\?park_code={K}&.*record_id=S{tck}&", Assert.Single(got));
            }
            finally
            {
                PushBase.sysType = flags;
                web.Close();
            }
        }

        [Fact]
        public void UnpaidTicket_LeavesWhenACouponCoversTheFee()
        {
            string tck = K + "E2";
            Ticket(tck);
            // Merchant coupon of amount 20 on the ticket's serial, with CanUseTmForFree -1.
            X($"insert into T_Trade_CouponInfo(serialNum,ParkID,DiscountType,coupon_discount,coupon_amount,CanUseTmForFree,c_time) values('S{tck}','{P}',1,1,20,-1,now())");
            // The coupon covers the 10 due: the ticket leaves with payTag 6, and the deal row
            // shows 10 charged, 0 paid, 10 in coupons, while the coupon's actual amount is 10, not
            // 20.
            Assert.Equal("0 OK", Exit(tck));
            Assert.Equal($"6|{Out}", Row("payTag,outDevAdr", $"TmpCdInOutInfoTemp where cd_id='{tck}'"));
            Assert.Equal("10.00|0.00|10.00|10.00", Row("addMonLater,addMonReal,ptickets,(select actual_coupon_amount from T_Trade_CouponInfo where serialNum=d.serialNum)", $"AddMonToTmpDealTemp d where serialNum='S{tck}'"));
        }

        /// <summary>
        /// Builds a pay-station report timed today at 10:00 plus minute, a different minute per
        /// test so CashBox finds only its own rows; EntryTime is the ticket's inTm, null for
        /// non-ticket content; cash pairs become the denomination list, null when there are none.
        /// </summary>
        private static AuditCash Pay(string tranType, string content, int minute, string charge, string real, string change, params (string id, int n)[] cash) => new AuditCash
        {
            ID = Station, TranType = tranType, TranContent = content, parkId = P, PayMode = 1,
            TransactionTime = DateTime.Today.AddHours(10).AddMinutes(minute).ToString("yyyy-MM-dd HH:mm:ss"), Charge = charge, RealPay = real, oddChange = change,
            EntryTime = S($"select date_format(inTm,'%Y-%m-%d %H:%i:%s') from TmpCdInOutInfoTemp where cd_id='{content}'"),
            pcInfo = new MySqlDAL.hardwareSetting.PayStation().GetModel(Station),
            denomination = cash.Length == 0 ? null : cash.Select(c => new DenominationCount { denominationID = c.id, count = c.n }).ToList()
        };

        /// <summary>
        /// Clears other, runs BalanceProcess.Process, and gives "ACK" when it returns no error,
        /// else code and message.
        /// </summary>
        private static string Settle(AuditCash a)
        {
            other = "";
            var e = new BalanceProcess().Process(a, ref other);
            return e == null ? "ACK" : e.ErrorCode + " " + e.ErrorMsg;
        }

        // the station's cash-box rows of the transaction: +count x amount received, -count x amount paid out
        private static string CashBox(AuditCash a) => S(string.Format("select concat_ws(' ',(select group_concat(concat('+',count,'x',totalAmount)) from receive_cash_info_tmp {0}),"
            + "(select group_concat(concat('-',count,'x',totalAmount)) from send_cash_info_tmp {0}))", $"where devAdr='{Station}' and dealTm='{a.TransactionTime}'"));

        [Fact]
        public void TicketPayment_PaysTheRecord_AndCountsTheCashBox()
        {
            string tck = K + "P1";
            Ticket(tck);
            // Charge 10 paid with two R10, 10 given back as two C5.
            AuditCash a = Pay("CodeNo", tck, 1, "10", "20", "10", (R10, 2), (C5, 2));
            // The licence in OtherInfo becomes the record's outCarNo.
            a.OtherInfo = "{\"license\":\"粤B15001\"}";
            Assert.Equal("ACK", Settle(a));
            // The record is paid and dealt, 10 due and 20 paid, exit lane Out from the station,
            // deadline about 15 minutes ahead.
            Assert.Equal($"1|1|10.00|20.00|{Out}|粤B15001|15", Row("payTag,dealTag,shouldPay,realPay,outDevAdr,outCarNo,round(timestampdiff(second,now(),deadline)/60)", $"TmpCdInOutInfoTemp where cd_id='{tck}'"));
            Assert.Equal($"10.00|20.00|10.00|1|{Station}|{P}", Row("addMonLater,addMonReal,AddMonChange,Remark,AddMsg1,ParkId", $"AddMonToTmpDealTemp where cd_id='{tck}'"));
            // CashBox lists the station's rows at this transaction time, received as +count x
            // total and given back as -count x total: 2 × 10 = 20 in, 2 × 5 = 10 out.
            Assert.Equal("+2x20.00 -2x10.00", CashBox(a));

            // Second report of the same transaction with three R10.
            a.denomination = new List<DenominationCount> { new DenominationCount { denominationID = R10, count = 3 } };
            Assert.Equal("ACK", Settle(a));
            Assert.Equal("+3x30.00 -2x10.00", CashBox(a)); // a repeated report of the transaction replaces its counts

            string bare = K + "P0"; // paid at a station whose lane has no area: no time to leave after payment
            Ticket(bare);
            AuditCash c = Pay("CodeNo", bare, 10, "10", "10", "0");
            // Changes only the in-memory station's lane to an unknown one; the deadline then
            // equals the payment time.
            c.pcInfo.ParkingAreaID = K + "none";
            Assert.Equal("ACK", Settle(c));
            Assert.Equal("1|0", Row("payTag,round(timestampdiff(second,now(),deadline)/60)", $"TmpCdInOutInfoTemp where cd_id='{bare}'"));
        }

        /// <summary>
        /// ACK sets Remark 2, Deal_tag 1 and payTag 1; NACK leaves all three 0, while amount and
        /// card number are written in both cases. Each case uses its own ticket and minute.
        /// </summary>
        [Theory]
        [InlineData("ACK", 2, "2|1|1|10.00|6222")]
        [InlineData("NACK", 3, "0|0|0|10.00|6222")]
        public void CardPayment_WritesTheAtmRecord_NackLeavesItUnpaid(string verdict, int minute, string expected)
        {
            string tck = K + "P" + minute;
            Ticket(tck);
            AuditCash a = Pay("CodeNo", tck, minute, "10", "10", "0");
            // The receipt number becomes the deal serial the check query joins the ATM row and
            // record on.
            a.ReceiptNO = "R" + tck;
            a.PayMode = 2;
            a.CardNO = "6222";
            a.Verdict = verdict;
            a.P_Slip = "1";
            Assert.Equal("ACK", Settle(a));
            Assert.Equal(expected, Row("d.Remark,m.Deal_tag,t.payTag,m.dealMon,m.cdNum", "AddMonToTmpDealTemp d join receive_atm_info_tmp m on m.serialNum=d.serialNum"
                + $" join TmpCdInOutInfoTemp t on t.cd_id=d.cd_id where d.serialNum='R{tck}' and m.devAdr='{Station}'"));
        }

        [Fact]
        public void MonthlyRenewal_WritesTheRenewal_AndMovesTheExpiry()
        {
            string card = K + "MR";
            // Monthly card that expired 10 days ago.
            MonCard(card, MonKind(0), -100, -10);
            AuditCash a = Pay("Recharge", card, 4, "100", "100", "0", (R10, 10));
            a.OutTime = "2026-07-31 23:59:59";
            Assert.Equal("ACK", Settle(a));
            // The renewal row holds 100 due and paid, dealStyle 1, station and time; its ov_tm and
            // the card's ov_tm become OutTime and its start equals the card's.
            Assert.Equal($"100.00|100.00|1|{Station}|{a.TransactionTime}|{a.OutTime}|1|{a.OutTime}", Row("r.shouldPay,r.realPay,dealStyle,r.payPcAdr,doTm,r.ov_tm,r.st_tm=b.st_tm,b.ov_tm",
                $"MonCdAddMonInfoTemp r join MonCdBscInfo b on b.cdId=r.cdId where r.cdId='{card}'"));
            // Ten R10 received, 10 × 10 = 100, nothing given back.
            Assert.Equal("+10x100.00", CashBox(a));
        }

        [Fact]
        public void MonthlyExit_ClosesTheStay_AndReturnsItsPictures()
        {
            string card = K + "ME";
            MonCard(card, MonKind(0), -1, 9, "in");
            // Open stay two hours old with an entry picture path.
            X($"insert into MonCdInOutInfoTemp(cdId,serialNum,inTm,inDevAdr,dealTag,inPic,ParkID) values('{card}','S{card}',now()-interval 2 hour,'{In}',0,'in/{card}.jpg','{P}')");
            AuditCash a = Pay("FixedCard", card, 5, "0", "0", "0");
            Assert.Equal("ACK", Settle(a));
            // The entry picture path comes back in other; the stay closes at the transaction time
            // at Out and the card goes out.
            Assert.Contains($"in/{card}.jpg", other);
            Assert.Equal($"{a.TransactionTime}|{Out}|1|out", Row("r.outTm,r.outDevAdr,r.dealTag,b.inStatus", $"MonCdInOutInfoTemp r join MonCdBscInfo b on b.cdId=r.cdId where r.cdId='{card}'"));

            string direct = K + "MF"; // no entry record: the exit is recorded
            MonCard(direct, MonKind(0), -1, 9, "in");
            AuditCash b = Pay("FixedCard", direct, 9, "0", "0", "0");
            // The entry time in the report becomes inTm of the new record.
            b.EntryTime = DateTime.Today.AddHours(8).ToString("yyyy-MM-dd HH:mm:ss");
            Assert.Equal("ACK", Settle(b));
            Assert.Equal($"{b.EntryTime}|{b.TransactionTime}|{Out}|1", Row("inTm,outTm,outDevAdr,dealTag", $"MonCdInOutInfoTemp where cdId='{direct}'"));

            string lost = K + "MN"; // listed as a monthly card, with no base record here, or with no card type
            X($"insert into AllCdInfo(cdId,cdKdTag,kd_id,ParkID) values('{lost}',2,0,'{P}')");
            // Type 2 in AllCdInfo with no base record gives 40007; a base record of kind -1 gives
            // 14002.
            Assert.StartsWith("40007 ", Settle(Pay("FixedCard", lost, 9, "0", "0", "0")));
            MonCard(lost + "K", -1, -1, 9, "in");
            Assert.StartsWith("14002 ", Settle(Pay("FixedCard", lost + "K", 9, "0", "0", "0")));
        }

        [Fact]
        public void PrepaidTopUp_CreditsTheChargeOverTheDiscount()
        {
            string card = K + "VR";
            int kind = Id($"insert into AddMonCdKdInfo(name,getDiscount) values('{K}',0.8)");
            // Starts with balance 100 and total added 100.
            X($"insert into AddMonCdBscInfo(cdId,cdKdId,st_tm,ov_tm,cdStatus,allAddMon,leftMon) values('{card}',{kind},'2025-01-01','2025-12-31','out',100,100)");
            // Charge 40 paid 50 as five R10, 10 given back as two C5.
            AuditCash a = Pay("Recharge", card, 6, "40", "50", "10", (R10, 5), (C5, 2));
            a.OutTime = "2026-12-31 00:00:00";
            Assert.Equal("ACK", Settle(a));
            // The credit is 40 / 0.8 = 50, so balance and total become 100 + 50 = 150 and the
            // expiry moves to OutTime; the top-up row keeps 50 paid and 10 change.
            Assert.Equal($"50.00|50.00|10.00|{Station}|150.00|150.00|{a.OutTime}",
                Row($"addMon,realPay,oddChange,payPcAdr,(select concat_ws('|',leftMon,allAddMon,ov_tm) from AddMonCdBscInfo where cdId='{card}')", $"AddMonCdAddMonInfoTemp where cdId='{card}'"));
            Assert.Equal("+5x50.00 -2x10.00", CashBox(a));
        }

        [Fact]
        public void PrepaidExit_ClosesTheStayWithThePayment()
        {
            string card = K + "VE";
            int kind = Id($"insert into AddMonCdKdInfo(name) values('{K}')");
            // Card in, with an open stay of one hour at In.
            X($"insert into AddMonCdBscInfo(cdId,cdKdId,st_tm,ov_tm,cdStatus,leftMon) values('{card}',{kind},now()-interval 1 day,now()+interval 9 day,'in',100);"
              + $"insert into AddMonCdConsumeInfoPersonalTemp(cdId,serialNum,inTm,inDevAdr,dealTag) values('{card}','S{card}',now()-interval 1 hour,'{In}',0)");
            AuditCash a = Pay("FixedCard", card, 7, "5", "10", "5", (R10, 1), (C5, 1));
            Assert.Equal("ACK", Settle(a));
            // Charge 5 paid 10 with 5 change: the stay closes at Out as a personal stay with these
            // amounts, and the card goes out.
            Assert.Equal($"1|1|{Out}|5.00|10.00|5.00|{Station}|out", Row("r.dealTag,r.isPerson,r.outDevAdr,r.payMon,r.realPay,r.oddChange,r.payPcAdr,b.cdStatus",
                $"AddMonCdConsumeInfoPersonalTemp r join AddMonCdBscInfo b on b.cdId=r.cdId where r.cdId='{card}'"));
            Assert.Equal("+1x10.00 -1x5.00", CashBox(a));
        }

        [Fact]
        public void UnknownTransactionOrCard_IsNoMatchedData()
        {
            // An unknown transaction type, and a top-up for an unknown card, both give 40010.
            Assert.Equal("40010 无匹配数据！", Settle(Pay("Other", K + "P1", 8, "1", "1", "0")));
            Assert.Equal("40010 无匹配数据！", Settle(Pay("Recharge", K + "none", 8, "1", "1", "0")));
        }
    }
}
