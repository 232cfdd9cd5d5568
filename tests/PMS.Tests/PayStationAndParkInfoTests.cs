/*
 * Integration tests for pay stations, cash-box records, extra payment items, currencies and the
 * park settings screens. They mix HTTP calls through the shared server fixture with direct calls
 * to business and data classes against the same database. Every key is built from the per-run
 * prefix K, and most tests read back what they wrote by a second route: an HTTP list after a
 * direct insert, or a direct read after an HTTP save. Ok and Fail check the statusCode of a JSON
 * reply, Rows parses statusMsg as a JSON array, and ListLoad wraps the ParkInfo/GetList_Load list
 * call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using MySqlConnector;
using MySqlDAL;
using MySqlDAL.CurrencyInfo;
using Newtonsoft.Json.Linq;
using PMS.BLL.areaSetting;
using PMS.BLL.businessSetting;
using PMS.BLL.hardwareSetting;
using PMS.BLL.sysSetting;
using PMS.Common;
using PMS.Model.areaSetting;
using Xunit;
using DevBll = PMS.BLL.devInfo;
using DevModel = PMS.Model.devInfo;
using M = PMS.Model.hardwareSetting;
using PsBll = PMS.BLL.PayStation;
using ReasonInfoBusiness = PMS.BLL.businessSetting.ReasonInfo;

namespace PMS.Tests
{
    /// <summary>
    /// Pay stations, cash boxes, extra payments, currencies and the park settings screen (ParkInfo).
    /// </summary>
    [Collection("server")]
    public class PayStationAndParkInfoTests
    {
        /// <summary>
        /// Key prefix, new for each run.
        /// </summary>
        private static readonly string K = "T7-" + (DateTime.UtcNow.Ticks / 10000 % 100000000);

        /// <summary>
        /// Supplied by the "server" collection; it is used for the HTTP calls only, while the
        /// direct business calls reach the database themselves.
        /// </summary>
        private readonly ServerFixture server;

        public PayStationAndParkInfoTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Posts to api/&lt;handlerMethod&gt; and asserts status 200. The assertion message holds
        /// the handler name and the whole reply, so a failed call shows what the server answered.
        /// It returns the reply for further reads.
        /// </summary>
        private JObject Ok(string handlerMethod, JObject body)
        {
            JObject res = server.PostJson("api/" + handlerMethod, body);
            Assert.True("200" == res["statusCode"].ToString(), handlerMethod + ": " + res);
            return res;
        }

        /// <summary>
        /// List replies carry their rows as a JSON string inside statusMsg, not as an embedded
        /// array, so the string is parsed a second time.
        /// </summary>
        private static JArray Rows(JObject res)
        {
            return JArray.Parse(res["statusMsg"].ToString());
        }

        /// <summary>
        /// Status 201 is the failure code these handlers answer with. The exact message text is
        /// compared so that each failure branch can be told apart.
        /// </summary>
        private static JObject Fail(JObject res, string msg)
        {
            Assert.Equal("201", res["statusCode"].ToString());
            Assert.Equal(msg, res["statusMsg"].ToString());
            return res;
        }

        /// <summary>
        /// GetList_Load chooses the list by the api name and filters by ParkID in objReq, with
        /// SeachType always "1". The json field carries a per-list argument, which these tests set
        /// to an area id, "0" or an empty string.
        /// </summary>
        private JArray ListLoad(string api, string json, string parkId)
        {
            return Rows(Ok("ParkInfo/GetList_Load", new JObject { { "api", api }, { "json", json }, { "objReq", new JObject { { "ParkID", parkId }, { "SeachType", "1" } } } }));
        }

        [Fact]
        public void PayStationHandler_SavesAndListsTheStation_AndShowsItsCurrencies()
        {
            // K divides ticks by 10000 to get milliseconds and keeps the last eight digits (%
            // 100000000), so the prefix looks like T7-12345678 and repeats only about every 27.8
            // hours.
            string park = K + "-PSPARK", id = K + "-PS1";
            JObject body = new JObject
            {
                { "PayStationID", id }, { "devName", "Pay 1" }, { "serialNum", K + "-SN1" }, { "Type", "center" }, { "AddMsg1", K + "-LANE" },
                { "heartbeatInterval", "" }, { "LeaveTime", "5" }, { "status", "true" }, { "IsCenter", "1" }, { "extend2", "127.0.0.41" }, { "ParkInfoID", park }
            };
            // The first save with a PayStationID inserts the station, and the second save with the
            // same id overwrites its name and status. The third save has an empty PayStationID, so
            // it adds another station whose id begins with park + "_PS". The park therefore lists
            // two stations.
            Ok("PayStation/Update", body);
            body["devName"] = "Pay 1b";
            body["status"] = "false";
            Ok("PayStation/Update", body);
            body["PayStationID"] = "";
            Ok("PayStation/Update", body);

            // heartbeatInterval was sent empty yet reads back as 60, and status "false" from the
            // second save reads back as DelState 0. The status query is keyed by devId and returns
            // one row.
            JToken row = Rows(Ok("PayStation/StatusOfPayStation", new JObject { { "devId", id } })).Single();
            Assert.Equal("Pay 1b", row["Name"].ToString());
            Assert.Equal(60, (int)row["HeartbeatInterval"]);
            Assert.Equal(0, (int)row["DelState"]);
            Assert.Equal(1, (int)row["IsCenter"]);
            Assert.Equal("127.0.0.41", row["DevIP"].ToString());
            Assert.Equal(0, (int)row["Online"]);
            JArray listed = ListLoad("paystation", "", park);
            Assert.Equal(2, listed.Count);
            Assert.Contains(listed, r => r["PayStationID"].ToString().StartsWith(park + "_PS"));

            // The currency is created through the data class and linked to the station with
            // ADD_downDevAdr. The finally block deletes the currency whether or not the assertions
            // pass.
            CurrencySqlHandle currencies = new CurrencySqlHandle();
            int currencyId = currencies.Add(K + "-CUR", 0, 2m, "c|0");
            try
            {
                currencies.ADD_downDevAdr(id, currencyId.ToString());
                // PayStationByCurrency answers with the currencies linked to the station; the 2m
                // given to Add comes back as exchangeRate.
                JToken currency = Rows(Ok("PayStation/PayStationByCurrency", new JObject { { "devId", id } })).Single();
                Assert.Equal(K + "-CUR", currency["CurrencyName"].ToString());
                Assert.Equal(2m, (decimal)currency["exchangeRate"]);
            }
            finally
            {
                currencies.Delete(currencyId.ToString());
            }
        }

        [Fact]
        public void PayStationTerminal_RegistersReadsConfigAndSpaces_RecordsStateFaultsAndPayments_AndUnregisters()
        {
            string park = K + "-TPARK", id = K + "-PS2", serial = K + "-SN2";
            PayStationBussiness stations = new PayStationBussiness();
            // Add_Cloud writes the station directly with a lane id that has no lane row. The park
            // and one area with 30 places and 10 cars are then added, so registration and the
            // space count have data to read.
            Assert.Equal(1, stations.Add_Cloud(new M.PayStation { PayStationID = id, Name = "Pay 2", SerialNumber = serial, ParkingAreaID = K + "-NOLANE", HeartbeatInterval = 30, ParkInfoID = park }));
            new ParkBusiness().ADD(new PMS.Model.sysSetting.Park { name = "T7 park", addr = "127.0.0.1:9070", phone = ":::", PMSID = park });
            new AreaKd1Business().Add(new AreaKd1 { name = K + "-A", ParkingAreaID = K + "-A", ParkID = park, Status = 1, maxCarNum = 30, curCarNum = 10 });

            // Register finds the station by serial number. It returns id, name, park, lane id, an
            // empty field and the heartbeat interval, all as strings, and it stores the version
            // passed, which base config later reports.
            List<string> registered = new PsBll.PayStation_Register().Register(serial, "v2.1");
            Assert.Equal(new[] { id, "Pay 2", park, K + "-NOLANE", "", "30" }, registered);
            PsBll.PayStation_BaseConfig baseConfig = new PsBll.PayStation_BaseConfig();
            PMS.Model.Communication.BaseConfig config = baseConfig.GetBaseConfig(id, false);
            Assert.Equal("v2.1", config.Version);
            Assert.Equal("T7 park", config.ParkName);
            // The free-space answer is a string: 30 places minus 10 cars gives "20".
            Assert.Equal("20", new PsBll.PayStation_ParkingSpaces().ParkingSpaces(id));

            PsBll.PayStation_State state = new PsBll.PayStation_State();
            // Each state call reports success. AddFaultMsg returns the new fault id through an out
            // parameter, and UpdateEmail and DealFaultMsg use that id.
            Assert.True(state.State(id, "busy"));
            Assert.True(state.AddFaultMsg(new ErrorFaultMsg.Fault { moduleName = "printer", faultCode = "E1", faultMsg = "paper out" }, id, out string faultId));
            Assert.True(state.UpdateEmail(faultId, "sent"));
            // With -1, -1 the status query is unpaged. It shows the state text, one open fault and
            // the registered flag that Register set.
            DataRow status = stations.GetStatusOfPayStation(id, -1, -1).Tables[0].Rows[0];
            Assert.Equal("busy", status["State"]);
            Assert.Equal(1, Convert.ToInt32(status["FaultCount"]));
            Assert.Equal(1, Convert.ToInt32(status["IsRegister"]));
            // Dealing the fault as user 001 removes it from the open fault count.
            state.DealFaultMsg(faultId, "001");
            Assert.Equal(0, Convert.ToInt32(stations.GetStatusOfPayStation(id, -1, -1).Tables[0].Rows[0]["FaultCount"]));

            // SlipFormationUpdate stores the slip id together with a time, and both show on the
            // next base config read.
            new PsBll.PayStation_UpdateConfig().SlipFormationUpdate(id, "S7");
            config = baseConfig.GetBaseConfig(id, false);
            Assert.Equal("S7", config.SlipID);
            Assert.NotNull(config.SlipFormationTm);

            Assert.Equal(1, new PSPayDetil().Add(new M.PSPaydetail { PayStationID = id, serialNum = K + "-PAY", cdId = "C1", shouldPay = 6m, realPay = 5m, uCode = "001" }));
            // A raw query by the payment's serial number confirms that realPay (5) was stored
            // separately from shouldPay (6).
            Assert.Equal(5m, (decimal)DbHelperMySQL.GetSingle("select realPay from PSPayDetail where serialNum=@s", new MySqlParameter("@s", K + "-PAY")));

            // Unregister clears the registered flag but leaves the station row, which the status
            // query still returns.
            new PsBll.PayStation_Register().Unregister(id);
            Assert.Equal(0, Convert.ToInt32(stations.GetStatusOfPayStation(id, -1, -1).Tables[0].Rows[0]["IsRegister"]));
        }

        [Fact]
        public void CashBoxes_RefillAndClearRecordsAreWrittenAndRead_AndThePayStationBoxesKeepTheirContents()
        {
            string dev = K + "-BOX";
            DevBll.add_mon_to_cash_out_dev_info_tmpBusiness cashOut = new DevBll.add_mon_to_cash_out_dev_info_tmpBusiness();
            // Add returns the new row id, which Exists and Delete use. GetModel finds the record
            // by device address and user code instead.
            int refill = cashOut.Add(new DevModel.add_mon_to_cash_out_dev_info_tmp { uCode = "001", devAdr = dev, yuan_10 = 3, dealMon = 30 });
            Assert.True(cashOut.Exists(refill));
            DevModel.add_mon_to_cash_out_dev_info_tmp refillModel = cashOut.GetModel(dev, "001");
            Assert.Equal(3, refillModel.yuan_10);
            refillModel.yuan_10 = 4;
            Assert.True(cashOut.Update(refillModel));
            // GetModelList takes a where-clause string; Single confirms that only this device's
            // refill record exists after the update.
            Assert.Equal(4, cashOut.GetModelList("devAdr='" + dev + "'").Single().yuan_10);
            Assert.Equal(1, cashOut.Delete(refill));

            DevBll.add_mon_to_coin_dev_info_tmpBusiness coin = new DevBll.add_mon_to_coin_dev_info_tmpBusiness();
            DevModel.add_mon_to_coin_dev_info_tmp coinModel = new DevModel.add_mon_to_coin_dev_info_tmp { uCode = "001", devAdr = dev, coinDevAdr = "H1", yuan_1 = 7, dealTm = new DateTime(2030, 1, 1, 8, 0, 0) };
            // Calling AddOne twice with the same model returns 1 and then 0, so the second record
            // is not added.
            Assert.Equal(1, coin.AddOne(coinModel));
            Assert.Equal(0, coin.AddOne(coinModel));
            Assert.Equal(7, coin.GetModel(dev, "001").yuan_1);

            DevBll.clear_cash_in_dev_info_tmpBusiness cashIn = new DevBll.clear_cash_in_dev_info_tmpBusiness();
            Assert.True(cashIn.Add(new DevModel.clear_cash_in_dev_info_tmp { uCode = "002", devAdr = dev, yuan_500 = 2, dealMon = 1000 }) > 0);
            Assert.Equal(2, cashIn.GetModel(dev, "002").yuan_500);
            // This clear-out class returns the new id, and a raw query by that id checks the
            // stored yuan_5.
            int cleared = new DevBll.clear_cash_out_dev_info_tmp().Add(new DevModel.clear_cash_out_dev_info_tmp { uCode = "001", devAdr = dev, yuan_5 = 9 });
            Assert.Equal(9, Convert.ToInt32(DbHelperMySQL.GetSingle("select yuan_5 from clear_cash_out_dev_info_tmp where id=" + cleared)));

            PsBll.PayStationOpera opera = new PsBll.PayStationOpera();
            // AddCashTemp writes to the refill table that cashOut reads, as GetModel for user 003
            // shows yuan_20 = 5.
            Assert.True(opera.AddCashTemp(new PMS.Model.add_cash_dev_info_tmp { uCode = "003", devAdr = dev, yuan_20 = 5 }) > 0);
            Assert.Equal(5, cashOut.GetModel(dev, "003").yuan_20);
            // Two updates for the same station: the read afterwards returns the second call's
            // values (12 and 80), not the first call's.
            Assert.True(opera.UpdatePSNowChangecash(new PMS.Model.paystation_now_changecash { PayStationID = dev, cash_yuan_5 = 10, coin_yuan_1 = 20, totalMon = 70m }) > 0);
            Assert.True(opera.UpdatePSNowChangecash(new PMS.Model.paystation_now_changecash { PayStationID = dev, cash_yuan_5 = 12, coin_yuan_1 = 20, totalMon = 80m }) > 0);
            PMS.Model.paystation_now_changecash change = opera.GetPaystationNowChangecash(dev);
            Assert.Equal(12, change.cash_yuan_5);
            Assert.Equal(80m, change.totalMon);
            Assert.True(opera.UpdatePSNowReceivecash(new PMS.Model.paystation_now_receivecash { PayStationID = dev, cash_yuan_500 = 1, totalMon = 500m }) > 0);
            Assert.Equal(1, opera.GetPaystationNowReceivecash(dev).cash_yuan_500);
        }

        [Fact]
        public void ExtraPaymentItem_IsAddedUpdatedAndListed_AndItsPaymentsAreListed()
        {
            string name = K + "-ITEM";
            // Update without an id adds the item. GetList filtered by name then reports totalCount
            // "1" and returns the new id.
            Ok("ExtraPayment/Update", new JObject { { "name", name }, { "price", "2.5" }, { "extend", "e" } });
            JObject list = Ok("ExtraPayment/GetList", new JObject { { "name", name } });
            Assert.Equal("1", list["totalCount"].ToString());
            int id = (int)Rows(list)[0]["id"];

            // With the id, Update changes that item. GetList with paging arguments still finds it
            // once, with price 3.
            Ok("ExtraPayment/Update", new JObject { { "id", id.ToString() }, { "name", name }, { "price", "3" } });
            JToken item = Rows(Ok("ExtraPayment/GetList", new JObject { { "name", name }, { "page", "1" }, { "pageSize", "10" } })).Single();
            Assert.Equal(3m, (decimal)item["price"]);

            // The payment is recorded directly for a device and user. GetRecord, filtered by both,
            // returns it with the item's name and its updated price.
            Assert.Equal(1, new PayStationBussiness().Add_ExtraPaymentSubmit(K + "-EPDEV", id.ToString(), "", K + "-U"));
            JObject records = Ok("ExtraPayment/GetRecord", new JObject { { "userCode", K + "-U" }, { "devAdr", K + "-EPDEV" } });
            Assert.Equal("1", records["totalCount"].ToString());
            JToken record = Rows(records).Single();
            Assert.Equal(name, record["name"].ToString());
            Assert.Equal(3m, (decimal)record["price"]);
        }

        [Fact]
        public void Currencies_MainAndAssistedAreSetAndRead_AndDenominationsAreSetAndRead()
        {
            string main = K + "-MAIN", assisted = K + "-ASST";
            // One UpdateConfig call sets the main currency and an assisted currency. The main row
            // has isMajor 1 and stores MainSymbol, MainBefore and taxrate joined by '|', giving
            // "$|1|0.05". The assisted row has isMajor 0 and holds the exchange rate.
            Ok("CurrencyPro/UpdateConfig", new JObject
            {
                { "CurrencyName", main }, { "MainSymbol", "$" }, { "MainBefore", "1" }, { "taxrate", "0.05" },
                { "AssitedCurrency", assisted }, { "AssistedSymbol", "c" }, { "AssistedBefore", "0" }, { "AssistedExchangeRate", "0.01" }
            });
            JArray rows = Rows(Ok("CurrencyPro/GetModel", new JObject()));
            JToken mainRow = rows.Single(r => (int)r["isMajor"] == 1);
            Assert.Equal(main, mainRow["CurrencyName"].ToString());
            Assert.Equal("$|1|0.05", mainRow["currencySymbol"].ToString());
            JToken assistedRow = rows.Single(r => (int)r["isMajor"] == 0);
            Assert.Equal(assisted, assistedRow["CurrencyName"].ToString());
            Assert.Equal(0.01m, (decimal)assistedRow["exchangeRate"]);

            // isAvailable and denomination are matching comma lists: "1,0" with "5,10" makes 5
            // available and 10 unavailable for the main currency's id.
            Ok("CurrencyPro/UpdateDenomination", new JObject
            {
                { "CurrencyID", mainRow["CurrencyID"].ToString() }, { "type", "R" }, { "currencyType", "note" }, { "isAvailable", "1,0" }, { "denomination", "5,10" }
            });
            JArray denominations = Rows(Ok("CurrencyPro/GetDenominationModel", new JObject { { "CurrencyName", main } }));
            Assert.Equal(1, (int)denominations.Single(d => (decimal)d["denomination"] == 5m)["isAvailable"]);
            Assert.Equal(0, (int)denominations.Single(d => (decimal)d["denomination"] == 10m)["isAvailable"]);

            // An AssitedCurrency of "None" removes the assisted currency, so GetModel returns no
            // row with isMajor 0.
            Ok("CurrencyPro/UpdateConfig", new JObject { { "CurrencyName", main }, { "MainSymbol", "$" }, { "AssitedCurrency", "None" } });
            Assert.DoesNotContain(Rows(Ok("CurrencyPro/GetModel", new JObject())), r => (int)r["isMajor"] == 0);
        }

        [Fact]
        public void ParkInfo_CompanyScreen_ReadsTheSeedPark_AndAddsUpdatesListsAndDeletesItsOwnPark()
        {
            // The form loader's statusMsg is an object keyed by form field names, not a JSON
            // string, so it is cast instead of parsed.
            JObject seed = (JObject)Ok("ParkInfo/FrmCompanyMsg_Load", new JObject { { "ParkID", "P0001" }, { "SeachType", "1" } })["statusMsg"];
            Assert.Equal("PMS", seed["txtbParkName"].ToString());
            Assert.Equal("127.0.0.1", seed["txtbParkAddr"].ToString());
            Assert.Equal("9000", seed["txtbMiddleServerPort"].ToString());
            Assert.Equal("127.0.0.1", seed["txtUnSenseIP"].ToString());
            Assert.Equal("9001", seed["txtUnSensePort"].ToString());

            string park = K + "-CPARK";
            JObject form = new JObject
            {
                { "txtPMSID", park }, { "SeachType", "1" }, { "txtbParkName", "T7 North" }, { "txtbParkAddr", "10.0.0.7" }, { "txtbMiddleServerPort", "9007" },
                { "txtUnSenseIP", "10.0.0.8" }, { "txtUnSensePort", "9008" }, { "txtVIPServer", "10.0.0.9" }, { "txtVIPPort", "9009" }
            };
            // ExecUpdate keyed by txtPMSID inserts the park the first time, and the second call
            // with the same PMSID updates its name.
            Ok("ParkInfo/ExecUpdate", form);
            form["txtbParkName"] = "T7 North gate";
            Ok("ParkInfo/ExecUpdate", form);
            // ExecUpdateOther stores the third-party keys, which the loader returns separately
            // under statusMsg2.
            Ok("ParkInfo/ExecUpdateOther", new JObject { { "ParkID", park }, { "txtAccessKeyId_OSS", "key-7" }, { "txtAppId", "app-7" } });

            JObject loaded = Ok("ParkInfo/FrmCompanyMsg_Load", new JObject { { "ParkID", park }, { "SeachType", "1" } });
            JObject msg = (JObject)loaded["statusMsg"];
            Assert.Equal("T7 North gate", msg["txtbParkName"].ToString());
            Assert.Equal("9007", msg["txtbMiddleServerPort"].ToString());
            Assert.Equal("10.0.0.8", msg["txtUnSenseIP"].ToString());
            Assert.Equal("9009", msg["txtVIPPort"].ToString());
            Assert.Equal("key-7", loaded["statusMsg2"]["txtAccessKeyId_OSS"].ToString());
            Assert.Equal("app-7", loaded["statusMsg2"]["txtAppId"].ToString());

            // GetParkingInfoList returns TotalCount and a List string that holds the page's rows.
            JObject page = (JObject)Ok("ParkInfo/GetParkingInfoList", new JObject { { "PMSID", park }, { "pageIndex", "1" }, { "pageSize", "10" } })["statusMsg"];
            Assert.Equal("1", page["TotalCount"].ToString());
            Assert.Equal("T7 North gate", JArray.Parse(page["List"].ToString()).Single()["name"].ToString());

            // Deleting by ParkID removes only this park; afterwards the seed park P0001 is still
            // there.
            Ok("ParkInfo/ParkingInfoDeleteByParkID", new JObject { { "ParkID", park } });
            page = (JObject)Ok("ParkInfo/GetParkingInfoList", new JObject { { "PMSID", park }, { "pageIndex", "1" }, { "pageSize", "10" } })["statusMsg"];
            Assert.Equal("0", page["TotalCount"].ToString());
            Assert.Equal("PMS", new ParkBusiness().GetModel("P0001").name);
        }

        [Fact]
        public void ParkInfo_SettingScreens_SaveAreasPcsAndLaneLimits()
        {
            string park = K + "-SPARK", pc = K + "-PC", dev = K + "-LIMIT";
            // Each area Add returns the new id, and the second-level area links to the first
            // through areaKd1_id.
            int area1 = new AreaKd1Business().Add(new AreaKd1 { name = K + "-A1", ParkingAreaID = K + "-A1", ParkID = park, Status = 1, maxCarNum = 10 });
            int area2 = new AreaKd2Business().Add(new AreaKd2 { areaKd1_id = area1, name = K + "-A2", maxCarNum = 5, ParkID = park });

            // ExecAreaInfo updates a second-level area by id. Listing areakd2 with the first-level
            // id as json shows the new limits.
            Ok("ParkInfo/ExecAreaInfo", new JObject { { "id", area2.ToString() }, { "ParkID", park }, { "maxCarNum", "8" }, { "curCarNum", "3" } });
            JToken sub = ListLoad("areakd2", area1.ToString(), park).Single();
            Assert.Equal(8, (int)sub["maxCarNum"]);
            Assert.Equal(3, (int)sub["curCarNum"]);
            // ExecFstAreaInfo sets the temporary car limit and the time window on the first-level
            // area; the times are sent as text and read back as DateTime.
            Ok("ParkInfo/ExecFstAreaInfo", new JObject { { "id", area1.ToString() }, { "MaxTempCarNum", "4" }, { "StartTm", "2030-01-01 08:00:00" }, { "EndTm", "2030-01-01 20:00:00" } });
            AreaKd1 area = new AreaKd1Business().GetModel(area1);
            Assert.Equal(4, area.MaxTempCarNum);
            Assert.Equal(new DateTime(2030, 1, 1, 20, 0, 0), area.EndTm);

            JObject pcForm = new JObject
            {
                { "cmbbPcAdr", pc }, { "ParkID", park }, { "txtbPcName", "Booth" }, { "txtIP", "127.0.0.51" }, { "txtbCommuServer", "10.0.0.5" },
                { "txtServerPort", "9100" }, { "txtValidTimeIntm", "1" }, { "txtValidTimeTck", "0" }
            };
            // ExecPcInfo keyed by cmbbPcAdr inserts and then updates, so the list shows one PC.
            // readCdDev is stored as the server and port joined by ':'.
            Ok("ParkInfo/ExecPcInfo", pcForm);
            pcForm["txtbPcName"] = "Booth 2";
            Ok("ParkInfo/ExecPcInfo", pcForm);
            JToken pcRow = ListLoad("pcinfo", "0", park).Single();
            Assert.Equal("Booth 2", pcRow["pcName"].ToString());
            Assert.Equal("10.0.0.5:9100", new PcInfo().GetModel(pc, park).readCdDev);

            JObject limit = new JObject { { "devAdr", dev }, { "tempCard", "1" }, { "monthCard", "0" }, { "addMonCard", "1" }, { "ETCCard", "0" }, { "numCard", "1" }, { "businessCard", "0" } };
            // ExecLimitDev takes an array of device rows. Saving again for the same devAdr
            // overwrites the row, so TempCard reads 0 while AddMonCard stays 1.
            Ok("ParkInfo/ExecLimitDev", new JObject { { "limit", new JArray(limit) } });
            limit["tempCard"] = "0";
            Ok("ParkInfo/ExecLimitDev", new JObject { { "limit", new JArray(limit) } });
            M.DevLimitInfo saved = new ChCtrlInfo().GetModel(dev);
            Assert.Equal(0, saved.TempCard);
            Assert.Equal(1, saved.AddMonCard);
        }

        [Fact]
        public void ParkInfo_SettingScreens_SaveHolidaysRestDaysAndReasons()
        {
            string park = K + "-DPARK", reasonType = K + "-RSN";
            JObject fete = new JObject { { "Id", "" }, { "Status", "0" }, { "name", "New Year" }, { "theDay", "2032-01-01" }, { "Discount", "0.5" }, { "ParkID", park } };
            // An empty Id adds the holiday. The second save sends Id "1" and the list then shows
            // one row with the new name. Status "1" takes the holiday off the list.
            Ok("ParkInfo/ExecFeteDayInfo", fete);
            fete["Id"] = "1";
            fete["name"] = "New Year's Day";
            Ok("ParkInfo/ExecFeteDayInfo", fete);
            Assert.Equal("New Year's Day", ListLoad("fetedayinfo", "", park).Single()["name"].ToString());
            fete["Status"] = "1";
            Ok("ParkInfo/ExecFeteDayInfo", fete);
            Assert.Empty(ListLoad("fetedayinfo", "", park));

            JObject rest = new JObject
            {
                { "RestID", "" }, { "ParkID", park }, { "Monday", "0" }, { "Tuesday", "0" }, { "Wednesday", "0" }, { "Thursday", "0" },
                { "Friday", "0" }, { "Saturday", "1" }, { "Sunday", "1" }
            };
            // An empty RestID adds the park's week pattern. The generated RestID is read from the
            // list and sent back to update that row.
            Ok("ParkInfo/ExecRestDayInfo", rest);
            JToken restRow = ListLoad("restdayinfo", "", park).Single();
            Assert.NotEmpty(restRow["RestID"].ToString());
            rest["RestID"] = restRow["RestID"].ToString();
            rest["Monday"] = "1";
            rest["Saturday"] = "0";
            Ok("ParkInfo/ExecRestDayInfo", rest);
            restRow = ListLoad("restdayinfo", "", park).Single();
            Assert.Equal(1, (int)restRow["Monday"]);
            Assert.Equal(0, (int)restRow["Saturday"]);

            ReasonInfoBusiness reasons = new ReasonInfoBusiness();
            // Reasons follow the same pattern: an empty ReasonID adds, a known ReasonID updates,
            // and Status "1" with only the id deletes, leaving no row for the reason type.
            Ok("ParkInfo/ExecReasonInfo", new JObject { { "ReasonID", "" }, { "Status", "0" }, { "Reason", "gate jammed" }, { "ReasonType", reasonType } });
            string reasonId = reasons.GetModel(reasonType).Rows[0]["id"].ToString();
            Ok("ParkInfo/ExecReasonInfo", new JObject { { "ReasonID", reasonId }, { "Status", "0" }, { "Reason", "barrier jammed" }, { "ReasonType", reasonType } });
            Assert.Equal("barrier jammed", reasons.GetModel(reasonType).Rows[0]["Reason"]);
            Ok("ParkInfo/ExecReasonInfo", new JObject { { "ReasonID", reasonId }, { "Status", "1" } });
            Assert.Empty(reasons.GetModel(reasonType).Rows);
        }

        [Theory]
        [InlineData("rateinfolist1", "")]
        [InlineData("rateinfolist2", "0")]
        [InlineData("areakd1", "")]
        [InlineData("areakd2", "0")]
        [InlineData("specialrateinfoone", "")]
        [InlineData("specialrateoneconninfo", "0")]
        [InlineData("devconndevinfo", "")]
        [InlineData("ledinfo", "0")]
        [InlineData("devlimitinfo", "")]
        [InlineData("controlcard", "")]
        [InlineData("pcinfo", "0")]
        [InlineData("paystation", "")]
        [InlineData("pcplateidentify", "")]
        [InlineData("devsetting", "")]
        [InlineData("fetedayinfo", "")]
        [InlineData("restdayinfo", "")]
        [InlineData("T_PAK_RatePlateColor", "")]
        [InlineData("ReasonInfo", "")]
        public void ParkInfo_GetListLoad_AnswersTheListForEachScreen(string api, string json)
        {
            // Only a non-null array is checked, for the seed park; json is "0" or empty as each
            // list expects.
            Assert.NotNull(ListLoad(api, json, "P0001"));
        }

        [Fact]
        public void FailureReplies_OfPayStationsExtraPaymentsCurrenciesAndParkInfo()
        {
            string unknown = K + "-NOSUCH";
            // A station save without a serial fails with the model message. The direct classes
            // answer an unknown serial or id with an empty list, null, an empty string or false,
            // and AddFaultMsg sets faultId to "".
            Fail(server.PostJson("api/PayStation/Update", new JObject { { "devName", "no serial" } }), "获取自助设备Model失败");
            Assert.Empty(new PsBll.PayStation_Register().Register(unknown, "v1"));
            Assert.Null(new PsBll.PayStation_BaseConfig().GetBaseConfig(unknown, true));
            Assert.Equal("", new PsBll.PayStation_ParkingSpaces().ParkingSpaces(unknown));
            Assert.False(new PsBll.PayStation_State().State(unknown, "busy"));
            Assert.False(new PsBll.PayStation_State().AddFaultMsg(new ErrorFaultMsg.Fault { moduleName = "printer" }, unknown, out string faultId));
            Assert.Equal("", faultId);

            // id 2147483647 (int.MaxValue) matches no item, so the save fails with the insert
            // message. A non-numeric price fails earlier, when the model is built.
            Fail(server.PostJson("api/ExtraPayment/Update", new JObject { { "id", "2147483647" }, { "name", "x" }, { "price", "1" } }), "缴费项信息插入失败");
            Fail(server.PostJson("api/ExtraPayment/Update", new JObject { { "name", "x" }, { "price", "abc" } }), "获取缴费项Model失败");

            // UpdateConfig without a CurrencyName fails, as do denominations for a missing
            // currency id and a read by an unknown currency name.
            Fail(server.PostJson("api/CurrencyPro/UpdateConfig", new JObject { { "MainSymbol", "$" } }), "Set failed");
            Fail(server.PostJson("api/CurrencyPro/UpdateDenomination", new JObject { { "CurrencyID", "2147483647" }, { "type", "R" }, { "currencyType", "note" }, { "isAvailable", "1" }, { "denomination", "5" } }),
                "Denomination set failed, please check up！");
            Fail(server.PostJson("api/CurrencyPro/GetDenominationModel", new JObject { { "CurrencyName", unknown } }), "Denomination Cannot run");

            // Updates and deletes aimed at ids or parks that don't exist each answer 201 with
            // their own message.
            Fail(server.PostJson("api/ParkInfo/ExecFstAreaInfo", new JObject { { "id", "2147483647" } }), "修改失败");
            Fail(server.PostJson("api/ParkInfo/ExecAreaInfo", new JObject { { "id", "2147483647" } }), "修改失败");
            Fail(server.PostJson("api/ParkInfo/ExecReasonInfo", new JObject { { "ReasonID", "2147483647" }, { "Status", "1" } }), "操作失败");
            Fail(server.PostJson("api/ParkInfo/ParkingInfoDeleteByParkID", new JObject { { "ParkID", unknown } }), "删除失败");
            // An api name that GetList_Load doesn't know answers HTTP 404, not a 201 reply.
            Assert.Equal(HttpStatusCode.NotFound, server.Post("api/ParkInfo/GetList_Load", new JObject { { "api", "nosuchlist" }, { "objReq", new JObject() } }.ToString()).StatusCode);
        }
    }
}
