/*
 * Keeps one long-lived TCP connection to a communication server, writes GB2312 text to it and
 * passes every non-blank reply to ProcessCommunication.SendMsgToCloud. The connection is opened
 * lazily on the first send. TryConnect immediately starts an asynchronous read loop, and
 * ReceiveServerMsg re-arms that loop after each chunk. When the server closes its side, the loop
 * clears the shared client so the next SendMsgToServer opens a new connection. A write failure
 * triggers one reconnect and retry.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Common;
using PMS.BLL.Payment;

namespace PMS.BLL.ConnectServer
{
    public class ConnectCommunicationServer
    {
        public static readonly ConnectCommunicationServer Instance = new ConnectCommunicationServer();

        /// <summary>
        /// Private and static, so this connection and its read loop are shared by all uses of the
        /// class. Null means not connected.
        /// </summary>
        private static TcpClient clientToServer;

        /// <summary>
        /// Receive buffer for the read loop. Each read takes at most 512 bytes, so a long server
        /// message arrives in several chunks and is forwarded chunk by chunk.
        /// </summary>
        private readonly byte[] bufferForServer = new byte[512];
        /// <summary>
        /// A stateful decoder kept across reads, so a two-byte GB2312 character split between two
        /// chunks is still decoded as one character. It is reset when the connection ends.
        /// </summary>
        private readonly Decoder decoderForServer = Encoding.GetEncoding("GB2312").GetDecoder();

        private bool TryConnect(string ServerIP, string Port)
        {
            try
            {
                if (clientToServer != null)
                {
                    clientToServer.Close();
                }

                clientToServer = new TcpClient();
                clientToServer.Connect(ServerIP, int.Parse(Port));
                // The read loop must start here; without it, replies would never be read or
                // forwarded.
                clientToServer.GetStream().BeginRead(bufferForServer, 0, 512, ReceiveServerMsg, null);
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
        public bool SendMsgToServer(string msg, string ServerIP, string Port)
        {
            bool status;
            try
            {
                // An existing client is reused as it is. If it has gone dead, the write below
                // throws and the catch reconnects.
                if (clientToServer == null)
                {
                    status = TryConnect(ServerIP, Port);
                }
                else
                {
                    status = true;
                }
                if (status)
                {
                    if (msg.Length > 0)
                    {
                        try
                        {
                            // The writer is not disposed, so the network stream stays open for the
                            // read loop and for later sends.
                            var writer = new System.IO.StreamWriter(clientToServer.GetStream(),
                                Encoding.GetEncoding("GB2312"));
                            writer.Write(msg);
                            writer.Flush();
                            status = true;
                            ExLog.TransferServerLog("向" + ServerIP + ":" + Port + "发送" + msg);
                        }
                        catch (Exception e)
                        {
                            ExLog.ExceptionLog_Other(e.ToString());
                            // Exceptions from the retry write are not caught here. The outer catch
                            // logs them and returns false.
                            status = TryConnect(ServerIP, Port);
                            if (status)
                            {
                                var writer = new System.IO.StreamWriter(clientToServer.GetStream(),
                                    Encoding.GetEncoding("GB2312"));
                                writer.Write(msg);
                                writer.Flush();
                                status = true;
                                ExLog.TransferServerLog("向" + ServerIP + ":" + Port + "发送" + msg);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExLog.ExceptionLog_Other(e.ToString());
                status = false;
            }

            return status;
        }

        /// <summary>
        /// 接收来自服务器的消息
        /// </summary>
        /// <param name="ar"></param>
        private void ReceiveServerMsg(IAsyncResult ar)
        {
            try
            {
                // EndRead returns the number of bytes received. A count of 0 means the server
                // closed the connection.
                var Length = clientToServer.GetStream().EndRead(ar);
                var chars = new char[Length + 1];
                var msg = new string(chars, 0, decoderForServer.GetChars(bufferForServer, 0, Length, chars, 0));
                // Blank or whitespace-only chunks are not forwarded.
                if (msg.Trim() != "")
                {
                    ProcessCommunication.SendMsgToCloud(msg);
                    Thread.Sleep(1);
                }
                if (Length > 0)
                {
                    clientToServer.GetStream().BeginRead(bufferForServer, 0, 512, ReceiveServerMsg, null);
                }
                else
                {
                    // Clearing the field makes the next send reconnect and start a new read loop.
                    decoderForServer.Reset();
                    clientToServer.Close();
                    clientToServer = null;
                }
            }
            catch (Exception e)
            {
                // An exception ends the read loop because no new BeginRead is issued. The field
                // stays set, so sends keep using this client until a write fails.
                ExLog.ExceptionLog_Other(e.ToString());
            }
        }
    }
}
