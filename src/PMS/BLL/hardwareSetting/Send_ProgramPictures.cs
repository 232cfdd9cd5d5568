/*
 * Adds a full-screen picture program to a caller-supplied playlist: it loads LED.jpg from the
 * application base directory into a picture area sized to the screen and adds the program to the
 * playlist, without sending anything to the screen. It returns false only when the image file is
 * missing.
 */
using System;
using System.IO;

namespace PMS.BLL.hardwareSetting
{
    //LED节目图片推送类
    public class Send_ProgramPictures
    {
        public static bool Program_img(IntPtr playlist, IntPtr program)
        {
            try
            {
                IntPtr pic = LedYNetSdk.create_pic();
                string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "LED.jpg";
                // A missing image is the only case that returns false; SDK error codes and
                // exceptions are only logged and the method still returns true.
                if (!File.Exists(path))
                {
                    global::Common.ExLog.LEDLog(path+"不存在");
                    return false;
                }
                    
                int roundType = 2;
                int duration = 16;
                int ret = LedYNetSdk.add_pic_unit(pic, 0, roundType, duration, path);
                ret = LedYNetSdk.add_pic(program, pic, 0, 0, LEDFullColorSetting.width, LEDFullColorSetting.height, 100);
                LedYNetSdk.delete_pic(pic);


                string Date_Range = "";
                string Week_range = "";
                string Time_range = "";
                string Seconds_range = "";
                // Same playlist arguments as the time and dynamic-text senders use.
                ret = LedYNetSdk.add_program_in_playlist(playlist, program, 1, 10, Date_Range, Week_range, Time_range, Seconds_range, 127);//将节目添加到节目单
                if (ret == 0)
                    global::Common.ExLog.LEDLog("更新节目图片成功！");
                else
                    global::Common.ExLog.LEDLog(Errer.GetError(ret)); 
            }catch(Exception er)
            {
                global::Common.ExLog.LEDLog(er.ToString());
            }
            return true;
        }
    }
}
