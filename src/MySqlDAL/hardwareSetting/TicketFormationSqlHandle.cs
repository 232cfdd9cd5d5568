/*
 * Stores entry ticket print templates in the TicketFormat table. It can create, update and delete
 * a template, fetch one by ticketID or by device type plus ticket type, and list templates with
 * optional caller-supplied conditions. Add and Update share GetParameters, which binds all
 * thirteen template fields by name. Both single-record reads share DataRowToModel, which maps the
 * first row of a result or returns null. The list methods return raw DataSets ordered by ticketID,
 * built from the same Columns list, and no state is kept between calls.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:TicketFormat（入场票据打印模板，ticketType：0 普通入场票）
    /// </summary>
    public class TicketFormationSqlHandle
    {
        /// <summary>
        /// Shared by every select, so the single-record reads and the lists return the same
        /// thirteen columns in this order. DataRowToModel reads them by name, so a column dropped
        /// here makes its row["..."] lookup throw.
        /// </summary>
        private const string Columns = "ticketID,ticketName,devType,ticketType,ticketHead1,ticketHead2,ticketNoTitle,ticketEntryTmTitle,ticketCarNoTitle,informationContent,addMsg1,addMsg2,addMsg3";

        /// <summary>
        /// 按编号更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.TicketFormat model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update TicketFormat set ticketName=@ticketName,devType=@devType,ticketType=@ticketType,ticketHead1=@ticketHead1,ticketHead2=@ticketHead2,ticketNoTitle=@ticketNoTitle,ticketEntryTmTitle=@ticketEntryTmTitle,ticketCarNoTitle=@ticketCarNoTitle,informationContent=@informationContent,addMsg1=@addMsg1,addMsg2=@addMsg2,addMsg3=@addMsg3 ");
            strSql.Append("where ticketID=@ticketID");
            // ticketID is the match key only, and all twelve other columns are overwritten, so a
            // model with blank fields blanks the stored template. Returns false when no row has
            // that ticketID.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), GetParameters(model)) > 0;
        }

        /// <summary>
        /// 增加一个票据模板
        /// </summary>
        public bool Add(PMS.Model.hardwareSetting.TicketFormat model)
        {
            StringBuilder strSql = new StringBuilder();
            // ticketID is not in the column list, so the stored ID comes from the table rather
            // than from the model. The @ticketID parameter built by GetParameters is bound but not
            // referenced by this statement.
            strSql.Append("insert into TicketFormat(ticketName,devType,ticketType,ticketHead1,ticketHead2,ticketNoTitle,ticketEntryTmTitle,ticketCarNoTitle,informationContent,addMsg1,addMsg2,addMsg3) ");
            strSql.Append("values (@ticketName,@devType,@ticketType,@ticketHead1,@ticketHead2,@ticketNoTitle,@ticketEntryTmTitle,@ticketCarNoTitle,@informationContent,@addMsg1,@addMsg2,@addMsg3)");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), GetParameters(model)) > 0;
        }

        /// <summary>
        /// 按编号删除一条数据
        /// </summary>
        public bool Delete(PMS.Model.hardwareSetting.TicketFormat model)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@ticketID", MySqlDbType.Int32)};
            parameters[0].Value = model.ticketID;
            // Only model.ticketID is read; the model's other fields play no part in choosing the
            // deleted row.
            return DbHelperMySQL.ExecuteSql("delete from TicketFormat where ticketID=@ticketID", parameters) > 0;
        }

        /// <summary>
        /// 按编号得到一个对象实体，无记录时为null
        /// </summary>
        public PMS.Model.hardwareSetting.TicketFormat GetModel(string ticketID)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@ticketID", MySqlDbType.VarChar, 20)};
            parameters[0].Value = ticketID;
            // An ID that matches no row gives a null model through DataRowToModel.
            return DataRowToModel(DbHelperMySQL.Query("select " + Columns + " from TicketFormat where ticketID=@ticketID limit 1", parameters));
        }

        /// <summary>
        /// 按设备类型与票据类型得到模板，无记录时为null
        /// </summary>
        public PMS.Model.hardwareSetting.TicketFormat GetModel(string devType, int ticketType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from TicketFormat ");
            // Several templates may share a devType and ticketType. Ordering by ticketID with
            // limit 1 picks the lowest ID, so if IDs 4 and 9 both match, 4 is returned.
            strSql.Append("where devType=@devType and ticketType=@ticketType order by ticketID limit 1");
            MySqlParameter[] parameters = {
                new MySqlParameter("@devType", MySqlDbType.VarChar, 50),
                new MySqlParameter("@ticketType", MySqlDbType.Int32)};
            parameters[0].Value = devType ?? "";
            parameters[1].Value = ticketType;
            return DataRowToModel(DbHelperMySQL.Query(strSql.ToString(), parameters));
        }

        /// <summary>
        /// 获得票据模板列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from TicketFormat");
            if (!string.IsNullOrEmpty(strWhere))
            {
                // strWhere is appended as literal SQL text with no parameters, so it must be a
                // complete condition such as ticketType=1. An empty or null strWhere lists every
                // template.
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by ticketID");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得普通入场票（ticketType=0）模板列表，strWhere 为附加条件
        /// </summary>
        public DataSet GetListNormal(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from TicketFormat where ticketType=0");
            if (!string.IsNullOrEmpty(strWhere))
            {
                // The parentheses stop the caller's condition from loosening the fixed filter.
                // strWhere "devType='A' or devType='B'" becomes ticketType=0 and (devType='A' or
                // devType='B'), so B templates of other types stay excluded.
                strSql.Append(" and (" + strWhere + ")");
            }
            strSql.Append(" order by ticketID");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        private static MySqlParameter[] GetParameters(PMS.Model.hardwareSetting.TicketFormat model)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@ticketName", MySqlDbType.VarChar, 100),
                new MySqlParameter("@devType", MySqlDbType.VarChar, 50),
                new MySqlParameter("@ticketType", MySqlDbType.Int32),
                new MySqlParameter("@ticketHead1", MySqlDbType.VarChar, 200),
                new MySqlParameter("@ticketHead2", MySqlDbType.VarChar, 200),
                new MySqlParameter("@ticketNoTitle", MySqlDbType.VarChar, 100),
                new MySqlParameter("@ticketEntryTmTitle", MySqlDbType.VarChar, 100),
                new MySqlParameter("@ticketCarNoTitle", MySqlDbType.VarChar, 100),
                new MySqlParameter("@informationContent", MySqlDbType.VarChar, 500),
                new MySqlParameter("@addMsg1", MySqlDbType.VarChar, 200),
                new MySqlParameter("@addMsg2", MySqlDbType.VarChar, 200),
                new MySqlParameter("@addMsg3", MySqlDbType.VarChar, 200),
                new MySqlParameter("@ticketID", MySqlDbType.Int32)};
            // Null strings are bound as empty strings, so templates written through Add or Update
            // never store NULL in these text columns.
            parameters[0].Value = model.ticketName ?? "";
            parameters[1].Value = model.devType ?? "";
            parameters[2].Value = model.ticketType;
            parameters[3].Value = model.ticketHead1 ?? "";
            parameters[4].Value = model.ticketHead2 ?? "";
            parameters[5].Value = model.ticketNoTitle ?? "";
            parameters[6].Value = model.ticketEntryTmTitle ?? "";
            parameters[7].Value = model.ticketCarNoTitle ?? "";
            parameters[8].Value = model.informationContent ?? "";
            parameters[9].Value = model.addMsg1 ?? "";
            parameters[10].Value = model.addMsg2 ?? "";
            parameters[11].Value = model.addMsg3 ?? "";
            parameters[12].Value = model.ticketID;
            return parameters;
        }

        /// <summary>
        /// 查询结果首行转为对象实体，无记录时为null
        /// </summary>
        private static PMS.Model.hardwareSetting.TicketFormat DataRowToModel(DataSet ds)
        {
            // Both GetModel overloads rely on this check to return null when nothing matched.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.hardwareSetting.TicketFormat model = new PMS.Model.hardwareSetting.TicketFormat();
            // ticketID and ticketType must hold integers. A NULL in either becomes an empty
            // string, which int.Parse rejects with a FormatException.
            model.ticketID = int.Parse(row["ticketID"].ToString());
            model.ticketName = row["ticketName"].ToString();
            model.devType = row["devType"].ToString();
            model.ticketType = int.Parse(row["ticketType"].ToString());
            model.ticketHead1 = row["ticketHead1"].ToString();
            model.ticketHead2 = row["ticketHead2"].ToString();
            model.ticketNoTitle = row["ticketNoTitle"].ToString();
            model.ticketEntryTmTitle = row["ticketEntryTmTitle"].ToString();
            model.ticketCarNoTitle = row["ticketCarNoTitle"].ToString();
            model.informationContent = row["informationContent"].ToString();
            model.addMsg1 = row["addMsg1"].ToString();
            model.addMsg2 = row["addMsg2"].ToString();
            model.addMsg3 = row["addMsg3"].ToString();
            return model;
        }
    }
}
