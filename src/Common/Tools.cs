/*
 * Reads JObject fields as a string that is never null or as a DateTime, using "" and
 * DateTime.MinValue for absent values. Also counts the characters that two plates share at the
 * same positions.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Common
{
    /// <summary>
    /// 通用工具
    /// </summary>
    public class Tools
    {
        /// <summary>
        /// 读取 JObject 中的字段（不存在时返回空字符串）
        /// </summary>
        public static string GetInfoFromJObject(JObject obj, string key)
        {
            // A null obj throws here, and a missing key gives a null token.
            JToken token = obj[key];
            // A missing key and a JSON null both give "". Other tokens use ToString, so a nested
            // object comes back as indented JSON text.
            return token == null || token.Type == JTokenType.Null ? "" : token.ToString();
        }

        /// <summary>
        /// 读取 JObject 中的时间字段（不存在或无法解析时返回 DateTime.MinValue）
        /// </summary>
        public static DateTime GetInfoFromJObjectDateTime(JObject obj, string key)
        {
            DateTime tm;
            // Parsing uses the current culture. A missing, null or unparseable field gives
            // DateTime.MinValue, which callers can test for.
            return DateTime.TryParse(GetInfoFromJObject(obj, key), out tm) ? tm : DateTime.MinValue;
        }

        /// <summary>
        /// 两个车牌逐位相同的字符数
        /// </summary>
        public static int ComparePlateCount(string plate1, string plate2)
        {
            int n = 0;
            // Only positions within the shorter plate are compared, and a null plate throws. For
            // example, "ABC123" and "ABD12" match at A, B, 1 and 2, which gives 4.
            for (int i = 0; i < Math.Min(plate1.Length, plate2.Length); i++)
            {
                if (plate1[i] == plate2[i])
                {
                    n++;
                }
            }
            return n;
        }
    }
}
