/*
 * Static MySQL helpers that every data-access class here calls. Each call opens its own connection
 * from the configured connection string and runs one parameterised text command, or, for
 * ExecuteSqlTran, a list of commands in one transaction. It disposes the connection before
 * returning. PrepareCommand is the shared step: it opens the connection when needed, binds the
 * optional transaction and attaches the parameters. Results come back as a row count, a single
 * scalar or a filled DataSet.
 */
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

namespace MySqlDAL
{
    /// <summary>
    /// MySQL 数据访问基础类，连接字符串取自程序配置
    /// </summary>
    public abstract class DbHelperMySQL
    {
        /// <summary>
        /// Evaluated on every access, so each helper call asks the settings for the current
        /// connection string.
        /// </summary>
        public static string connectionString
        {
            get { return PMS.Common.SettingsOperate.GetSettings().ConnectionString; }
        }

        /// <summary>
        /// 是否存在记录（首列计数大于0）
        /// </summary>
        public static bool Exists(string strSql, params MySqlParameter[] cmdParms)
        {
            // GetSingle turns both "no row" and a NULL first column into null, so either case
            // yields false. Otherwise the first column's text must parse as an int: a count of 3
            // gives true, a count of 0 gives false.
            object obj = GetSingle(strSql, cmdParms);
            return obj != null && int.Parse(obj.ToString()) > 0;
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string SQLString, params MySqlParameter[] cmdParms)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand())
            {
                PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行多条SQL语句，实现数据库事务
        /// </summary>
        public static int ExecuteSqlTran(List<KeyValuePair<string, MySqlParameter[]>> sqlList)
        {
            // Opened here rather than in PrepareCommand because the transaction has to begin on an
            // open connection; PrepareCommand then sees it open and skips Open.
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                using (MySqlTransaction trans = connection.BeginTransaction())
                {
                    int count = 0;
                    foreach (KeyValuePair<string, MySqlParameter[]> sql in sqlList)
                    {
                        using (MySqlCommand cmd = new MySqlCommand())
                        {
                            PrepareCommand(cmd, connection, trans, sql.Key, sql.Value);
                            // Counts are summed across the statements, so two updates that touch 1
                            // and 2 rows return 3.
                            count += cmd.ExecuteNonQuery();
                        }
                    }
                    // If any statement throws, Commit is never reached, and disposing the
                    // uncommitted transaction rolls back every earlier statement in the list.
                    trans.Commit();
                    return count;
                }
            }
        }

        /// <summary>
        /// 执行查询，返回第一行第一列（无结果时为 null）
        /// </summary>
        public static object GetSingle(string SQLString, params MySqlParameter[] cmdParms)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand())
            {
                PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                object obj = cmd.ExecuteScalar();
                // DBNull is folded into null so callers test for one value only.
                return (obj == null || obj == System.DBNull.Value) ? null : obj;
            }
        }

        /// <summary>
        /// 执行查询语句，返回DataSet（多条语句时依次为 Tables[0]、Tables[1]…）
        /// </summary>
        public static DataSet Query(string SQLString, params MySqlParameter[] cmdParms)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand())
            {
                PrepareCommand(cmd, connection, null, SQLString, cmdParms);
                using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
                {
                    DataSet ds = new DataSet();
                    // The first result set becomes the table named "ds", and callers read it as
                    // Tables[0].
                    da.Fill(ds, "ds");
                    return ds;
                }
            }
        }

        private static void PrepareCommand(MySqlCommand cmd, MySqlConnection conn, MySqlTransaction trans, string cmdText, MySqlParameter[] cmdParms)
        {
            // Only a closed connection is opened, so a connection already opened for a transaction
            // is reused as it is.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            cmd.Transaction = trans;
            cmd.CommandType = CommandType.Text;
            // A null array means the command runs with no parameters.
            if (cmdParms != null)
            {
                foreach (MySqlParameter parameter in cmdParms)
                {
                    cmd.Parameters.Add(parameter);
                }
            }
        }
    }
}
