using System;
using System.Data;
using System.Reflection;
using MySqlConnector;

namespace MySqlDAL.ThirdService
{
    /// <summary>
    /// 推送数据访问类共用：按列名（不分大小写）把行写入同名属性
    /// </summary>
    internal static class PushDalHelper
    {
        public static T ToModel<T>(DataRow row) where T : new()
        {
            T model = new T();
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                if (p.CanWrite && row.Table.Columns.Contains(p.Name) && row[p.Name] != DBNull.Value)
                {
                    p.SetValue(model, Convert.ChangeType(row[p.Name], Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType));
                }
            }
            return model;
        }

        /// <summary>
        /// 查询的第一行转实体，无行时为 null
        /// </summary>
        public static T First<T>(string sql, params MySqlParameter[] parameters) where T : new()
        {
            DataSet ds = DbHelperMySQL.Query(sql, parameters);
            return ds.Tables[0].Rows.Count > 0 ? ToModel<T>(ds.Tables[0].Rows[0]) : default(T);
        }
    }
}
