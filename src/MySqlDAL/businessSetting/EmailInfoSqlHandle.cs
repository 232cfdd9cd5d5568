/*
 * Stores and reads mail settings in the EmailInfo table through DbHelperMySQL. Add and Update both
 * bind their values through GetParameters, which turns null model strings into empty strings, so
 * neither one writes SQL NULL into the text columns. GetModel maps a single row back into an
 * EmailInfo model by column name. The two GetList overloads return raw DataSets; the one-argument
 * form calls the three-argument form with no row limit and the default id ordering.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类:EmailInfo（邮件设置）
    /// </summary>
    public class EmailInfoSqlHandle
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string SenderAddress, string SenderUserName, string SenderPwd, string RecipientAddress, string CCAddress, string MailSubject, string MailContent, string MailAttachments)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into EmailInfo(SenderAddress,SenderUserName,SenderPwd,RecipientAddress,CCAddress,MailSubject,MailContent,MailAttachments) ");
            strSql.Append("values (@SenderAddress,@SenderUserName,@SenderPwd,@RecipientAddress,@CCAddress,@MailSubject,@MailContent,@MailAttachments)");
            // The loose arguments are packed into a model only so the shared GetParameters can
            // bind them; the model's id keeps its default value and plays no part, because the
            // insert lists no id column.
            PMS.Model.hardwareSetting.EmailInfo model = new PMS.Model.hardwareSetting.EmailInfo();
            model.SenderAddress = SenderAddress;
            model.SenderUserName = SenderUserName;
            model.SenderPwd = SenderPwd;
            model.RecipientAddress = RecipientAddress;
            model.CCAddress = CCAddress;
            model.MailSubject = MailSubject;
            model.MailContent = MailContent;
            model.MailAttachments = MailAttachments;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), GetParameters(model)) > 0;
        }

        /// <summary>
        /// 按编号更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.EmailInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update EmailInfo set SenderAddress=@SenderAddress,SenderUserName=@SenderUserName,SenderPwd=@SenderPwd,");
            strSql.Append("RecipientAddress=@RecipientAddress,CCAddress=@CCAddress,MailSubject=@MailSubject,MailContent=@MailContent,MailAttachments=@MailAttachments ");
            // The row is chosen by model.id, which GetParameters binds as @id; an id that matches
            // no row affects zero rows, so the method returns false.
            strSql.Append("where id=@id");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), GetParameters(model)) > 0;
        }

        /// <summary>
        /// 按编号得到一个对象实体，无记录时为null
        /// </summary>
        public PMS.Model.hardwareSetting.EmailInfo GetModel(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,SenderAddress,SenderUserName,SenderPwd,RecipientAddress,CCAddress,MailSubject,MailContent,MailAttachments ");
            strSql.Append("from EmailInfo where id=@id limit 1");
            MySqlParameter[] parameters = {
                new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.hardwareSetting.EmailInfo model = new PMS.Model.hardwareSetting.EmailInfo();
            // Each column is read by name with ToString, so a DBNull text column becomes an empty
            // string; id goes through int.Parse, which needs a non-null numeric value.
            model.id = int.Parse(row["id"].ToString());
            model.SenderAddress = row["SenderAddress"].ToString();
            model.SenderUserName = row["SenderUserName"].ToString();
            model.SenderPwd = row["SenderPwd"].ToString();
            model.RecipientAddress = row["RecipientAddress"].ToString();
            model.CCAddress = row["CCAddress"].ToString();
            model.MailSubject = row["MailSubject"].ToString();
            model.MailContent = row["MailContent"].ToString();
            model.MailAttachments = row["MailAttachments"].ToString();
            return model;
        }

        /// <summary>
        /// 获得数据列表（strWhere 接在 where 后，空为全部）（表名 EmailInfo）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // Top 0 adds no limit clause and an empty order falls back to id, so the result is
            // every matching row in id order.
            return GetList(0, strWhere, "");
        }

        /// <summary>
        /// 获得前几行数据（Top 不大于 0 为全部，filedOrder 空时按 id）（表名 EmailInfo）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,SenderAddress,SenderUserName,SenderPwd,RecipientAddress,CCAddress,MailSubject,MailContent,MailAttachments from EmailInfo");
            if (!string.IsNullOrEmpty(strWhere))
            {
                // strWhere is appended verbatim after where, so it must already be a complete SQL
                // condition; null or empty skips the clause and returns every row.
                strSql.Append(" where " + strWhere);
            }
            // filedOrder is inserted as raw SQL too, so it may carry a direction such as "id
            // desc"; empty falls back to id.
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "id" : filedOrder));
            if (Top > 0)
            {
                // Example: Top 5 with an empty strWhere gives "... from EmailInfo order by id
                // limit 5".
                strSql.Append(" limit " + Top);
            }
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            // Naming the first table lets callers look it up as EmailInfo instead of by index.
            ds.Tables[0].TableName = "EmailInfo";
            return ds;
        }

        private static MySqlParameter[] GetParameters(PMS.Model.hardwareSetting.EmailInfo model)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@SenderAddress", MySqlDbType.VarChar, 200),
                new MySqlParameter("@SenderUserName", MySqlDbType.VarChar, 200),
                new MySqlParameter("@SenderPwd", MySqlDbType.VarChar, 200),
                new MySqlParameter("@RecipientAddress", MySqlDbType.VarChar, 1000),
                new MySqlParameter("@CCAddress", MySqlDbType.VarChar, 1000),
                new MySqlParameter("@MailSubject", MySqlDbType.VarChar, 500),
                new MySqlParameter("@MailContent", MySqlDbType.Text),
                new MySqlParameter("@MailAttachments", MySqlDbType.VarChar, 1000),
                new MySqlParameter("@id", MySqlDbType.Int32)};
            // Null strings become empty strings, so binding never sends a null for these columns.
            parameters[0].Value = model.SenderAddress ?? "";
            parameters[1].Value = model.SenderUserName ?? "";
            parameters[2].Value = model.SenderPwd ?? "";
            parameters[3].Value = model.RecipientAddress ?? "";
            parameters[4].Value = model.CCAddress ?? "";
            parameters[5].Value = model.MailSubject ?? "";
            parameters[6].Value = model.MailContent ?? "";
            parameters[7].Value = model.MailAttachments ?? "";
            parameters[8].Value = model.id;
            return parameters;
        }
    }
}
