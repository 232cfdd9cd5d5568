/*
 * Converts between DateTime values and Unix-epoch timestamps, in whole seconds for outgoing data
 * and from milliseconds to a local "yyyy-MM-dd HH:mm:ss" string.
 */
using System;

namespace PMS.BLL.otherSysInteface
{
    public class DateTimeFormat
    {
        /// <summary>
        /// 获取时间戳（秒）
        /// </summary>
        public static long GetTimeStamp(DateTime dtime)
        {
            // The input is first shifted to UTC, then measured from midnight 1970-01-01, so a
            // local time an hour after the epoch in UTC+1 gives 0, and fractional seconds are
            // rounded by Convert.ToInt64.
            return Convert.ToInt64((dtime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
        }

        /// <summary>
        /// 毫秒时间戳转为本地时间字符串
        /// </summary>
        private static string LongDateTimeToDateTimeString(string longDateTime)
        {
            // long.Parse throws on text that is not a whole number, and the value is read as
            // milliseconds since the UTC epoch.
            long milliseconds = long.Parse(longDateTime);
            DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime localTime = start.AddMilliseconds(milliseconds).ToLocalTime();
            return localTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
