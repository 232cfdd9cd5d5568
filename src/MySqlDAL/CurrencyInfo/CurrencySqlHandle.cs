/*
 * Maintains the Currency table, where isMajor 1 marks the main currency and 0 a secondary one, and
 * removes a currency's denominations along with it. Reads return DataSets with the main currency
 * first, except the name-sorted list. Writes add rows, insert-or-update by isMajor, or update by
 * CurrencyID. downDevAdr holds a comma-separated list of devices the currency was sent to.
 * ADD_downDevAdr appends to it, and NewAdd's update branch and both Update overloads reset it to
 * '', so a changed currency is recorded as sent to no device.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.CurrencyInfo
{
    /// <summary>
    /// 数据访问类：币种 Currency（主币 isMajor=1，辅币 isMajor=0）
    /// </summary>
    public class CurrencySqlHandle
    {
        public CurrencySqlHandle()
        { }

        /// <summary>
        /// 获得全部币种（主币在前）
        /// </summary>
        public DataSet GetList()
        {
            // An empty filter means no WHERE clause.
            return GetList("");
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select CurrencyID,CurrencyName,isMajor,exchangeRate,currencySymbol,downDevAdr from Currency");
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                // strWhere is inserted as raw SQL text with no parameters, so callers pass a
                // complete condition with its values written in.
                strSql.Append(" where " + strWhere);
            }
            // isMajor descending puts the main currency (1) before secondary ones (0).
            strSql.Append(" order by isMajor desc,CurrencyID");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 按币种名称排序获得全部币种
        /// </summary>
        public DataSet GetListBycurrencyName()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select CurrencyID,CurrencyName,isMajor,exchangeRate,currencySymbol,downDevAdr from Currency");
            strSql.Append(" order by CurrencyName");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 记录币种已下发到的设备（devAdr 加入 downDevAdr，已有则不重复）
        /// </summary>
        public void ADD_downDevAdr(string devAdr, string currencyID)
        {
            StringBuilder strSql = new StringBuilder();
            // Example: '' plus device "3" gives "3", then "5" gives "3,5". The find_in_set guard
            // makes a repeat call change nothing. It compares whole list items, so "3" is not
            // found in "13". A NULL downDevAdr makes the guard NULL, so such a row is left
            // unchanged.
            strSql.Append("update Currency set downDevAdr=if(downDevAdr='',@devAdr,concat(downDevAdr,',',@devAdr))");
            strSql.Append(" where CurrencyID=@CurrencyID and find_in_set(@devAdr,downDevAdr)=0");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@CurrencyID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            parameters[1].Value = currencyID;
            DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新的 CurrencyID
        /// </summary>
        public int Add(string CurrencyName, int isMajor, decimal exchangeRate, string currencySymbol)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into Currency(CurrencyName,isMajor,exchangeRate,currencySymbol)");
            strSql.Append(" values (@CurrencyName,@isMajor,@exchangeRate,@currencySymbol);");
            // Runs in the same batch as the insert, so last_insert_id() returns this insert's
            // generated CurrencyID.
            strSql.Append("select last_insert_id()");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@CurrencyName", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@isMajor", MySqlDbType.Int32),
                    new MySqlParameter("@exchangeRate", MySqlDbType.Decimal),
                    new MySqlParameter("@currencySymbol", MySqlDbType.VarChar, 100)};
            parameters[0].Value = CurrencyName;
            parameters[1].Value = isMajor;
            parameters[2].Value = exchangeRate;
            // A null symbol is stored as the empty string.
            parameters[3].Value = currencySymbol ?? "";
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 增加一条数据（汇率 1，无符号），返回新的 CurrencyID
        /// </summary>
        public int Add(string CurrencyName, int isMajor)
        {
            // Defaults to an exchange rate of 1 and an empty symbol.
            return Add(CurrencyName, isMajor, 1, "");
        }

        /// <summary>
        /// 设置主币（isMajor=1）或辅币（isMajor=0）：该类币种已有则修改，没有则新增。
        /// 返回 0 成功，1 失败（币种名称为空或未写入）
        /// </summary>
        public int NewAdd(string CurrencyName, int isMajor, decimal exchangeRate, string currencySymbol)
        {
            // A blank name is rejected with code 1 before the database is touched.
            if (string.IsNullOrWhiteSpace(CurrencyName))
            {
                return 1;
            }
            MySqlParameter[] parameters = {
                    new MySqlParameter("@CurrencyName", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@isMajor", MySqlDbType.Int32),
                    new MySqlParameter("@exchangeRate", MySqlDbType.Decimal),
                    new MySqlParameter("@currencySymbol", MySqlDbType.VarChar, 100)};
            parameters[0].Value = CurrencyName;
            parameters[1].Value = isMajor;
            parameters[2].Value = exchangeRate;
            parameters[3].Value = currencySymbol ?? "";

            StringBuilder strSql = new StringBuilder();
            // One parameter array feeds both the existence check, which uses only @isMajor, and
            // the write. If any row has this isMajor, the update rewrites every row with it; with
            // two secondary currencies, both get the same name, rate and symbol.
            if (DbHelperMySQL.Exists("select count(1) from Currency where isMajor=@isMajor", parameters))
            {
                strSql.Append("update Currency set CurrencyName=@CurrencyName,exchangeRate=@exchangeRate,currencySymbol=@currencySymbol,downDevAdr=''");
                strSql.Append(" where isMajor=@isMajor");
            }
            else
            {
                strSql.Append("insert into Currency(CurrencyName,isMajor,exchangeRate,currencySymbol)");
                strSql.Append(" values (@CurrencyName,@isMajor,@exchangeRate,@currencySymbol)");
            }
            // The result is inverted relative to a bool: affected rows above 0 give 0, none gives
            // 1.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0 ? 0 : 1;
        }

        /// <summary>
        /// 更新一条数据，返回影响行数
        /// </summary>
        public int Update(string CurrencyName, int isMajor, decimal exchangeRate, string CurrencyID)
        {
            StringBuilder strSql = new StringBuilder();
            // Unlike NewAdd, the symbol is left unchanged. downDevAdr is cleared because the
            // currency's values changed.
            strSql.Append("update Currency set CurrencyName=@CurrencyName,isMajor=@isMajor,exchangeRate=@exchangeRate,downDevAdr=''");
            strSql.Append(" where CurrencyID=@CurrencyID");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@CurrencyName", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@isMajor", MySqlDbType.Int32),
                    new MySqlParameter("@exchangeRate", MySqlDbType.Decimal),
                    new MySqlParameter("@CurrencyID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = CurrencyName;
            parameters[1].Value = isMajor;
            parameters[2].Value = exchangeRate;
            parameters[3].Value = CurrencyID;
            // Returns the affected row count, 0 when the CurrencyID is not found.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 更新币种名称与主辅标志，返回影响行数
        /// </summary>
        public int Update(string CurrencyName, int isMajor, string CurrencyID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Currency set CurrencyName=@CurrencyName,isMajor=@isMajor,downDevAdr=''");
            strSql.Append(" where CurrencyID=@CurrencyID");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@CurrencyName", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@isMajor", MySqlDbType.Int32),
                    new MySqlParameter("@CurrencyID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = CurrencyName;
            parameters[1].Value = isMajor;
            parameters[2].Value = CurrencyID;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 删除一个币种及其面额，返回删除的币种行数
        /// </summary>
        public int Delete(string currencyID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@CurrencyID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = currencyID;
            // Denominations are deleted first, then the currency row, reusing the same parameter
            // array. Only the Currency count is returned, e.g. 1 even when several denominations
            // went with it.
            DbHelperMySQL.ExecuteSql("delete from Denomination where CurrencyID=@CurrencyID", parameters);
            return DbHelperMySQL.ExecuteSql("delete from Currency where CurrencyID=@CurrencyID", parameters);
        }

        /// <summary>
        /// 删除辅币（isMajor=0）及其面额。返回删除后剩余的辅币数，0 表示成功
        /// </summary>
        public int Delete()
        {
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // The subquery finds the secondary currencies' denominations. It must run before the
            // Currency delete; afterwards it would find no currencies and the denominations would
            // remain.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from Denomination where CurrencyID in (select CurrencyID from Currency where isMajor=0)", null));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from Currency where isMajor=0", null));
            // Both statements are passed together to the transaction helper in the order listed.
            DbHelperMySQL.ExecuteSqlTran(sqlList);
            // Counted again afterwards instead of relying on the transaction call, so 0 means no
            // secondary currency is left.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select count(1) from Currency where isMajor=0"));
        }
    }
}
