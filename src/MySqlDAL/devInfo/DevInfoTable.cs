/*
 * Holds the shared queries for the cash-box record tables. Each method takes a table name and a
 * key column as text from the calling class and builds its SQL around them. Ids, device addresses
 * and operator codes are bound as parameters, while the table, key, where text and order text are
 * joined into the SQL as text. GetLatest finds the newest record for a device by ordering on
 * dealTm and then the key.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.devInfo
{
    /// <summary>
    /// 钱箱加钞/清箱记录表的公共查询（表名、主键名由各数据访问类给出）
    /// </summary>
    internal static class DevInfoTable
    {
        /// <summary>
        /// 得到最大ID（Maticsoft 约定：当前最大主键+1，空表为1，即下一条记录的ID）
        /// </summary>
        internal static int GetMaxId(string table, string key)
        {
            // table and key are placed into the SQL as text, so they must be real table and column
            // names. An empty table gives 0+1 = 1, and keys 3 and 9 give 10.
            object obj = DbHelperMySQL.GetSingle("select ifnull(max(" + key + "),0)+1 from " + table);
            // int.Parse on ToString needs a non-null result, which the single-row aggregate
            // supplies.
            return int.Parse(obj.ToString());
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        internal static bool Exists(string table, string key, int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // The count query is handed to DbHelperMySQL.Exists, which turns it into true or
            // false.
            return DbHelperMySQL.Exists("select count(1) from " + table + " where " + key + "=@id", parameters);
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        internal static int Delete(string table, string key, int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql("delete from " + table + " where " + key + "=@id", parameters);
        }

        /// <summary>
        /// 按设备地址与操作员（为空时不限）取最近一条记录（无记录时为 null）
        /// </summary>
        internal static DataRow GetLatest(string table, string key, string devAdr, string userCode)
        {
            StringBuilder strSql = new StringBuilder();
            // A null or empty userCode is bound as '', which makes (@uCode='' or ...) true for
            // every row, so only devAdr filters.
            strSql.Append("select * from " + table + " where devAdr=@devAdr and (@uCode='' or uCode=@uCode) ");
            // The newest dealTm comes first. When two records share a dealTm, the one with the
            // larger key wins.
            strSql.Append("order by dealTm desc," + key + " desc limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr ?? "";
            parameters[1].Value = userCode ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // null, rather than an empty row, signals that the device has no record.
            return ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0] : null;
        }

        /// <summary>
        /// 获得数据列表（strWhere 为调用方给出的条件，空为全部）
        /// </summary>
        internal static DataSet GetList(string table, string key, string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + table);
            // Null, empty and whitespace-only strWhere all list the whole table.
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + key);
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得前几行数据（Top 不大于0时不限；filedOrder 为排序字段，空时按主键）
        /// </summary>
        internal static DataSet GetList(string table, string key, int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from " + table);
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            // filedOrder is used as text, for example "dealTm desc". A blank value falls back to
            // the key in ascending order.
            strSql.Append(" order by " + (string.IsNullOrWhiteSpace(filedOrder) ? key : filedOrder));
            // A Top of 0 or less adds no limit. For example, Top 10 appends " limit 10".
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 执行插入语句并返回新记录的ID
        /// </summary>
        internal static int InsertAndGetId(string insertSql, MySqlParameter[] parameters)
        {
            // The select runs in the same command as the insert, so last_insert_id belongs to that
            // insert. A null result gives 0.
            object obj = DbHelperMySQL.GetSingle(insertSql + ";select last_insert_id()", parameters);
            return obj == null ? 0 : int.Parse(obj.ToString());
        }
    }
}
