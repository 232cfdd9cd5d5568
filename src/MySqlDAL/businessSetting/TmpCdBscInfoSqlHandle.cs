/*
 * Reads and writes temporary-card rows in TmpCdBscInfo through DbHelperMySQL using parameterized
 * statements. Wherever a type name is shown, it joins TmpCdKdInfo on kd_id. Add, Add_Cloud and
 * Update all take their values from ModelParameters, so a null string in the model is stored as an
 * empty string and a null time as SQL NULL. The in/out state lives in cdStatus and statusTm:
 * UpdateCdStatus sets it with the server time, InitCd clears it, and Add_Cloud leaves it untouched
 * on an existing card. Delete records the card in CdDelInfo before removing it, inside one
 * transaction, while DeleteAllTmp removes every card with no record. ExportTmpCdBscInfo passes its
 * query result to WriteCsv, which escapes each field through CsvField.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：临时卡基本信息 TmpCdBscInfo
    /// </summary>
    public class TmpCdBscInfoSqlHandle
    {
        /// <summary>
        /// Select list shared by GetModel and the parameterless GetList. DataRowToModel reads each
        /// of these nine names, so none can be dropped without changing it too.
        /// </summary>
        private const string Columns = "id,cdId,cdCode,kd_id,cdStatus,statusTm,isOpen,cashierCode,addTm";

        public TmpCdBscInfoSqlHandle()
        { }

        /// <summary>
        /// 是否存在该卡：卡号 cdId 相同，或卡面号 cdCode（非空）相同
        /// </summary>
        public bool Exists(string cdId, string cdCode)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cdCode", MySqlDbType.VarChar, 50)};
            // Null arguments are sent as empty strings, so a null cdId matches only rows whose
            // cdId is empty, never every row.
            parameters[0].Value = cdId ?? "";
            parameters[1].Value = cdCode ?? "";
            // The @cdCode<>'' guard stops an empty card-face code from matching every card whose
            // cdCode is also empty. With cdId "A1" and cdCode null, only rows with cdId "A1" are
            // counted.
            return DbHelperMySQL.Exists("select count(1) from TmpCdBscInfo where cdId=@cdId or (@cdCode<>'' and cdCode=@cdCode)", parameters);
        }

        /// <summary>
        /// 增加一张临时卡（发卡时间未设置时取当前时间），返回新记录编号
        /// </summary>
        public int Add(PMS.Model.businessSetting.TmpCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into TmpCdBscInfo(cdId,cdCode,kd_id,cdStatus,statusTm,isOpen,cashierCode,addTm)");
            // When the model's addTm is null, ModelParameters sends DBNull and ifnull substitutes
            // the server time from now().
            strSql.Append(" values (@cdId,@cdCode,@kd_id,@cdStatus,@statusTm,@isOpen,@cashierCode,ifnull(@addTm,now()));");
            // The insert and the select run as one batch, and the scalar read back is the
            // auto-increment id of this insert.
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 云端下发一张临时卡：按卡号 cdId 增加或更新（更新时不动出入状态），返回该卡记录编号
        /// </summary>
        public int Add_Cloud(PMS.Model.businessSetting.TmpCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into TmpCdBscInfo(cdId,cdCode,kd_id,cdStatus,statusTm,isOpen,cashierCode,addTm)");
            strSql.Append(" values (@cdId,@cdCode,@kd_id,@cdStatus,@statusTm,@isOpen,@cashierCode,ifnull(@addTm,now()))");
            // On a key clash the existing row is updated instead of a new one being added.
            // id=LAST_INSERT_ID(id) makes the following select return that row's id. cdStatus,
            // statusTm and addTm are not in the update list, so an existing card keeps its in/out
            // state and its original add time.
            strSql.Append(" on duplicate key update id=LAST_INSERT_ID(id),cdCode=values(cdCode),kd_id=values(kd_id),isOpen=values(isOpen),cashierCode=values(cashierCode);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按卡号 cdId 更新一张临时卡
        /// </summary>
        public bool Update(PMS.Model.businessSetting.TmpCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // addTm is never written here, so the time set when the card was added stays. Every
            // other column is overwritten from the model, including cdStatus and statusTm, which
            // are written back exactly as the model holds them.
            strSql.Append("update TmpCdBscInfo set cdCode=@cdCode,kd_id=@kd_id,cdStatus=@cdStatus,statusTm=@statusTm,isOpen=@isOpen,cashierCode=@cashierCode");
            strSql.Append(" where cdId=@cdId");
            // Returns true when at least one row was affected; a cdId with no card gives false.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 注销（删除）一张临时卡：在 CdDelInfo 中记下卡信息、操作员 cashierCode 和时间（cdType 'Tmp'），再删除该卡。返回删除的卡数
        /// </summary>
        public int Delete(string cdId, string cashierCode)
        {
            StringBuilder logSql = new StringBuilder();
            logSql.Append("insert into CdDelInfo(cdType,cdId,cdCode,name,carNum,leftMon,leftNum,cashierCode,delTm)");
            // The log insert reads the card's data, so it must run before the delete. The left
            // join keeps a card whose kd_id has no type, logging an empty name. carNum, leftMon
            // and leftNum are fixed to '', 0 and 0 for temporary cards.
            logSql.Append(" select 'Tmp',b.cdId,b.cdCode,ifnull(k.name,''),'',0,0,@cashierCode,now()");
            logSql.Append(" from TmpCdBscInfo b left join TmpCdKdInfo k on k.id=b.kd_id where b.cdId=@cdId");
            MySqlParameter[] logParameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cashierCode", MySqlDbType.VarChar, 50)};
            logParameters[0].Value = cdId ?? "";
            logParameters[1].Value = cashierCode ?? "";
            MySqlParameter[] delParameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            delParameters[0].Value = cdId ?? "";
            // The list order is the execution order inside the transaction: log first, then
            // delete.
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(logSql.ToString(), logParameters));
            // With one matching card, the log insert and the delete each affect one row. The
            // halving below turns that total of 2 into 1, and a cdId with no card gives 0.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from TmpCdBscInfo where cdId=@cdId", delParameters));
            // 记录行数与删除行数相同
            return DbHelperMySQL.ExecuteSqlTran(sqlList) / 2;
        }

        /// <summary>
        /// 按卡号得到一个对象实体，无此卡时为 null
        /// </summary>
        public PMS.Model.businessSetting.TmpCdBscInfo GetModel(string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdId ?? "";
            // limit 1 takes a single row even if cdId were repeated. An empty result returns null
            // rather than throwing on Rows[0].
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from TmpCdBscInfo where cdId=@cdId limit 1", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return DataRowToModel(ds.Tables[0].Rows[0]);
        }

        /// <summary>
        /// 获得全部临时卡（表名 TmpCdBscInfo）
        /// </summary>
        public DataSet GetList()
        {
            // Rows come in id order, which for auto-increment ids is the order the cards were
            // added.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from TmpCdBscInfo order by id");
            ds.Tables[0].TableName = "TmpCdBscInfo";
            return ds;
        }

        /// <summary>
        /// 获得全部临时卡，带类型名称 kdName 与按语言显示的出入状态 cdStatusName（LanguageType 为 "2"/"en" 时英文）（表名 TmpCdBscInfo）
        /// </summary>
        public DataSet GetList(string LanguageType)
        {
            // The three labels are bound as parameters rather than written into the SQL, so the
            // same statement text serves both languages.
            bool en = CardsDalHelper.IsEnglish(LanguageType);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select b.id,b.cdId,b.cdCode,b.kd_id,ifnull(k.name,'') as kdName,b.cdStatus,");
            // Any cdStatus other than 'in' or 'out' gets the third label, including the empty
            // string InitCd writes and NULL. For example, English with cdStatus '' gives "Unused".
            strSql.Append("case b.cdStatus when 'in' then @inText when 'out' then @outText else @noneText end as cdStatusName,");
            strSql.Append("b.statusTm,b.isOpen,b.cashierCode,b.addTm");
            strSql.Append(" from TmpCdBscInfo b left join TmpCdKdInfo k on k.id=b.kd_id order by b.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@inText", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@outText", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@noneText", MySqlDbType.VarChar, 20)};
            parameters[0].Value = en ? "In" : "场内";
            parameters[1].Value = en ? "Out" : "场外";
            parameters[2].Value = en ? "Unused" : "未使用";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "TmpCdBscInfo";
            return ds;
        }

        /// <summary>
        /// 导出临时卡：查出全部临时卡（带类型名称 kdName），path 非空时写成 CSV 文件（UTF-8），返回查出的数据
        /// </summary>
        public DataSet ExportTmpCdBscInfo(string path)
        {
            StringBuilder strSql = new StringBuilder();
            // Unlike the list queries, this select has no id column, so rows of this table cannot
            // go through DataRowToModel.
            strSql.Append("select b.cdId,b.cdCode,b.kd_id,ifnull(k.name,'') as kdName,b.cdStatus,b.statusTm,b.isOpen,b.cashierCode,b.addTm");
            strSql.Append(" from TmpCdBscInfo b left join TmpCdKdInfo k on k.id=b.kd_id order by b.id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "TmpCdBscInfo";
            // A null or empty path skips the file, and the query result is still returned.
            if (!string.IsNullOrEmpty(path))
            {
                WriteCsv(ds.Tables[0], path);
            }
            return ds;
        }

        /// <summary>
        /// 初始化临时卡：清除出入状态与状态时间
        /// </summary>
        public bool InitCd(string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdId ?? "";
            // cdStatus is set to '' rather than NULL; either way GetList(LanguageType) shows the
            // card as unused.
            return DbHelperMySQL.ExecuteSql("update TmpCdBscInfo set cdStatus='',statusTm=NULL where cdId=@cdId", parameters) > 0;
        }

        /// <summary>
        /// 更新临时卡的出入状态（in / out）和状态时间（当前时间）
        /// </summary>
        public bool UpdateCdStatus(string cdId, string status)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cdStatus", MySqlDbType.VarChar, 20)};
            parameters[0].Value = cdId ?? "";
            parameters[1].Value = status ?? "";
            // status is stored as given with no check; only 'in' and 'out' get their own label in
            // GetList(LanguageType). statusTm comes from the database server's clock.
            return DbHelperMySQL.ExecuteSql("update TmpCdBscInfo set cdStatus=@cdStatus,statusTm=now() where cdId=@cdId", parameters) > 0;
        }

        /// <summary>
        /// 删除所有临时卡记录，返回删除行数
        /// </summary>
        public int DeleteAllTmp()
        {
            // Unlike Delete, no CdDelInfo rows are written, and the types in TmpCdKdInfo are kept.
            return DbHelperMySQL.ExecuteSql("delete from TmpCdBscInfo");
        }

        /// <summary>
        /// 按条件查询临时卡（带类型名称 kdName）：cdkd 类型编号（不大于 0 为全部），cdid 卡号（模糊），
        /// isopen 启用状态（小于 0 为全部），cdCode 卡面号（模糊）（表名 TmpCdBscInfo）
        /// </summary>
        public DataSet GetListBypage(int cdkd, string cdid, int isopen, string cdCode)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select b.id,b.cdId,b.cdCode,b.kd_id,ifnull(k.name,'') as kdName,b.cdStatus,b.statusTm,b.isOpen,b.cashierCode,b.addTm");
            strSql.Append(" from TmpCdBscInfo b left join TmpCdKdInfo k on k.id=b.kd_id");
            // Each filter is switched off by a sentinel inside the SQL: cdkd 0 or below, empty
            // cdId, isOpen below 0, empty cdCode. For example, cdkd 0, cdid "12", isopen -1 and
            // cdCode "" return every card of every type whose cdId contains "12", open or not.
            strSql.Append(" where (@cdkd<=0 or b.kd_id=@cdkd) and (@cdId='' or b.cdId like concat('%',@cdId,'%'))");
            strSql.Append(" and (@isOpen<0 or b.isOpen=@isOpen) and (@cdCode='' or b.cdCode like concat('%',@cdCode,'%'))");
            strSql.Append(" order by b.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdkd", MySqlDbType.Int32),
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@isOpen", MySqlDbType.Int32),
                    new MySqlParameter("@cdCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdkd;
            // Null texts become "", which turns their filters off.
            parameters[1].Value = cdid ?? "";
            parameters[2].Value = isopen;
            parameters[3].Value = cdCode ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "TmpCdBscInfo";
            return ds;
        }

        /// <summary>
        /// 数据行转为对象实体
        /// </summary>
        public PMS.Model.businessSetting.TmpCdBscInfo DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.TmpCdBscInfo model = new PMS.Model.businessSetting.TmpCdBscInfo();
            // id, kd_id and isOpen go through Convert.ToInt32, which rejects DBNull, so these
            // columns must hold values. The two time columns are checked for DBNull and become
            // null instead.
            model.id = Convert.ToInt32(row["id"]);
            model.cdId = row["cdId"].ToString();
            model.cdCode = row["cdCode"].ToString();
            model.kd_id = Convert.ToInt32(row["kd_id"]);
            model.cdStatus = row["cdStatus"].ToString();
            model.statusTm = row["statusTm"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["statusTm"]);
            model.isOpen = Convert.ToInt32(row["isOpen"]);
            model.cashierCode = row["cashierCode"].ToString();
            model.addTm = row["addTm"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["addTm"]);
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.TmpCdBscInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cdCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@kd_id", MySqlDbType.Int32),
                    new MySqlParameter("@cdStatus", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@statusTm", MySqlDbType.DateTime),
                    new MySqlParameter("@isOpen", MySqlDbType.Int32),
                    new MySqlParameter("@cashierCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@addTm", MySqlDbType.DateTime)};
            parameters[0].Value = model.cdId ?? "";
            parameters[1].Value = model.cdCode ?? "";
            parameters[2].Value = model.kd_id;
            parameters[3].Value = model.cdStatus ?? "";
            parameters[4].Value = model.statusTm.HasValue ? (object)model.statusTm.Value : DBNull.Value;
            parameters[5].Value = model.isOpen;
            parameters[6].Value = model.cashierCode ?? "";
            parameters[7].Value = model.addTm.HasValue ? (object)model.addTm.Value : DBNull.Value;
            return parameters;
        }

        /// <summary>
        /// 把表写成 CSV 文件（首行为列名，日期写成 yyyy-MM-dd HH:mm:ss）
        /// </summary>
        private static void WriteCsv(DataTable dt, string path)
        {
            // GetFullPath first resolves a relative path against the current directory, so
            // GetDirectoryName yields a real folder to create. CreateDirectory does nothing if the
            // folder already exists.
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            StringBuilder sb = new StringBuilder();
            for (int c = 0; c < dt.Columns.Count; c++)
            {
                sb.Append(c > 0 ? "," : "").Append(CsvField(dt.Columns[c].ColumnName));
            }
            // Every line, header included, ends in CRLF.
            sb.Append("\r\n");
            foreach (DataRow row in dt.Rows)
            {
                for (int c = 0; c < dt.Columns.Count; c++)
                {
                    object v = row[c];
                    // DateTime values get a fixed, culture-independent format. A DBNull value
                    // becomes an empty field through ToString.
                    string s = v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss") : v.ToString();
                    sb.Append(c > 0 ? "," : "").Append(CsvField(s));
                }
                sb.Append("\r\n");
            }
            // WriteAllText replaces any existing file at path, and UTF8Encoding(true) writes a
            // byte order mark at the start.
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(true));
        }

        /// <summary>
        /// A field is quoted only if it contains a comma, quote, CR or LF, and inner quotes are
        /// doubled. So a"b,c becomes "a""b,c", while plain text passes through unchanged.
        /// </summary>
        private static string CsvField(string s)
        {
            if (s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
            {
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            }
            return s;
        }
    }
}
