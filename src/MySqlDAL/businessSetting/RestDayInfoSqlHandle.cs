/*
 * Stores and lists the weekly rest-day pattern of each car park in RestDayInfo. Add and Update
 * both take their values from ModelParameters. Every list read builds its column list through
 * SelectColumns, which either uses the raw column names or aliases them to the Chinese display
 * names held in ColumnNames. Add returns a result code where 0 means success, while Update returns
 * a bool.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：双休日（休息日）设置 RestDayInfo。
    /// 每个车场一行，Monday…Sunday 各一列：1 为休息日，0 为工作日。
    /// </summary>
    public class RestDayInfoSqlHandle : IDAL.businessSetting.IRestDayInfoSqlHandle
    {
        /// <summary>
        /// 列名及中文显示名（GetList(LanguageType) 非英文时使用）
        /// </summary>
        private static readonly string[,] ColumnNames = {
            { "RestID", "编号" },
            { "ParkID", "车场编号" },
            { "Monday", "星期一" },
            { "Tuesday", "星期二" },
            { "Wednesday", "星期三" },
            { "Thursday", "星期四" },
            { "Friday", "星期五" },
            { "Saturday", "星期六" },
            { "Sunday", "星期日" } };

        public RestDayInfoSqlHandle()
        { }

        /// <summary>
        /// 增加一条数据（RestID 为空时生成）。返回结果码：0 成功；1 未增加
        /// </summary>
        public int Add(PMS.Model.businessSetting.RestDayInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into RestDayInfo(RestID,ParkID,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday)");
            // When RestID is empty, MySQL generates the key from uuid() with its dashes removed,
            // giving a 32-character hex string; a null RestID behaves the same because
            // ModelParameters turns null into "". A supplied RestID is stored as given.
            strSql.Append(" values (if(@RestID='',replace(uuid(),'-',''),@RestID),@ParkID,@Monday,@Tuesday,@Wednesday,@Thursday,@Friday,@Saturday,@Sunday)");
            int rows = DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
            // The row count is turned into a code: one inserted row gives 0, no row gives 1.
            return rows > 0 ? 0 : 1;
        }

        /// <summary>
        /// 按编号 RestID 更新星期设置
        /// </summary>
        public bool Update(PMS.Model.businessSetting.RestDayInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update RestDayInfo set Monday=@Monday,Tuesday=@Tuesday,Wednesday=@Wednesday,Thursday=@Thursday,");
            strSql.Append("Friday=@Friday,Saturday=@Saturday,Sunday=@Sunday,ParkID=@ParkID");
            // The row is found by RestID, and ParkID is rewritten too. A model without a RestID
            // matches only rows whose RestID is empty.
            strSql.Append(" where RestID=@RestID");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 获得数据列表（表名 RestDayInfo）：列 RestID、ParkID、Monday…Sunday，值为 1/0
        /// </summary>
        public DataSet GetList()
        {
            StringBuilder strSql = new StringBuilder();
            // This overload always uses the raw column names, with no language choice.
            strSql.Append("select " + SelectColumns(true) + " from RestDayInfo order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "RestDayInfo";
            return ds;
        }

        /// <summary>
        /// 获得数据列表（表名 RestDayInfo）。LanguageType 为 "en"（或配置值 "2"）时列名为英文
        /// （RestID、ParkID、Monday…Sunday），否则为中文显示名（编号、车场编号、星期一…星期日）；值均为 1/0
        /// </summary>
        public DataSet GetList(string LanguageType)
        {
            StringBuilder strSql = new StringBuilder();
            // CardsDalHelper.IsEnglish supplies the flag for SelectColumns, so only the header
            // names differ between languages, never the rows returned.
            strSql.Append("select " + SelectColumns(CardsDalHelper.IsEnglish(LanguageType)) + " from RestDayInfo order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "RestDayInfo";
            return ds;
        }

        /// <summary>
        /// 按车场获得数据列表，列名规则同 GetList(LanguageType)；车场编号为空时返回全部
        /// </summary>
        public DataSet GetListByParkID(string LanguageType, string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + SelectColumns(CardsDalHelper.IsEnglish(LanguageType)) + " from RestDayInfo");
            // When ParkID is null or empty, the first test is true for every row, so one statement
            // serves both the filtered and the unfiltered case.
            strSql.Append(" where @ParkID='' or ParkID=@ParkID order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ParkID ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "RestDayInfo";
            return ds;
        }

        /// <summary>
        /// Walks ColumnNames in row order and joins the first entry of each row. English output is
        /// "RestID,ParkID,Monday,…"; otherwise each name gets an alias, e.g. "RestID as `编号`,ParkID
        /// as `车场编号`,Monday as `星期一`…". The backticks quote the non-ASCII aliases so MySQL accepts
        /// them as identifiers.
        /// </summary>
        private static string SelectColumns(bool english)
        {
            StringBuilder cols = new StringBuilder();
            for (int i = 0; i < ColumnNames.GetLength(0); i++)
            {
                if (i > 0)
                {
                    cols.Append(",");
                }
                cols.Append(ColumnNames[i, 0]);
                if (!english)
                {
                    cols.Append(" as `" + ColumnNames[i, 1] + "`");
                }
            }
            return cols.ToString();
        }

        /// <summary>
        /// Shared by Add and Update. Null RestID and ParkID become "" so the comparisons with '' in
        /// the SQL apply; the day flags are passed through as they are.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.RestDayInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@RestID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Monday", MySqlDbType.Int32),
                    new MySqlParameter("@Tuesday", MySqlDbType.Int32),
                    new MySqlParameter("@Wednesday", MySqlDbType.Int32),
                    new MySqlParameter("@Thursday", MySqlDbType.Int32),
                    new MySqlParameter("@Friday", MySqlDbType.Int32),
                    new MySqlParameter("@Saturday", MySqlDbType.Int32),
                    new MySqlParameter("@Sunday", MySqlDbType.Int32)};
            parameters[0].Value = model.RestID ?? "";
            parameters[1].Value = model.ParkID ?? "";
            parameters[2].Value = model.Monday;
            parameters[3].Value = model.Tuesday;
            parameters[4].Value = model.Wednesday;
            parameters[5].Value = model.Thursday;
            parameters[6].Value = model.Friday;
            parameters[7].Value = model.Saturday;
            parameters[8].Value = model.Sunday;
            return parameters;
        }
    }
}
