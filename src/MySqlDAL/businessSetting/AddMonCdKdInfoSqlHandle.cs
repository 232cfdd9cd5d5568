/*
 * Maintains stored-value card types in AddMonCdKdInfo and builds display lists from them. Add and
 * Update bind through the shared ModelParameters. GetModel and the Top/strWhere list select the
 * shared Columns for DataRowToModel. The two display queries turn flag and status values into
 * language-dependent text chosen through CardsDalHelper, and the card query joins each card in
 * AddMonCdBscInfo to its type to show the type name.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：储值卡类型 AddMonCdKdInfo
    /// </summary>
    public class AddMonCdKdInfoSqlHandle : IDAL.businessSetting.IAddMonCdKdInfoSqlHandle
    {
        /// <summary>
        /// GetModel and the Top/strWhere GetList select these columns, so DataRowToModel finds
        /// every column it reads.
        /// </summary>
        private const string Columns = "id,name,psbkSta,feteDaySta,restDaySta,getDiscount,minEntryAmount";

        public AddMonCdKdInfoSqlHandle()
        { }

        /// <summary>
        /// 是否存在该类型名称
        /// </summary>
        public bool Exists(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name ?? "";
            // Matches on name alone, with no id excluded, so a type's own row also counts as a
            // match.
            return DbHelperMySQL.Exists("select count(1) from AddMonCdKdInfo where name=@name", parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新记录的 id
        /// </summary>
        public int Add(PMS.Model.businessSetting.AddMonCdKdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into AddMonCdKdInfo(name,psbkSta,feteDaySta,restDaySta,getDiscount,minEntryAmount)");
            // id is left out of the column list so the database numbers the row. The @id parameter
            // that ModelParameters also supplies is not used by this statement.
            strSql.Append(" values (@name,@psbkSta,@feteDaySta,@restDaySta,@getDiscount,@minEntryAmount);");
            strSql.Append("select LAST_INSERT_ID();");
            // The generated id comes back from the same batch, and a null result becomes 0.
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据，返回影响行数
        /// </summary>
        public int Update(PMS.Model.businessSetting.AddMonCdKdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update AddMonCdKdInfo set name=@name,psbkSta=@psbkSta,feteDaySta=@feteDaySta,restDaySta=@restDaySta,");
            // Here @id selects the row to change; an id with no row gives 0.
            strSql.Append("getDiscount=@getDiscount,minEntryAmount=@minEntryAmount where id=@id");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql("delete from AddMonCdKdInfo where id=@id", parameters);
        }

        /// <summary>
        /// 得到一个对象实体，无此类型时为 null
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdKdInfo GetModel(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Only the first row found is mapped.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from AddMonCdKdInfo where id=@id", parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得全部数据列表（原始值）
        /// </summary>
        public DataSet GetList()
        {
            // Top 0 with an empty filter and order returns every type in raw form, ordered by the
            // default id.
            return GetList(0, "", "");
        }

        /// <summary>
        /// 获得显示用列表：列名同表，psbkSta/feteDaySta/restDaySta 显示为 是/否（英文 Yes/No）
        /// </summary>
        public DataSet GetList(string LanguageName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,name,");
            // Only the value 1 shows as the yes text; 0, any other number and NULL all show as no.
            // The aliases keep the original column names, so the display table has the same
            // columns as the raw one.
            strSql.Append("case psbkSta when 1 then @yes else @no end as psbkSta,");
            strSql.Append("case feteDaySta when 1 then @yes else @no end as feteDaySta,");
            strSql.Append("case restDaySta when 1 then @yes else @no end as restDaySta,");
            strSql.Append("getDiscount,minEntryAmount from AddMonCdKdInfo order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@yes", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@no", MySqlDbType.VarChar, 10)};
            // The texts are bound as parameters rather than joined into the SQL, and
            // CardsDalHelper picks them from the language name.
            parameters[0].Value = CardsDalHelper.YesText(LanguageName);
            parameters[1].Value = CardsDalHelper.NoText(LanguageName);
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "AddMonCdKdInfo";
            return ds;
        }

        /// <summary>
        /// 获得前几行数据（原始值；Top 不大于 0 为全部，filedOrder 为空按 id）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // Unlike the language overload, this one keeps the flags as their stored numbers.
            DataSet ds = DbHelperMySQL.Query(CardsDalHelper.SelectSql(Columns, "AddMonCdKdInfo", Top, strWhere, filedOrder, "id"));
            ds.Tables[0].TableName = "AddMonCdKdInfo";
            return ds;
        }

        /// <summary>
        /// 储值卡查询：按持卡人姓名、卡面号（均为模糊匹配，空为不限）列出储值卡及其类型名称 kdName；
        /// cdStatus 显示为 场内/场外（英文 In/Out）
        /// </summary>
        public DataSet GetList(string userName, string cardNum, string LanguageType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select b.cdId,b.cdNum,b.name,b.cdKdId,k.name as kdName,b.carNum,b.phone,b.uIdCdNum,b.uAddr,b.st_tm,b.ov_tm,");
            // Only in and out are translated; any other stored status is shown unchanged.
            strSql.Append("case b.cdStatus when 'in' then @in when 'out' then @out else b.cdStatus end as cdStatus,");
            strSql.Append("b.allAddMon,b.allPayMon,b.leftMon");
            // The left join keeps cards whose cdKdId matches no type; their kdName is NULL.
            strSql.Append(" from AddMonCdBscInfo b left join AddMonCdKdInfo k on k.id=b.cdKdId");
            // An empty filter turns its condition off, so two empty filters list every card.
            // Otherwise the text may occur anywhere, so cardNum 12 matches cdNum A1205. Null
            // arguments are bound as empty and also mean no filter.
            strSql.Append(" where (@userName='' or b.name like concat('%',@userName,'%'))");
            strSql.Append(" and (@cardNum='' or b.cdNum like concat('%',@cardNum,'%'))");
            strSql.Append(" order by b.cdId");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@userName", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cardNum", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@in", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@out", MySqlDbType.VarChar, 10)};
            parameters[0].Value = userName ?? "";
            parameters[1].Value = cardNum ?? "";
            parameters[2].Value = CardsDalHelper.InText(LanguageType);
            parameters[3].Value = CardsDalHelper.OutText(LanguageType);
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // The result is named after the card table, not the type table, because its rows are
            // cards.
            ds.Tables[0].TableName = "AddMonCdBscInfo";
            return ds;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdKdInfo DataRowToModel(DataRow row)
        {
            // Reads each field by column name, so the row must carry all seven names in Columns.
            PMS.Model.businessSetting.AddMonCdKdInfo model = new PMS.Model.businessSetting.AddMonCdKdInfo();
            model.id = parkCharges.RecordsDalHelper.ReadInt(row, "id");
            model.name = parkCharges.RecordsDalHelper.ReadString(row, "name");
            model.psbkSta = parkCharges.RecordsDalHelper.ReadInt(row, "psbkSta");
            model.feteDaySta = parkCharges.RecordsDalHelper.ReadInt(row, "feteDaySta");
            model.restDaySta = parkCharges.RecordsDalHelper.ReadInt(row, "restDaySta");
            model.getDiscount = parkCharges.RecordsDalHelper.ReadDecimal(row, "getDiscount");
            model.minEntryAmount = parkCharges.RecordsDalHelper.ReadDecimal(row, "minEntryAmount");
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.AddMonCdKdInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@psbkSta", MySqlDbType.Int32),
                    new MySqlParameter("@feteDaySta", MySqlDbType.Int32),
                    new MySqlParameter("@restDaySta", MySqlDbType.Int32),
                    new MySqlParameter("@getDiscount", MySqlDbType.Decimal),
                    new MySqlParameter("@minEntryAmount", MySqlDbType.Decimal),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.psbkSta;
            parameters[2].Value = model.feteDaySta;
            parameters[3].Value = model.restDaySta;
            parameters[4].Value = model.getDiscount;
            parameters[5].Value = model.minEntryAmount;
            parameters[6].Value = model.id;
            return parameters;
        }
    }
}
