// 替身：仰邦 BX-5K 系列 LED 控制卡的厂商库 LED.BX_5X1Q_YY（车道屏文字与语音、车位引导屏，经网络发给控制卡）。
// Stand-in for the vendor library LED.BX_5X1Q_YY that sends areas of text (and a voice text) to a
// BX-5K LED control card over the network. Only what YBLED (src/BLL/Display/YBLEDShow.cs) calls:
// BX_5X1Q_YY.BX_Communication.ShowLED(ip, port, areas) and the area struct
// BX_Communication_Base.bx_5k_area_edit. Nothing is sent anywhere: each ShowLED is kept in memory
// (BX_Communication.Shown / LastShown / Clear) and appended as a line to devices/bx5k.log beside the
// program (or $PMS_DEVICE_LOG/bx5k.log).
using System;
using System.Collections.Generic;
using System.Text;
using Stubs.Devices;

namespace LED.BX_5X1Q_YY
{
    /// <summary>
    /// 控制卡通讯基类：区域结构
    /// </summary>
    public class BX_Communication_Base
    {
        /// <summary>
        /// 一个显示区域：位置、大小、文字（可带颜色码 \C1 \C2 …）与语音
        /// </summary>
        public struct bx_5k_area_edit
        {
            public int AreaX;//区域X
            public int AreaY;//区域Y
            public int AreaWidth;//区域宽
            public int AreaHeight;//区域高
            public byte SoundMode;//播报模式：0 不播报，2 播报 SoundAreaText
            public string SoundAreaText;//播报文字
            public int SoundVolume;//音量
            public string AreaText;//显示文字
        }
    }

    /// <summary>
    /// 发给控制卡的一次显示（替身的记录）
    /// </summary>
    public class Bx5kShow
    {
        public DateTime Time { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
        public BX_Communication_Base.bx_5k_area_edit[] Areas { get; set; }
        /// <summary>
        /// 返回值：0 成功，-1 无地址或端口，-2 无区域
        /// </summary>
        public int Result { get; set; }
    }

    /// <summary>
    /// 厂商库的外层类型（代码写作 BX_5X1Q_YY.BX_Communication）
    /// </summary>
    public static class BX_5X1Q_YY
    {
        /// <summary>
        /// 控制卡通讯
        /// </summary>
        public class BX_Communication : BX_Communication_Base
        {
            private static readonly object lockObj = new object();
            private static readonly List<Bx5kShow> shown = new List<Bx5kShow>();

            /// <summary>
            /// 向 ip:port 的控制卡发送各区域（动态区文字与语音），成功返回 0
            /// </summary>
            public int ShowLED(string ip, int port, bx_5k_area_edit[] areas)
            {
                // This stub never contacts the card; the call is only recorded in memory and
                // logged. The vendor library sends the areas to the controller, so 0 here only
                // means the arguments passed these checks.
                int result = 0;
                if (string.IsNullOrEmpty(ip) || port <= 0 || port > 65535)
                    result = -1;
                else if (areas == null || areas.Length == 0)
                    result = -2;
                Bx5kShow show = new Bx5kShow
                {
                    Time = DateTime.Now,
                    Ip = ip,
                    Port = port,
                    Areas = areas == null ? new bx_5k_area_edit[0] : (bx_5k_area_edit[])areas.Clone(),
                    Result = result
                };
                lock (lockObj)
                {
                    shown.Add(show);
                }
                DeviceLog.Append("bx5k", Describe(show));
                return result;
            }

            /// <summary>
            /// 至今的全部显示（副本）
            /// </summary>
            public static List<Bx5kShow> Shown()
            {
                lock (lockObj)
                {
                    return new List<Bx5kShow>(shown);
                }
            }

            /// <summary>
            /// 发给 ip 的最后一次显示，没有则为 null
            /// </summary>
            public static Bx5kShow LastShown(string ip)
            {
                lock (lockObj)
                {
                    return shown.FindLast(s => s.Ip == ip);
                }
            }

            /// <summary>
            /// 清空内存中的记录（日志文件不变）
            /// </summary>
            public static void Clear()
            {
                lock (lockObj)
                {
                    shown.Clear();
                }
            }

            private static string Describe(Bx5kShow show)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("ShowLED ip=" + show.Ip + " port=" + show.Port + " areas=" + show.Areas.Length + " -> " + show.Result);
                for (int i = 0; i < show.Areas.Length; i++)
                {
                    bx_5k_area_edit a = show.Areas[i];
                    sb.Append(" | [" + i + "] x=" + a.AreaX + " y=" + a.AreaY + " w=" + a.AreaWidth + " h=" + a.AreaHeight);
                    sb.Append(" text=\"" + a.AreaText + "\"");
                    if (a.SoundMode != 0)
                        sb.Append(" voice(mode=" + a.SoundMode + " vol=" + a.SoundVolume + ")=\"" + a.SoundAreaText + "\"");
                }
                return sb.ToString();
            }
        }
    }
}
