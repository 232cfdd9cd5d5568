/*
 * Stores receipt print templates in the SlipFormation table; each row holds header, title and
 * footer texts, a slip type and GST texts. Add and Update both fill a model and pass it through
 * GetParameters, which fixes the parameter order and turns null strings into empty ones; Delete
 * reads only the id. Each single-row read selects the shared Columns list and hands the DataSet to
 * DataRowToModel, which maps the first row by column name and yields null when nothing matched.
 * GetIDByNameDevType is built on GetModelBySlipType, and GetListLK returns the slipType-0 rows as
 * a DataSet.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:SlipFormation（收费小票打印模板，slipType：0 临卡，1 月租）
    /// </summary>
    public class SlipFormationSqlHandle
    {
        /// <summary>
        /// DataRowToModel reads each of these names, so any query passed to it must select this
        /// list. Adding a column means changing this list, DataRowToModel and GetParameters
        /// together.
        /// </summary>
        private const string Columns = "slipID,slipName,devType,slipType,sliptHead1,sliptHead2,slipTicketNoTitle,slipEntryTmTitle,slipExpirationTmTitle,slipStayTmTitle,slipTotalPayTitle,slipWebSiteTitle,slipWebSiteContent,addMsg1,addMsg2,addMsg3,informationContent,Gst,InclusiveGST";

        /// <summary>
        /// 按编号更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.SlipFormation model)
        {
            StringBuilder strSql = new StringBuilder();
            // Every editable column is overwritten, so a model with an unset string field clears
            // that column to an empty string rather than keeping the stored text.
            strSql.Append("update SlipFormation set slipName=@slipName,devType=@devType,slipType=@slipType,sliptHead1=@sliptHead1,sliptHead2=@sliptHead2,slipTicketNoTitle=@slipTicketNoTitle,slipEntryTmTitle=@slipEntryTmTitle,slipExpirationTmTitle=@slipExpirationTmTitle,slipStayTmTitle=@slipStayTmTitle,slipTotalPayTitle=@slipTotalPayTitle,slipWebSiteTitle=@slipWebSiteTitle,slipWebSiteContent=@slipWebSiteContent,addMsg1=@addMsg1,addMsg2=@addMsg2,addMsg3=@addMsg3,informationContent=@informationContent,Gst=@Gst,InclusiveGST=@InclusiveGST ");
            strSql.Append("where slipID=@slipID");
            // Returns false when no row has the model's slipID.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), GetParameters(model)) > 0;
        }

        /// <summary>
        /// 增加一个小票模板（名称、设备类型为空）
        /// </summary>
        public bool Add(string sliptHead1, string sliptHead2, string slipTicketNoTitle, string slipEntryTmTitle, string slipExpirationTmTitle, string slipStayTmTitle, string slipTotalPayTitle, string slipWebSiteTitle, string slipWebSiteContent, string addMsg1, string addMsg2, string addMsg3, string informationContent, int slipType, string Gst, string InclusiveGST)
        {
            StringBuilder strSql = new StringBuilder();
            // slipID is not in the insert list, so the new row's id comes from the table
            // definition.
            strSql.Append("insert into SlipFormation(slipName,devType,slipType,sliptHead1,sliptHead2,slipTicketNoTitle,slipEntryTmTitle,slipExpirationTmTitle,slipStayTmTitle,slipTotalPayTitle,slipWebSiteTitle,slipWebSiteContent,addMsg1,addMsg2,addMsg3,informationContent,Gst,InclusiveGST) ");
            strSql.Append("values (@slipName,@devType,@slipType,@sliptHead1,@sliptHead2,@slipTicketNoTitle,@slipEntryTmTitle,@slipExpirationTmTitle,@slipStayTmTitle,@slipTotalPayTitle,@slipWebSiteTitle,@slipWebSiteContent,@addMsg1,@addMsg2,@addMsg3,@informationContent,@Gst,@InclusiveGST)");
            // The new model's slipName and devType stay null, and GetParameters stores them as
            // empty strings. Such a template can then be found by GetModelBySlipType only when
            // both slipName and devType are ''.
            PMS.Model.hardwareSetting.SlipFormation model = new PMS.Model.hardwareSetting.SlipFormation();
            model.sliptHead1 = sliptHead1;
            model.sliptHead2 = sliptHead2;
            model.slipTicketNoTitle = slipTicketNoTitle;
            model.slipEntryTmTitle = slipEntryTmTitle;
            model.slipExpirationTmTitle = slipExpirationTmTitle;
            model.slipStayTmTitle = slipStayTmTitle;
            model.slipTotalPayTitle = slipTotalPayTitle;
            model.slipWebSiteTitle = slipWebSiteTitle;
            model.slipWebSiteContent = slipWebSiteContent;
            model.addMsg1 = addMsg1;
            model.addMsg2 = addMsg2;
            model.addMsg3 = addMsg3;
            model.informationContent = informationContent;
            model.slipType = slipType;
            model.Gst = Gst;
            model.InclusiveGST = InclusiveGST;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), GetParameters(model)) > 0;
        }

        /// <summary>
        /// 按编号删除一条数据
        /// </summary>
        public bool Delete(PMS.Model.hardwareSetting.SlipFormation model)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@slipID", MySqlDbType.Int32)};
            // Only slipID is read from the model; no other field affects which row is deleted.
            parameters[0].Value = model.slipID;
            return DbHelperMySQL.ExecuteSql("delete from SlipFormation where slipID=@slipID", parameters) > 0;
        }

        /// <summary>
        /// 按编号得到一个对象实体，无记录时为null
        /// </summary>
        public PMS.Model.hardwareSetting.SlipFormation GetModel(string slipID)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@slipID", MySqlDbType.VarChar, 20)};
            parameters[0].Value = slipID;
            // limit 1, together with DataRowToModel reading only the first row, means at most one
            // model comes back.
            return DataRowToModel(DbHelperMySQL.Query("select " + Columns + " from SlipFormation where slipID=@slipID limit 1", parameters));
        }

        /// <summary>
        /// 得到月租小票模板（slipType=1 的第一个），无记录时为null
        /// </summary>
        public PMS.Model.hardwareSetting.SlipFormation GetModelMon()
        {
            // When there are several monthly templates, the lowest slipID wins; for example,
            // type-1 rows 4 and 9 return 4.
            return DataRowToModel(DbHelperMySQL.Query("select " + Columns + " from SlipFormation where slipType=1 order by slipID limit 1"));
        }

        /// <summary>
        /// 按名称、设备类型、小票类型取模板编号，无记录时为空串
        /// </summary>
        public string GetIDByNameDevType(string slipName, string devType, int slipType)
        {
            PMS.Model.hardwareSetting.SlipFormation model = GetModelBySlipType(slipName, devType, slipType);
            // Reduces the model to its id as text, so "no template" is '' rather than null. For
            // example, a match with slipID 7 returns "7".
            return model == null ? "" : model.slipID.ToString();
        }

        /// <summary>
        /// 按名称、设备类型、小票类型得到模板，无记录时为null
        /// </summary>
        public PMS.Model.hardwareSetting.SlipFormation GetModelBySlipType(string slipName, string devType, int slipType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from SlipFormation ");
            // All three values must match exactly; when more than one row does, the lowest slipID
            // is taken.
            strSql.Append("where slipName=@slipName and devType=@devType and slipType=@slipType order by slipID limit 1");
            MySqlParameter[] parameters = {
                new MySqlParameter("@slipName", MySqlDbType.VarChar, 100),
                new MySqlParameter("@devType", MySqlDbType.VarChar, 50),
                new MySqlParameter("@slipType", MySqlDbType.Int32)};
            // A null name or device type is looked up as '', which matches templates saved by Add.
            parameters[0].Value = slipName ?? "";
            parameters[1].Value = devType ?? "";
            parameters[2].Value = slipType;
            return DataRowToModel(DbHelperMySQL.Query(strSql.ToString(), parameters));
        }

        /// <summary>
        /// 获得临卡（slipType=0）小票模板列表，strWhere 为附加条件
        /// </summary>
        public DataSet GetListLK(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // The slipType=0 filter is fixed. strWhere, if given, is ANDed inside parentheses so
            // that an OR in it cannot widen the result to other types: for example, "devType='A'
            // or devType='B'" yields "where slipType=0 and (devType='A' or devType='B')".
            strSql.Append("select " + Columns + " from SlipFormation where slipType=0");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" and (" + strWhere + ")");
            }
            strSql.Append(" order by slipID");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// Update and Add both use this array, and Update binds all 19 names. The index-based
        /// assignments below must stay in the same order as the declarations, with slipID last at
        /// index 18.
        /// </summary>
        private static MySqlParameter[] GetParameters(PMS.Model.hardwareSetting.SlipFormation model)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@slipName", MySqlDbType.VarChar, 100),
                new MySqlParameter("@devType", MySqlDbType.VarChar, 50),
                new MySqlParameter("@slipType", MySqlDbType.Int32),
                new MySqlParameter("@sliptHead1", MySqlDbType.VarChar, 200),
                new MySqlParameter("@sliptHead2", MySqlDbType.VarChar, 200),
                new MySqlParameter("@slipTicketNoTitle", MySqlDbType.VarChar, 100),
                new MySqlParameter("@slipEntryTmTitle", MySqlDbType.VarChar, 100),
                new MySqlParameter("@slipExpirationTmTitle", MySqlDbType.VarChar, 100),
                new MySqlParameter("@slipStayTmTitle", MySqlDbType.VarChar, 100),
                new MySqlParameter("@slipTotalPayTitle", MySqlDbType.VarChar, 100),
                new MySqlParameter("@slipWebSiteTitle", MySqlDbType.VarChar, 100),
                new MySqlParameter("@slipWebSiteContent", MySqlDbType.VarChar, 200),
                new MySqlParameter("@addMsg1", MySqlDbType.VarChar, 200),
                new MySqlParameter("@addMsg2", MySqlDbType.VarChar, 200),
                new MySqlParameter("@addMsg3", MySqlDbType.VarChar, 200),
                new MySqlParameter("@informationContent", MySqlDbType.VarChar, 500),
                new MySqlParameter("@Gst", MySqlDbType.VarChar, 100),
                new MySqlParameter("@InclusiveGST", MySqlDbType.VarChar, 100),
                new MySqlParameter("@slipID", MySqlDbType.Int32)};
            // Strings fall back to '' so that Add and Update never write a template column as
            // NULL; slipType and slipID are passed as the model's ints unchanged.
            parameters[0].Value = model.slipName ?? "";
            parameters[1].Value = model.devType ?? "";
            parameters[2].Value = model.slipType;
            parameters[3].Value = model.sliptHead1 ?? "";
            parameters[4].Value = model.sliptHead2 ?? "";
            parameters[5].Value = model.slipTicketNoTitle ?? "";
            parameters[6].Value = model.slipEntryTmTitle ?? "";
            parameters[7].Value = model.slipExpirationTmTitle ?? "";
            parameters[8].Value = model.slipStayTmTitle ?? "";
            parameters[9].Value = model.slipTotalPayTitle ?? "";
            parameters[10].Value = model.slipWebSiteTitle ?? "";
            parameters[11].Value = model.slipWebSiteContent ?? "";
            parameters[12].Value = model.addMsg1 ?? "";
            parameters[13].Value = model.addMsg2 ?? "";
            parameters[14].Value = model.addMsg3 ?? "";
            parameters[15].Value = model.informationContent ?? "";
            parameters[16].Value = model.Gst ?? "";
            parameters[17].Value = model.InclusiveGST ?? "";
            parameters[18].Value = model.slipID;
            return parameters;
        }

        /// <summary>
        /// 查询结果首行转为对象实体，无记录时为null
        /// </summary>
        private static PMS.Model.hardwareSetting.SlipFormation DataRowToModel(DataSet ds)
        {
            // Only Tables[0] and its first row are examined, so callers pass the result of a
            // single select.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.hardwareSetting.SlipFormation model = new PMS.Model.hardwareSetting.SlipFormation();
            // The numeric columns go through ToString and int.Parse, so a row needs non-NULL
            // slipID and slipType to map.
            model.slipID = int.Parse(row["slipID"].ToString());
            // Text columns use ToString, so a NULL comes back as '' and cannot be told apart from
            // a stored empty string.
            model.slipName = row["slipName"].ToString();
            model.devType = row["devType"].ToString();
            model.slipType = int.Parse(row["slipType"].ToString());
            model.sliptHead1 = row["sliptHead1"].ToString();
            model.sliptHead2 = row["sliptHead2"].ToString();
            model.slipTicketNoTitle = row["slipTicketNoTitle"].ToString();
            model.slipEntryTmTitle = row["slipEntryTmTitle"].ToString();
            model.slipExpirationTmTitle = row["slipExpirationTmTitle"].ToString();
            model.slipStayTmTitle = row["slipStayTmTitle"].ToString();
            model.slipTotalPayTitle = row["slipTotalPayTitle"].ToString();
            model.slipWebSiteTitle = row["slipWebSiteTitle"].ToString();
            model.slipWebSiteContent = row["slipWebSiteContent"].ToString();
            model.addMsg1 = row["addMsg1"].ToString();
            model.addMsg2 = row["addMsg2"].ToString();
            model.addMsg3 = row["addMsg3"].ToString();
            model.informationContent = row["informationContent"].ToString();
            model.Gst = row["Gst"].ToString();
            model.InclusiveGST = row["InclusiveGST"].ToString();
            return model;
        }
    }
}
