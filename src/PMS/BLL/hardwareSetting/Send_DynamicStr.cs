/*
 * Pushes up to two lines of text to the dynamic areas of an LED screen: it builds a playlist sized
 * from LEDFullColorSetting, adds one program, attaches a dynamic area for each non-empty message,
 * adds the program to the playlist and sends it with update_dynamic_small to the screen's
 * configured address. Results and any exception are logged through ExLog.LEDLog; nothing is
 * returned or rethrown.
 */
using PMS.BLL.sysSetting;
using System;
using System.Data;
using System.Text;

namespace PMS.BLL.hardwareSetting
{
    //LED动态区推送类
    public class Send_DynamicStr
    {
        public static void Program_dynamictest(string Msg1, string Msg2)
        {
            try
            {
          
                // Playlist dimensions and type are read from the shared LEDFullColorSetting values
                // at call time.
                IntPtr playlist = LedYNetSdk.create_playlist(LEDFullColorSetting.width, LEDFullColorSetting.height, LEDFullColorSetting.Type);
                IntPtr program = LedYNetSdk.create_program("program_0", "0xff000000");
                global::Common.ExLog.LEDLog("准备更新动态区域：" + playlist.ToString() + "//" + program.ToString());
                int Effect = 2;//显示效果
                int Speed = 16;//显示速度
                int Stay = 0;//停留时间
                int Align = 0;//对齐方式
                string Color = "0xFF0000FF";//字体颜色：蓝
                string BackColor = "0xFFFFFFFF";//背景白色
                string Style = "bold";//字体加粗
                string Font = "黑体";//字体
                string Width = "2";
                string Length = "2";
                int ret = 0;

                //文本Msg1
                IntPtr dynamic1;
                string Title_text;
                // Each message is optional; a null or empty message adds no area, and if both are
                // empty the program is still sent without dynamic areas.
                if (!string.IsNullOrEmpty(Msg1))
                {
                    dynamic1 = LedYNetSdk.create_dynamic();
                    // The text is sent as Base64 of its UTF-8 bytes; for example "AB" becomes
                    // "QUI=".
                    Title_text = Convert.ToBase64String(Encoding.UTF8.GetBytes(Msg1));//base64编码
                    ret = LedYNetSdk.add_dynamic_unit(dynamic1, 1, Effect, Speed, Stay, Title_text, Align, Color, 36, Font, BackColor, Style, Width, Length, 0, 0, 0, "", "", 0);
                    ret = LedYNetSdk.add_dynamic(program, dynamic1, 0, 294, 42, LEDFullColorSetting.width1, LEDFullColorSetting.height1, "-1", 0, "", 0);//动态区域在节目中的位置
                    // The dynamic handle is released right after it is attached, and the same
                    // variable is reused for the second message.
                    LedYNetSdk.delete_dynamic(dynamic1);
                }
                if (!string.IsNullOrEmpty(Msg2))
                {
                    dynamic1 = LedYNetSdk.create_dynamic();
                    Title_text = Convert.ToBase64String(Encoding.UTF8.GetBytes(Msg2));//base64编码
                    ret = LedYNetSdk.add_dynamic_unit(dynamic1, 1, Effect, Speed, Stay, Title_text, Align, Color, 36, Font, BackColor, Style, Width, Length, 0, 0, 0, "", "", 0);
                    // Differs from the first area only in area index 1 and the offset 116 instead
                    // of 42, placing the second line apart from the first.
                    ret = LedYNetSdk.add_dynamic(program, dynamic1, 1, 294, 116, LEDFullColorSetting.width1, LEDFullColorSetting.height1, "-1", 0, "", 0);//动态区域在节目中的位置
                    LedYNetSdk.delete_dynamic(dynamic1);
                }


                string Date_Range = "";
                string Week_range = "";
                string Time_range = "";
                string Seconds_range = "";
                ret = LedYNetSdk.add_program_in_playlist(playlist, program, 1, 10, Date_Range, Week_range, Time_range, Seconds_range, 127);//将节目添加到节目单
                // Only this call's return code decides what is logged; return codes from the
                // earlier SDK calls are overwritten.
                ret = LedYNetSdk.update_dynamic_small(LEDFullColorSetting.ip, LEDFullColorSetting.port, LEDFullColorSetting.str, LEDFullColorSetting.str, playlist, "", 0, 0);
                if (ret == 0) 
                    global::Common.ExLog.LEDLog("更新动态区字符串成功：" + Msg1 + "//" + Msg2);
                else
                    global::Common.ExLog.LEDLog(Errer.GetError(ret));
                LedYNetSdk.delete_playlist(playlist);
            }
            catch (Exception er) 
            {
                global::Common.ExLog.LEDLog(er.ToString());
            }
        }

    }
}
