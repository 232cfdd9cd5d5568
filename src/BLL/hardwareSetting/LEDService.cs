/*
 * Splits a pipe-separated message. When the first field is "6", fields 1–3 become temporary text
 * on screens 1–3 of board 0; for any other code, all three screens get blank text. Codes "3", "9"
 * and "6" then start the 10-second restore timer.
 */
using System;
using MySqlDAL;
using PMS.Model;
using Common;
using static PMS.BLL.hardwareSetting.SCLED;

namespace PMS.BLL.hardwareSetting
{
    public class LED_Buss
    {

        public static void SCLEDMethod(string message)
        {
            int ledID = 0;
            string[] strArr = message.Split(new string[] { "|" }, StringSplitOptions.None);
            string str1 = "";
            string str2 = "";
            string str3 = "";
            // Code 6 needs at least four fields, or the indexing below throws.
            if (strArr[0].ToString() == "6")
            {
                str1 = strArr[1];
                str2 = strArr[2];
                str3 = strArr[3];
            }
            SCLED.SetScreenContent_temp(1, str1, ledID);
            SCLED.SetScreenContent_temp(2, str2, ledID);
            SCLED.SetScreenContent_temp(3, str3, ledID);
            if (strArr[0].ToString() == "3" || strArr[0].ToString() == "9" || strArr[0].ToString() == "6")
            {
                SetBackTimer(ledID);
            }
        }
    }
}
