/*
 * Sends a text message either as a JSON POST to an HTTP endpoint or as GB2312 bytes over TCP, and
 * uses HTTP whenever a client API URL is given. On the TCP path every call goes through
 * TryConnect, which drops whatever the shared static client holds and opens a new connection, so
 * each message travels on a fresh connection. A failed write is retried once after another
 * reconnect. The boolean result reports whether the connect and write steps succeeded.
 */
using System;
using System.Net.Sockets;
using System.Text;
using Common;
using Newtonsoft.Json.Linq;
using static Common.HttpService;

namespace PMS.BLL.ConnectServer
{
    public class ConnectClientServer
    {
        public static readonly ConnectClientServer Instance = new ConnectClientServer();

        /// <summary>
        /// Public and static, so every caller and the single Instance share one connection slot,
        /// and each TCP send replaces it.
        /// </summary>
        public static TcpClient clientToServer;

        private readonly byte[] bufferForServer = new byte[512];

        /// <summary>
        /// A failure while closing the previous client is only logged, so a new connection is still
        /// attempted. Returns false when Port is not an integer or the connect throws.
        /// </summary>
        private bool TryConnect(string ServerIP, string Port)
        {
            try
            {
                try
                {
                    if (clientToServer != null)
                    {
                        clientToServer.Close();
                        clientToServer = null;
                    }
                }
                catch (Exception e)
                {
                    ExLog.ExceptionLog_Other(e.ToString());
                }

                clientToServer = new TcpClient();
                clientToServer.Connect(ServerIP, int.Parse(Port));
                return true;
            }
            catch (Exception e)
            {
                ExLog.ExceptionLog_Other(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// 向连接的服务器发送数据
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ServerIP"></param>
        /// <param name="Port"></param>
        /// <returns></returns>
        public bool SendMsgToServer(string msg, string ServerIP, string Port,string devAdr = "",string ClientAPIUrl = "")
        {
            // The HTTP path ignores ServerIP and Port and returns true without checking the
            // outcome of the POST. The body carries code 200, the device address and the message
            // under "data", posted to ClientAPIUrl with "/client/ws" appended.
            if (!string.IsNullOrEmpty(ClientAPIUrl))
            {
                var json = new JObject();

                json.Add("code", 200);
                json.Add("devAdr",devAdr);
                json.Add("data",msg);

                PostRequestTest(json.ToString(),ClientAPIUrl+"/client/ws", "application/json");
                return true;
            }
            else
            {
                var status = TryConnect(ServerIP, Port);
                if (status)
                {
                    // An empty message still opens a connection but writes nothing, and the method
                    // returns true.
                    if (msg.Length > 0)
                    {
                        try
                        {
                            // Disposing the writer also closes the underlying network stream, so
                            // this connection cannot be used after the block. The next call
                            // reconnects anyway.
                            using (var writer = new System.IO.StreamWriter(clientToServer.GetStream(),
                                       Encoding.GetEncoding("GB2312")))
                            {
                                writer.Write(msg);
                                writer.Flush();
                            }

                            status = true;
                            ExLog.TransferServerLog("向" + ServerIP + ":" + Port + "发送" + msg + "成功");
                        }
                        catch (Exception e)
                        {
                            ExLog.ExceptionLog_Other(e.ToString());
                            // The retry reconnects first because the failed write may have left
                            // the stream broken. A second failure is logged and returns false,
                            // with no success or failure entry in the transfer log.
                            status = TryConnect(ServerIP, Port);
                            if (status)
                            {
                                try
                                {
                                    using (var writer = new System.IO.StreamWriter(clientToServer.GetStream(),
                                               Encoding.GetEncoding("GB2312")))
                                    {
                                        writer.Write(msg);
                                        writer.Flush();
                                    }

                                    status = true;
                                }
                                catch (Exception ex)
                                {
                                    ExLog.ExceptionLog_Other(ex.ToString());
                                    status = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Only a failed connection is recorded as a failed send in the transfer log.
                    ExLog.TransferServerLog("向" + ServerIP + ":" + Port + "发送" + msg + "失败");
                }

                return status;
            }
        }
    }
}
