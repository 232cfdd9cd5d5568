/*
 * Shared query plumbing for the current-record readers. NowWhere collects a WHERE clause and its
 * numbered parameters. NowSql wraps a select list, a FROM clause and a NowWhere into list, paged,
 * or paged-with-totals queries run through DbHelperMySQL. Callers chain NowWhere methods, may pass
 * the result through ChargeError, Abnormal or Cash, then hand it to one NowSql method, which
 * embeds its text and Parameters. WriteCsv turns a result table into a CSV file for exports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.nowParkMsg
{
    /// <summary>
    /// 查询条件拼接：空字符串、-1、DateTime.MinValue 的条件不加入；值一律以参数传入
    /// </summary>
    internal class NowWhere
    {
        /// <summary>
        /// Starting with "1=1" lets every condition begin with " and ", and an unfiltered NowWhere
        /// still gives valid SQL.
        /// </summary>
        private readonly StringBuilder strWhere = new StringBuilder(" where 1=1");
        private readonly List<MySqlParameter> parameters = new List<MySqlParameter>();

        private string Next(object value)
        {
            string name = "@p" + parameters.Count;
            parameters.Add(new MySqlParameter(name, value ?? DBNull.Value));
            return name;
        }

        /// <summary>
        /// 字段等于（值为空时不加条件）
        /// </summary>
        public NowWhere Eq(string column, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                strWhere.Append(" and " + column + "=" + Next(value));
            }
            return this;
        }

        /// <summary>
        /// 字段等于（值等于 all 时不加条件）
        /// </summary>
        public NowWhere Eq(string column, int value, int all)
        {
            // The sentinel lets callers mean "no filter", e.g. Eq("k", -1, -1) adds nothing.
            if (value != all)
            {
                strWhere.Append(" and " + column + "=" + Next(value));
            }
            return this;
        }

        /// <summary>
        /// 字段模糊匹配（值为空时不加条件）
        /// </summary>
        public NowWhere Like(string column, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // The value is wrapped in % on both sides. A % or _ inside the value still acts as
                // a LIKE wildcard.
                strWhere.Append(" and " + column + " like " + Next("%" + value + "%"));
            }
            return this;
        }

        /// <summary>
        /// 时间区间（任一端为空或 DateTime.MinValue 时不限该端）
        /// </summary>
        public NowWhere Range(string column, DateTime? bgn, DateTime? end)
        {
            // Both ends are inclusive and each is optional. With only end set, this adds just "
            // and column<=@pN".
            if (bgn.HasValue && bgn.Value != DateTime.MinValue)
            {
                strWhere.Append(" and " + column + ">=" + Next(bgn.Value));
            }
            if (end.HasValue && end.Value != DateTime.MinValue)
            {
                strWhere.Append(" and " + column + "<=" + Next(end.Value));
            }
            return this;
        }

        /// <summary>
        /// 固定条件（不带参数）
        /// </summary>
        public NowWhere Raw(string condition)
        {
            // The parentheses keep an OR inside the condition from mixing with the preceding ANDs:
            // Raw("a or b") appends " and (a or b)".
            strWhere.Append(" and (" + condition + ")");
            return this;
        }

        /// <summary>
        /// 带一个参数的条件，条件中以 {0} 表示参数
        /// </summary>
        public NowWhere Raw(string condition, object value)
        {
            // Every {0} gets the same parameter name, so "x.inDevAdr={0} or x.outDevAdr={0}" binds
            // one value twice. Literal braces in the condition would be read by string.Format.
            strWhere.Append(" and (" + string.Format(condition, Next(value)) + ")");
            return this;
        }

        public override string ToString()
        {
            return strWhere.ToString();
        }

        /// <summary>
        /// The copies carry only name and value.
        /// </summary>
        public MySqlParameter[] Parameters
        {
            get
            {
                // 每次执行都需要新的参数对象
                List<MySqlParameter> list = new List<MySqlParameter>();
                foreach (MySqlParameter p in parameters)
                {
                    list.Add(new MySqlParameter(p.ParameterName, p.Value));
                }
                return list.ToArray();
            }
        }
    }

    /// <summary>
    /// 当前记录查询的公用部分：分页、记录数、合计、导出 CSV
    /// </summary>
    internal static class NowSql
    {
        /// <summary>
        /// 分页子句（PageIndex 从 1 起；PageSize 不大于 0 时不分页）
        /// </summary>
        public static string Limit(int PageIndex, int PageSize)
        {
            // Example: PageIndex 3 and PageSize 20 give " limit 40,20". A PageIndex below 1 is
            // treated as page 1.
            if (PageSize <= 0)
            {
                return "";
            }
            if (PageIndex < 1)
            {
                PageIndex = 1;
            }
            return " limit " + ((PageIndex - 1) * PageSize) + "," + PageSize;
        }

        /// <summary>
        /// 查询一页数据，并在同一 DataSet 中依次返回记录总数和各合计（每个合计一个单行单列表）。
        /// Tables[0] 为当页数据，Tables[1] 为记录总数，Tables[2..] 为 sums 中各表达式的合计（无数据时为 0）
        /// </summary>
        public static DataSet PageWithCount(string select, string from, NowWhere where, string orderBy, int PageIndex, int PageSize, params string[] sums)
        {
            StringBuilder strSql = new StringBuilder();
            // Every statement reuses the same WHERE text, so one parameter set binds all of them.
            // The ';'-separated statements come back as consecutive tables.
            strSql.Append("select " + select + " from " + from + where + " order by " + orderBy + Limit(PageIndex, PageSize) + ";");
            strSql.Append("select count(*) from " + from + where + ";");
            foreach (string sum in sums)
            {
                // sum over no rows is NULL; ifnull turns it into 0.
                strSql.Append("select ifnull(sum(" + sum + "),0) from " + from + where + ";");
            }
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), where.Parameters);
            ds.Tables[0].TableName = "ds";
            return ds;
        }

        /// <summary>
        /// 查询一页数据，out 记录总数
        /// </summary>
        public static DataTable Page(string select, string from, NowWhere where, string orderBy, int PageIndex, int PageSize, out int RecordCount)
        {
            DataSet ds = PageWithCount(select, from, where, orderBy, PageIndex, PageSize);
            // Page passes no sums, so the DataSet has two tables, and Tables[1] holds one row with
            // the count.
            RecordCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds.Tables[0];
        }

        /// <summary>
        /// 不分页查询
        /// </summary>
        public static DataTable List(string select, string from, NowWhere where, string orderBy)
        {
            // No limit clause, so every matching row is loaded.
            return DbHelperMySQL.Query("select " + select + " from " + from + where + " order by " + orderBy, where.Parameters).Tables[0];
        }

        /// <summary>
        /// 把数据写为 UTF-8（带 BOM）CSV 文件，返回写入的数据行数；path 为空时不写文件，只返回行数
        /// </summary>
        public static int WriteCsv(DataTable dt, string path)
        {
            // An empty path returns the row count without touching the disk.
            if (string.IsNullOrEmpty(path))
            {
                return dt.Rows.Count;
            }
            StringBuilder csv = new StringBuilder();
            List<string> cells = new List<string>();
            foreach (DataColumn column in dt.Columns)
            {
                cells.Add(CsvCell(column.ColumnName));
            }
            csv.AppendLine(string.Join(",", cells));
            foreach (DataRow row in dt.Rows)
            {
                cells.Clear();
                foreach (DataColumn column in dt.Columns)
                {
                    // DateTime values use a fixed 24-hour pattern. Other values use ToString, so
                    // DBNull becomes an empty cell.
                    cells.Add(CsvCell(row[column] is DateTime ? ((DateTime)row[column]).ToString("yyyy-MM-dd HH:mm:ss") : row[column].ToString()));
                }
                csv.AppendLine(string.Join(",", cells));
            }
            // A relative path resolves against the current directory, and missing folders are
            // created. WriteAllText replaces an existing file; UTF8Encoding(true) writes the BOM.
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(path, csv.ToString(), new UTF8Encoding(true));
            return dt.Rows.Count;
        }

        private static string CsvCell(string value)
        {
            // Cells containing a comma, quote, CR or LF are quoted, with inner quotes doubled: a"b
            // becomes "a""b".
            if (value.IndexOfAny(new char[] { ',', '"', '\n', '\r' }) >= 0)
            {
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }

        /// <summary>
        /// 收费异常条件：0 不限，1 少收（实收小于应收），2 已足额
        /// </summary>
        public static void ChargeError(NowWhere where, string alias, int chargeError)
        {
            // alias includes its dot, e.g. "t." gives (t.realPay<t.shouldPay). Other values add
            // nothing, and NULL amounts match neither branch.
            if (chargeError == 1)
            {
                where.Raw(alias + "realPay<" + alias + "shouldPay");
            }
            else if (chargeError == 2)
            {
                where.Raw(alias + "realPay>=" + alias + "shouldPay");
            }
        }

        /// <summary>
        /// 出入异常条件：0 不限，1 异常（出场车牌与入场车牌不同，或无入场时间），2 正常
        /// </summary>
        public static void Abnormal(NowWhere where, string alias, int abnormal)
        {
            // Raw's parentheses keep this OR contained. Because of ifnull, a NULL plate compares
            // as ''. A record with both plates NULL and an entry time counts as normal.
            if (abnormal == 1)
            {
                where.Raw(alias + "inTm is null or ifnull(" + alias + "outCarNo,'')<>ifnull(" + alias + "inCarNo,'')");
            }
            else if (abnormal == 2)
            {
                where.Raw(alias + "inTm is not null and ifnull(" + alias + "outCarNo,'')=ifnull(" + alias + "inCarNo,'')");
            }
        }

        /// <summary>
        /// 付费条件：0 不限，1 收费（实收大于 0），2 免费（实收为 0）
        /// </summary>
        public static void Cash(NowWhere where, string alias, int cash)
        {
            // A NULL realPay matches neither branch.
            if (cash == 1)
            {
                where.Raw(alias + "realPay>0");
            }
            else if (cash == 2)
            {
                where.Raw(alias + "realPay=0");
            }
        }
    }
}
