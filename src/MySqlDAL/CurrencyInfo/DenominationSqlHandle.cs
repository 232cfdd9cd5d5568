/*
 * Maintains the Denomination table, where each row is one face value of a currency, tagged by type
 * ('R' receive or 'C' change), currencyType and an isAvailable flag. Queries take either a raw
 * filter or optional arguments turned into a parameterised filter. The optional-argument query
 * joins Currency to add the currency name and isMajor. NewAdd inserts a row or, on a duplicate-key
 * conflict, rewrites its availability. downDevAdr lists the devices a denomination was sent to;
 * ADD_downDevAdr appends to it and NewAdd resets it whenever availability is rewritten.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.CurrencyInfo
{
    /// <summary>
    /// 数据访问类：面额 Denomination（type 'R' 收币 / 'C' 找零，currencyType 纸币/硬币，isAvailable 1 启用）
    /// </summary>
    public class DenominationSqlHandle
    {
        public DenominationSqlHandle()
        { }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select denominationID,CurrencyID,type,currencyType,isAvailable,denomination,downDevAdr from Denomination");
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                // strWhere is inserted as raw SQL text with no parameters.
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by CurrencyID,type,currencyType,denomination");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 按币种名称、币种ID、收找类型、纸硬币类型查询面额（参数为空则不限），带币种名称与主辅标志
        /// </summary>
        public DataSet GetDenomination(string CurrencyName, string CurrencyID, string type, string currencyType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select d.denominationID,d.CurrencyID,c.CurrencyName,c.isMajor,d.type,d.currencyType,d.isAvailable,d.denomination,d.downDevAdr");
            // "where 1=1" lets every optional condition begin with " and".
            strSql.Append(" from Denomination d inner join Currency c on c.CurrencyID=d.CurrencyID where 1=1");
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            // IsNullOrEmpty is used, so null and "" skip a filter but a whitespace-only argument
            // still filters.
            if (!string.IsNullOrEmpty(CurrencyName))
            {
                strSql.Append(" and c.CurrencyName=@CurrencyName");
                parameters.Add(new MySqlParameter("@CurrencyName", MySqlDbType.VarChar, 50) { Value = CurrencyName });
            }
            if (!string.IsNullOrEmpty(CurrencyID))
            {
                strSql.Append(" and d.CurrencyID=@CurrencyID");
                parameters.Add(new MySqlParameter("@CurrencyID", MySqlDbType.VarChar, 50) { Value = CurrencyID });
            }
            if (!string.IsNullOrEmpty(type))
            {
                strSql.Append(" and d.type=@type");
                parameters.Add(new MySqlParameter("@type", MySqlDbType.VarChar, 10) { Value = type });
            }
            if (!string.IsNullOrEmpty(currencyType))
            {
                strSql.Append(" and d.currencyType=@currencyType");
                parameters.Add(new MySqlParameter("@currencyType", MySqlDbType.VarChar, 20) { Value = currencyType });
            }
            // The main currency's denominations come first, then by currency, type, currencyType
            // and face value.
            strSql.Append(" order by c.isMajor desc,d.CurrencyID,d.type,d.currencyType,d.denomination");
            return DbHelperMySQL.Query(strSql.ToString(), parameters.ToArray());
        }

        /// <summary>
        /// 记录面额已下发到的设备（devAdr 加入 downDevAdr，已有则不重复）
        /// </summary>
        public void ADD_downDevAdr(string devAdr, string denominationID)
        {
            StringBuilder strSql = new StringBuilder();
            // Same append scheme as the currency table: '' plus "3" gives "3", then "5" gives
            // "3,5"; an address already in the list changes nothing.
            strSql.Append("update Denomination set downDevAdr=if(downDevAdr='',@devAdr,concat(downDevAdr,',',@devAdr))");
            strSql.Append(" where denominationID=@denominationID and find_in_set(@devAdr,downDevAdr)=0");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@denominationID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            parameters[1].Value = denominationID;
            DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 按面值取启用面额的ID（主币优先，收币优先）；没有则返回空串
        /// </summary>
        public string GetDenominationID(string CurrencyValue)
        {
            decimal value;
            // Parsed with the invariant culture, so "12.50" means 12.50 on any machine. Unparsable
            // text returns "" without querying.
            if (!decimal.TryParse(CurrencyValue, NumberStyles.Number, CultureInfo.InvariantCulture, out value))
            {
                return "";
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select d.denominationID from Denomination d inner join Currency c on c.CurrencyID=d.CurrencyID");
            strSql.Append(" where d.denomination=@denomination and d.isAvailable=1");
            // isMajor desc puts the main currency first; type desc puts 'R' before 'C'. Example:
            // the main currency has enabled 5 'C' and 5 'R' rows; the 'R' row's id is returned.
            strSql.Append(" order by c.isMajor desc,d.type desc limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@denomination", MySqlDbType.Decimal)};
            parameters[0].Value = value;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 设置一个面额：同一币种、收找类型、纸硬币类型、面值已有则修改启用标志，没有则新增。
        /// 收找类型为空、面值或启用标志不是数字、币种不存在时返回 false
        /// </summary>
        public bool NewAdd(string CurrencyID, string type, string currencyType, string isAvailable, string denomination)
        {
            decimal value;
            int available;
            if (string.IsNullOrEmpty(type)
                || !decimal.TryParse(denomination, NumberStyles.Number, CultureInfo.InvariantCulture, out value)
                || !int.TryParse(isAvailable, out available))
            {
                // A blank type or non-numeric value or flag returns false before any SQL runs.
                // currencyType may be empty.
                return false;
            }
            MySqlParameter[] parameters = {
                    new MySqlParameter("@denominationID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@CurrencyID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@type", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@currencyType", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@isAvailable", MySqlDbType.Int32),
                    new MySqlParameter("@denomination", MySqlDbType.Decimal)};
            // A new 32-hex-character id on every call. On the duplicate-key path it is unused,
            // because the update clause does not change denominationID.
            parameters[0].Value = Guid.NewGuid().ToString("N");
            parameters[1].Value = CurrencyID;
            parameters[2].Value = type;
            // A null currencyType is stored as "".
            parameters[3].Value = currencyType ?? "";
            parameters[4].Value = available;
            parameters[5].Value = value;

            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into Denomination(denominationID,CurrencyID,type,currencyType,isAvailable,denomination)");
            // The insert takes its row from Currency, so when CurrencyID does not exist the select
            // yields nothing, no row is written, and false is returned.
            strSql.Append(" select @denominationID,CurrencyID,@type,@currencyType,@isAvailable,@denomination from Currency where CurrencyID=@CurrencyID");
            // values(isAvailable) is the value this insert would have stored; on a duplicate key
            // only isAvailable is rewritten and downDevAdr is cleared.
            strSql.Append(" on duplicate key update isAvailable=values(isAvailable),downDevAdr=''");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 删除一个面额
        /// </summary>
        public bool Delete(string CurrencyID, string type, string currencyType, decimal denomination)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from Denomination where CurrencyID=@CurrencyID and type=@type and currencyType=@currencyType and denomination=@denomination");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@CurrencyID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@type", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@currencyType", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@denomination", MySqlDbType.Decimal)};
            parameters[0].Value = CurrencyID;
            // Null type or currencyType is matched as "", the same default NewAdd stores.
            parameters[1].Value = type ?? "";
            parameters[2].Value = currencyType ?? "";
            parameters[3].Value = denomination;
            // True when at least one row was deleted.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 面额勾选列表：全部币种的全部面额及启用标志（主币在前）
        /// </summary>
        public DataSet Get_DenominationCheck()
        {
            // Empty strings skip every filter, so all currencies' denominations are returned with
            // the main currency first.
            return GetDenomination("", "", "", "");
        }
    }
}
