/*
 * Exercises employee, role, permission, menu, feature-flag, client-setting and operator login
 * behaviour end to end. Some steps post JSON to the running server through the shared
 * ServerFixture, and others call the business and data classes directly and then check database
 * rows. Tests that use fixed codes (T1-EMP, T7-OP, id 920201) delete them first. Others build
 * names with Unique so a rerun never meets its own leftovers. Post checks the status code, Rows
 * turns a serialised table into JSON rows, and Row builds the one-row DataTables that the import
 * methods take.
 */
using System;
using System.Data;
using System.Linq;
using MySqlConnector;
using MySqlDAL;
using Newtonsoft.Json.Linq;
using PMS.BLL.sysSetting;
using PMS.BLL.UserActions;
using PMS.BLL.userInfoSetting;
using PMS.Common;
using PMS.Model.sysSetting;
using PMS.Model.userInfoSetting;
using Xunit;

namespace PMS.Tests
{
    /// <summary>
    /// xUnit runs classes of the same collection one after another and hands them the same
    /// ServerFixture, so these tests never hit the server at the same time as the other classes in
    /// "server".
    /// </summary>
    [Collection("server")]
    public class UserAndPermissionTests
    {
        /// <summary>
        /// Shared server wrapper; each request goes through its PostJson with a path relative to
        /// the server root.
        /// </summary>
        private readonly ServerFixture server;
        /// <summary>
        /// xUnit builds a new class instance for every test, so these business objects are fresh in
        /// each test.
        /// </summary>
        private readonly EmploymentsBusiness empBusiness = new EmploymentsBusiness();
        private readonly PMS.BLL.userInfoSetting.EmploymentPowInfo powInfo = new PMS.BLL.userInfoSetting.EmploymentPowInfo();

        public UserAndPermissionTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID, e.g. "T2-" becomes something like
        /// "T2-3f9a1c0b" (11 characters), which keeps names short but unlikely to repeat.
        /// </summary>
        private static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private JObject Post(string path, JObject body, string code = "200")
        {
            JObject res = server.PostJson("api/" + path, body);
            Assert.True(code == res["statusCode"].ToString(), path + ": " + res);
            return res;
        }

        /// <summary>statusMsg holds a serialised DataTable.</summary>
        private static JArray Rows(JObject res)
        {
            // Throws if statusMsg is not a JSON array, so callers use it only on endpoints that
            // return a table. LoadSetting returns an object and is read without it.
            return JArray.Parse(res["statusMsg"].ToString());
        }

        private static bool Has(string sql, params MySqlParameter[] parameters)
        {
            // Used with "select count(1)" queries, so it answers whether at least one matching row
            // exists.
            return DbHelperMySQL.Exists(sql, parameters);
        }

        /// <summary>
        /// Builds a table with one column per pair and adds one row of the values in the same
        /// order. The returned row stays attached to that table.
        /// </summary>
        private static DataRow Row(params (string Name, object Value)[] cols)
        {
            DataTable table = new DataTable();
            foreach (var col in cols)
            {
                // The column type is taken from the value's runtime type, so 920201 makes an Int32
                // column and "0" a string one. A null value would throw here.
                table.Columns.Add(col.Name, col.Value.GetType());
            }
            return table.Rows.Add(cols.Select(c => c.Value).ToArray());
        }

        private static JObject Emp(string code, string name, string pwd, int areaType)
        {
            // The password is sent twice so the confirmation matches. uRole_id is "0", which the
            // first test expects the server to replace with a default role.
            return new JObject { { "uCode", code }, { "uName", name }, { "txtbUPwd", pwd }, { "txtbUVPwd", pwd },
                { "uRole_id", "0" }, { "uAreaType", areaType.ToString() }, { "isAdmin", "0" }, { "RoleID", "" } };
        }

        [Fact]
        public void Employee_IsAddedWithDefaultsLogsInIsUpdatedAndDeleted_ButNot001()
        {
            // Ensures at least one role exists, because the default role is read from the first
            // row of the unfiltered role list.
            EmpRoleBusiness roles = new EmpRoleBusiness();
            if (!roles.Exists("T1-role")) roles.Add(new EmpRole { name = "T1-role" });
            int defaultRole = int.Parse(roles.GetList("", "").Tables["EmpRole"].Rows[0]["id"].ToString());
            // Removes a T1-EMP left over from an earlier failed run, so the add below starts
            // clean.
            empBusiness.Delete("T1-EMP");

            Post("EmploymentsPro/BtnAddEmp_Click", Emp("T1-EMP", "Clerk", "abc123", 1));
            Assert.Equal(defaultRole, empBusiness.GetModel("T1-EMP").uRole_id);
            PMS.Model.userInfoSetting.EmploymentPowInfo pow = powInfo.GetModel("T1-EMP");
            // Area type 1 is expected to produce these three power strings. The update below uses
            // area type 0 and expects special to fall back to all zeros.
            Assert.Equal(("0000000000", "1111111111", "1000000000"), (pow.sysMsg, pow.dayCash, pow.special));
            Assert.Contains(Rows(Post("EmploymentsPro/GetList", new JObject())), r => (string)r["uCode"] == "T1-EMP");
            // Logging in with the new password proves the account works through the login
            // endpoint, and the response carries the employee's name.
            JObject login = Post("Login/LoginPro", new JObject { { "username", "T1-EMP" }, { "password", "abc123" } });
            Assert.Equal("Clerk", login["AdminName"].ToString());

            Post("EmploymentsPro/BtnUpdateEmp_Click", Emp("T1-EMP", "Clerk 2", "xyz789", 0));
            Employments model = empBusiness.GetModel("T1-EMP");
            Assert.Equal(("Clerk 2", "xyz789"), (model.uName, model.uPwd));
            Assert.Equal("0000000000", powInfo.GetModel("T1-EMP").special);

            Post("EmploymentsPro/BtnDeleteEmp_Click", new JObject { { "uCode", "T1-EMP" } });
            Assert.False(empBusiness.Exists("T1-EMP"));

            // Deleting the built-in "001" account must be refused with status 201 and this
            // message, and the row must survive.
            JObject refused = Post("EmploymentsPro/BtnDeleteEmp_Click", new JObject { { "uCode", "001" } }, "201");
            Assert.Equal("超级管理员不可以删除", refused["statusMsg"].ToString());
            Assert.True(empBusiness.Exists("001"));
        }

        [Fact]
        public void PermissionGroupAndImportedPowerRows_AreWrittenAndRead()
        {
            ParkPmtBusiness pmt = new ParkPmtBusiness();
            string name = Unique("T2-");
            // Add returns the new id. The later assertions expect GetPmtId to find the same id by
            // name and Delete to report one affected row.
            int id = pmt.Add(new ParkPmt { name = name, remark = "r1" });
            Assert.True(id > 0 && pmt.Exists(name));
            Assert.Equal(id, pmt.GetPmtId(name));
            Assert.True(pmt.Update(new ParkPmt { id = id, name = name + "b", remark = "r2" }));
            Assert.Equal("r2", pmt.GetList(name + "b").Tables["ParkPmt"].Rows[0]["remark"]);
            Assert.Equal(1, pmt.Delete(id));
            Assert.False(pmt.Exists(name + "b"));

            Assert.True(pmt.AddWebFunctionPower(Row(("ParentID", name), ("Title", name), ("Perms", "t2:perm"))));
            Assert.Contains(pmt.GetWebFunctionPower().AsEnumerable(), r => (string)r["Title"] == name);
            // Id 920201 is supplied explicitly rather than generated, so any row from a previous
            // run is removed first to avoid a duplicate.
            DbHelperMySQL.ExecuteSql("delete from WebPower where Id=920201");
            Assert.True(pmt.AddWebPower(Row(("Id", 920201), ("Pid", "0"), ("Title", name))));
            // The role row links to the page through RolePages holding the page id as text.
            Assert.True(pmt.AddWebPower_Role(Row(("RoleID", name), ("RoleName", name), ("RolePages", "920201"), ("Status", 1))));
            Assert.True(Has("select count(1) from WebPower where Id=920201 and Title=@t", new MySqlParameter("@t", name)));
            Assert.True(Has("select count(1) from WebPower_Role where RoleID=@t and RolePages='920201'", new MySqlParameter("@t", name)));

            // The cashier tables are filled with plain SQL and then read back through the business
            // getters, so only the read path is under test here.
            DbHelperMySQL.ExecuteSql("insert into WebPower_Cashier(Title) values (@t)", new MySqlParameter("@t", name));
            DbHelperMySQL.ExecuteSql("insert into WebPower_Role_Cashier(RoleID,RoleName) values (@t,@t)", new MySqlParameter("@t", name));
            Assert.Contains(pmt.GetWebPower_Cashier().AsEnumerable(), r => (string)r["Title"] == name);
            Assert.Contains(pmt.GetWebPower_Role_Cashier().AsEnumerable(), r => (string)r["RoleID"] == name);
        }

        [Fact]
        public void WebMenu_IsAddedListedUpdatedAndDeleted()
        {
            string title = Unique("T3-");
            JObject menu = new JObject { { "userId", "001" }, { "title", title }, { "pid", "0" }, { "index", "/t3" }, { "KindDegree", "1" } };
            // A body without "id" adds a menu; the same body with "id" set updates it below.
            Post("WebPowerList/MenuNewProcess", menu);
            JObject listBody = new JObject { { "userId", "001" }, { "lan", "" } };
            // Single fails on zero or several matches; the unique title guarantees exactly one.
            JToken added = Rows(Post("WebPowerList/GetPageListNew", listBody)).Single(r => (string)r["Title"] == title);
            int id = (int)added["Id"];

            menu["id"] = id;
            menu["WebName_EN"] = title + " EN";
            Post("WebPowerList/MenuNewProcess", menu);
            // With lan "en-US" the list is expected to report WebName_EN in the Title field, which
            // is how the English name set above is checked.
            listBody["lan"] = "en-US";
            Assert.Equal(title + " EN", (string)Rows(Post("WebPowerList/GetPageListNew", listBody)).Single(r => (int)r["Id"] == id)["Title"]);

            Post("WebPowerList/DeleteMenu", new JObject { { "userId", "001" }, { "id", id.ToString() } });
            Assert.DoesNotContain(Rows(Post("WebPowerList/GetPageListNew", listBody)), r => (int)r["Id"] == id);
        }

        [Fact]
        public void FunctionPowers_AreListedByParentInTheAskedLanguage()
        {
            ParkPmtBusiness pmt = new ParkPmtBusiness();
            string parent = Unique("T4-");
            // Both rows share a unique parent, so the filtered list should hold exactly these two.
            pmt.AddWebFunctionPower(Row(("ParentID", parent), ("Title", "新增"), ("WebName_EN", "Add"), ("Perms", "t4:add")));
            pmt.AddWebFunctionPower(Row(("ParentID", parent), ("Title", "删除"), ("WebName_EN", "Delete"), ("Perms", "t4:del")));

            JObject res = Post("WebFunctionPowerList/Function_GetListByPage", new JObject { { "userId", "001" }, { "lan", "en-US" }, { "ParentID", parent } });
            Assert.Equal(2, (int)res["totalCount"]);
            // In English the titles come back as the WebName_EN values, and the assertion expects
            // them in insertion order.
            Assert.Equal(new[] { "Add", "Delete" }, Rows(res).Select(r => (string)r["Title"]));
        }

        [Fact]
        public void WebRole_IsAddedUpdatedAndDisabled()
        {
            string roleId = Unique("T5-");
            JObject body = new JObject { { "userId", "001" }, { "isAdd", "1" }, { "RoleID", roleId }, { "RoleName", roleId + " cashier" }, { "RolePages", "1,2" } };
            // A fresh request on every call, so each assertion sees the current state. It fails
            // once two roles match, which is why it is not used after the second add.
            Func<JToken> role = () => Rows(Post("WebRoleList/GetPageListNew", new JObject { { "userId", "001" }, { "RoleName", roleId } })).Single();

            // isAdd selects the action: "1" adds, "0" updates the pages and "2" disables the role,
            // setting Status to 0.
            Post("WebRoleList/RoleProcess", body);
            Assert.Equal(("1,2", 1), ((string)role()["RolePages"], (int)role()["Status"]));

            body["isAdd"] = "0";
            body["RolePages"] = "1,2,3";
            Post("WebRoleList/RoleProcess", body);
            Assert.Equal("1,2,3", (string)role()["RolePages"]);

            body["isAdd"] = "2";
            Post("WebRoleList/RoleProcess", body);
            Assert.Equal(0, (int)role()["Status"]);

            body["isAdd"] = "1";
            // The new role keeps the same RoleName, so the name filter now matches both. A page
            // size of 1 returns one row while totalCount still reports 2.
            body["RoleID"] = roleId + "B";
            Post("WebRoleList/RoleProcess", body);
            JObject page = Post("WebRoleList/GetPageListNew", new JObject { { "userId", "001" }, { "RoleName", roleId }, { "page", 1 }, { "pageSize", 1 } });
            Assert.Equal((1, 2), (Rows(page).Count, (int)page["totalCount"])); // the count of every matching role, not of the page
        }

        [Fact]
        public void FeatureFlags_SavedAreLoadedBack()
        {
            SysShowBusiness sysShow = new SysShowBusiness();
            if (sysShow.GetModelByParkID("T6-SYS") == null)
            {
                // The row is created only once, with 150 zero characters. Both saves below are
                // expected to keep exactly that length.
                sysShow.ADD(new SysShow { sysType = new string('0', 150), chgeUserInfo = "0,0", ParkID = "T6-SYS" });
            }

            Post("MySetting/SaveSetting", new JObject { { "ParkID", "T6-SYS" }, { "SeachType", "1" }, { "SysType", "5,7" },
                { "camera", "1" }, { "LEDPay", "0" }, { "LEDSpaces", "1" }, { "gate", "0" }, { "LEDShow", "1" },
                { "TicketMode", "0" }, { "Nation", "1" }, { "Guide", "0" }, { "UploadSetType", "1,3" } });
            Assert.Equal(150, sysShow.GetModelByParkID("T6-SYS").sysType.Length);

            // Here statusMsg is a JSON object rather than a serialised table, so it is cast
            // directly instead of going through Rows.
            JObject flags = (JObject)Post("MySetting/LoadSetting", new JObject { { "ParkID", "T6-SYS" }, { "SeachType", "1" } })["statusMsg"];
            // The loaded list holds more positions than the posted "5,7", so the other flags sent
            // are expected to be kept inside the same sysType string.
            Assert.Equal("5,7,8,13,17,39,79,130", flags["SysType"].ToString());
            Assert.Equal(("1", "0", "1", "1,3"), (flags["camera"].ToString(), flags["gate"].ToString(), flags["Nation"].ToString(), flags["UploadSetType"].ToString()));

            // a flag left out is saved as 0 and the others keep their places
            Post("MySetting/SaveSetting", new JObject { { "ParkID", "T6-SYS" }, { "SeachType", "1" }, { "SysType", "5,7" },
                { "camera", "1" }, { "LEDPay", "0" }, { "LEDSpaces", "1" }, { "gate", "0" }, { "TicketMode", "0" }, { "Nation", "1" }, { "Guide", "0" } });
            // This second save omits LEDShow and UploadSetType.
            Assert.Equal(150, sysShow.GetModelByParkID("T6-SYS").sysType.Length);
            flags = (JObject)Post("MySetting/LoadSetting", new JObject { { "ParkID", "T6-SYS" }, { "SeachType", "1" } })["statusMsg"];
            Assert.Equal(("0", "1", "0"), (flags["LEDShow"].ToString(), flags["Nation"].ToString(), flags["Guide"].ToString()));
        }

        [Fact]
        public void ClientModel_IsSetAndReadByClientType()
        {
            string clientType = Unique("T6-");
            // Two writes for the same client type: the read below expects a single row holding the
            // second model, so a repeat overwrites rather than adds.
            Post("MySetting/UpdateClientSetting", new JObject { { "clientType", clientType }, { "Model", "M-1" } });
            Post("MySetting/UpdateClientSetting", new JObject { { "clientType", clientType }, { "Model", "M-2" } });

            JObject res = Post("MySetting/GetClientSettingModel", new JObject { { "clientType", clientType } });
            Assert.Equal("M-2", (string)Rows(res).Single()["Model"]);
        }

        private void AddOperator(string code, string pwd)
        {
            // Deletes first so the add cannot hit an existing code. The power update then sets
            // dayCash, which LogIn returns as the first part of the power string.
            empBusiness.Delete(code);
            empBusiness.Add(new Employments { uCode = code, uName = code, uPwd = pwd, uPhoto = "", RoleID = "" });
            powInfo.Update(new PMS.Model.userInfoSetting.EmploymentPowInfo { uCode = code, dayCash = "1111111111" });
        }

        private static void AddStation(string pcAdr, string devType)
        {
            MySqlDAL.hardwareSetting.PcInfo pcInfo = new MySqlDAL.hardwareSetting.PcInfo();
            // The station is added only when the address is not yet known, so reruns reuse it
            // under park P0001.
            if (pcInfo.GetModel(pcAdr, "") == null)
            {
                pcInfo.Add(new PMS.Model.hardwareSetting.PcInfo { pcAdr = pcAdr, ParkID = "P0001", DevType = devType });
            }
        }

        [Fact]
        public void Operator_LogsInAtAStationAndOut()
        {
            AddOperator("T7-OP", "pw7777");
            AddStation("T7-PC", "PC");
            AddStation("T7-PM8", "PM8");
            UserAccess access = new UserAccess();

            // LogIn returns null on success. At a "PC" station the power is dayCash, a bar, then
            // the trimmed sysType of the default SysShow row.
            Assert.Null(access.LogIn("T7-PC", "T7-OP", "pw7777", out string power));
            Assert.Equal("1111111111|" + new SysShowBusiness().GetModel().sysType.Trim(), power);
            // At a "PM8" station the same operator gets just "0".
            Assert.Null(access.LogIn("T7-PM8", "T7-OP", "pw7777", out power));
            Assert.Equal("0", power);
            Assert.Null(access.LogOut("T7-OP", "pw7777", "shift end"));

            // Both calls are expected to log to LoginLog, with the logout reason appended after
            // "LoginOut:".
            Assert.True(Has("select count(1) from LoginLog where uCode='T7-OP' and theAction='Login System'"));
            Assert.True(Has("select count(1) from LoginLog where uCode='T7-OP' and theAction='LoginOut:shift end'"));
        }

        [Fact]
        public void Operator_WrongPassword_IsRefusedInChineseOrEnglish()
        {
            AddOperator("T7-WR", "pw8888");
            UserAccess chs = new UserAccess();
            // A wrong password gives code 80002 on login and 90002 on logout.
            UserActionsError err = chs.LogIn("T7-PC", "T7-WR", "wrong", out _);
            Assert.Equal(("80002", "密码错误！"), (err.ErrorCode, err.ErrorMsg));
            Assert.Equal("90002", chs.LogOut("T7-WR", "wrong", "x").ErrorCode);

            try
            {
                // A new UserAccess is built after the language switch. The finally block puts
                // LanguageType back to "1" even if an assertion fails, so later code does not run
                // with English messages.
                SettingsOperate.GetSettings().LanguageType = "2";
                UserAccess en = new UserAccess();
                Assert.Equal("The Password is not correct！", en.LogIn("T7-PC", "T7-WR", "wrong", out _).ErrorMsg);
                Assert.Equal("The Password is not correct！", en.LogOut("T7-WR", "wrong", "x").ErrorMsg);
            }
            finally
            {
                SettingsOperate.GetSettings().LanguageType = "1";
            }
        }
    }
}
