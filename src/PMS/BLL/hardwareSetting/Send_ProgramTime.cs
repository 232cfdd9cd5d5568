/*
 * Adds a clock area to a caller-supplied program, adds that program to the playlist and transmits
 * the playlist to the LED screen with send_program using the LEDFullColorSetting address. Unlike
 * the other senders it has no try/catch, so exceptions from the SDK calls reach the caller.
 */
using System;

namespace PMS.BLL.hardwareSetting
{
    //推送LED时间信息
    public class Send_ProgramTime
    {
        public static void Program_time(IntPtr playlist, IntPtr program)
        {
            int ret;
            IntPtr time = LedYNetSdk.create_time();
            // strftime-style tokens: year-month-day, the weekday number after 星期, then hours,
            // minutes and seconds.
            string format = "%Y-%m-%d 星期%w %H:%M:%S";
            string font = "黑体";
            string color = "0xffffffff";
            string style = "bold";
            string bgcolor = "0xffFF0000";
            string twinkle = "1:0:00";
            string flag = "true";//闪烁时是否闪烁数字外区域
            string timezone = "+00:00:00:00";
            ret = LedYNetSdk.add_time_unit(time, format, color, font, 12, 0, 16, style);
            ret = LedYNetSdk.add_time(program, time, 210, 0, 232, 34, 100, bgcolor, twinkle, flag, timezone);
            LedYNetSdk.delete_time(time);

            string Date_Range = "";
            string Week_range = "";
            string Time_range = "";
            string Seconds_range = "";
            ret = LedYNetSdk.add_program_in_playlist(playlist, program, 1, 10, Date_Range, Week_range, Time_range, Seconds_range, 127);//将节目添加到节目单
            int RecvIp = 0;
            // The application base directory is passed to send_program as the program path.
            string PgPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            long spp = 0;
            long L = 0;
            // A 1 KB buffer handed to send_program alongside IntPtr.Zero; its contents are not
            // read afterwards in this method.
            byte[] packet= new byte[1024];

            ret = LedYNetSdk.send_program(LEDFullColorSetting.ip, LEDFullColorSetting.port, LEDFullColorSetting.str, LEDFullColorSetting.str, PgPath, playlist, RecvIp, ref spp, ref L, IntPtr.Zero, packet, 0, 1);

            if (ret == 0)
                global::Common.ExLog.LEDLog("更新LED屏幕时间成功！");
            else
                global::Common.ExLog.LEDLog(Errer.GetError(ret));
        }
    }
}
