/*
 * Stores and reads rows of ten code prefixes, DiscountHead1 to DiscountHead10, in the
 * DiscountFormat table through DbHelperMySQL. Exists, Add and Delete take the ten values as
 * separate arguments and share one parameter builder, HeadParameters. Because of that, a lookup or
 * delete matches a row only when all ten columns equal the given values, with null treated as an
 * empty string. Update works by id from a model, and GetModel returns the lowest-id row as a
 * model. The list, count and paging methods share the Columns list and add caller-supplied where
 * and order text straight into the SQL.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:DiscountFormat（优免券代码前缀）
    /// </summary>
    public class DiscountFormat : IDAL.hardwareSetting.IDiscountFormat
    {
        /// <summary>
        /// This column list is shared by GetModel and every list and paging query, so they all
        /// return the same columns in the same order. A new column has to be added here and also
        /// mapped in GetModel.
        /// </summary>
        private const string Columns = "id,DiscountHead1,DiscountHead2,DiscountHead3,DiscountHead4,DiscountHead5,DiscountHead6,DiscountHead7,DiscountHead8,DiscountHead9,DiscountHead10";

        /// <summary>
        /// 是否存在十个代码完全相同的记录
        /// </summary>
        public bool Exists(string DiscountHead1, string DiscountHead2, string DiscountHead3, string DiscountHead4, string DiscountHead5, string DiscountHead6, string DiscountHead7, string DiscountHead8, string DiscountHead9, string DiscountHead10)
        {
            StringBuilder strSql = new StringBuilder();
            // All ten columns must be equal, so a row that differs in any one of them is not
            // counted. Null arguments are sent as empty strings, so they match stored empty values
            // and not stored NULLs.
            strSql.Append("select count(1) from DiscountFormat where DiscountHead1=@DiscountHead1 and DiscountHead2=@DiscountHead2 and DiscountHead3=@DiscountHead3 and DiscountHead4=@DiscountHead4 and DiscountHead5=@DiscountHead5 and DiscountHead6=@DiscountHead6 and DiscountHead7=@DiscountHead7 and DiscountHead8=@DiscountHead8 and DiscountHead9=@DiscountHead9 and DiscountHead10=@DiscountHead10");
            return DbHelperMySQL.Exists(strSql.ToString(), HeadParameters(DiscountHead1, DiscountHead2, DiscountHead3, DiscountHead4, DiscountHead5, DiscountHead6, DiscountHead7, DiscountHead8, DiscountHead9, DiscountHead10));
        }

        /// <summary>
        /// 增加一条数据，返回新编号
        /// </summary>
        public int Add(string DiscountHead1, string DiscountHead2, string DiscountHead3, string DiscountHead4, string DiscountHead5, string DiscountHead6, string DiscountHead7, string DiscountHead8, string DiscountHead9, string DiscountHead10)
        {
            StringBuilder strSql = new StringBuilder();
            // Add does not look for an identical row first, so callers who want to avoid
            // duplicates call Exists before it.
            strSql.Append("insert into DiscountFormat(DiscountHead1,DiscountHead2,DiscountHead3,DiscountHead4,DiscountHead5,DiscountHead6,DiscountHead7,DiscountHead8,DiscountHead9,DiscountHead10) ");
            strSql.Append("values (@DiscountHead1,@DiscountHead2,@DiscountHead3,@DiscountHead4,@DiscountHead5,@DiscountHead6,@DiscountHead7,@DiscountHead8,@DiscountHead9,@DiscountHead10);");
            // last_insert_id() runs in the same batch as the insert, so the number returned is the
            // id this insert created.
            strSql.Append("select last_insert_id()");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), HeadParameters(DiscountHead1, DiscountHead2, DiscountHead3, DiscountHead4, DiscountHead5, DiscountHead6, DiscountHead7, DiscountHead8, DiscountHead9, DiscountHead10));
            // The id is parsed from its text form, and a null result gives 0.
            return obj == null ? 0 : int.Parse(obj.ToString());
        }

        /// <summary>
        /// 按编号更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.DiscountFormat model)
        {
            StringBuilder strSql = new StringBuilder();
            // All ten columns are rewritten from the model, and null fields become empty strings.
            // The id column itself is never changed.
            strSql.Append("update DiscountFormat set DiscountHead1=@DiscountHead1,DiscountHead2=@DiscountHead2,DiscountHead3=@DiscountHead3,DiscountHead4=@DiscountHead4,DiscountHead5=@DiscountHead5,DiscountHead6=@DiscountHead6,DiscountHead7=@DiscountHead7,DiscountHead8=@DiscountHead8,DiscountHead9=@DiscountHead9,DiscountHead10=@DiscountHead10 ");
            strSql.Append("where id=@id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@DiscountHead1", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead2", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead3", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead4", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead5", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead6", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead7", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead8", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead9", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead10", MySqlDbType.VarChar, 50),
                new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.DiscountHead1 ?? "";
            parameters[1].Value = model.DiscountHead2 ?? "";
            parameters[2].Value = model.DiscountHead3 ?? "";
            parameters[3].Value = model.DiscountHead4 ?? "";
            parameters[4].Value = model.DiscountHead5 ?? "";
            parameters[5].Value = model.DiscountHead6 ?? "";
            parameters[6].Value = model.DiscountHead7 ?? "";
            parameters[7].Value = model.DiscountHead8 ?? "";
            parameters[8].Value = model.DiscountHead9 ?? "";
            parameters[9].Value = model.DiscountHead10 ?? "";
            parameters[10].Value = model.id;
            // Returns true when at least one row had this id.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 删除十个代码完全相同的记录
        /// </summary>
        public bool Delete(string DiscountHead1, string DiscountHead2, string DiscountHead3, string DiscountHead4, string DiscountHead5, string DiscountHead6, string DiscountHead7, string DiscountHead8, string DiscountHead9, string DiscountHead10)
        {
            StringBuilder strSql = new StringBuilder();
            // Every row matching all ten values is removed, so identical duplicates all go at
            // once. The method returns true when at least one row was deleted.
            strSql.Append("delete from DiscountFormat where DiscountHead1=@DiscountHead1 and DiscountHead2=@DiscountHead2 and DiscountHead3=@DiscountHead3 and DiscountHead4=@DiscountHead4 and DiscountHead5=@DiscountHead5 and DiscountHead6=@DiscountHead6 and DiscountHead7=@DiscountHead7 and DiscountHead8=@DiscountHead8 and DiscountHead9=@DiscountHead9 and DiscountHead10=@DiscountHead10");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), HeadParameters(DiscountHead1, DiscountHead2, DiscountHead3, DiscountHead4, DiscountHead5, DiscountHead6, DiscountHead7, DiscountHead8, DiscountHead9, DiscountHead10)) > 0;
        }

        /// <summary>
        /// 得到第一条记录的对象实体，无记录时为null
        /// </summary>
        public PMS.Model.hardwareSetting.DiscountFormat GetModel()
        {
            // Ordering by id with limit 1 picks the lowest id, so any other rows are ignored by
            // this method.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from DiscountFormat order by id limit 1");
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.hardwareSetting.DiscountFormat model = new PMS.Model.hardwareSetting.DiscountFormat();
            // int.Parse on the text form throws if id is not numeric. For the string columns, a
            // database null turns into an empty string through ToString.
            model.id = int.Parse(row["id"].ToString());
            model.DiscountHead1 = row["DiscountHead1"].ToString();
            model.DiscountHead2 = row["DiscountHead2"].ToString();
            model.DiscountHead3 = row["DiscountHead3"].ToString();
            model.DiscountHead4 = row["DiscountHead4"].ToString();
            model.DiscountHead5 = row["DiscountHead5"].ToString();
            model.DiscountHead6 = row["DiscountHead6"].ToString();
            model.DiscountHead7 = row["DiscountHead7"].ToString();
            model.DiscountHead8 = row["DiscountHead8"].ToString();
            model.DiscountHead9 = row["DiscountHead9"].ToString();
            model.DiscountHead10 = row["DiscountHead10"].ToString();
            return model;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from DiscountFormat");
            // A null or empty strWhere returns all rows. Otherwise the text is appended after
            // "where" exactly as given, so it must be a complete SQL condition, such as
            // DiscountHead1='A'.
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by id");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得前几行数据（filedOrder 为空时按 id 升序）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from DiscountFormat");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            // filedOrder is inserted as raw order-by text, such as "id desc". An empty value falls
            // back to id in ascending order.
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "id" : filedOrder));
            // A Top of 0 or less adds no limit, so all matching rows come back. A Top of 5 returns
            // at most five rows.
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from DiscountFormat");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            object obj = DbHelperMySQL.GetSingle(strSql.ToString());
            // A null result is read as a count of 0.
            return obj == null ? 0 : int.Parse(obj.ToString());
        }

        /// <summary>
        /// 分页获取数据列表（startIndex、endIndex 为从1开始的行号，含两端）
        /// </summary>
        public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from DiscountFormat");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + (string.IsNullOrEmpty(orderby) ? "id" : orderby));
            // MySQL's limit takes an offset and a row count, so the 1-based inclusive range is
            // converted into those two values below.
            strSql.Append(" limit @offset,@count");
            MySqlParameter[] parameters = {
                new MySqlParameter("@offset", MySqlDbType.Int32),
                new MySqlParameter("@count", MySqlDbType.Int32)};
            // Row 1 is offset 0, so a startIndex of 11 gives an offset of 10. A startIndex of zero
            // or below starts at the first row.
            parameters[0].Value = startIndex > 0 ? startIndex - 1 : 0;
            // The count is the inclusive span: a startIndex of 11 and an endIndex of 20 give 10
            // rows, rows 11 to 20. An endIndex below startIndex gives 0 rows. With a startIndex of
            // 0, the offset stays 0 but the count becomes endIndex+1, so rows 1 to endIndex+1 are
            // returned.
            parameters[1].Value = endIndex >= startIndex ? endIndex - startIndex + 1 : 0;
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        private static MySqlParameter[] HeadParameters(string DiscountHead1, string DiscountHead2, string DiscountHead3, string DiscountHead4, string DiscountHead5, string DiscountHead6, string DiscountHead7, string DiscountHead8, string DiscountHead9, string DiscountHead10)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@DiscountHead1", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead2", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead3", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead4", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead5", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead6", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead7", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead8", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead9", MySqlDbType.VarChar, 50),
                new MySqlParameter("@DiscountHead10", MySqlDbType.VarChar, 50)};
            // Null values become empty strings so they compare against stored empty text.
            parameters[0].Value = DiscountHead1 ?? "";
            parameters[1].Value = DiscountHead2 ?? "";
            parameters[2].Value = DiscountHead3 ?? "";
            parameters[3].Value = DiscountHead4 ?? "";
            parameters[4].Value = DiscountHead5 ?? "";
            parameters[5].Value = DiscountHead6 ?? "";
            parameters[6].Value = DiscountHead7 ?? "";
            parameters[7].Value = DiscountHead8 ?? "";
            parameters[8].Value = DiscountHead9 ?? "";
            parameters[9].Value = DiscountHead10 ?? "";
            return parameters;
        }
    }
}
