/*
 * Keeps a shared TCP connection to the unsense-payment server. SendMsgToServer connects lazily,
 * writes GB2312 text, and on a write error reconnects and resends once. ReceiveServerMsg reads
 * continuously, passes each trimmed non-blank chunk to
 * UnSensePayOpreate.Instance.ProcessUnSenseReturn, and starts the next read. When the server
 * closes the connection, the loop closes the client and sets it to null.
 */
namespace PMS.BLL
{
    using global::Common;
    using System;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    public class ConnectUnSenseServer
    {
        private readonly byte[] bufferForServer;
        public static readonly ConnectUnSenseServer Instance = new ConnectUnSenseServer();
        public static TcpClient clientToServer;

        public ConnectUnSenseServer()
        {
            // The buffer holds 1024 bytes, but each read requests only the first 512.
            this.bufferForServer = new byte[0x400];
        }

        private bool TryConnect(string ServerIP, string Port)
        {
            try
            {
                // The old client is closed, and the next line replaces the field.
                if (clientToServer != null)
                {
                    clientToServer.Close();
                }
                clientToServer = new TcpClient();
                clientToServer.Connect(ServerIP, int.Parse(Port));
                // Pauses briefly between connecting and starting the first read.
                Thread.Sleep(1);
                clientToServer.GetStream().BeginRead(this.bufferForServer, 0, 0x200, new AsyncCallback(this.ReceiveServerMsg), null);
                return true;
            }
            catch (Exception exception)
            {
                ExLog.ExceptionLog_Other(exception.ToString());
                return false;
            }
        }

        private void ReceiveServerMsg(IAsyncResult ar)
        {
            try
            {
                int num = clientToServer.GetStream().EndRead(ar);
                // Zero bytes means the server closed the connection. The client is set to null so
                // the next send reconnects.
                if (num == 0)
                {
                    clientToServer.Close();
                    clientToServer = null;
                    return;
                }
                // Each chunk is decoded and handed on separately with no framing, so a reply split
                // across two reads arrives as two calls.
                string str = Encoding.GetEncoding("GB2312").GetString(this.bufferForServer, 0, num);
                if (str.Trim() != "")
                {
                    UnSensePayOpreate.Instance.ProcessUnSenseReturn(str.Trim());
                }
                // The next read is started only after the chunk has been processed.
                clientToServer.GetStream().BeginRead(this.bufferForServer, 0, 0x200, new AsyncCallback(this.ReceiveServerMsg), null);
            }
            catch (Exception exception)
            {
                ExLog.ExceptionLog_Other(exception.ToString());
            }
        }

        public bool SendMsgToServer(string msg, string ServerIP, string Port)
        {
            bool flag;
            // An existing client is reused; a connection is opened only when the field is null.
            if (clientToServer == null)
            {
                flag = this.TryConnect(ServerIP, Port);
            }
            else
            {
                flag = true;
            }
            if (flag && (msg.Length > 0))
            {
                try
                {
                    StreamWriter writer = new StreamWriter(clientToServer.GetStream(), Encoding.GetEncoding("GB2312"));
                    writer.Write(msg);
                    writer.Flush();
                    flag = true;
                }
                catch (Exception exception)
                {
                    ExLog.ExceptionLog_Other(exception.ToString());
                    // One reconnect and resend. A failure there is logged and the method returns
                    // false.
                    flag = this.TryConnect(ServerIP, Port);
                    if (flag)
                    {
                        try
                        {
                            StreamWriter writer2 = new StreamWriter(clientToServer.GetStream(), Encoding.GetEncoding("GB2312"));
                            writer2.Write(msg);
                            writer2.Flush();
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
            return flag;
        }
    }
}
