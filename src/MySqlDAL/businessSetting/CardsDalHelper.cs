/*
 * Shared helpers for the data-access classes: a language check that the label methods use to
 * choose English or Chinese text, a truncation of times to whole seconds, and a builder that joins
 * caller-supplied column, table, filter, order and row-limit fragments into one select statement.
 */
using System;
using System.Data;
using System.Text;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 储值卡、计次卡、VIP 卡、房间等数据访问类共用的小工具：语言判断、日期读写、where/order/limit 拼接
    /// </summary>
    internal static class CardsDalHelper
    {
        /// <summary>
        /// 语言是否为英文："en"、"en-*" 或配置值 "2"
        /// </summary>
        public static bool IsEnglish(string LanguageType)
        {
            // Null becomes empty, and case and surrounding spaces are ignored, so " EN-us " counts
            // as English while "english" or "1" do not.
            string lang = (LanguageType ?? "").Trim().ToLower();
            return lang == "en" || lang.StartsWith("en-") || lang == "2";
        }

        /// <summary>
        /// 是/否 显示文字
        /// </summary>
        public static string YesText(string LanguageType)
        {
            return IsEnglish(LanguageType) ? "Yes" : "是";
        }

        public static string NoText(string LanguageType)
        {
            return IsEnglish(LanguageType) ? "No" : "否";
        }

        /// <summary>
        /// 场内/场外 显示文字
        /// </summary>
        public static string InText(string LanguageType)
        {
            return IsEnglish(LanguageType) ? "In" : "场内";
        }

        public static string OutText(string LanguageType)
        {
            return IsEnglish(LanguageType) ? "Out" : "场外";
        }

        /// <summary>
        /// 截到整秒
        /// </summary>
        public static DateTime ToSecond(DateTime value)
        {
            // Subtracting the sub-second remainder truncates rather than rounds and keeps Kind,
            // e.g. 12:00:00.999 becomes 12:00:00.
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind);
        }

        /// <summary>
        /// select 语句：调用方的 strWhere 接在 where 后，filedOrder 为空时按 defaultOrder 排序，Top 大于 0 时取前 Top 行
        /// </summary>
        public static string SelectSql(string columns, string table, int Top, string strWhere, string filedOrder, string defaultOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + columns + " from " + table);
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            // Whitespace-only filter or order text counts as missing; a given filedOrder replaces
            // defaultOrder rather than extending it.
            strSql.Append(" order by " + (string.IsNullOrWhiteSpace(filedOrder) ? defaultOrder : filedOrder));
            if (Top > 0)
            {
                // Top is appended as a plain integer, e.g. Top 5 ends the statement with " limit
                // 5".
                strSql.Append(" limit " + Top);
            }
            return strSql.ToString();
        }
    }
}
