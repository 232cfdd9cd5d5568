// 设备替身的公共部分（LED.BX_5X1Q_YY、LedYNetSdk 两个替身共用；原生 CommControl 替身写同一个文件夹）。
// Stand-in helper shared by the LED stand-ins: what a device was told is appended, one line per call,
// to <folder>/<device>.log, where <folder> is the environment variable PMS_DEVICE_LOG, or "devices"
// beside the program. Each stand-in also keeps its calls in memory for tests.
using System;
using System.IO;
using System.Text;

namespace Stubs.Devices
{
    /// <summary>
    /// 设备日志：一个设备一个文件，一次调用一行
    /// </summary>
    public static class DeviceLog
    {
        /// <summary>
        /// 指定日志文件夹的环境变量
        /// </summary>
        public const string FolderVariable = "PMS_DEVICE_LOG";

        private static readonly object lockObj = new object();

        /// <summary>
        /// 日志文件夹：环境变量 PMS_DEVICE_LOG，未设置时为程序目录下的 devices
        /// </summary>
        public static string Folder()
        {
            string dir = Environment.GetEnvironmentVariable(FolderVariable);
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(AppContext.BaseDirectory, "devices");
            return Path.GetFullPath(dir);
        }

        /// <summary>
        /// 设备的日志文件：{Folder()}/{device}.log
        /// </summary>
        public static string FileOf(string device)
        {
            return Path.Combine(Folder(), device + ".log");
        }

        /// <summary>
        /// 追加一行：时间 内容
        /// </summary>
        internal static void Append(string device, string line)
        {
            lock (lockObj)
            {
                string dir = Folder();
                Directory.CreateDirectory(dir);
                File.AppendAllText(FileOf(device),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line + Environment.NewLine, new UTF8Encoding(false));
            }
        }
    }
}
