/*
 * Sends GB2312 text to a plate server over a static TcpClient. Every SendMsgToServer call opens a
 * fresh connection through TryConnect, which first closes the previous one. After connecting, one
 * asynchronous read is started. Non-blank text it receives is logged and passed to
 * ProcessCommunication.UpPicAndSendMsg. A failed write is retried once on a new connection, and
 * the outcome is logged.
 */
namespace PMS.BLL
{
    using global::Common;
    using System;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using PMS.BLL.Payment;

    public class ConnectPlateServer
    {
        private readonly byte[] bufferForServer;
        public static readonly ConnectPlateServer Instance = new ConnectPlateServer();
        public static TcpClient clientToServer_Plate;

        public ConnectPlateServer()
        {
            this.bufferForServer = new byte[0x200];
        }

        private bool TryConnect(string ServerIP, string Port)
        {
            try
            {
                // A failure while closing the old client is only logged, so the new connection is
                // still attempted.
                try
                {
                    if (clientToServer_Plate != null)
                    {
                        clientToServer_Plate.Close();
                        clientToServer_Plate = null;
                    }
                }
                catch (Exception exception)
                {
                    ExLog.ExceptionLog_Other(exception.ToString());
                }
                clientToServer_Plate = new TcpClient();
                clientToServer_Plate.Connect(ServerIP, int.Parse(Port));
                // Starts the read that picks up the server's reply on this connection.
                clientToServer_Plate.GetStream().BeginRead(this.bufferForServer, 0, 0x200, new AsyncCallback(this.ReceiveServerMsg), null);
                return true;
            }
            catch (Exception exception2)
            {
                ExLog.ExceptionLog_Other(exception2.ToString());
                return false;
            }
        }

        private void ReceiveServerMsg(IAsyncResult ar)
        {
            try
            {
                if ((clientToServer_Plate != null) && clientToServer_Plate.Client.Connected)
                {
                    NetworkStream stream = clientToServer_Plate.GetStream();
                    if (stream.CanRead)
                    {
                        int num = stream.EndRead(ar);
                        // Each chunk is decoded on its own, so a multi-byte character split
                        // between two reads is not joined.
                        string str = Encoding.GetEncoding("GB2312").GetString(this.bufferForServer, 0, num);
                        // After a non-blank chunk is handed on, no further read is started, so a
                        // connection handles at most one such reply; the next send opens a new
                        // connection anyway.
                        if (str.Trim() != "")
                        {
                            ExLog.TransferServerLog("ConnectPlateServer 收到信息" + str + ",转发云端中转服务器");
                            ProcessCommunication.UpPicAndSendMsg(str, "");
                        }
                        else if (num > 0)
                        {
                            // Whitespace-only data starts another read. A read of zero bytes ends
                            // the loop without closing the client.
                            stream.BeginRead(this.bufferForServer, 0, 0x200, new AsyncCallback(this.ReceiveServerMsg), null);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExLog.ExceptionLog_Other(exception.ToString());
            }
        }

        public bool SendMsgToServer(string msg, string ServerIP, string Port)
        {
            // The connection is always rebuilt before sending, whether or not a client already
            // exists.
            bool flag = this.TryConnect(ServerIP, Port);
            if (flag)
            {
                if (msg.Length > 0)
                {
                    try
                    {
                        // A buffer size of -1 selects the default size, and leaveOpen keeps the
                        // network stream open when the writer is disposed, so the pending read can
                        // continue.
                        using (StreamWriter writer = new StreamWriter(clientToServer_Plate.GetStream(), Encoding.GetEncoding("GB2312"), -1, true))
                        {
                            writer.Write(msg);
                            writer.Flush();
                        }
                        flag = true;
                        ExLog.TransferServerLog("向" + ServerIP + ":" + Port + "发送" + msg + "成功");
                    }
                    catch (Exception exception)
                    {
                        ExLog.ExceptionLog_Other(exception.ToString());
                        // One reconnect and resend. A second failure is logged and the method
                        // returns false.
                        flag = this.TryConnect(ServerIP, Port);
                        if (flag)
                        {
                            try
                            {
                                using (StreamWriter writer2 = new StreamWriter(clientToServer_Plate.GetStream(), Encoding.GetEncoding("GB2312"), -1, true))
                                {
                                    writer2.Write(msg);
                                    writer2.Flush();
                                }
                                flag = true;
                            }
                            catch (Exception exception2)
                            {
                                ExLog.ExceptionLog_Other(exception2.ToString());
                                flag = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // This log line is written only when the connection itself fails; write failures
                // go to the exception log instead.
                ExLog.TransferServerLog("向" + ServerIP + ":" + Port + "发送" + msg + "失败");
            }
            return flag;
        }
    }
}
