using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：计次卡类型 NumCdKdInfo
    /// </summary>
    public class NumCdKdInfoSqlHandle : IDAL.businessSetting.INumCdKdInfoSqlHandle
    {
        /// <summary>
        /// Select list for GetModel and the raw GetList; DataRowToModel reads exactly these names.
        /// </summary>
        private const string Columns = "id,name,psbkSta,feteDaySta,restDaySta,number,shouldPay";

        public NumCdKdInfoSqlHandle()
        { }

        /// <summary>
        /// 是否存在该类型名称
        /// </summary>
        public bool Exists(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name ?? "";
            // The name must match exactly; a null name is sent as '' and so only finds a type
            // whose name is empty.
            return DbHelperMySQL.Exists("select count(1) from NumCdKdInfo where name=@name", parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新记录的 id
        /// </summary>
        public int Add(PMS.Model.businessSetting.NumCdKdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into NumCdKdInfo(name,psbkSta,feteDaySta,restDaySta,number,shouldPay)");
            // id is left out of the insert so the database assigns it, and the select in the same
            // batch reads that new value back.
            strSql.Append(" values (@name,@psbkSta,@feteDaySta,@restDaySta,@number,@shouldPay);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            // The first value returned is the new id; getting nothing back yields 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.NumCdKdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update NumCdKdInfo set name=@name,psbkSta=@psbkSta,feteDaySta=@feteDaySta,restDaySta=@restDaySta,");
            strSql.Append("number=@number,shouldPay=@shouldPay where id=@id");
            // The where clause matches on @id, the last entry of ModelParameters; the result is
            // true only when at least one row is reported as changed.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Cards whose kd_id points at this id are not touched by this statement.
            return DbHelperMySQL.ExecuteSql("delete from NumCdKdInfo where id=@id", parameters);
        }

        /// <summary>
        /// 得到一个对象实体，无此类型时为 null
        /// </summary>
        public PMS.Model.businessSetting.NumCdKdInfo GetModel(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // id is the key, so at most one row is expected, and only the first row is mapped.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from NumCdKdInfo where id=@id", parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得显示用列表：列名同表，psbkSta/feteDaySta/restDaySta 显示为 是/否（英文 Yes/No）
        /// </summary>
        public DataSet GetList(string LanguageType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,name,");
            // Only the value 1 shows as the yes text; 0, any other number and NULL all show as the
            // no text. Aliasing back to the original column names keeps the display table's
            // columns named like the raw ones.
            strSql.Append("case psbkSta when 1 then @yes else @no end as psbkSta,");
            strSql.Append("case feteDaySta when 1 then @yes else @no end as feteDaySta,");
            strSql.Append("case restDaySta when 1 then @yes else @no end as restDaySta,");
            strSql.Append("number,shouldPay from NumCdKdInfo order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@yes", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@no", MySqlDbType.VarChar, 10)};
            // The yes and no words are bound as parameters, so the wording chosen by LanguageType
            // never changes the statement text.
            parameters[0].Value = CardsDalHelper.YesText(LanguageType);
            parameters[1].Value = CardsDalHelper.NoText(LanguageType);
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "NumCdKdInfo";
            return ds;
        }

        /// <summary>
        /// 获得前几行数据（原始值；Top 不大于 0 为全部，strWhere 接在 where 后，filedOrder 为空按 id）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // SelectSql builds the text with id as the fallback order; strWhere is placed into the
            // SQL as given.
            DataSet ds = DbHelperMySQL.Query(CardsDalHelper.SelectSql(Columns, "NumCdKdInfo", Top, strWhere, filedOrder, "id"));
            ds.Tables[0].TableName = "NumCdKdInfo";
            return ds;
        }

        /// <summary>
        /// 计次卡查询：按持卡人姓名、卡面号（均为模糊匹配，空为不限）列出计次卡及其类型名称 kdName；
        /// inStatus/outStatus 的 in、out 显示为 场内/场外（英文 In/Out）
        /// </summary>
        public DataSet GetList(string userName, string cardNum, string LanguageType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select b.cdId,b.cdCode,b.name,b.kd_id,k.name as kdName,b.carNum,b.phone,b.uIdCdNum,b.uAddr,b.st_tm,b.ov_tm,b.lastDoTm,");
            // Only the exact stored values 'in' and 'out' are translated; any other status value
            // passes through unchanged.
            strSql.Append("case b.inStatus when 'in' then @in when 'out' then @out else b.inStatus end as inStatus,");
            strSql.Append("case b.outStatus when 'in' then @in when 'out' then @out else b.outStatus end as outStatus,");
            strSql.Append("b.allAddMon,b.allNum");
            // The left join keeps cards whose kd_id matches no type; for those cards kdName comes
            // back NULL.
            strSql.Append(" from NumCdBscInfo b left join NumCdKdInfo k on k.id=b.kd_id");
            // An empty filter makes the first test true and turns the condition off. Otherwise the
            // text may appear anywhere in the name, so userName "Li" matches both "Li Ming" and
            // "Bali". Null arguments become '' below, so they also mean no filter.
            strSql.Append(" where (@userName='' or b.name like concat('%',@userName,'%'))");
            strSql.Append(" and (@cardNum='' or b.cdCode like concat('%',@cardNum,'%'))");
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
            // The rows are cards, so the table takes the NumCdBscInfo name instead of this class's
            // table name.
            ds.Tables[0].TableName = "NumCdBscInfo";
            return ds;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.NumCdKdInfo DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.NumCdKdInfo model = new PMS.Model.businessSetting.NumCdKdInfo();
            // Names must match Columns and the aliases in the display lists; the numeric and
            // decimal reads go through RecordsDalHelper.
            model.id = parkCharges.RecordsDalHelper.ReadInt(row, "id");
            model.name = parkCharges.RecordsDalHelper.ReadString(row, "name");
            model.psbkSta = parkCharges.RecordsDalHelper.ReadInt(row, "psbkSta");
            model.feteDaySta = parkCharges.RecordsDalHelper.ReadInt(row, "feteDaySta");
            model.restDaySta = parkCharges.RecordsDalHelper.ReadInt(row, "restDaySta");
            model.number = parkCharges.RecordsDalHelper.ReadInt(row, "number");
            model.shouldPay = parkCharges.RecordsDalHelper.ReadDecimal(row, "shouldPay");
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.NumCdKdInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@psbkSta", MySqlDbType.Int32),
                    new MySqlParameter("@feteDaySta", MySqlDbType.Int32),
                    new MySqlParameter("@restDaySta", MySqlDbType.Int32),
                    new MySqlParameter("@number", MySqlDbType.Int32),
                    new MySqlParameter("@shouldPay", MySqlDbType.Decimal),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.psbkSta;
            parameters[2].Value = model.feteDaySta;
            parameters[3].Value = model.restDaySta;
            parameters[4].Value = model.number;
            parameters[5].Value = model.shouldPay;
            parameters[6].Value = model.id;
            return parameters;
        }
    }
}
