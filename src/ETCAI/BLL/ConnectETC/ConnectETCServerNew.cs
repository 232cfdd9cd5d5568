/*
 * Sends an OBU payment request to an ETC server over TCP and hands the reply to ETCPayOpreate for
 * processing. SendOBUPay opens a fresh socket through TryConnect, sends the packet built by
 * ETCPayOpreate.PayMon_ETC, then starts a background task running Recv_Pay with that socket.
 * Recv_Pay reads the reply, logs it as hex, passes the bytes and the remote endpoint to
 * ETCPayOpreate.ProcessReturn, and closes the socket. No socket is shared between calls. A true
 * result from SendOBUPay only means the packet went out; the payment outcome is handled later
 * inside Recv_Pay.
 */
using Common;
using PMS.Common;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace PMS.BLL.ConnectServer
{
    public class ConnectETCServerNew
    {
        public static readonly ConnectETCServerNew Instance = new ConnectETCServerNew();


        #region 新增接口

        /// <summary>
        /// Builds an IPv4 TCP socket and connects to ServerIP:Port; a parse or connect exception is
        /// logged and gives false, and socketClient may then hold an unconnected socket.
        /// </summary>
        private bool TryConnect(string ServerIP, string Port, out Socket socketClient)
        {

            socketClient = null;
            try
            {
                socketClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(ServerIP), int.Parse(Port));
                // With a 5000 ms timeout, Receive in Recv_Pay throws after 5 seconds without data
                // instead of blocking, and that exception ends its read loop.
                socketClient.ReceiveTimeout = 5000;
                socketClient.Connect(endPoint);
                return true;
            }
            catch (Exception e1)
            {
                ExLog.ETCLog(e1.ToString());

                return false;
            }
        }

        /// <summary>
        /// 外接设备连接,发送OBU扣款
        /// </summary>
        public bool SendOBUPay(string ServerIP, string Port, global::Common.Hardware.ETCPayOpreate.PayMonEtcParam payMonEtcParams)
        {
            string sLog = string.Empty;

            bool bIsConnect = TryConnect(ServerIP, Port, out Socket ClientSocket);
            try
            {
                if (bIsConnect && ClientSocket != null)
                {
                    // PayMon_ETC fills sLog by ref, so the success and failure logs below show the
                    // text it produced.
                    byte[] SendPacket = global::Common.Hardware.ETCPayOpreate.PayMon_ETC(ref sLog, payMonEtcParams);
                    //发送数据给服务器
                    ClientSocket.Send(SendPacket);
                    ExLog.ETCLog("向" + ServerIP + ":" + Port + "准备发送ETC扣款" + payMonEtcParams.PlateNo + "//" + sLog + "成功");

                    // The reply is read on a separate task so the caller is not blocked; the
                    // socket goes in as the task state, and from here on Recv_Pay closes it.
                    Task sentTast = new Task((pclientList) =>
                    {
                        Recv_Pay(pclientList);
                    }, ClientSocket);
                    sentTast.Start();
                    return true;
                }
            }
            catch (Exception e1)
            {
                ExLog.ETCLog("向" + ServerIP + ":" + Port + "发送ETC扣款" + payMonEtcParams.PlateNo + "//" + sLog + "失败" + e1.ToString());
                // Only reached when sending throws; the receive task is then never started, so the
                // socket is closed here.
                ClientSocket.Close();
            }

            return false;

        }


        /// <summary>
        /// Reads one reply into a 1024-byte buffer. The exit condition holds after any completed
        /// Receive (data gives RecvLen &gt; 0, a closed peer gives 0), so the loop runs once, and
        /// an exception also breaks out. At most the first 1024 bytes are processed.
        /// </summary>
        private static void Recv_Pay(object socket)
        {
            if (socket == null)
                return;


            Socket ClientSocket = socket as Socket;
            try
            {
                byte[] result = new byte[1024];

                int RecvLen = 0;

                while (true)
                {
                    try
                    {
                        int receiveNumber = ClientSocket.Receive(result);
                        RecvLen += receiveNumber;
                        Thread.Sleep(100);
                        ExLog.ETCLog("SendOBUPay循环获取中:" + RecvLen.ToString());

                        if (RecvLen > 0 || receiveNumber == 0)
                        {

                            break;
                        }
                    }
                    catch (Exception)
                    {
                        break;
                    }

                }
                ExLog.ETCLog("开始解析OBU付款成功数据,长度:" + RecvLen.ToString());
                string recvHexString = string.Empty;

                // Copies only the received bytes and builds a space-separated hex string; a byte
                // of 10 becomes "A", padded to "0A ".
                byte[] recv = new byte[RecvLen];

                for (int i = 0; i < RecvLen; i++)
                {
                    recv[i] = result[i];
                    recvHexString += recv[i].ToString("X").PadLeft(2, '0') + " ";
                }

                //确认是那个IP发过来的
                string IP = "127.0.0.1:0";
                try
                {
                    IP = ClientSocket.RemoteEndPoint != null ? ClientSocket.RemoteEndPoint.ToString() : "";

                    ExLog.ETCLog("IP:" + IP + "开始解析OBU申请扣款返回数据:" + recvHexString);
                }
                catch (Exception e1)
                {
                    ExLog.ETCLog(e1.ToString());
                }

                // The hex string is non-empty exactly when RecvLen > 0, so an empty or failed read
                // skips ProcessReturn.
                if (recvHexString.Length > 0)
                {
                    global::Common.Hardware.ETCPayOpreate.ProcessReturn(recv, IP);
                }

                ClientSocket.Shutdown(SocketShutdown.Both);
                ClientSocket.Close();

            }
            catch (Exception e2)
            {
                ExLog.ETCLog(e2.ToString());
                ClientSocket.Shutdown(SocketShutdown.Both);
                ClientSocket.Close();
            }
        }
        #endregion
    }

}
