/*
 * Integration tests run the park system's push, payment, report and statement code against a local
 * HTTP platform and a shared MySQL database, then check the captured requests and the rows
 * written. LoopbackStand listens on a free loopback port, records each request on a background
 * loop and replies with whatever its replaceable Answer delegate returns, so each test scripts the
 * platform's replies before calling the sender. PushTests seeds park config rows whose URLs point
 * at that stand in its constructor. Its Dispose restores the static PushBase.sysType flag string,
 * closes the stand and deletes the seeded rows. The "server" collection keeps these tests from
 * running in parallel with each other, because they share statics and database rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using FubarDev.FtpServer;
using FubarDev.FtpServer.AccountManagement;
using FubarDev.FtpServer.FileSystem.DotNet;
using Microsoft.Extensions.DependencyInjection;
using MySqlDAL;
using Newtonsoft.Json.Linq;
using PMS.BLL.otherSysInteface;
using PMS.Common;
using PMS.Model.areaSetting;
using PMS.Model.parkCharges;
using Xunit;
using PI = PMS.Model.PushInfo;
using SG = PMS.BLL.otherSysInteface.PushToSingapore;
using TS = PMS.BLL.ThirdService;

namespace PMS.Tests
{
    /// <summary>A platform on a loopback port: records the requests, answers Answer(request) (a body, bytes or an HTTP status).</summary>
    public sealed class LoopbackStand : IDisposable
    {
        /// <summary>
        /// One captured request. Path and query are split out of the URL, and the body is read to
        /// the end as text.
        /// </summary>
        public sealed record Req(string Path, string Query, NameValueCollection Headers, string Body)
        {
            /// <summary>
            /// Parsed again on every access as a URL-encoded form, so the same request can be read
            /// as a form or as JSON.
            /// </summary>
            public NameValueCollection Form => HttpUtility.ParseQueryString(Body);
            /// <summary>
            /// Throws when the body is not JSON; inside Answer that becomes a 500 reply, and in a
            /// test it fails the assertion.
            /// </summary>
            public JObject Json => JObject.Parse(Body);
        }

        /// <summary>
        /// Carries success values under several key names at once (code, resultCode, noSense,
        /// payStatus, data.state), so one default reply serves all the different senders these
        /// tests call.
        /// </summary>
        public const string Ok = "{\"code\":\"200\",\"resultCode\":\"200\",\"noSense\":\"1\",\"payStatus\":\"1\",\"data\":{\"state\":\"NORMAL\"}}";
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Written by the listener loop and read by the test thread, so every access takes a lock
        /// on it.
        /// </summary>
        private readonly List<Req> got = new List<Req>();
        /// <summary>
        /// Field initializers run before the constructor, so Url already has its port when the
        /// prefix is registered.
        /// </summary>
        public readonly int Port = FreePort();
        /// <summary>
        /// Read anew for each request, so a test that reassigns it mid-test changes only later
        /// replies. An int becomes the status code with an empty body, a byte[] is sent raw, a
        /// string is sent as UTF-8, and anything else sends an empty body.
        /// </summary>
        public Func<Req, object> Answer = r => Ok;
        public string Url => "http://127.0.0.1:" + Port;

        public LoopbackStand()
        {
            // HttpListener prefixes must end in a slash; this one catches every path on the port.
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            // Runs on the thread pool until Next returns null, which happens once Dispose closes
            // the listener.
            Task.Run(() =>
            {
                // Response.Close sits in the loop's step part, so each reply is sent only after
                // its body has been written.
                for (HttpListenerContext c; (c = Next()) != null; c.Response.Close())
                {
                    var r = new Req(c.Request.Url.AbsolutePath, c.Request.Url.Query, c.Request.Headers, new StreamReader(c.Request.InputStream).ReadToEnd());
                    // Recorded before Answer runs, so Last still finds a request whose answer
                    // threw.
                    lock (got) got.Add(r);
                    object a;
                    // Any exception from a scripted answer, such as Json on a form body, turns
                    // into HTTP 500 rather than ending the loop.
                    try { a = Answer(r); } catch { a = 500; }
                    // For example, the 401 in the Singapore test sets the status, and the body is
                    // empty because an int is neither byte[] nor string.
                    if (a is int status) c.Response.StatusCode = status;
                    c.Response.OutputStream.Write(a as byte[] ?? Encoding.UTF8.GetBytes(a as string ?? ""));
                }
            });
        }

        /// <summary>
        /// GetContext throws after the listener is closed; mapping that to null ends the loop
        /// quietly.
        /// </summary>
        private HttpListenerContext Next() { try { return listener.GetContext(); } catch { return null; } }

        /// <summary>
        /// Binding port 0 lets the OS choose a free port. The probe is stopped so that HttpListener
        /// or the FTP server can bind the same number.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Returns a snapshot copy taken under the lock. Matching is by path suffix, so "" matches
        /// every request.
        /// </summary>
        public Req[] All(string pathEnd) { lock (got) return got.Where(r => r.Path.EndsWith(pathEnd)).ToArray(); }

        // the latest request to a path ending so (and matching), waiting up to 5 s for fire-and-forget senders
        public Req Last(string pathEnd, Func<Req, bool> match = null)
        {
            // Sleep is in the step part, so the first check happens at once. The latest match
            // wins, so a path hit twice yields the second request.
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
                if (All(pathEnd).LastOrDefault(x => match == null || match(x)) is Req r) return r;
            // Fails the test with the path that never received a request.
            throw new Xunit.Sdk.XunitException("no request to " + pathEnd);
        }

        /// <summary>
        /// Closing the listener makes the pending GetContext throw, which stops the background
        /// loop.
        /// </summary>
        public void Dispose() => listener.Close();
    }

    /// <summary>Pushes, password-free payments, reports, Singapore gateway, push records, VIP points, UnionPay statements, web services.</summary>
    [Collection("server")]
    public class PushTests : IDisposable
    {
        /// <summary>
        /// In and out times are 150 minutes apart, which matches leaveTm = 150 in Rec and the
        /// park_duration the VIP server receives.
        /// </summary>
        private const string P = "T14P", In = "T10A14I", Out = "T10B14O", Plate = "粤T14001", Sn = "T14S1", T0 = "2024-05-01 08:00:00", T1 = "2024-05-01 10:30:00";
        private static readonly DateTime InTm = DateTime.Parse(T0), OutTm = DateTime.Parse(T1);
        /// <summary>
        /// The process id in the folder name keeps separate test processes from sharing image and
        /// FTP folders.
        /// </summary>
        private static readonly string Tmp = Path.Combine(Path.GetTempPath(), "t14-" + Environment.ProcessId), Img = Tmp + "/img";
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own port and its
        /// own capture list.
        /// </summary>
        private readonly LoopbackStand web = new LoopbackStand();
        /// <summary>
        /// Saves the global flag string, since tests overwrite PushBase.sysType and Dispose must
        /// put it back.
        /// </summary>
        private readonly string flags = PushBase.sysType;

        // the park's platform config (first InvoiceInfo row), OSS bucket, flags, the mutual-aid platform, entry (gate 3, intercom) and exit lanes
        public PushTests(ServerFixture server)
        {
            // Clears leftovers from an aborted earlier run before inserting, because the inserts
            // reuse fixed keys.
            Clean();
            // The entry lane's callIp is the stand's host:port, which is where the intercom
            // snapShot request lands. tckDevAdr 3 and 4 reach the Singapore requests as gateId for
            // the entry and exit lanes.
            X($"insert into InvoiceInfo(id,ParkID,park_code,appid,appsecret,url,invoice_url,SingaporeUrl,username,password,ImgPath) values(-14,'{P}','PC14','APP14','SEC14','{web.Url}/zh','{web.Url}/inv','{web.Url}/sg','sgu','sgp','{Img}');"
                + $"insert into OSSInfo(ParkID,Endpoint,BucketName) values('{P}','oss.t14','bkt');insert into SysShow(sysType,ParkID) values('{Flags(114)}','{P}');"
                + $"insert into PushServerInfo(ServerID,Url,AddMessage1,AddMessage3) values('SR104','{web.Url}/hztc','hzuser','HZ14');"
                + $"insert into DevConnDevInfo(devAdr,devName,ParkID,devTag,tckDevAdr,callIp) values('{In}','In14','{P}','1','3','127.0.0.1:{web.Port}'),('{Out}','Out14','{P}','2','4','')");
        }

        public void Dispose()
        {
            // Restored before the cleanup runs, so a failed test does not leave its flags for the
            // next test.
            PushBase.sysType = flags;
            web.Dispose();
            Clean();
            // Recursive delete also removes the FTP root, the downloaded statement and saved
            // images.
            if (Directory.Exists(Tmp)) Directory.Delete(Tmp, true);
        }

        /// <summary>
        /// Deletes by the park id, the server ids SR104 and T14SV, the two lane addresses and
        /// T14-prefixed keys, so only rows these tests create are touched. This includes the ETC
        /// state that ZHpost writes into AllCdInfo.
        /// </summary>
        private static void Clean() => X(string.Concat("InvoiceInfo OSSInfo SysShow AllCdInfo".Split(' ').Select(t => $"delete from {t} where ParkID='{P}';"))
            + string.Concat("PushOperateInfo PushParkInfo PushInfoDetail PushInfoDetailHis PushServerInfo".Split(' ').Select(t => $"delete from {t} where ServerID in ('SR104','T14SV');"))
            + $"delete from DevConnDevInfo where devAdr in ('{In}','{Out}');delete from AddMonToTmpDealTemp where serialNum like 'T14%';delete from AreaKd2 where name like 'T14-%'");

        /// <summary>
        /// Several statements separated by semicolons go through one call, as Clean and the
        /// constructor rely on.
        /// </summary>
        private static void X(string sql) => DbHelperMySQL.ExecuteSql(sql);
        private static object Q(string sql) => DbHelperMySQL.GetSingle(sql);
        /// <summary>
        /// Each row's values are joined with spaces and rows with "|". A NULL column prints as
        /// empty text, which gives the double space in "T14U3  3".
        /// </summary>
        private static string Rows(string sql) => string.Join("|", DbHelperMySQL.Query(sql).Tables[0].Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
        /// <summary>
        /// Builds a 150-character string of '0' with '1' at each listed index; Flags() is all zeros
        /// and turns every platform off.
        /// </summary>
        private static string Flags(params int[] on) => new string(Enumerable.Range(0, 150).Select(i => on.Contains(i) ? '1' : '0').ToArray());
        private static string Md5(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
        /// <summary>
        /// DateTime.Parse gives an unspecified kind, which DateTimeOffset treats as local time, so
        /// expected seconds follow the machine's time zone like the sender's do.
        /// </summary>
        private static long Unix(DateTime t) => new DateTimeOffset(t).ToUnixTimeSeconds();
        /// <summary>
        /// Joins the values of the space-separated keys with "|"; a missing key contributes empty
        /// text, as with exitQRCode at the Singapore session check.
        /// </summary>
        private static string Pick(object o, string keys) => string.Join("|", keys.Split(' ').Select(k => o is NameValueCollection f ? f[k] : ((JToken)o)[k]?.ToString()));
        private JObject J(string path) => web.Last(path).Json;
        private NameValueCollection F(string path) => web.Last(path).Form;
        /// <summary>
        /// Every leave-pay call goes to one path and is told apart by cmd; its body field is a JSON
        /// string that has to be parsed a second time.
        /// </summary>
        private JObject Wx(string cmd) => JObject.Parse(web.Last("/call_wx_leavePay", r => r.Json["cmd"] + "" == cmd).Json["body"] + "");

        // ZhaoHang's signature: MD5 of the non-empty fields but sign, ordinal by name, as k=v&..., spaces dropped, then the secret
        private static void AssertSigned(NameValueCollection f) => Assert.Equal(
            Md5(string.Join("&", f.AllKeys.Where(k => k != "sign" && f[k] != "").OrderBy(k => k, StringComparer.Ordinal).Select(k => k + "=" + f[k].Replace(" ", ""))) + "SEC14"), f["sign"]);

        /// <summary>
        /// Amounts 10 due, 8 paid and 2 in coupons appear as 1000/800/200 on platforms that take
        /// cents and as 10/8 or 8.00/2.00 on the others. UploadDownURL points the cloud calls at
        /// the stand.
        /// </summary>
        private TmpCdInOutInfoTemp Rec() => new TmpCdInOutInfoTemp
        {
            parkId = P, inCarNo = Plate, outCarNo = Plate, serialNum = Sn, inDevAdr = In, outDevAdr = Out, inTm = InTm, outTm = OutTm, shouldPay = 10m, realPay = 8m,
            ptickets = 2m, leaveTm = 150, freeCount = 50, maxNum = 100, UploadDownURL = web.Url + "/cloud/Upload.asmx"
        };

        /// <summary>
        /// Same serial as Rec. AddMonId B14 shows up as order number T14P_B14 and as billId B14 in
        /// the payment pushes.
        /// </summary>
        private static AddMonToTmpDealTemp Pay() => new AddMonToTmpDealTemp
        {
            AddMonId = "B14", cd_id = "T14CARD", serialNum = Sn, addMonLater = 10m, addMonReal = 8m, ptickets = 2m, AddMsg = InTm, AddMsg3 = T1, AddMsg4 = "0", Remark = "3", ParkId = P
        };

        [Fact]
        public void CarInAndOut_ArePushedToEachFlaggedPlatform_NothingWithFlagsOff()
        {
            X($"insert into AddMonToTmpDealTemp(serialNum,addMonLater,addMonReal,ptickets,addMonUserCode,AddMsg3,Remark) values('{Sn}',10,8,2,'001','{T1}','1')");
            // With every flag off, none of the three steps may send anything.
            PushBase.sysType = Flags();
            foreach (string step in new[] { "in", "out", "pay" }) PushBase.ZHpost(Rec(), step, "T14", 0, Pay());
            // An absence cannot be polled for, so a fixed wait gives the asynchronous senders time
            // to misbehave before the check.
            Thread.Sleep(500);
            Assert.Empty(web.All(""));

            PushBase.sysType = Flags(66, 83, 100, 103, 104, 114);
            PushBase.ZHpost(Rec(), "out", "T14");
            NameValueCollection zh = F("/zh/api/Outdata");
            // Times are sent as Unix seconds and money as two-decimal strings, and the form must
            // also carry a valid signature.
            Assert.Equal($"PC14|10|11|{Plate}|{Sn}|{Unix(InTm)}|{Unix(OutTm)}|8.00|2.00", Pick(zh, "park_code in_code out_code vpl_number record_id in_time out_time total_realPay total_couponPay"));
            AssertSigned(zh);
            Assert.Equal($"{Plate}|Out14|{T1}|1000|200", Pick(J("/zh/hbpsOutparkFlow"), "plateNo leavePlace arriveTime accountReceivable couponAmount"));
            Assert.Equal($"ParkingOut|HZ14|{Plate}|{T0}|{T1}|10|8", Pick(J("/hztc")["content"], "eventType parkId plate inDatetime outDatetime orderPayment totalPayment"));
            Assert.Equal($"{Plate}|{Out}|1000|800", Pick(Wx("carout"), "plateNo exitCode shouldPay actualPay"));

            PushBase.ZHpost(Rec(), "in", "T14"); // also to WeChat and CMB; a no-sense answer marks the car's ETC state
            Assert.Equal($"10|{Plate}|{Unix(InTm)}", Pick(F("/zh/api/Indata"), "in_code vpl_number in_time"));
            // freeBerthNum 50 comes from Rec's freeCount.
            Assert.Equal($"In14|{T0} {Plate}|{Sn} {Plate}|{T0} ParkingIn|{T0} {In}|50", Pick(J("/hbpsInparkFlow"), "entryPlace entryTime") + " " + Pick(J("/EntryVehicle"), "plate serialNum") + " "
                + Pick(J("/CMB/Indata"), "plate InTime") + " " + Pick(J("/hztc")["content"], "eventType inDatetime") + " " + Pick(Wx("carin"), "entryCode freeBerthNum"));
            string etc = null;
            // The ETC state is written asynchronously after the push answer arrives, so the test
            // polls for up to about 5 s.
            for (int i = 0; i < 50 && etc == null; i++, Thread.Sleep(100)) etc = Q($"select ETCStatus from AllCdInfo where cdId='{Plate}' and ParkID='{P}'")?.ToString();
            Assert.Equal("1", etc);
        }

        [Fact]
        public void PasswordFreePayments_SendRequests_AndFollowAnswers()
        {
            string cloud = web.Url + "/cloud/Upload.asmx";
            // Only /AutoPay answers code 500, so Indata succeeds and AutoPay fails within the same
            // assertion.
            web.Answer = r => r.Path.EndsWith("/AutoPay") ? "{\"code\":\"500\"}" : LoopbackStand.Ok;
            Assert.True(new PushToCMB().Indata(cloud, P, Plate, Sn, InTm) && !new PushToCMB().AutoPay(cloud, P, Plate, Sn, Out) && J("/CMB/AutoPay")["device_id"] + "" == Out);
            Assert.True(new PushToETC_IOT().entranceHttp(web.Url, Plate, Out) && J("/ETC_IOT/entranceHttp")["plate"] + "" == Plate);

            var wechat = new PushToWeChat.Callback_param();
            Assert.True(wechat.TransactionsF(cloud, P, Plate, Out, Sn));
            Assert.Equal($"{P}|{Plate}|{Out}|{Sn}", Pick(J("/Transactions"), "parkId plate device_id serialNum"));
            web.Answer = r => "{\"code\":\"200\",\"data\":{\"state\":\"OVERDUE\"}}"; // service not open: no deduction asked
            Assert.False(wechat.TransactionsF(cloud, P, Plate, Out, Sn));
            // With the OVERDUE state, the second call sent nothing to /Transactions, leaving the
            // first call's request as the only one.
            Assert.Single(web.All("/Transactions"));

            web.Answer = r => LoopbackStand.Ok;
            PushToWxLeavePay wx = PushToWxLeavePay.Instance;
            // orgCode in the login body is the park's appid from InvoiceInfo.
            Assert.True(wx.Login("50", P) && Wx("login")["orgCode"] + "" == "APP14");
            Assert.True(wx.ExitPay(Plate, 1, Sn, T0, 800, web.Url, Out, P, 2, OutTm));
            Assert.Equal($"PC14|{Plate}|{Sn}|800", Pick(Wx("check"), "parkCode plateNo") + "|" + Pick(Wx("pay"), "recordId actualPay"));
            // A successful ExitPay is synced to the local sync API with payStatus 1 and the given
            // payMethod 2.
            Assert.Equal($"{Plate}|{Out}|1|2", Pick(J("/api/PaySync_local/Sync")["datas"], "carNo device_id payStatus payMethod"));
            web.Answer = r => r.Json["cmd"] + "" == "pay" ? "{\"resultCode\":\"200\",\"payStatus\":\"2\"}" : LoopbackStand.Ok; // refused: status 3 synced
            Assert.False(wx.ExitPay(Plate, 1, Sn, T0, 800, web.Url, Out, P, 2, OutTm));
            // Used as an assertion: Last throws unless a sync with payStatus 3 arrives.
            web.Last("/api/PaySync_local/Sync", r => r.Json["datas"]["payStatus"] + "" == "3");
            PushToWxLeavePay.UploadPic(Sn, "/in/1.jpg", true, P);
            // The OSS path joins bucket, endpoint and park id with the picture path, slashes
            // turned to underscores: "/in/1.jpg" becomes T14P_in_1.jpg.
            Assert.Equal($"https://bkt.oss.t14/{P}_in_1.jpg|True", Pick(Wx("upload"), "filePath isCarIn"));
        }

        [Fact]
        public void PlatformReports_BookingsPreExitAndPayments()
        {
            // The key these reports carry is the upper-case MD5 of today's yyyyMMdd date followed
            // by the secret.
            string key = Md5(DateTime.Now.ToString("yyyyMMdd") + "SEC14").ToUpper();
            Assert.True(PushToHB_Book.Indata(Rec(), "T14", 0) && PushToHB_Book.Outdata(Rec(), "T14", 0));
            Assert.Equal($"PC14|{Plate}|In14|{key} Out14|{T1}|1000|{key}", Pick(J("/hbpsInparkFlow"), "parkId plateNo entryPlace key") + " " + Pick(J("/hbpsOutparkFlow"), "leavePlace leaveTime accountReceivable key"));
            // ParkingPreOut counts code 20000 as success; the 500 answer below makes it return
            // false.
            web.Answer = r => "{\"code\":\"20000\"}";
            Assert.True(new PushToHZTC().ParkingPreOut(P, "T14", Sn, Plate, 10m));
            Assert.Equal($"ParkingPreOut|HZ14|{Plate}|1000", Pick(J("/hztc")["content"], "eventType parkId plate orderPayment"));
            web.Answer = r => "{\"code\":\"500\"}";
            Assert.False(new PushToHZTC().ParkingPreOut(P, "T14", Sn, Plate, 10m));
            new PushToHB.Callback_param { tmpCdInOutInfoTempModel = Rec(), PMSName = "T14", PayDetail = Pay() }.Callback_park_Pay();
            // The card id T14CARD travels as plateNo and the serial as orderId, with money in
            // cents.
            Assert.Equal($"T14CARD|{Sn}|1000|800|5|3|{key}", Pick(F("/zh/PostPayInfo"), "plateNo orderId accountReceivable accountReceived payMethod carType key"));

            PushBase.sysType = Flags(90, 114); // the invoice and leave-pay platforms take a payment through ZHpost
            PushBase.ZHpost(Rec(), "pay", "T14", 0, Pay());
            // allAmount is the paid 8 and the order number joins the park id with AddMonId.
            Assert.Equal($"PC14|{Plate}|{P}_B14|{Sn}|8|{T0}|{T1}", Pick(F("/UniversalConnectorTransaction"), "carparkId carNo orderNo tradeNo allAmount bill_start bill_end"));
            Assert.Equal($"B14|{Plate}|1000|200|800", Pick(Wx("payrecord"), "billId plateNo shouldPay discountPay actualPay"));
        }

        [Fact]
        public void SpaceReports_SendTheFreeSpaces()
        {
            // Free spaces are max minus current: B2 gives 40 − 15 = 25 and the ground area 20 − 5
            // = 15, the two values in the query below.
            X("insert into AreaKd2(name,maxCarNum,curCarNum) values ('T14-B2',40,15),('T14-地面',20,5)");
            // The token from the login answer must come back as the Authorization header of the
            // spaces request.
            web.Answer = r => r.Path.EndsWith("login_submit") ? "{\"code\":\"0\",\"data\":{\"token\":\"TK14\"}}" : LoopbackStand.Ok;
            PushToXiJingFu.Instance.PushSpaces(new global::Common.XMLOperate.Setting_ZH { url = web.Url, appid = "A14", appsecret = "S14" });
            LoopbackStand.Req spaces = web.Last("/posCarParking/add");
            Assert.Equal("A14 ?floorOne=15&floorMinusTwo=25 TK14", J("login_submit")["account_number"] + " " + spaces.Query + " " + spaces.Headers["Authorization"]);

            // ZhaoHang: a signed SpaceInfo form (the code takes the capacity from the whole-park row's AreaKd1Id, which is 0)
            new MySqlDAL.parkCharges.ParkingNumberManage().Add(0);
            PushBase.sysType = Flags(66);
            ZhaoHang.ZHpost_Spaces();
            AssertSigned(F("/SpaceInfo"));
            // With the whole-park capacity row at 0, both free counts come out as 0.
            Assert.Equal("0|0", Pick(F("/SpaceInfo"), "total_empty tmp_empty"));
        }

        [Fact]
        public void SingaporeGateway_TokenSessionsTicketsAlertsImagesAndSettings()
        {
            // Both counters are captured by the Answer closure, so they count calls across the
            // whole test.
            int auths = 0, enquiries = 0;
            var jpeg = new MemoryStream();
            // An 8×6 bitmap saved as JPEG is what the snapShot path returns, so the saved intercom
            // image can be checked by its JPEG magic bytes.
            using (var bmp = new Bitmap(8, 6)) bmp.Save(jpeg, ImageFormat.Jpeg);
            // Any other path echoes back as {"path":...}, which lets the test look up exactly the
            // request each call made. Only the first enquiry gets 401.
            web.Answer = r => r.Path.EndsWith("/authenticate") ? "{\"id_token\":\"tok" + ++auths + "\"}" : r.Path == "/cgi-bin/snapShot" ? jpeg.ToArray()
                : r.Path.EndsWith("/enquiry") && enquiries++ == 0 ? 401 : r.Path.EndsWith("/settings") ? "{\"recognitionMessage\":\"hi\"}" : (object)("{\"path\":\"" + r.Path + "\"}");
            Directory.CreateDirectory(Img);
            // The first ticket row's image folder is saved and pointed at Img, so saved images
            // land in the temp folder; finally restores it.
            object ticketDir = Q("select imageAdr from InitTktInfo order by id limit 1");
            X($"update InitTktInfo set imageAdr='{Img}' order by id limit 1");
            try
            {
                // Clearing the token cache makes the first GetToken authenticate, so auths starts
                // from tok1.
                PushBase.hstToken.Clear();
                var zh = PushBase.GetSetting_ZH(P);
                // The second GetToken reuses the cached token, so only one authenticate call is
                // made.
                Assert.Equal("tok1 tok1 1 sgu", SG.GetToken(zh) + " " + SG.GetToken(zh) + " " + auths + " " + J("/authenticate")["username"]);
                Assert.NotNull(SG.Enquiry(In, "SG14", "", "", "car")); // 401: a new token, asked again
                // The retry after the 401 carries tok2, which proves the token was fetched again.
                Assert.Equal("?gateId=3&carPlateNo=SG14&vehicleType=car Bearer tok2", web.Last("/enquiry").Query + " " + web.Last("/enquiry").Headers["Authorization"]);

                string entry = SG.CreateEntryQRCode(In), exit = SG.CreateExitQRCode(entry);
                // The exit code must begin with the entry code and pass the exit-code check.
                Assert.True(entry.StartsWith("0301") && exit.StartsWith(entry) && SG.CheckExitQRCode(exit));
                JObject session = J(SG.Gate_session(In, "SG14", entry, "", "", "car", "/p/a.jpg", true)["path"] + "");
                // The plate image path is prefixed with the ticket image folder; the exit code is
                // empty on an entry session.
                Assert.Equal($"3|SG14|{entry}|{Img}/p/a.jpg|", Pick(session, "gateId carPlateNo entryQRCode plateImage exitQRCode"));
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(session["intercomImage"] + "").Take(2)); // the intercom snapshot, saved as a JPEG
                // Gate 4 is the exit lane's tckDevAdr.
                Assert.Equal($"4|{exit}", Pick(J(SG.Gate_session(Out, "SG14", entry, exit, "", "car")["path"] + ""), "gateId exitQRCode"));
                Assert.Contains("image/jpeg", web.Last(SG.ImageUpload(In, entry)["path"] + "").Body);
                // PaperAlert returns nothing to inspect, so the test reads the /paper request:
                // level 2 arrives as state paper_over.
                SG.PaperAlert(In, 2);
                Assert.Equal("paper_over 201 hi", J("/paper")["state"] + " " + J(SG.DispenserAlert(In, 201)["path"] + "")["status"] + " " + SG.GetSettings(In));
                Assert.Equal("/sg/api/v1/pms/availability/3", SG.Availability("3", "car", zh)["path"] + "");
                Assert.True(SG.RemoteOpenGate("3", "SG14", zh) == null && J("/gate-remote-open")["vehiclePlateNo"] + "" == "SG14");
                // ExitSession sends the gate as "04", whereas Gate_session sends it as 4.
                Assert.Equal($"04|{exit}", Pick(J(SG.ExitSession(Out, exit)["path"] + ""), "gateId exitQRCode"));
            }
            finally
            {
                // Runs even when an assertion fails, so the shared ticket row gets its folder
                // back.
                X($"update InitTktInfo set imageAdr='{ticketDir}' order by id limit 1");
            }
        }

        [Fact]
        public void PushDataRecords_AreWrittenAndRead()
        {
            // ServerName T14N is the value GetList searches by below.
            X("insert into PushServerInfo(ServerID,ServerName,Url) values('T14SV','T14N','http://t14')");
            var switches = new TS.PushOperateInfo();
            int id = switches.Add("T14SV", "Tmp", 1);
            // Exists matches server, table and push type together, so the same pair with type 0 is
            // absent.
            Assert.True(new TS.PushServerInfo().GetModel("T14SV")?.Url == "http://t14" && switches.Exists("T14SV", "Tmp", 1) && !switches.Exists("T14SV", "Tmp", 0));
            // The id returned by Add is the one GetList finds and Delete removes.
            Assert.True(switches.GetList("T14N", "", -1).Tables[0].Rows[0]["id"] + "" == id + "" && switches.Delete(id + "") && !switches.Exists("T14SV", "Tmp", 1));

            var parks = new TS.PushParkInfo();
            var park = new PI.PushParkInfo { PushParkID = "T14PP", ParkID = P, ServerID = "T14SV", ParkinglotId = "L14", ValidTime = InTm };
            parks.Add(park);
            park.Token = "tk2";
            // Update must persist the changed token while keeping ValidTime.
            Assert.True(parks.Update(park) && parks.ExistsPS("L14", "T14SV") && parks.GetModel(P, "T14SV") is { Token: "tk2" } read && read.ValidTime == InTm);
            Assert.True(parks.Delete("T14PP") && !parks.Exists(P));

            // pending pushes of the last 7 days for the table, type and platform, oldest first; removed once pushed
            X("insert into PushInfoDetail(ServerID,InsertTm,PushTableName,PushType,PushKey) values ('T14SV',now()-interval 1 hour,'Tmp',1,'K2'),('T14SV',now()-interval 2 hour,'Tmp',1,'K1'),"
                + "('T14SV',now()-interval 8 day,'Tmp',1,'K0'),('T14SV',now(),'Tmp',0,'K3')");

            var pending = new TS.PushInfoDetail();
            // K1 (2 h old) precedes K2 (1 h old); K0 is 8 days old and K3 has push type 0, so
            // neither is returned.
            List<PI.PushInfoDetail> due = pending.GetModelListByPushType("Tmp", 1, "T14SV", 10);
            // Deleting the same row twice returns 1 and then 0.
            Assert.Equal("K1,K2 1 0", string.Join(",", due.Select(d => d.PushKey)) + " " + pending.Delete(due[0]) + " " + pending.Delete(due[0]));

            var history = new TS.PushInfoDetailHis();
            var done = new PI.PushInfoDetailHis { ServerID = "T14SV", PushID = "T14H1", PushKey = "K1", InsertTm = InTm, PushTm = InTm };
            history.Add(done);
            done.PushTm = OutTm;
            // Update must store the new PushTm for the same PushID.
            Assert.True(history.Exists("T14H1") && history.Update(done) && history.GetModel("T14H1") is { PushKey: "K1" } h && h.PushTm == OutTm);
            Assert.True(history.Delete("T14H1") && !history.Exists("T14H1"));
        }

        [Fact]
        public void VipPoints_FollowTheVipServer()
        {
            // The VIP address is host:port without a scheme.
            string vip = "127.0.0.1:" + web.Port;
            VIPPoint v = VIPPoint.Instance;
            // Each VIP call gets its own answer by path suffix; split returns 3.5 to deduct and
            // notify returns 2 hours.
            web.Answer = r => r.Path.EndsWith("_split") ? "{\"errcode\":0,\"deduction_fee\":\"3.5\"}" : r.Path.EndsWith("_notify") ? "{\"errcode\":0,\"reduce_park_hour\":2}" : "{\"errcode\":0}";
            v.Park_Enter(Rec(), vip);
            Assert.Equal($"{P}|{Plate}", Pick(J("/apps/park/enter"), "parking_id plate_number"));
            // The deduction returned is the server's deduction_fee, converted to decimal.
            Assert.Equal(3.5m, v.Park_Leave_Split(Rec(), vip));
            Assert.Equal($"{Plate}|{T0}|150|10", Pick(J("/leave_split"), "plate_number parking_intime park_duration total_fee"));

            // the fee recomputed for the hours the server returns: 2 h at 10 an hour, by the area's rate or else the record's
            int rate = Convert.ToInt32(Q("insert into RateInfoList1(name) values ('T14R');select last_insert_id()"));
            // With base 60 min for 10 and each further 60 min for 10, the 2 hours returned by
            // notify cost 10 + 10 = 20.
            X($"insert into RateInfoList2(rate1_id,baseTm,baseMon,addTm,addMon,addTwoTm,addTwoMon,freeTime) values ({rate},60,10,60,10,60,10,0)");
            try
            {
                TmpCdInOutInfoTemp rec = Rec();
                // The record's rate id is "1" followed by the new row id, e.g. row 7 gives 17, the
                // same form as the area's nml_rateId.
                rec.rateId = int.Parse("1" + rate);
                // Both the area's rate and, with no area, the record's rate give 20.
                Assert.Equal("20 20", v.Park_Leave_Notify(rec, new AreaKd1 { nml_rateId = "1" + rate, restDay_rateId = "" }, vip) + " " + v.Park_Leave_Notify(rec, null, vip));
            }
            finally
            {
                // Removes the rate rows even if the assertion fails, since they are not covered by
                // Clean.
                X($"delete from RateInfoList2 where rate1_id={rate};delete from RateInfoList1 where id={rate}");
            }
            Assert.True(v.Park_Leave_notify_sub_pointProcess(Rec(), vip));
            Assert.Equal($"{Plate}|150 {Sn}|2", Pick(J("/leave_notify"), "plate_number park_duration") + " " + Pick(J("/leave_notify_sub_point"), "serialNum couponMon"));
            web.Answer = r => "{\"errcode\":40001}"; // refused: nothing deducted, no fee, not completed
            Assert.Equal("0 0 False", v.Park_Leave_Split(Rec(), vip) + " " + v.Park_Leave_Notify(Rec(), null, vip) + " " + v.Park_Leave_notify_sub_pointProcess(Rec(), vip));
        }

        /// <summary>
        /// Accepts only the one user the test puts into the config; any other login is rejected.
        /// </summary>
        private sealed class FtpLogin : IMembershipProvider
        {
            public Task<MemberValidationResult> ValidateUserAsync(string user, string password) => Task.FromResult(user == "t14ftp" && password == "pw14"
                ? new MemberValidationResult(MemberValidationStatus.AuthenticatedUser, new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, user) }, "t14")))
                : new MemberValidationResult(MemberValidationStatus.InvalidLogin));
        }

        [Fact]
        public void UnionPayStatement_IsDownloadedByFtp_AndReconciled()
        {
            string root = Tmp + "/ftp", local = Tmp + "/dl";
            Directory.CreateDirectory(root);
            // One pipe-separated statement line: date 20310101, the amount in two fields and the
            // order number in two fields.
            string Line(string order, string amount) => $"\r\nT|工商|C|6222|20310101|101010|S|A|{amount}|0||0|0|{amount}|{order}|B|U|A|{order}|D|P|R";
            // The statement is written in GB2312, so the Chinese issuer name must survive decoding
            // by the downloader.
            File.WriteAllText(Path.Combine(root, "UP20310101.txt"), "header" + Line("T14U1", "5.50") + Line("T14U2", "9.00") + Line("T14U3", "1.00"), Encoding.GetEncoding("GB2312"));
            // T14U1 pays 5.5 to match 5.50; T14U2 pays 3 + 5 = 8 against 9.00; T14U3 has no
            // payment at all.
            X($"insert into AddMonToTmpDealTemp(serialNum,addMonReal) values('T14U1',5.5),('T14U2',3),('T14U2',5)");

            int port = LoopbackStand.FreePort();
            // The FTP server serves the temp root on a fresh loopback port and authenticates
            // through FtpLogin.
            var services = new ServiceCollection().AddSingleton<IMembershipProvider, FtpLogin>().Configure<DotNetFileSystemOptions>(o => o.RootPath = root)
                .Configure<FtpServerOptions>(o => { o.ServerAddress = "127.0.0.1"; o.Port = port; });
            using ServiceProvider provider = services.AddFtpServer(b => b.UseDotNetFileSystem()).BuildServiceProvider();
            IFtpServerHost host = provider.GetRequiredService<IFtpServerHost>();
            host.StartAsync(CancellationToken.None).Wait();
            // The downloader takes its FTP login from the global config, so the credentials are
            // swapped and restored in finally.
            string user = MyVar.config.FtpUser, pwd = MyVar.config.FtpPwd;
            (MyVar.config.FtpUser, MyVar.config.FtpPwd) = ("t14ftp", "pw14");
            try
            {
                var unionpay = new UnionpayR();
                unionpay.getAllUnionpay(new DateTime(2031, 1, 3), local, "ftp://127.0.0.1:" + port + "/", "UP"); // the statement of two days before
                // The downloaded file is expected at a backslash-joined path under the local
                // folder.
                Assert.True(File.Exists(local + "\\UP20310101.txt"));
                Assert.Equal("T14U1 工商 5.50|T14U2 工商 9.00|T14U3 工商 1.00", Rows("select OrderNo,IssName,Amount from UnionPayInfo where TransDate='20310101' order by OrderNo"));
                unionpay.AccountUnionPayInfo(new DateTime(2031, 1, 3)); // 1 amounts agree, 2 differ, 3 no payment
                // The two T14U2 payments are summed to 8.00. T14U3 has no payment, so its
                // PayAmount is NULL and prints empty.
                Assert.Equal("T14U1 5.50 1|T14U2 8.00 2|T14U3  3", Rows("select OrderNo,PayAmount,AccountState from UnionPayAccount where AccountDate='2031-01-01' order by OrderNo"));
            }
            finally
            {
                (MyVar.config.FtpUser, MyVar.config.FtpPwd) = (user, pwd);
                // Stops the FTP server before the rows are removed, even after a failure.
                host.StopAsync(CancellationToken.None).Wait();
                X("delete from UnionPayInfo where TransDate='20310101';delete from UnionPayAccount where AccountDate='2031-01-01'");
            }
        }

        [Fact]
        public void WebServiceCallers_ReturnTheServicesAnswers()
        {
            // /api/ paths answer a quoted JSON string with a #SIGN suffix, ?WSDL answers a
            // namespace, and SOAP posts echo the SOAPAction and innerXml.
            web.Answer = r => r.Path.StartsWith("/api/") ? "\"{\\\"path\\\":\\\"" + r.Path + "\\\"}#SIGN\"" : r.Query == "?WSDL" ? "<d targetNamespace=\"http://jyhq.t14/\"/>"
                : "<r>" + r.Headers["SOAPAction"].Trim('"') + " " + Regex.Match(r.Body, "<innerXml>(.*?)</innerXml>").Groups[1].Value + "</r>";
            var cloud = new CloudUploadService.Service1 { Url = web.Url };
            Func<string, string, string>[] calls = { cloud.DownLoadData, cloud.UpLoadDeviceState, cloud.UpLoadCarParkData, cloud.DownLoadData_Confirm, cloud.UpLoadData };
            // Each caller is expected to return just the JSON before #SIGN, unquoted, for its own
            // method path.
            Assert.Equal(new[] { "DownLoadData", "UpLoadDeviceState", "UpLoadCarParkData", "DownLoadData_Confirm", "UpLoadData" }.Select(m => "{\"path\":\"/api/" + m + "\"}"), calls.Select(c => c("zip14", "sign14")));
            // Every request carried both arguments as the ZipData and Sign JSON fields.
            Assert.All(web.All(""), r => Assert.Equal("zip14|sign14", Pick(r.Json, "ZipData Sign")));

            var bus = new HQQuery.JYHQBus { Url = web.Url + "/JYHQBus.asmx" };
            // Each SOAPAction carries the namespace declared in the stand's WSDL answer plus the
            // method name, followed by the argument sent.
            Assert.Equal("http://jyhq.t14/postBusInOut q1|http://jyhq.t14/queryBusOutStatus q2|http://jyhq.t14/queryBusList q3",
                bus.PostBusInOut("q1") + "|" + bus.QueryBusOutStatus("q2") + "|" + bus.QueryBusList("q3"));
        }
    }
}
