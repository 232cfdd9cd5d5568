/*
 * Provides the building blocks the record data-access classes share: MySQL parameters built from
 * name/value pairs, and dates converted to and from second-precision datetime columns. It also
 * reads typed columns with defaults, fetches a first row, and shapes where clauses and result
 * table names. All members are static and hold no state. Each column reader treats a missing
 * column or NULL as a default value instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 进出记录、防潜回、充值记录、压车、车位数等数据访问类共用的小工具：参数、日期与列读取
    /// </summary>
    internal static class RecordsDalHelper
    {
        /// <summary>
        /// 按 名称、值、名称、值… 生成参数（null 写为空串）
        /// </summary>
        public static MySqlParameter[] P(params object[] nameValues)
        {
            List<MySqlParameter> list = new List<MySqlParameter>();
            // Pairs are taken two at a time. With an odd count the last name has no value and is
            // skipped; for example, P("@a", 1, "@b") yields only @a.
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                // A null value is sent as '' rather than NULL. Dates that must be NULL go through
                // DateValue, which returns DBNull.Value instead.
                list.Add(new MySqlParameter(nameValues[i].ToString(), nameValues[i + 1] ?? ""));
            }
            return list.ToArray();
        }

        /// <summary>
        /// 日期参数值：DateTime.MinValue（未设置）写为 NULL；其余截到整秒（datetime 列不存毫秒，比较时须一致）
        /// </summary>
        public static object DateValue(DateTime value)
        {
            if (value == DateTime.MinValue)
            {
                return DBNull.Value;
            }
            // Subtracting the remainder drops the sub-second ticks; for example, 10:15:30.750
            // becomes 10:15:30.
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// 日期参数（未设置时为 NULL）
        /// </summary>
        public static MySqlParameter DateParameter(string name, DateTime value)
        {
            MySqlParameter parameter = new MySqlParameter(name, MySqlDbType.DateTime);
            parameter.Value = DateValue(value);
            return parameter;
        }

        /// <summary>
        /// 读日期列：NULL 或空读为 DateTime.MinValue
        /// </summary>
        public static DateTime ReadDate(DataRow row, string column)
        {
            // Empty text also counts as unset. Any other text that is not a date makes
            // Convert.ToDateTime throw.
            if (row.Table.Columns.Contains(column) && row[column] != DBNull.Value && row[column].ToString() != "")
            {
                return Convert.ToDateTime(row[column]);
            }
            return DateTime.MinValue;
        }

        public static int ReadInt(DataRow row, string column)
        {
            if (row.Table.Columns.Contains(column) && row[column] != DBNull.Value && row[column].ToString() != "")
            {
                // Unlike ParseInt, text that is not a number makes Convert throw here instead of
                // giving 0.
                return Convert.ToInt32(row[column]);
            }
            return 0;
        }

        public static decimal ReadDecimal(DataRow row, string column)
        {
            if (row.Table.Columns.Contains(column) && row[column] != DBNull.Value && row[column].ToString() != "")
            {
                return Convert.ToDecimal(row[column]);
            }
            return 0m;
        }

        public static float ReadFloat(DataRow row, string column)
        {
            if (row.Table.Columns.Contains(column) && row[column] != DBNull.Value && row[column].ToString() != "")
            {
                return Convert.ToSingle(row[column]);
            }
            return 0f;
        }

        public static string ReadString(DataRow row, string column)
        {
            if (row.Table.Columns.Contains(column) && row[column] != DBNull.Value)
            {
                return row[column].ToString();
            }
            return "";
        }

        /// <summary>
        /// 读整数列：无此列、NULL、空或不是整数时为 0
        /// </summary>
        public static int ParseInt(DataRow row, string column)
        {
            int value;
            // ReadString already maps a missing column or NULL to '', which TryParse rejects, so
            // every failure case falls to 0.
            return int.TryParse(ReadString(row, column), out value) ? value : 0;
        }

        /// <summary>
        /// 读小数列：无此列、NULL、空或不是数字时为 0
        /// </summary>
        public static decimal ParseDecimal(DataRow row, string column)
        {
            decimal value;
            return decimal.TryParse(ReadString(row, column), out value) ? value : 0;
        }

        /// <summary>
        /// 查询的第一行（没有时为 null）
        /// </summary>
        public static DataRow FirstRow(string sql, params MySqlParameter[] parameters)
        {
            DataSet ds = DbHelperMySQL.Query(sql, parameters);
            // Any tables after the first, and any rows after the first, are ignored.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0];
            }
            return null;
        }

        /// <summary>
        /// 调用方的 where 条件：为空时不加
        /// </summary>
        public static string Where(string strWhere)
        {
            return string.IsNullOrWhiteSpace(strWhere) ? "" : " where " + strWhere;
        }

        /// <summary>
        /// 把 DataSet 的第一张表命名为 name
        /// </summary>
        public static DataSet Named(DataSet ds, string name)
        {
            if (ds.Tables.Count > 0)
            {
                // Only the first table is renamed. A DataSet with no tables comes back unchanged.
                ds.Tables[0].TableName = name;
            }
            return ds;
        }
    }
}
