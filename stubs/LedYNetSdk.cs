// 替身：全彩 LED 屏控制器的 SDK LedYNetSdk（节目单、节目、图片区、时钟区、动态文字区，经网络发给控制器），
// 以及它的错误码说明 Errer.GetError。
// Stand-in for the full-colour LED controller SDK (an IntPtr-handle API). Only the members that
// YBLED.InitFullColor and Send_DynamicStr / Send_ProgramPictures / Send_ProgramTime call. Handles are
// ids into an in-process table; add_* copy what they are given into the programme; send_program and
// update_dynamic_small send nothing: they record the whole playlist with the controller address they
// were given, in memory (LedYNetSdk.Sent / LastSent / Clear) and as a line in devices/ledynet.log
// beside the program (or $PMS_DEVICE_LOG/ledynet.log). Dynamic text arrives Base64 (UTF-8) as the
// callers encode it; the record keeps it and the decoded text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Stubs.Devices;

/// <summary>
/// 节目中一个区域里的一个单元（动态文字、图片或时钟）
/// </summary>
public class LedYUnit
{
    /// <summary>dynamic / pic / time</summary>
    public string Kind { get; set; }
    /// <summary>动态文字：收到的 Base64</summary>
    public string Base64 { get; set; }
    /// <summary>动态文字：解码后的文字</summary>
    public string Text { get; set; }
    /// <summary>图片：文件路径</summary>
    public string Path { get; set; }
    /// <summary>时钟：格式</summary>
    public string Format { get; set; }
    public string Color { get; set; }
    public string BackColor { get; set; }
    public string Font { get; set; }
    public int FontSize { get; set; }
    public string Style { get; set; }
    /// <summary>其余参数，name=value 以空格分隔</summary>
    public string Params { get; set; }

    public override string ToString()
    {
        switch (Kind)
        {
            case "dynamic": return "text=\"" + Text + "\" color=" + Color + " bg=" + BackColor + " font=" + Font + "/" + FontSize + "/" + Style + " " + Params;
            case "pic": return "pic=\"" + Path + "\" " + Params;
            default: return "time=\"" + Format + "\" color=" + Color + " font=" + Font + "/" + FontSize + "/" + Style + " " + Params;
        }
    }
}

/// <summary>
/// 节目中的一个区域
/// </summary>
public class LedYArea
{
    public string Kind { get; set; }
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public string Params { get; set; }
    public List<LedYUnit> Units { get; set; } = new List<LedYUnit>();

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(Kind + "(" + X + "," + Y + " " + Width + "x" + Height + " " + Params + ")");
        foreach (LedYUnit u in Units)
            sb.Append(" {" + u + "}");
        return sb.ToString();
    }
}

/// <summary>
/// 节目
/// </summary>
public class LedYProgram
{
    public string Name { get; set; }
    public string BackColor { get; set; }
    public List<LedYArea> Areas { get; set; } = new List<LedYArea>();

    internal LedYProgram Copy()
    {
        return new LedYProgram { Name = Name, BackColor = BackColor, Areas = new List<LedYArea>(Areas) };
    }
}

/// <summary>
/// 节目单中的一项：加入时节目的样子与播放参数
/// </summary>
public class LedYPlaylistEntry
{
    public LedYProgram Program { get; set; }
    public string Params { get; set; }
}

/// <summary>
/// 节目单
/// </summary>
public class LedYPlaylist
{
    public int Width { get; set; }
    public int Height { get; set; }
    public int Type { get; set; }
    public List<LedYPlaylistEntry> Entries { get; set; } = new List<LedYPlaylistEntry>();

    internal LedYPlaylist Copy()
    {
        return new LedYPlaylist { Width = Width, Height = Height, Type = Type, Entries = new List<LedYPlaylistEntry>(Entries) };
    }
}

/// <summary>
/// 发给控制器的一次（send_program 或 update_dynamic_small）
/// </summary>
public class LedYSend
{
    public DateTime Time { get; set; }
    public string Function { get; set; }
    public string Ip { get; set; }
    public int Port { get; set; }
    public string Str1 { get; set; }
    public string Str2 { get; set; }
    /// <summary>send_program 的节目路径</summary>
    public string ProgramPath { get; set; }
    public LedYPlaylist Playlist { get; set; }
    public int Result { get; set; }

    /// <summary>
    /// 节目单中全部区域（按节目单顺序）
    /// </summary>
    public List<LedYArea> Areas()
    {
        List<LedYArea> list = new List<LedYArea>();
        if (Playlist != null)
            foreach (LedYPlaylistEntry e in Playlist.Entries)
                list.AddRange(e.Program.Areas);
        return list;
    }
}

/// <summary>
/// 全彩屏 SDK（替身）。返回值 0 为成功，其余见 Errer.GetError
/// </summary>
public static class LedYNetSdk
{
    private class UnitList
    {
        public string Kind;
        public List<LedYUnit> Units = new List<LedYUnit>();
    }

    private static readonly object lockObj = new object();
    private static readonly Dictionary<long, object> handles = new Dictionary<long, object>();
    private static long nextHandle = 0;
    private static readonly List<LedYSend> sent = new List<LedYSend>();

    /// <summary>
    /// SDK 是否已初始化（init_sdk）
    /// </summary>
    public static bool Initialized { get; private set; }

    public static int init_sdk()
    {
        Initialized = true;
        DeviceLog.Append("ledynet", "init_sdk -> 0");
        return 0;
    }

    public static IntPtr create_playlist(int width, int height, int type)
    {
        return New(new LedYPlaylist { Width = width, Height = height, Type = type });
    }

    public static IntPtr create_program(string name, string bgColor)
    {
        return New(new LedYProgram { Name = name, BackColor = bgColor });
    }

    public static IntPtr create_dynamic()
    {
        return New(new UnitList { Kind = "dynamic" });
    }

    public static IntPtr create_pic()
    {
        return New(new UnitList { Kind = "pic" });
    }

    public static IntPtr create_time()
    {
        return New(new UnitList { Kind = "time" });
    }

    public static int delete_dynamic(IntPtr dynamic) { return Delete<UnitList>(dynamic); }
    public static int delete_pic(IntPtr pic) { return Delete<UnitList>(pic); }
    public static int delete_time(IntPtr time) { return Delete<UnitList>(time); }
    public static int delete_playlist(IntPtr playlist) { return Delete<LedYPlaylist>(playlist); }

    /// <summary>
    /// 动态区加一个文字单元，text 为 UTF-8 文字的 Base64
    /// </summary>
    public static int add_dynamic_unit(IntPtr dynamic, int type, int effect, int speed, int stay, string text, int align, string color,
        int fontSize, string font, string backColor, string style, string width, string length,
        int opt1, int opt2, int opt3, string opt4, string opt5, int opt6)
    {
        if (text == null)
            return -5;
        string decoded = null;
        try
        {
            decoded = Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }
        catch (FormatException)
        {
            return -5;
        }
        LedYUnit unit = new LedYUnit
        {
            Kind = "dynamic", Base64 = text, Text = decoded, Color = color, BackColor = backColor, Font = font,
            FontSize = fontSize, Style = style,
            Params = "type=" + type + " effect=" + effect + " speed=" + speed + " stay=" + stay + " align=" + align +
                     " width=" + width + " length=" + length + " opt=" + opt1 + "," + opt2 + "," + opt3 + ",'" + opt4 + "','" + opt5 + "'," + opt6
        };
        return AddUnit(dynamic, "dynamic", unit);
    }

    public static int add_dynamic(IntPtr program, IntPtr dynamic, int index, int x, int y, int width, int height,
        string opt1, int opt2, string opt3, int opt4)
    {
        return AddArea(program, dynamic, "dynamic", x, y, width, height,
            "index=" + index + " opt='" + opt1 + "'," + opt2 + ",'" + opt3 + "'," + opt4);
    }

    /// <summary>
    /// 图片区加一张图片（文件须存在）
    /// </summary>
    public static int add_pic_unit(IntPtr pic, int index, int roundType, int duration, string path)
    {
        if (string.IsNullOrEmpty(path))
            return -5;
        if (!File.Exists(path))
            return -3;
        LedYUnit unit = new LedYUnit
        {
            Kind = "pic", Path = path,
            Params = "index=" + index + " roundType=" + roundType + " duration=" + duration + " bytes=" + new FileInfo(path).Length
        };
        return AddUnit(pic, "pic", unit);
    }

    public static int add_pic(IntPtr program, IntPtr pic, int x, int y, int width, int height, int opt)
    {
        return AddArea(program, pic, "pic", x, y, width, height, "opt=" + opt);
    }

    public static int add_time_unit(IntPtr time, string format, string color, string font, int fontSize, int opt1, int opt2, string style)
    {
        if (string.IsNullOrEmpty(format))
            return -5;
        LedYUnit unit = new LedYUnit
        {
            Kind = "time", Format = format, Color = color, Font = font, FontSize = fontSize, Style = style,
            Params = "opt=" + opt1 + "," + opt2
        };
        return AddUnit(time, "time", unit);
    }

    public static int add_time(IntPtr program, IntPtr time, int x, int y, int width, int height, int opt,
        string bgColor, string twinkle, string flag, string timezone)
    {
        return AddArea(program, time, "time", x, y, width, height,
            "opt=" + opt + " bg=" + bgColor + " twinkle=" + twinkle + " flag=" + flag + " timezone=" + timezone);
    }

    /// <summary>
    /// 把节目（此刻的样子）加入节目单
    /// </summary>
    public static int add_program_in_playlist(IntPtr playlist, IntPtr program, int opt1, int opt2,
        string dateRange, string weekRange, string timeRange, string secondsRange, int opt3)
    {
        lock (lockObj)
        {
            LedYPlaylist pl = Get<LedYPlaylist>(playlist);
            LedYProgram pg = Get<LedYProgram>(program);
            if (pl == null || pg == null)
                return -2;
            pl.Entries.Add(new LedYPlaylistEntry
            {
                Program = pg.Copy(),
                Params = "opt=" + opt1 + "," + opt2 + "," + opt3 + " date='" + dateRange + "' week='" + weekRange +
                         "' time='" + timeRange + "' seconds='" + secondsRange + "'"
            });
            return 0;
        }
    }

    /// <summary>
    /// 发送整个节目单到 ip:port 的控制器
    /// </summary>
    public static int send_program(string ip, int port, string str1, string str2, string programPath, IntPtr playlist,
        int recvIp, ref long spp, ref long length, IntPtr opt1, byte[] packet, int opt2, int opt3)
    {
        // In this stub nothing is transmitted. recvIp, packet and the opt arguments are ignored,
        // and spp and length come back unchanged. The real SDK sends the playlist to the
        // controller.
        return Send("send_program", ip, port, str1, str2, programPath, playlist);
    }

    /// <summary>
    /// 更新 ip:port 控制器上节目单的动态区
    /// </summary>
    public static int update_dynamic_small(string ip, int port, string str1, string str2, IntPtr playlist, string opt1, int opt2, int opt3)
    {
        // Likewise nothing reaches the controller in this stub; opt1 to opt3 are ignored and only
        // the call and a copy of the playlist are recorded.
        return Send("update_dynamic_small", ip, port, str1, str2, null, playlist);
    }

    /// <summary>
    /// 至今发给控制器的全部（副本）
    /// </summary>
    public static List<LedYSend> Sent()
    {
        lock (lockObj)
        {
            return new List<LedYSend>(sent);
        }
    }

    /// <summary>
    /// 最后一次发送，没有则为 null
    /// </summary>
    public static LedYSend LastSent()
    {
        lock (lockObj)
        {
            return sent.Count == 0 ? null : sent[sent.Count - 1];
        }
    }

    /// <summary>
    /// 清空内存中的发送记录（日志文件不变）
    /// </summary>
    public static void Clear()
    {
        lock (lockObj)
        {
            sent.Clear();
        }
    }

    private static int Send(string function, string ip, int port, string str1, string str2, string programPath, IntPtr playlist)
    {
        LedYSend send;
        lock (lockObj)
        {
            LedYPlaylist pl = Get<LedYPlaylist>(playlist);
            int result = 0;
            if (string.IsNullOrEmpty(ip) || port <= 0 || port > 65535)
                result = -1;
            else if (pl == null)
                result = -2;
            else if (pl.Entries.Count == 0)
                result = -4;
            send = new LedYSend
            {
                Time = DateTime.Now, Function = function, Ip = ip, Port = port, Str1 = str1, Str2 = str2,
                ProgramPath = programPath, Playlist = pl == null ? null : pl.Copy(), Result = result
            };
            sent.Add(send);
        }
        StringBuilder sb = new StringBuilder(function + " ip=" + ip + " port=" + port + " str='" + str1 + "','" + str2 + "'");
        if (programPath != null)
            sb.Append(" path=" + programPath);
        if (send.Playlist != null)
        {
            sb.Append(" playlist=" + send.Playlist.Width + "x" + send.Playlist.Height + "/" + send.Playlist.Type);
            foreach (LedYPlaylistEntry e in send.Playlist.Entries)
            {
                sb.Append(" | program " + e.Program.Name + " bg=" + e.Program.BackColor + " " + e.Params);
                foreach (LedYArea a in e.Program.Areas)
                    sb.Append(" ; " + a);
            }
        }
        sb.Append(" -> " + send.Result);
        DeviceLog.Append("ledynet", sb.ToString());
        return send.Result;
    }

    private static int AddUnit(IntPtr handle, string kind, LedYUnit unit)
    {
        lock (lockObj)
        {
            UnitList list = Get<UnitList>(handle);
            if (list == null || list.Kind != kind)
                return -2;
            list.Units.Add(unit);
            return 0;
        }
    }

    private static int AddArea(IntPtr program, IntPtr unitHandle, string kind, int x, int y, int width, int height, string pars)
    {
        lock (lockObj)
        {
            LedYProgram pg = Get<LedYProgram>(program);
            UnitList list = Get<UnitList>(unitHandle);
            if (pg == null || list == null || list.Kind != kind)
                return -2;
            pg.Areas.Add(new LedYArea
            {
                Kind = kind, X = x, Y = y, Width = width, Height = height, Params = pars,
                Units = new List<LedYUnit>(list.Units)
            });
            return 0;
        }
    }

    private static IntPtr New(object item)
    {
        lock (lockObj)
        {
            nextHandle++;
            handles[nextHandle] = item;
            return new IntPtr(nextHandle);
        }
    }

    private static T Get<T>(IntPtr handle) where T : class
    {
        object item;
        return handles.TryGetValue(handle.ToInt64(), out item) ? item as T : null;
    }

    private static int Delete<T>(IntPtr handle) where T : class
    {
        lock (lockObj)
        {
            if (Get<T>(handle) == null)
                return -2;
            handles.Remove(handle.ToInt64());
            return 0;
        }
    }
}

/// <summary>
/// SDK 返回码的说明
/// </summary>
public static class Errer
{
    public static string GetError(int code)
    {
        switch (code)
        {
            case 0: return "成功";
            case -1: return "错误码-1：控制器地址或端口无效";
            case -2: return "错误码-2：句柄无效";
            case -3: return "错误码-3：图片文件不存在";
            case -4: return "错误码-4：节目单为空";
            case -5: return "错误码-5：参数无效";
            default: return "错误码" + code + "：未知错误";
        }
    }
}
