/*
 * Writes timestamped log lines into per-category folders under the application base directory, one
 * file per day named by the date. Each public method picks a category name and hands the text to
 * one shared writer. A single static lock serialises directory creation and appends across threads
 * in this process, and any error while writing is swallowed, so logging does not throw to the
 * caller.
 */
using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// 日志：写入程序目录下 logs 文件夹，每类每天一个文件
    /// </summary>
    public class ExLog
    {
        /// <summary>
        /// One lock for all categories, so a write to one category waits for a write to any other.
        /// </summary>
        private static readonly object lockObj = new object();

        /// <summary>
        /// 异常日志
        /// </summary>
        public static void ExceptionLog(string msg)
        {
            WriteLog("Exception", msg);
        }

        /// <summary>
        /// 云上传服务日志
        /// </summary>
        public static void UploadServerLog(string msg)
        {
            WriteLog("UploadServer", msg);
        }

        /// <summary>
        /// 管理接口日志
        /// </summary>
        public static void APILog(string msg)
        {
            WriteLog("API", msg);
        }

        /// <summary>
        /// LED屏日志（车道屏、车位引导屏、全彩屏）
        /// </summary>
        public static void LEDLog(string msg)
        {
            WriteLog("LED", msg);
        }

        /// <summary>
        /// 文本日志（对象存储上传等）
        /// </summary>
        public static void WriteTxt(string msg)
        {
            WriteLog("Txt", msg);
        }

        /// <summary>
        /// 中转服务器通讯日志
        /// </summary>
        public static void TransferServerLog(string msg)
        {
            WriteLog("TransferServer", msg);
        }

        /// <summary>
        /// 在线支付日志（支付宝、微信扫码支付与订单查询）
        /// </summary>
        public static void OnlinePayLog(string title, string type, string msg)
        {
            // The three parts are joined with single spaces into one line.
            WriteLog("OnlinePay", title + " " + type + " " + msg);
        }

        /// <summary>
        /// 第三方平台推送日志
        /// </summary>
        public static void PushLog(string msg)
        {
            WriteLog("Push", msg);
        }

        /// <summary>
        /// 对账日志（银联对账单导入与对账）
        /// </summary>
        public static void CheckOutLog(string msg)
        {
            WriteLog("CheckOut", msg);
        }

        /// <summary>
        /// 其它异常日志（通讯连接）
        /// </summary>
        public static void ExceptionLog_Other(string msg)
        {
            WriteLog("ExceptionOther", msg);
        }

        /// <summary>
        /// ETC 扣费日志
        /// </summary>
        public static void ETCLog(string msg)
        {
            WriteLog("ETC", msg);
        }

        /// <summary>
        /// kind names both the folder and the category, e.g. "API" writes to logs/API/ with a file
        /// named yyyy-MM-dd.log.
        /// </summary>
        private static void WriteLog(string kind, string msg)
        {
            try
            {
                // The path is built outside the lock; only the file system calls are serialised.
                string dir = Path.Combine(AppContext.BaseDirectory, "logs", kind);
                lock (lockObj)
                {
                    // Does nothing when the folder already exists, so calling it before every
                    // write is harmless.
                    Directory.CreateDirectory(dir);
                    // Each line is the local time with milliseconds, a space, the message and the
                    // platform newline.
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + msg + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }
}
