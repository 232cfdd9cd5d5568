/*
 * Exercises the park and system-display business classes directly, not over HTTP, against the
 * database set up for the "server" collection. Each test writes rows under its own fixed keys,
 * such as T-PARK-1, T-OSS or T-SYS, and reads them back through the same business object. The
 * tests cover insert, read, update, delete and paging of parks, one-row-per-park third-party
 * settings, the id-0-inserts rule of the plate colour rate call, and updating a display row by
 * ParkID.
 */
using System.Data;
using Newtonsoft.Json.Linq;
using PMS.BLL.sysSetting;
using PMS.Model.sysSetting;
using Xunit;

namespace PMS.Tests
{
    [Collection("server")]
    public class ParkAndSysShowTests
    {
        /// <summary>
        /// The constructor takes no fixture, so only the collection attribute places these tests
        /// with the shared server setup.
        /// </summary>
        private readonly ParkBusiness parkBusiness = new ParkBusiness();
        private readonly SysShowBusiness sysShowBusiness = new SysShowBusiness();

        [Fact]
        public void ParkRow_IsAddedReadUpdatedAndDeleted()
        {
            // ADD returns the number of rows written, which is 1 here; GetModel, GetList and
            // DeletePark all find the row by its PMSID.
            Assert.Equal(1, parkBusiness.ADD(new Park { name = "North", addr = "127.0.0.1:9001", phone = ":::", PMSID = "T-PARK-1" }));

            Park model = parkBusiness.GetModel("T-PARK-1");
            Assert.Equal("North", model.name);
            model.name = "North gate";
            Assert.True(parkBusiness.Update(model));
            Assert.Equal("North gate", parkBusiness.GetList("T-PARK-1").Tables["Park"].Rows[0]["name"]);

            Assert.True(parkBusiness.DeletePark(new JObject { { "ParkID", "T-PARK-1" } }));
            // After DeletePark the row is gone, so GetModel returns null rather than an empty
            // model.
            Assert.Null(parkBusiness.GetModel("T-PARK-1"));
        }

        [Fact]
        public void ParkList_IsPagedWithTheTotalCount()
        {
            parkBusiness.ADD(new Park { name = "A", PMSID = "T-PAGE-1" });
            parkBusiness.ADD(new Park { name = "B", PMSID = "T-PAGE-2" });
            int total = parkBusiness.GetList().Tables["Park"].Rows.Count;

            // Page 2 of size 2 with an empty PMSID filter is expected to hold one row. The first
            // cell of the second table holds the total over all parks, so it must equal the
            // unpaged row count.
            DataSet page = parkBusiness.GetListByPage(new JObject { { "PMSID", "" } }, 2, 2);
            Assert.Single(page.Tables["Park"].Rows);
            Assert.Equal(total, int.Parse(page.Tables[1].Rows[0][0].ToString()));

            // With -1 for both page arguments and a PMSID filter, the call returns that single
            // park's row.
            DataSet one = parkBusiness.GetListByPage(new JObject { { "PMSID", "T-PAGE-2" } }, -1, -1);
            Assert.Equal("B", one.Tables["Park"].Rows[0]["name"]);
        }

        [Fact]
        public void ThirdPartyConfig_IsKeptOnceAPark()
        {
            // Both calls use the same ParkID. The second replaces the first, so one row remains
            // and it holds key-2. The first table holds the key fields and the second the appid
            // fields.
            parkBusiness.ADD_Other(new JObject { { "AccessKeyId", "key-1" } }, new JObject { { "ParkID", "T-OSS" }, { "appid", "app-1" } });
            parkBusiness.ADD_Other(new JObject { { "AccessKeyId", "key-2" } }, new JObject { { "ParkID", "T-OSS" }, { "appid", "app-2" } });

            DataSet ds = parkBusiness.GetListByParkID_Other("T-OSS");
            Assert.Single(ds.Tables[0].Rows);
            Assert.Equal("key-2", ds.Tables[0].Rows[0]["AccessKeyId"]);
            Assert.Equal("app-2", ds.Tables[1].Rows[0]["appid"]);
        }

        [Fact]
        public void RatePlateColor_IdZeroAddsAndAnIdUpdates()
        {
            // An id of 0 inserts a row. Sending the id read back makes the same call update that
            // row, so the list still has one row and it now holds "yellow".
            Assert.Equal(1, parkBusiness.Add_RatePlateColor_WBM(0, "blue", "CS1", "CS2", "CS3", 0, "", "T-RPC", "color", ""));
            DataTable rows = parkBusiness.GetT_PAK_RatePlateColorList("T-RPC", "1").Tables[0];
            int id = (int)rows.Rows[0]["id"];

            Assert.Equal(1, parkBusiness.Add_RatePlateColor_WBM(id, "yellow", "CS1", "CS2", "CS3", 0, "", "T-RPC", "color", ""));
            rows = parkBusiness.GetT_PAK_RatePlateColorList("T-RPC", "1").Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal("yellow", rows.Rows[0]["plateColor"]);
        }

        [Fact]
        public void SysShowRow_IsAddedReadAndUpdatedByParkID()
        {
            // sysType is seeded as 150 '0' characters. The test then sets the first character to
            // '1' and expects UpdateByParkID to store it.
            Assert.Equal(1, sysShowBusiness.ADD(new SysShow { sysType = new string('0', 150), chgeUserInfo = "0,0", ParkID = "T-SYS" }));

            SysShow model = sysShowBusiness.GetModelByParkID("T-SYS");
            model.sysType = "1" + model.sysType.Substring(1);
            Assert.True(sysShowBusiness.UpdateByParkID(model));
            Assert.Equal('1', sysShowBusiness.GetModelByParkID("T-SYS").sysType[0]);

            // Update, the call that is not by ParkID, is then checked on chgeUserInfo with the
            // same model.
            model.chgeUserInfo = "1,1";
            Assert.True(sysShowBusiness.Update(model));
            Assert.Equal("1,1", sysShowBusiness.GetModelByParkID("T-SYS").chgeUserInfo);
        }
    }
}
