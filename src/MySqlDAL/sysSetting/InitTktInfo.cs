/*
 * Reads and writes the receipt settings in InitTktInfo, and every write touches only the lowest-id
 * row. Update is UpdateFive with the discount number and currency symbol switched off. UpdateFive
 * builds its SET list only from the arguments that pass their skip test, so callers can change any
 * subset of fields in one statement.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.sysSetting
{
    /// <summary>
    /// 数据访问类:InitTktInfo（票号计数与小票设置，单行表，读写 id 最小的一行）
    /// </summary>
    public class InitTktInfo : IDAL.sysSetting.IInitTktInfo
    {
        /// <summary>
        /// 修改票号计数、图片目录和小票模式；负数或空串（null）的项不修改
        /// </summary>
        public bool Update(int tckNum, string imageAdr, int isStat)
        {
            // -1 and an empty string are the skip values, so discountNum and currencySymbol keep
            // their stored values.
            return UpdateFive(tckNum, imageAdr, isStat, -1, "");
        }

        /// <summary>
        /// 获取小票设置（tckNum、imageAdr、isStat…）
        /// </summary>
        public DataSet GetList()
        {
            StringBuilder strSql = new StringBuilder();
            // Unlike GetListDN, this returns every row, ordered by id.
            strSql.Append("select id,code,tckNum,imageAdr,isStat,discountNum,currencySymbol from InitTktInfo order by id");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 机器号是否存在
        /// </summary>
        public bool Exists(string code)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from InitTktInfo where code=@code");
            MySqlParameter[] parameters = {
                new MySqlParameter("@code", MySqlDbType.VarChar, 50)};
            parameters[0].Value = code;
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获取优惠券号计数与打印设置（discountNum、currencySymbol、imageAdr…）
        /// </summary>
        public DataSet GetListDN()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,discountNum,currencySymbol,imageAdr,tckNum,isStat from InitTktInfo order by id limit 1");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 修改五项设置；负数或空串（null）的项不修改；没有可改的项或没有设置行时返回false
        /// </summary>
        public bool UpdateFive(int tckNum, string imageAdr, int isStat, int discountNum, string currencySymbol)
        {
            List<string> sets = new List<string>();
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            // Zero is written, not skipped, so a counter can be reset to 0; only negative values
            // are skipped.
            if (tckNum >= 0)
            {
                sets.Add("tckNum=@tckNum");
                parameters.Add(new MySqlParameter("@tckNum", MySqlDbType.Int32) { Value = tckNum });
            }
            // This method can't clear a string column, because an empty string means skip.
            if (!string.IsNullOrEmpty(imageAdr))
            {
                sets.Add("imageAdr=@imageAdr");
                parameters.Add(new MySqlParameter("@imageAdr", MySqlDbType.VarChar, 500) { Value = imageAdr });
            }
            if (isStat >= 0)
            {
                sets.Add("isStat=@isStat");
                parameters.Add(new MySqlParameter("@isStat", MySqlDbType.Int32) { Value = isStat });
            }
            if (discountNum >= 0)
            {
                sets.Add("discountNum=@discountNum");
                parameters.Add(new MySqlParameter("@discountNum", MySqlDbType.Int32) { Value = discountNum });
            }
            if (!string.IsNullOrEmpty(currencySymbol))
            {
                sets.Add("currencySymbol=@currencySymbol");
                parameters.Add(new MySqlParameter("@currencySymbol", MySqlDbType.VarChar, 20) { Value = currencySymbol });
            }
            // With every argument skipped there is no SET list to build, so no statement is sent.
            if (sets.Count == 0)
            {
                return false;
            }
            StringBuilder strSql = new StringBuilder();
            // "order by id limit 1" confines the update to the lowest-id row. Example:
            // UpdateFive(5, null, -1, -1, "$") sets only tckNum and currencySymbol.
            strSql.Append("update InitTktInfo set " + string.Join(",", sets) + " order by id limit 1");
            // Success means at least one row was reported affected, so an empty table gives false.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters.ToArray()) > 0;
        }
    }
}
