/*
 * Exercises the park server's links to its outside peers: the cloud, the exit lane's plate PC, the
 * client API, and the communication, UnSense and ETC servers, plus the QF (ctfo) JSON interface.
 * TcpStand plays each TCP peer on a loopback address and records every byte it receives.
 * CloudLinkTests stops the cloud timer and points the park's address at its cloud stand. It also
 * seeds a rate, an area, two lanes and a lane PC, all marked "T16" so Clean can remove them;
 * Dispose restores everything and restarts the timer. Each test sends a message from one side,
 * then polls with Wait or Soon for what reaches the other side and for changed rows, because the
 * server handles messages on its own threads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MySqlDAL;
using Newtonsoft.Json.Linq;
using PMS.BLL;
using PMS.BLL.ConnectServer;
using PMS.BLL.Payment;
using PMS.BLL.Payment.QF;
using PMS.BLL.sysSetting;
using PMS.Common;
using PMS.Server;
using Xunit;
using Etc = Common.Hardware.ETCPayOpreate;

namespace PMS.Tests
{
    /// <summary>A TCP peer on a loopback address: keeps all it receives (Text as GB2312) and answers on the latest connection.</summary>
    public sealed class TcpStand : IDisposable
    {
        /// <summary>
        /// Used both to decode Text and to encode Send, so Chinese plates in messages and SQL
        /// compare byte for byte with what the server writes.
        /// </summary>
        public static Encoding Gb => Encoding.GetEncoding("GB2312");
        private readonly TcpListener listener;
        /// <summary>
        /// Bytes from every accepted connection, appended in arrival order under this list's own
        /// lock, so output from two connections can interleave.
        /// </summary>
        private readonly List<byte> got = new List<byte>();
        /// <summary>
        /// Accepted connections in accept order: Send writes only to the last one, and Dispose
        /// closes them all.
        /// </summary>
        private readonly List<TcpClient> clients = new List<TcpClient>();
        public int Accepted => clients.Count;
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
        /// <summary>
        /// The copy is taken under the lock, so callers get a consistent snapshot while reader
        /// tasks keep appending.
        /// </summary>
        public byte[] Raw { get { lock (got) return got.ToArray(); } }
        public string Text => Gb.GetString(Raw);

        /// <summary>
        /// Port 0 lets the OS choose a free port, which Port then reads back from the bound
        /// endpoint.
        /// </summary>
        public TcpStand(string ip, int port = 0)
        {
            listener = new TcpListener(IPAddress.Parse(ip), port);
            // Set before Start so a fixed port, such as the lane PC's, can be bound again straight
            // after the previous instance closed it.
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            // The accept loop runs until Next returns null, which happens once Dispose stops the
            // listener.
            Task.Run(() =>
            {
                for (TcpClient c; (c = Next()) != null;)
                {
                    lock (clients) clients.Add(c);
                    // One reader task per connection, which ends silently when Read returns 0 on
                    // peer close or throws after Dispose closes the client.
                    Task.Run(() => { byte[] b = new byte[4096]; try { for (int n; (n = c.GetStream().Read(b)) > 0;) lock (got) got.AddRange(b.Take(n)); } catch { } });
                }
            });
        }

        /// <summary>
        /// Any accept failure, including the one that Stop causes, ends the accept loop instead of
        /// escaping the pool thread.
        /// </summary>
        private TcpClient Next() { try { return listener.AcceptTcpClient(); } catch { return null; } }

        // all received so far, once it holds part (or after 5 s)
        public string Wait(string part)
        {
            // Polls every 100 ms up to 50 times; on timeout it still returns the text, so the
            // caller's assertion shows what did arrive.
            for (int i = 0; i < 50 && !Text.Contains(part); i++) Thread.Sleep(100);
            return Text;
        }

        public void Send(string msg) => Send(Gb.GetBytes(msg));
        /// <summary>
        /// Last throws if nothing has connected yet, so callers send only after the peer has opened
        /// a link.
        /// </summary>
        public void Send(byte[] b) { lock (clients) clients.Last().GetStream().Write(b); }

        public void Dispose()
        {
            // The listener stops before the clients close, so no connection is accepted after the
            // close sweep.
            listener.Stop();
            lock (clients) clients.ForEach(c => c.Close());
        }
    }

    /// <summary>Cloud heartbeat and commands, picture upload, client/communication/UnSense/ETC servers, QF (ctfo) interface.</summary>
    [Collection("server")]
    public class CloudLinkTests : IDisposable
    {
        /// <summary>
        /// Every name carries "T16", which is the marker Clean's deletes match on.
        /// </summary>
        private const string Pc = "T16-PC", LanePc = "127.0.0.161", In = "T16I", Out = "T16O", Area = "T16PA";
        /// <summary>
        /// The confirmation the cloud expects after any OpenGate command; its PayDetailId is fixed,
        /// unlike the payment ack.
        /// </summary>
        private const string GateAck = "<Msg=Cfm;Type=OpenGateByPayment;Verdict=ACK;PayDetailId=OpenGate;ID=P0001>";
        /// <summary>
        /// The process id keeps parallel runs apart; Dispose deletes the directory recursively.
        /// </summary>
        private static readonly string Tmp = Path.Combine(Path.GetTempPath(), "t16-" + Environment.ProcessId);
        /// <summary>
        /// A loopback address other than the usual one, because the heartbeat test shows that a
        /// park address on the usual loopback is never dialled.
        /// </summary>
        private readonly TcpStand cloud = new TcpStand("127.0.0.2");
        /// <summary>
        /// The PcInfo row gives only the IP LanePc, so this stand sits on the fixed port where the
        /// server is expected to reach the plate PC.
        /// </summary>
        private readonly TcpStand lanePc = new TcpStand(LanePc, 10003);
        /// <summary>
        /// The original park and config values, restored in Dispose.
        /// </summary>
        private readonly string addr, phone, reg, company, isCloud;
        private readonly int rate;

        // the park's cloud at the stand; entry and exit lanes in an outer area (rate 5 per hour, 15 min to leave), the exit's plate PC at LanePc
        public CloudLinkTests(ServerFixture server)
        {
            // Stops the periodic heartbeat so only explicit calls open cloud links; Dispose
            // restarts it.
            Program.CloudTimer?.Change(Timeout.Infinite, Timeout.Infinite);
            // Runs first to remove rows and open links left over from an earlier failed run.
            Clean();
            DataRow park = new ParkBusiness().GetList().Tables["Park"].Rows[0];
            (addr, phone) = (park["addr"].ToString(), park["phone"].ToString());
            X($"update Park set addr='127.0.0.2:{cloud.Port}',phone=':::' order by id limit 1");
            // Without reloading, the server would keep dialling the address loaded at start.
            ReloadPark();
            (reg, company, isCloud) = (MyVar.config.RegisterCode, MyVar.config.CompanyID, MyVar.config.IsCloud);
            (MyVar.config.RegisterCode, MyVar.config.CompanyID, MyVar.config.IsCloud) = ("T16-REG", "T16C", null);
            rate = Id("insert into RateInfoList1(name,freeTm,fstDayMon,thenDayMon,isMutiTm) values('T16-R',0,0,0,0)");
            // One segment covering the whole day: 60 minutes for 5, then 5 per further 60 minutes.
            // The QF quote of 15 for a car 150 minutes in bears this out: 5 + 5 + 5, with the last
            // partial hour charged in full.
            X($"insert into RateInfoList2(rate1_id,bgnTm,overTm,baseTm,baseMon,addTm,addMon,addTwoTm,addTwoMon) values({rate},'00:00:00','23:59:59',60,5,60,5,60,5)");
            // The area refers to the rate as "1" followed by its id, the same form the QF card
            // kind later stores in RateId.
            int area1 = Id($"insert into AreaKd1(name,ParkingAreaID,ParkID,nml_rateId,feteDay_rateId,restDay_rateId) values('T16-A','{Area}','P0001','1{rate}','','')");
            // leaveTm 15 gives a paid car 15 minutes to leave; isIn 0 makes the area an outer one.
            int area2 = Id($"insert into AreaKd2(areaKd1_id,name,leaveTm,isIn,ParkID) values({area1},'T16-A2',15,0,'P0001')");
            // PcPlateIdentify binds the exit lane to PC Pc, whose devCom is LanePc, so commands
            // for Out are delivered to the lanePc stand.
            X($"insert into DevConnDevInfo(devAdr,devName,devTag,AreaId,areaKd1_id,ParkingAreaID,ParkID) values('{In}','in16','出票机',{area2},{area1},'{Area}','P0001'),('{Out}','out16','验票机',{area2},{area1},'{Area}','P0001');"
                + $"insert into PcInfo(pcAdr,pcName,devCom,videoModel,ParkID) values('{Pc}','lane16','{LanePc}',0,'P0001');insert into PcPlateIdentify(devAdr,msg) values('{Out}','{Pc}')");
        }

        /// <summary>
        /// The park and config are restored before the stands close, so a stray heartbeat goes to
        /// the real address; the timer restarts only after all cleanup.
        /// </summary>
        public void Dispose()
        {
            X($"update Park set addr='{addr}',phone='{phone}' order by id limit 1");
            ReloadPark();
            (MyVar.config.RegisterCode, MyVar.config.CompanyID, MyVar.config.IsCloud) = (reg, company, isCloud);
            cloud.Dispose();
            lanePc.Dispose();
            Clean();
            if (Directory.Exists(Tmp)) Directory.Delete(Tmp, true);
            Program.CloudTimer?.Change(Program.CloudHeartbeatInterval, Program.CloudHeartbeatInterval);
        }

        private void Clean()
        {
            // Each class keeps its static clientToServer link while it is set, so it is closed and
            // nulled; otherwise a test would write into a link to an earlier test's stand.
            foreach (Type t in new[] { typeof(ConnectCloudServer), typeof(ConnectCommunicationServer), typeof(ConnectUnSenseServer) }) // they keep their link while it is set
            {
                FieldInfo field = t.GetField("clientToServer", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                (field.GetValue(null) as TcpClient)?.Close();
                field.SetValue(null, null);
            }
            // Each clause becomes "delete from …;" in one batch; RateInfoList2 comes before
            // RateInfoList1 because its subquery needs the rate rows still present.
            X(string.Concat(new[] { "RateInfoList2 where rate1_id in (select id from RateInfoList1 where name='T16-R')", "RateInfoList1 where name='T16-R'", "AreaKd1 where name='T16-A'",
                "AreaKd2 where name='T16-A2'", "DevConnDevInfo where devAdr like 'T16%'", "PcInfo where pcAdr='T16-PC'", "PcPlateIdentify where msg='T16-PC'", "ETC where devAdr='T16E'",
                "Employments where uCode='T16U'", "TmpCdInOutInfoTemp where serialNum like '%T16%'", "AddMonToTmpDealTemp where serialNum like 'T16%'", "AllCdInfo where cdId like '粤T16%'",
                "T_PAK_CarkitBlackList where CarkitNo like '粤T16%'", "CarParkConsumptionReq where plateNo like '粤T16%'", "MonCdKdInfo where MonKdID='T16K'",
                "MonCdBscInfo where cdId like '粤T16%'", "OSSInfo where id=-16" }.Select(w => "delete from " + w + ";")));
        }

        private static void X(string sql) => DbHelperMySQL.ExecuteSql(sql);
        private static object Q(string sql) => DbHelperMySQL.GetSingle(sql);
        /// <summary>
        /// The insert and last_insert_id run in one command, so the id returned is this insert's.
        /// </summary>
        private static int Id(string insert) => Convert.ToInt32(Q(insert + ";select last_insert_id()"));
        /// <summary>
        /// Local time, in the format the server's messages and the MySQL columns take.
        /// </summary>
        private static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        // sql's value comes to be expected within 5 s
        private static void Soon(string expected, string sql)
        {
            string v = null;
            // Polls every 100 ms up to 50 times; a missing row gives null, and the assertion then
            // shows it.
            for (int i = 0; i < 50 && (v = Q(sql)?.ToString()) != expected; i++) Thread.Sleep(100);
            Assert.Equal(expected, v);
        }

        // the park row as the start loads it, and ProcessCommunication's cached cloud address forgotten
        private static void ReloadPark()
        {
            MyVar.DtPark = new ParkBusiness().GetList().Tables["Park"];
            typeof(ProcessCommunication).GetField("StrCloudIPandPort", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "");
        }

        // an in-park temporary car that came in at the entry `minutes` ago (standing at outDev when given)
        private static void Car(string sn, string plate, int minutes, string outDev = "") =>
            X($"insert into TmpCdInOutInfoTemp(cd_id,serialNum,inTm,inDevAdr,inUserCode,inCarNo,inPic,outDevAdr,outCarNo,parkId) values('{plate}','{sn}',now()-interval {minutes} minute,'{In}','1','{plate}','0','{outDev}','{(outDev == "" ? "" : plate)}','P0001')");

        /// <summary>
        /// concat_ws joins with single spaces and skips NULL columns, so a NULL would shift the
        /// expected string rather than show as a blank.
        /// </summary>
        private static string Rec(string cols, string sn) => $"select concat_ws(' ',{cols}) from TmpCdInOutInfoTemp where serialNum='{sn}'";
        /// <summary>
        /// rest must end with ';' because ParkID is appended directly after it.
        /// </summary>
        private static string Cmd(string type, string rest) => $"<Msg=Req;Type=Cloud;MsgType={type};{rest}ParkID=P0001;>";

        // the cloud sends msg over the link a heartbeat opened
        private void FromCloud(string msg)
        {
            // The cloud can answer only over a link the park opened, so the first command is
            // preceded by a heartbeat; later commands reuse that latest connection.
            if (cloud.Accepted == 0)
            {
                Program.CloudHeartbeat(null);
                cloud.Wait("HeartBeat");
            }
            cloud.Send(msg);
        }

        [Fact]
        public void Heartbeat_EachTickOfTheStartsTimer_ConnectsToTheParkAddr_ButNeverTo127001()
        {
            // The plain heartbeat identifies the park by the PMSID of its first row.
            string beat = "<Msg=Req;Type=HeartBeat;SerialNumber=T16-REG;ID=" + MyVar.DtPark.Rows[0]["PMSID"] + ";>";
            // A due time of 0 and an infinite period fire the timer exactly once, right now.
            Program.CloudTimer.Change(0, Timeout.Infinite);
            Assert.Equal(beat, cloud.Wait(beat));
            Program.CloudTimer.Change(0, Timeout.Infinite); // each tick drops the link and connects anew
            Assert.Equal(beat + beat, cloud.Wait(beat + beat));
            // Two accepted connections prove that the second tick reconnected rather than reusing
            // the first link.
            Assert.Equal(2, cloud.Accepted);
            MyVar.config.IsCloud = "1";
            Program.CloudHeartbeat(null);
            Assert.EndsWith("<Msg=Req;Type=HeartBeat;SerialNumber=T16-REG;ID=;CompanyID=T16C>", cloud.Wait("CompanyID"));

            using TcpStand local = new TcpStand("127.0.0.1");
            // The usual loopback address is the case being checked: after a one-second wait, no
            // connection may have been made.
            X($"update Park set addr='127.0.0.1:{local.Port}' order by id limit 1");
            ReloadPark();
            Program.CloudHeartbeat(null);
            Thread.Sleep(1000);
            Assert.Equal(0, local.Accepted);
        }

        [Fact]
        public void AppPayment_IsRecorded_Acked_OpensTheExit_AndItsRepeatIsIgnored()
        {
            Car("T16S1", "粤T16A01", 60);
            // Amounts are in cents: RealPay 500, ShouldPay 600 and CouponMon 100 become 5.00, 6.00
            // and 1.00 in the record, and PayMode 3 becomes payTag 3.
            string pay = Cmd("OpenGateByPayment", $"SerialNum=T16S1;Cd_id=粤T16A01;Remark=0;PayTm={Now};MCID=APP16;InCarNo=粤T16A01;InDevAdr={In};UserCode=APP16;OpenGate={Out};"
                + $"AddMonId=T16AM;RealPay=500;CouponMon=100;ShouldPay=600;CouponTime=0;LeaveTm=60;Deadline={DateTime.Now.AddMinutes(15):yyyy-MM-dd HH:mm:ss};PayMode=3;");
            string ack = "<Msg=Cfm;Type=OpenGateByPayment;Verdict=ACK;PayDetailId=T16AM;ID=P0001>";
            FromCloud(pay);
            Assert.EndsWith(ack, cloud.Wait(ack));
            // The exit's plate PC is told to open the door, with the plate as MSG.
            Assert.Equal($"<Msg=Req;Type=OpenDoor;PCAdress={MyVar.config.PcAdr};DevAddress={Out};ID=UploadServer;MSG=粤T16A01;>", lanePc.Wait("MSG="));
            Assert.Equal("3 5.00 6.00 1.00 60 1 T16O APP16", Q(Rec("payTag,realPay,shouldPay,ptickets,leaveTm,dealTag,outDevAdr,payPcAdr", "T16S1")));

            int opened = lanePc.Accepted;
            // The repeat is sent on the existing link, and after two seconds the ack count must
            // still be one with no new lane connection.
            cloud.Send(pay);
            Thread.Sleep(2000);
            Assert.Equal((1, opened), (cloud.Text.Split(ack).Length - 1, lanePc.Accepted));
        }

        [Theory]
        [InlineData("4", "<Msg=Req;Type=CloseDoor;PCAddress={pc};DevAddress=T16O;ID=UploadServer;>")]
        [InlineData("3", "<Msg=Req;Type=ManualSnap;PCAdress=Cloud;DevAddress=T16O;userCode=001;ID=UploadServer;>")]
        public void RemoteCloseAndSnapshot_ReachTheExitsPlatePc_AndAreConfirmed(string openType, string toLane)
        {
            // The PC address is known only at run time, so it fills the {pc} placeholder.
            toLane = toLane.Replace("{pc}", MyVar.config.PcAdr);
            // OpenType 4 becomes CloseDoor and OpenType 3 becomes ManualSnap toward the lane, and
            // both are confirmed with GateAck.
            FromCloud(Cmd("OpenGate", $"OpenType={openType};DevAdr={Out};"));
            Assert.Equal(toLane, lanePc.Wait(toLane));
            Assert.EndsWith(GateAck, cloud.Wait(GateAck));
        }

        [Fact]
        public void RemoteOpenAndManualExit_TriggerThePlatePc_AndCloseTheRecords()
        {
            Car("T16S2", "粤T16A02", 60);
            Car("T16S3", "粤T16A03", 60);
            string pc = MyVar.config.PcAdr;
            // OpenType 2 with Reason set to a serial triggers that car's exit: OpUser becomes
            // outUserCode and RealReason becomes remarks.
            FromCloud(Cmd("OpenGate", $"OpenType=2;DevAdr={Out};Reason=T16S2;RealReason=app;cloudOpId=OP16;OpUser=T16U;"));
            Assert.EndsWith(GateAck, cloud.Wait(GateAck));
            Assert.Equal($"<Msg=Req;Type=ManualTrigger;PCAddress={pc};DevAddress={Out};serialNum=T16S2;Plate=;ID=UploadServer;cloudOpId=OP16;PayMode=0;>", lanePc.Wait("T16S2"));
            Assert.Equal("1 T16O 12 T16U app", Q(Rec("dealTag,outDevAdr,payPcAdr,outUserCode,remarks", "T16S2")));
            // addMonLater 5.00 is the fee for the car's 60 minutes at the seeded rate; addMonReal
            // stays 0.00.
            Assert.Equal("5001 12 T16U 5.00 0.00", Q("select concat_ws(' ',AddMsg1,Remark,addMonUserCode,addMonLater,addMonReal) from AddMonToTmpDealTemp where serialNum='T16S2'"));

            // The link is already open, so the command is sent directly; ManualExit carries no
            // cloudOpId, and the row records "ManualExit" as the user.
            cloud.Send(Cmd("ManualExit", $"DevAdr={Out};SerialNum=T16S3;"));
            Assert.EndsWith($"<Msg=Req;Type=ManualTrigger;PCAddress={pc};DevAddress={Out};serialNum=T16S3;Plate=;ID=UploadServer;cloudOpId=;PayMode=0;>", lanePc.Wait("T16S3"));
            Soon("1 ManualExit T16O", Rec("dealTag,outUserCode,outDevAdr", "T16S3"));
        }

        [Fact]
        public void ManualEntryClearExitDisabledAndPayStationCommands_ChangeTheirRows_AndReachTheirTargets()
        {
            using LoopbackStand client = new LoopbackStand();
            using TcpStand comm = new TcpStand("127.0.0.1");
            (string url, string ip, string port) = (MyVar.ClientAPIUrl, MyVar.ServerIP, MyVar.Port);
            (MyVar.ClientAPIUrl, MyVar.ServerIP, MyVar.Port) = (client.Url, "127.0.0.1", comm.Port.ToString());
            try
            {
                // A manual entry is stored under the serial with "TP" in front, as the lookup key
                // TPT16S4 shows.
                FromCloud(Cmd("ManualEntry", $"SerialNum=T16S4;InTm=2024-05-01 08:00:00;InCarNo=粤T16A04;InDevAdr={In};"));
                Soon("粤T16A04 2024-05-01 08:00:00 T16I 0", Rec("cd_id,inTm,inDevAdr,dealTag", "TPT16S4"));

                Car("T16S5", "粤T16A05", 30, Out);
                cloud.Send(Cmd("ClearExit", $"ParkingAreaID={Area};Grade=0;"));
                // ClearExit for the area empties both outDevAdr and outCarNo, so only the
                // separator remains.
                Soon("|", "select concat(outDevAdr,'|',outCarNo) from TmpCdInOutInfoTemp where serialNum='T16S5'");

                // Binds a cashier to Out; the Disabled notice is then posted to the client API
                // with devAdr Out.
                X($"insert into Employments(uCode,uName,devId) values('T16U','cashier16','{Out}')");
                cloud.Send(Cmd("Disabled", "BlackID=T16B;CarkitNo=粤T16A06;ParkinglotID=P0001;OpreateUser=T16U;Remark=wheelchair;Status=1;SpecialClass=2;"));
                JObject posted = client.Last("/client/ws").Json;
                Assert.Equal($"200 {Out} <Msg=Req;Type=Disabled;;DevAddress={Out};Plate=粤T16A06;ID=UploadServer;>", $"{posted["code"]} {posted["devAdr"]} {posted["data"]}");
                Assert.Equal("T16B P0001 T16U wheelchair 2", Q("select concat_ws(' ',BlackID,ParkinglotID,OpreateUser,Remark,SpecialClass) from T_PAK_CarkitBlackList where CarkitNo='粤T16A06'"));

                cloud.Send("<Msg=Req;Type=PayInfo;MCID=P0001_PS0000_01;Plate=粤T16A07;ParkID=P0001;>");
                // The communication server gets the message framed: STX and ETX around it, each
                // '=' replaced by 0x1F and each ';' by 0x1D.
                string framed = "\u0002Msg\u001fReq\u001dType\u001fPayInfo\u001dMCID\u001fP0001_PS0000_01\u001dPlate\u001f粤T16A07\u001dParkID\u001fP0001\u001d\u0003";
                Assert.Equal(framed, comm.Wait(framed));
            }
            finally
            {
                (MyVar.ClientAPIUrl, MyVar.ServerIP, MyVar.Port) = (url, ip, port);
            }
        }

        [Fact]
        public void LaneMessageWithPicture_IsUploadedToObjectStorage_ThenForwardedToTheCloud()
        {
            // imageAdr is pointed at Tmp/img so that the message's Picture path /t16/out.jpg
            // resolves to the file written here.
            Directory.CreateDirectory(Tmp + "/img/t16");
            // Random bytes, so equal content proves this exact file was copied.
            byte[] photo = Guid.NewGuid().ToByteArray();
            File.WriteAllBytes(Tmp + "/img/t16/out.jpg", photo);
            string image = Q("select imageAdr from InitTktInfo order by id limit 1").ToString(), root = Environment.GetEnvironmentVariable("PMS_OBJECT_STORAGE");
            // The OSSInfo row with id -16 is deleted again by Clean.
            X($"update InitTktInfo set imageAdr='{Tmp}/img' order by id limit 1;insert into OSSInfo(id,ParkID,AccessKeyId,AccessKeySecret,Endpoint,BucketName) values(-16,'T16P','k16','s16','oss-t16.local','b16')");
            Environment.SetEnvironmentVariable("PMS_OBJECT_STORAGE", Tmp + "/store");
            try
            {
                string msg = $"<Msg=Req;Type=PlateOut;Picture=/t16/out.jpg;ID={Pc};>";
                ProcessCommunication.UpPicAndSendMsg(msg, "P0001");
                // The stored path follows the pattern store root / Endpoint / BucketName / park id
                // / picture path.
                Assert.Equal(photo, File.ReadAllBytes(Tmp + "/store/oss-t16.local/b16/P0001/t16/out.jpg"));
                Assert.Equal(msg, cloud.Wait(msg));
            }
            finally
            {
                // The storage variable and imageAdr are put back even when an assertion fails.
                Environment.SetEnvironmentVariable("PMS_OBJECT_STORAGE", root);
                X($"update InitTktInfo set imageAdr='{image}' order by id limit 1");
            }
        }

        [Fact]
        public void ClientService_PostsToTheClientApi_AndCommunicationServersMessagesGoToTheCloud()
        {
            string text = $"<Msg=Req;Type=ClearText;DevAddress={Out};Plate=粤T16A08>";
            using LoopbackStand api = new LoopbackStand();
            // The post goes to url + "/client/ws" as JSON with code 200, the lane's devAdr and the
            // message as data.
            Assert.True(ConnectClientServer.Instance.SendMsgToServer(text, "", "", Out, api.Url));
            var post = api.Last("/client/ws");
            Assert.Equal($"200|{Out}|{text}", $"{post.Json["code"]}|{post.Json["devAdr"]}|{post.Json["data"]}");

            using TcpStand comm = new TcpStand("127.0.0.1");
            (string order, string answer) = ("<Msg=Req;Type=OpenGate;DevAdr=T16O>", "<Msg=Req;Type=PS;MCID=PS0016;Plate=粤T16A08>");
            Assert.True(ConnectCommunicationServer.Instance.SendMsgToServer(order, "127.0.0.1", comm.Port.ToString()));
            Assert.Equal(order, comm.Wait(">"));
            comm.Send(answer);
            // Whatever the communication server answers is relayed to the cloud stand; Equal also
            // shows nothing else reached the cloud.
            Assert.Equal(answer, cloud.Wait(">"));
        }

        /// <summary>
        /// Layout: FF FF, cmd, 16-bit length big-endian, data, an XOR checksum of cmd, length and
        /// data, then FF. For cmd C1 and data {01}: FF FF C1 00 01 01 C1 FF, since C1^00^01^01 =
        /// C1.
        /// </summary>
        private static byte[] Frame(byte cmd, byte[] data)
        {
            byte[] f = new byte[data.Length + 7];
            f[0] = f[1] = f[^1] = 0xFF;
            (f[2], f[3], f[4]) = (cmd, (byte)(data.Length >> 8), (byte)data.Length);
            data.CopyTo(f, 5);
            // The checksum byte starts at 0 from the allocation and XORs indexes 2 through
            // data.Length + 4.
            for (int i = 2; i < data.Length + 5; i++) f[data.Length + 5] ^= f[i];
            return f;
        }

        [Fact]
        public void UnSenseAckConfirmsThePayment_AndEtcDeductionIsSentAndItsAnswerRecorded()
        {
            Car("T16S9", "粤T16A09", 90);
            using TcpStand unsense = new TcpStand("127.0.0.1");
            string ask = "<Msg=Req;Type=UnSensePay;Plate=粤T16A09>";
            Assert.True(ConnectUnSenseServer.Instance.SendMsgToServer(ask, "127.0.0.1", unsense.Port.ToString()));
            Assert.Equal(ask, unsense.Wait(ask));
            // The stand answers as the UnSense server: an ACK with RealPay 1000 is recorded as
            // 10.00, paid (payTag 3), for 90 minutes.
            unsense.Send($"<Msg=Cfm;Type=UnSensePay;Verdict=ACK;SerialNum=T16S9;Cd_id=粤T16A09;InCarNo=粤T16A09;ParkID=P0001;PayTm={Now};RealPay=1000;ShouldPay=1000;CouponMon=0;CouponTime=0;LeaveTm=90;PayMode=3;OpenGate=0;UserCode=001;Remark=5;AddMonId=T16AU>");
            Soon("3 10.00 10.00 90", Rec("payTag,realPay,shouldPay,leaveTm", "T16S9"));

            X($"insert into ETC(devAdr,pcAdr,devIP,videoCode,status) values('T16E','{Pc}','127.0.0.162','1',1)");
            using TcpStand reader = new TcpStand("127.0.0.162");
            // The reader expects the payload plate|amount in cents|serial, so 12.5 becomes 1250.
            byte[] text = TcpStand.Gb.GetBytes("粤T16A10|1250|T16S10");
            Assert.True(ConnectETCServerNew.Instance.SendOBUPay("127.0.0.162", reader.Port.ToString(), new Etc.PayMonEtcParam { PlateNo = "粤T16A10", PayMon = 12.5m, SerialNum = "T16S10" }));
            reader.Wait("T16S10");
            // Raw must equal exactly one frame, so nothing else may have been sent to the reader.
            Assert.Equal(Frame(0xC1, text), reader.Raw);
            // The answer is cmd D1, a status byte, then the same text; the row gets the ETC device
            // found by the reader's IP and isUpload 0.
            reader.Send(Frame(0xD1, new byte[] { 0 }.Concat(text).ToArray())); // status 0: deducted
            Soon("T16S10 T16E 12.50 0", "select concat_ws(' ',serialNum,devAdr,amount,isUpload) from CarParkConsumptionReq where plateNo='粤T16A10'");
        }

        // QF's envelope both ways: the JSON as a quoted, backslash-escaped string (json written with ' for ")
        private static string Wrap(string json) => "\"" + json.Replace("'", "\\\"") + "\"";
        /// <summary>
        /// JToken.Parse of the quoted string yields a string token whose ToString is the inner
        /// JSON, which is parsed again.
        /// </summary>
        private static JObject Unwrap(string s) => JObject.Parse(JToken.Parse(s).ToString());
        private static string Code(string s) => Unwrap(s)["code"].ToString();

        [Fact]
        public void QfInterface_QuotesTheFeeByPlate_SavesCardKindsAndOpenings_AndPostsPayments()
        {
            Car("T16S11", "粤T16A11", 150);
            // The fee is quoted for the car's 150 minutes; recordNumber is the serial with the
            // park id appended.
            JObject fee = Unwrap(Ctfo_get_pay.Ctfo_get_pay_json(Wrap("{'carNum':'粤T16A11'}")));
            Assert.Equal("000000 T16S11P0001 粤T16A11 15", $"{fee["code"]} {fee["recordNumber"]} {fee["carNum"]} {(decimal)fee["currentReceivable"]:0}");
            // "000000" marks success; "111111" answers an unknown plate, an opening without carNum
            // and an unknown recordNumber.
            Assert.Equal("111111", Code(Ctfo_get_pay.Ctfo_get_pay_json(Wrap("{'carNum':'粤T16NONE'}"))));

            Assert.Equal("000000", Code(ctfo_cardType_pay.ctfo_cardType_pay_json(Wrap($"{{'MonKdID':'T16K','name':'T16月卡','shouldPay':'300','months':'1','ParkID':'P0001','RateId':'1{rate}'}}"))));
            object kind = Q($"select id from MonCdKdInfo where MonKdID='T16K' and name='T16月卡' and shouldPay=300 and months=1 and RateId='1{rate}'");
            Assert.NotNull(kind);
            Assert.Equal("000000", Code(ctfo_cardType_pay.ctfo_cardOpen_pay_json(Wrap("{'carNum':'粤T16M01','name':'张三','MonKdID':'T16K','st_tm':'2025-01-01','ov_tm':'2030-01-01','ParkID':'P0001'}"))));
            // The opened card refers to the new kind by its row id, not by MonKdID.
            Assert.Equal($"张三 {kind} 2030-01-01", Q("select concat_ws(' ',name,kd_id,date(ov_tm)) from MonCdBscInfo where cdId='粤T16M01'"));
            Assert.Equal("111111", Code(ctfo_cardType_pay.ctfo_cardOpen_pay_json(Wrap("{'name':'x'}"))));

            Car("T16S12", "粤T16A12", 70);
            // Amounts are in yuan here: 8.00 paid out of 10.00 with 2.00 discount, and
            // stoppingTime becomes leaveTm.
            Assert.Equal("000000", Code(ctfo_cost_pay.ctfo_cost_pay_json(Wrap($"{{'recordNumber':'T16S12','realPayMoney':'8.00','totalAmount':'10.00','discountAmount':'2.00','stoppingTime':'70','orderSubmitTime':'{Now}','paymentMode':'21'}}"))));
            Assert.Equal("3 8.00 10.00 2.00 70", Q(Rec("payTag,realPay,shouldPay,ptickets,leaveTm", "T16S12")));
            Assert.Equal("111111", Code(ctfo_cost_pay.ctfo_cost_pay_json(Wrap($"{{'recordNumber':'T16SNONE','realPayMoney':'8.00','totalAmount':'10.00','discountAmount':'2.00','stoppingTime':'70','orderSubmitTime':'{Now}','paymentMode':'21'}}"))));
        }
    }
}
