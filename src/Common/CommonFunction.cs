using System;

namespace Common
{
    /// <summary>
    /// 时间戳换算
    /// </summary>
    public class CommonFunction
    {
        /// <summary>
        /// 从 2010-01-01 00:00:00 起的秒数换算为本地时间（票号中的入场时间）
        /// </summary>
        public static DateTime GetTime(long seconds)
        {
            return new DateTime(2010, 1, 1).AddSeconds(seconds);
        }

        /// <summary>
        /// Unix 时间戳（秒）换算为本地时间
        /// </summary>
        public static DateTime GetTime1970(long seconds)
        {
            return DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        }
    }
}
