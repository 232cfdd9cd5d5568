using System;

namespace Common
{
    /// <summary>
    /// 时间格式转换
    /// </summary>
    public static class DateTimeFormat
    {
        /// <summary>
        /// 毫秒时间戳（1970-01-01 UTC 起）转为本地时间，精确到秒
        /// </summary>
        public static DateTime LongDateTimeToDateTimeString(string longDateTime)
        {
            return DateTimeOffset.FromUnixTimeSeconds(long.Parse(longDateTime) / 1000).LocalDateTime;
        }
    }
}
