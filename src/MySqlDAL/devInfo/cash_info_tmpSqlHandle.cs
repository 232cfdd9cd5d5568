/*
 * Reads and writes per-denomination cash rows for a payment-machine transaction, with one generic
 * handler serving two tables that share the same columns. Each subclass passes its fixed table
 * name to the base constructor, and every statement splices that name into its SQL while the
 * values go through parameters. GetModelList maps rows to T by column name, and Add and Update
 * share one parameter builder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;
using PMS.Model.devInfo;

namespace MySqlDAL.devInfo
{
    /// <summary>
    /// 数据访问类：缴费机交易按面额的收币/找零记录（表名由子类给出）
    /// </summary>
    public abstract class cash_info_tmpSqlHandle<T> where T : cash_info_tmp, new()
    {
        /// <summary>
        /// Set once by the constructor and concatenated into every statement, so it must be a plain
        /// table name; the two subclasses below pass literals.
        /// </summary>
        private readonly string table;

        protected cash_info_tmpSqlHandle(string table)
        {
            this.table = table;
        }

        /// <summary>
        /// 该缴费机该交易时间的各面额记录；没有记录时为 null
        /// </summary>
        public List<T> GetModelList(string devAdr, DateTime dealTm)
        {
            // dealTm is matched exactly, so the time must equal the stored value, and a null
            // devAdr is sent as an empty string. Ordering by id keeps the rows in insertion order.
            DataSet ds = DbHelperMySQL.Query("select * from " + table + " where devAdr=@devAdr and dealTm=@dealTm order by id",
                new MySqlParameter("@devAdr", devAdr ?? ""), new MySqlParameter("@dealTm", dealTm));
            // No rows gives null rather than an empty list, so callers must check for null before
            // iterating.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            List<T> list = new List<T>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Convert.ToInt32 and Convert.ToDecimal throw on a NULL column, so id, count and
                // totalAmount must be filled in every row.
                list.Add(new T
                {
                    id = Convert.ToInt32(row["id"]),
                    uCode = row["uCode"].ToString(),
                    devAdr = row["devAdr"].ToString(),
                    denominationID = row["denominationID"].ToString(),
                    count = Convert.ToInt32(row["count"]),
                    dealTm = Convert.ToDateTime(row["dealTm"]),
                    totalAmount = Convert.ToDecimal(row["totalAmount"])
                });
            }
            return list;
        }

        /// <summary>
        /// 增加一条记录，返回新记录ID
        /// </summary>
        public int Add(T model)
        {
            return DevInfoTable.InsertAndGetId("insert into " + table + "(uCode,devAdr,denominationID,count,dealTm,totalAmount) values (@uCode,@devAdr,@denominationID,@count,@dealTm,@totalAmount)", Parameters(model));
        }

        /// <summary>
        /// 按 id 更新一条记录，返回是否更新
        /// </summary>
        public bool Update(T model)
        {
            return DbHelperMySQL.ExecuteSql("update " + table + " set uCode=@uCode,devAdr=@devAdr,denominationID=@denominationID,count=@count,dealTm=@dealTm,totalAmount=@totalAmount where id=@id", Parameters(model)) > 0;
        }

        private static MySqlParameter[] Parameters(T m)
        {
            return new MySqlParameter[] { new MySqlParameter("@id", m.id), new MySqlParameter("@uCode", m.uCode ?? ""), new MySqlParameter("@devAdr", m.devAdr ?? ""),
                new MySqlParameter("@denominationID", m.denominationID ?? ""), new MySqlParameter("@count", m.count), new MySqlParameter("@dealTm", m.dealTm),
                new MySqlParameter("@totalAmount", m.totalAmount) };
        }
    }

    /// <summary>
    /// 数据访问类：收币记录 receive_cash_info_tmp
    /// </summary>
    public class receive_cash_info_tmpSqlHandle : cash_info_tmpSqlHandle<receive_cash_info_tmp>
    {
        public receive_cash_info_tmpSqlHandle() : base("receive_cash_info_tmp") { }
    }

    /// <summary>
    /// 数据访问类：找零记录 send_cash_info_tmp
    /// </summary>
    public class send_cash_info_tmpSqlHandle : cash_info_tmpSqlHandle<send_cash_info_tmp>
    {
        public send_cash_info_tmpSqlHandle() : base("send_cash_info_tmp") { }
    }
}
