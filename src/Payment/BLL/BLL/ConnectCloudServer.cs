/*
 * Keeps one shared TCP connection to a cloud server and exchanges GB2312 text over it.
 * SendMsgToServer connects lazily through TryConnect, writes the message, and on a write error
 * reconnects once and resends. TryConnect starts an asynchronous read loop in ReceiveServerMsg.
 * That loop accumulates decoded text in halfMsg_All, cuts out each complete "<...>" frame and
 * passes it to ProcessCommunication.RecieveTCPCloud. The client is a static field shared with
 * every caller of Instance; both the sending path and the read loop replace it or set it to null.
 */
namespace PMS.BLL
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using global::Common;
    using PMS.BLL.Payment;

    public class ConnectCloudServer
    {
        /// <summary>
        /// This 512-byte buffer is reused for every asynchronous read on the connection.
        /// </summary>
        private readonly byte[] bufferForServer;
        /// <summary>
        /// The decoder keeps state between calls, so a two-byte GB2312 character split across two
        /// reads still decodes as one character.
        /// </summary>
        private readonly Decoder decoderForServer = Encoding.GetEncoding("GB2312").GetDecoder();
        /// <summary>
        /// Holds received text that does not yet form a complete frame.
        /// </summary>
        private string halfMsg_All;
        public static readonly ConnectCloudServer Instance = new ConnectCloudServer();
        public static TcpClient clientToServer;

        public ConnectCloudServer()
        {
            this.bufferForServer = new byte[0x200];
            this.halfMsg_All = string.Empty;
        }

        private bool TryConnect(string ServerIP, string Port)
        {
            try
            {
                // Any previous client is closed before a new one is created, so only one
                // connection exists at a time.
                if (clientToServer != null)
                {
                    clientToServer.Close();
                    clientToServer = null;
                }
                clientToServer = new TcpClient();
                clientToServer.Connect(ServerIP, int.Parse(Port));
                // The first read is started right after connecting; each callback then starts the
                // next read itself.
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
                if ((clientToServer != null) && (clientToServer.Client != null) && clientToServer.Client.Connected)
                {
                    NetworkStream stream = clientToServer.GetStream();
                    if ((stream != null) && stream.CanRead)
                    {
                        int num = stream.EndRead(ar);
                        // The character array has one slot more than the number of bytes read.
                        char[] chars = new char[num + 1];
                        int charCount = this.decoderForServer.GetChars(this.bufferForServer, 0, num, chars, 0);
                        string str = new string(chars, 0, charCount);
                        // Only a read that returned data which is not all whitespace goes into
                        // frame parsing.
                        if ((num > 0) && (str.Trim() != ""))
                        {
                            // A chunk that starts with '<' discards any leftover partial text,
                            // because a new frame begins there.
                            if (str.IndexOf('<') == 0)
                            {
                                this.halfMsg_All = "";
                            }
                            this.halfMsg_All = this.halfMsg_All + str;
                            // The lazy pattern takes the shortest prefix from a leading '<' to the
                            // first '>'. For example, the buffer "<A=1><B=2><C" yields "<A=1>" and
                            // then "<B=2>", and "<C" waits for the next chunk. Leftover text that
                            // does not begin with '<' stays in the buffer until a chunk starting
                            // with '<' clears it.
                            for (string pattern = @"^<.*?>"; Regex.IsMatch(this.halfMsg_All, pattern); pattern = @"^<.*?>")
                            {
                                string str3 = Regex.Match(this.halfMsg_All, pattern).Groups[0].Value;
                                this.halfMsg_All = this.halfMsg_All.Remove(0, str3.Length);
                                try
                                {
                                    // A failure while handling one frame is logged, so the frames
                                    // after it are still processed.
                                    ProcessCommunication.RecieveTCPCloud(str3);
                                }
                                catch (Exception exception)
                                {
                                    ExLog.ExceptionLog_Other(exception.ToString());
                                }
                            }
                            if ((clientToServer != null) && clientToServer.Client.Connected)
                            {
                                stream = clientToServer.GetStream();
                                if (stream.CanRead)
                                {
                                    // The loop pauses briefly and then starts the next read.
                                    Thread.Sleep(1);
                                    stream.BeginRead(this.bufferForServer, 0, 0x200, new AsyncCallback(this.ReceiveServerMsg), null);
                                }
                            }
                        }
                        else if (num > 0)
                        {
                            // A chunk that is only whitespace is dropped, and reading continues.
                            stream.BeginRead(this.bufferForServer, 0, 0x200, new AsyncCallback(this.ReceiveServerMsg), null);
                        }
                        else
                        {
                            // A read of zero bytes means the server closed the connection. The
                            // decoder is reset so partial bytes do not carry over, and the client
                            // is set to null so the next send reconnects.
                            this.decoderForServer.Reset();
                            clientToServer.Close();
                            clientToServer = null;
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
            bool flag;
            try
            {
                // An existing client is reused; a connection is opened only when none is held.
                if (clientToServer == null)
                {
                    flag = this.TryConnect(ServerIP, Port);
                }
                else
                {
                    flag = true;
                }
                // An empty message is not written, and the result is then just the connection
                // outcome.
                if (flag && (msg.Length > 0))
                {
                    try
                    {
                        // A new writer is created for each send on the shared network stream, and
                        // it is flushed so the text is sent at once.
                        StreamWriter writer = new StreamWriter(clientToServer.GetStream(), Encoding.GetEncoding("GB2312"));
                        writer.Write(msg);
                        writer.Flush();
                        flag = true;
                    }
                    catch (Exception exception)
                    {
                        ExLog.ExceptionLog_Other(exception.ToString());
                        // On a write failure there is one reconnect and resend. If that resend
                        // also throws, the outer catch returns false.
                        flag = this.TryConnect(ServerIP, Port);
                        if (flag)
                        {
                            StreamWriter writer2 = new StreamWriter(clientToServer.GetStream(), Encoding.GetEncoding("GB2312"));
                            writer2.Write(msg);
                            writer2.Flush();
                            flag = true;
                        }
                    }
                }
            }
            catch (Exception exception2)
            {
                ExLog.ExceptionLog_Other(exception2.ToString());
                flag = false;
            }
            return flag;
        }
    }
}
