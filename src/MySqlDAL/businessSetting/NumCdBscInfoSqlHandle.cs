/*
 * Reads and writes rows of the NumCdBscInfo table through the DbHelperMySQL helpers, one statement
 * per call except Delete, which queues a log insert and a delete for a single transaction. The
 * Columns and Values constants fix the column order shared by the inserts and by the selects.
 * ModelParameters builds one fifteen-parameter array from a model, and Add, Update, AddNumFromMon
 * and every partial update pass that same array, each statement naming only the parameters it
 * uses. DataRowToModel turns a selected row back into a model by those same column names. Each
 * write to NumCdBscInfo other than the delete also stamps lastDoTm, falling back to the database's
 * now() when no time arrives.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：计次卡基本信息 NumCdBscInfo（allNum 为剩余次数）
    /// </summary>
    public class NumCdBscInfoSqlHandle : IDAL.businessSetting.INumCdBscInfoSqlHandle
    {
        /// <summary>
        /// Column order here must match Values position by position, because the insert pairs them
        /// by position; GetModel and GetList select these names, and DataRowToModel reads them
        /// back.
        /// </summary>
        private const string Columns = "cdId,kd_id,cdCode,name,uIdCdNum,phone,uAddr,carNum,st_tm,ov_tm,lastDoTm,outStatus,inStatus,allAddMon,allNum";
        private const string Values = "@cdId,@kd_id,@cdCode,@name,@uIdCdNum,@phone,@uAddr,@carNum,@st_tm,@ov_tm,ifnull(@lastDoTm,now()),@outStatus,@inStatus,@allAddMon,@allNum";

        public NumCdBscInfoSqlHandle()
        { }

        /// <summary>
        /// 是否存在该卡：卡号 cdId 相同，或卡面号 cdCode 相同（cdCode 非空时）
        /// </summary>
        public bool Exists(string cdId, string cdCode)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cdCode", MySqlDbType.VarChar, 50)};
            // Null arguments become empty strings. With cdCode empty, the @cdCode<>'' guard
            // switches the second test off, so Exists("A1", "") matches only cdId = 'A1' and never
            // cards whose cdCode is also blank.
            parameters[0].Value = cdId ?? "";
            parameters[1].Value = cdCode ?? "";
            return DbHelperMySQL.Exists("select count(1) from NumCdBscInfo where cdId=@cdId or (@cdCode<>'' and cdCode=@cdCode)", parameters);
        }

        /// <summary>
        /// 增加一张计次卡，返回影响行数；lastDoTm 未设置时取当前时间
        /// </summary>
        public int Add(PMS.Model.businessSetting.NumCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into NumCdBscInfo(" + Columns + ") values (" + Values + ")");
            // Values consumes all fifteen parameters, including @cdId, so the caller supplies the
            // card number; nothing is generated here.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 按卡号更新一张计次卡的全部信息，返回影响行数
        /// </summary>
        public int Update(PMS.Model.businessSetting.NumCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // Every column except the key is overwritten from the model, so a field the caller
            // left null is written as an empty string rather than kept.
            strSql.Append("update NumCdBscInfo set kd_id=@kd_id,cdCode=@cdCode,name=@name,uIdCdNum=@uIdCdNum,phone=@phone,uAddr=@uAddr,carNum=@carNum,");
            strSql.Append("st_tm=@st_tm,ov_tm=@ov_tm,lastDoTm=ifnull(@lastDoTm,now()),outStatus=@outStatus,inStatus=@inStatus,allAddMon=@allAddMon,allNum=@allNum");
            // cdId is only the match key and is never changed; a model whose cdId matches no row
            // updates nothing and returns 0.
            strSql.Append(" where cdId=@cdId");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 续期：按卡号写入有效期 st_tm、ov_tm 和累计充值金额 allAddMon（调用方算好的合计），lastDoTm 记为操作时间。返回影响行数
        /// </summary>
        public int UpdateDate(PMS.Model.businessSetting.NumCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // The full parameter set is passed, but only st_tm, ov_tm, allAddMon, lastDoTm and
            // cdId are read; allAddMon is replaced, not added to, so the caller must pass the new
            // total.
            strSql.Append("update NumCdBscInfo set st_tm=@st_tm,ov_tm=@ov_tm,allAddMon=@allAddMon,lastDoTm=ifnull(@lastDoTm,now()) where cdId=@cdId");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 只改截止日期：按卡号写入 ov_tm，lastDoTm 记为操作时间（不动金额）。返回影响行数
        /// </summary>
        public int UpdateDateD(PMS.Model.businessSetting.NumCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // Only ov_tm and lastDoTm change; st_tm and allAddMon stay as stored even if the model
            // carries other values.
            strSql.Append("update NumCdBscInfo set ov_tm=@ov_tm,lastDoTm=ifnull(@lastDoTm,now()) where cdId=@cdId");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 注销（删除）一张计次卡：在 CdDelInfo 中记下卡信息、剩余次数、操作员 cashierCode 和时间，再删除该卡。返回删除的卡数
        /// </summary>
        public int Delete(string cdId, string cashierCode)
        {
            StringBuilder logSql = new StringBuilder();
            logSql.Append("insert into CdDelInfo(cdType,cdId,cdCode,name,carNum,leftMon,leftNum,cashierCode,delTm)");
            // The insert...select copies the card's row while it still exists, which is why this
            // statement is queued before the delete; when no card has this cdId it inserts
            // nothing. leftMon is fixed at 0, and leftNum takes the remaining count allNum.
            logSql.Append(" select 'Num',cdId,cdCode,name,carNum,0,allNum,@cashierCode,now() from NumCdBscInfo where cdId=@cdId");
            MySqlParameter[] logParameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cashierCode", MySqlDbType.VarChar, 50)};
            logParameters[0].Value = cdId ?? "";
            logParameters[1].Value = cashierCode ?? "";
            // The delete gets its own parameter array instead of reusing logParameters, which also
            // holds @cashierCode.
            MySqlParameter[] delParameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            delParameters[0].Value = cdId ?? "";
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(logSql.ToString(), logParameters));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from NumCdBscInfo where cdId=@cdId", delParameters));
            // 记录行数与删除行数相同
            return DbHelperMySQL.ExecuteSqlTran(sqlList) / 2;
        }

        /// <summary>
        /// 按卡号得到一个对象实体，无此卡时为 null
        /// </summary>
        public PMS.Model.businessSetting.NumCdBscInfo GetModel(string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdId ?? "";
            // limit 1 keeps the read to a single row; a null return then signals a missing card
            // without throwing.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from NumCdBscInfo where cdId=@cdId limit 1", parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得数据列表（strWhere 接在 where 后，空为全部）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // Delegates with Top 0 and no order, so strWhere alone decides which rows come back.
            return GetList(0, strWhere, "");
        }

        /// <summary>
        /// 获得全部数据列表
        /// </summary>
        public DataSet GetList()
        {
            return GetList(0, "", "");
        }

        /// <summary>
        /// 获得前几行数据（Top 不大于 0 为全部，filedOrder 为空按卡号）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // CardsDalHelper.SelectSql assembles the statement text from these pieces, with cdId
            // as the fallback sort column; strWhere enters the text as given, not as a parameter.
            DataSet ds = DbHelperMySQL.Query(CardsDalHelper.SelectSql(Columns, "NumCdBscInfo", Top, strWhere, filedOrder, "cdId"));
            // Naming the table lets callers look it up in the DataSet as "NumCdBscInfo" instead of
            // the default name.
            ds.Tables[0].TableName = "NumCdBscInfo";
            return ds;
        }

        /// <summary>
        /// 更新卡的进出状态：tag 为 "out"（或 "1"）时写出场状态 outStatus，否则写入场状态 inStatus
        /// </summary>
        public bool UpdateCdStatus(string cdId, string status, string tag)
        {
            // The tag is trimmed and lowered before the test: " OUT " becomes "out" and selects
            // outStatus, while null, "in" or any other text selects inStatus.
            string t = (tag ?? "").Trim().ToLower();
            // This column name is spliced into the SQL text, but it can only be one of these two
            // literals, never caller text.
            string column = (t == "out" || t == "1") ? "outStatus" : "inStatus";
            MySqlParameter[] parameters = {
                    new MySqlParameter("@status", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = status ?? "";
            parameters[1].Value = cdId ?? "";
            // lastDoTm is set to now() unconditionally here, with no model value involved; the
            // result is true when at least one row is reported as affected.
            return DbHelperMySQL.ExecuteSql("update NumCdBscInfo set " + column + "=@status,lastDoTm=now() where cdId=@cdId", parameters) > 0;
        }

        /// <summary>
        /// 充次：按卡号写入剩余次数 allNum 和累计充值金额 allAddMon（调用方算好的合计），lastDoTm 记为操作时间。返回影响行数
        /// </summary>
        public int UpdateCdNum(PMS.Model.businessSetting.NumCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // allNum and allAddMon are overwritten with the caller's totals, so adding 10 uses to
            // a card holding 5 must arrive as allNum = 15.
            strSql.Append("update NumCdBscInfo set allNum=@allNum,allAddMon=@allAddMon,lastDoTm=ifnull(@lastDoTm,now()) where cdId=@cdId");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 由月卡转入计次卡：该卡号不存在时增加，已存在时以 model 覆盖其信息。成功返回 1，否则 0
        /// </summary>
        public int AddNumFromMon(PMS.Model.businessSetting.NumCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into NumCdBscInfo(" + Columns + ") values (" + Values + ")");
            // When the insert collides with an existing unique key, every non-key column is
            // overwritten from the inserted values instead of the statement failing;
            // values(lastDoTm) is the already evaluated ifnull result, so an overwrite also gets
            // now() when no time was given.
            strSql.Append(" on duplicate key update kd_id=values(kd_id),cdCode=values(cdCode),name=values(name),uIdCdNum=values(uIdCdNum),phone=values(phone),");
            strSql.Append("uAddr=values(uAddr),carNum=values(carNum),st_tm=values(st_tm),ov_tm=values(ov_tm),lastDoTm=values(lastDoTm),");
            strSql.Append("outStatus=values(outStatus),inStatus=values(inStatus),allAddMon=values(allAddMon),allNum=values(allNum)");
            // MySQL can report an overwrite under on duplicate key update as 2 affected rows and a
            // fresh insert as 1, so any positive count is collapsed to 1.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0 ? 1 : 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.NumCdBscInfo DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.NumCdBscInfo model = new PMS.Model.businessSetting.NumCdBscInfo();
            // Each field is read by the same column name listed in Columns; how a NULL or missing
            // value converts is decided by RecordsDalHelper.
            model.cdId = parkCharges.RecordsDalHelper.ReadString(row, "cdId");
            model.kd_id = parkCharges.RecordsDalHelper.ReadInt(row, "kd_id");
            model.cdCode = parkCharges.RecordsDalHelper.ReadString(row, "cdCode");
            model.name = parkCharges.RecordsDalHelper.ReadString(row, "name");
            model.uIdCdNum = parkCharges.RecordsDalHelper.ReadString(row, "uIdCdNum");
            model.phone = parkCharges.RecordsDalHelper.ReadString(row, "phone");
            model.uAddr = parkCharges.RecordsDalHelper.ReadString(row, "uAddr");
            model.carNum = parkCharges.RecordsDalHelper.ReadString(row, "carNum");
            model.st_tm = parkCharges.RecordsDalHelper.ReadDate(row, "st_tm");
            model.ov_tm = parkCharges.RecordsDalHelper.ReadDate(row, "ov_tm");
            model.lastDoTm = parkCharges.RecordsDalHelper.ReadDate(row, "lastDoTm");
            model.outStatus = parkCharges.RecordsDalHelper.ReadString(row, "outStatus");
            model.inStatus = parkCharges.RecordsDalHelper.ReadString(row, "inStatus");
            model.allAddMon = parkCharges.RecordsDalHelper.ReadDecimal(row, "allAddMon");
            model.allNum = parkCharges.RecordsDalHelper.ReadInt(row, "allNum");
            return model;
        }

        /// <summary>
        /// Builds all fifteen parameters in Columns order. Each statement in this class picks the
        /// names it needs, so one array serves the inserts and every partial update.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.NumCdBscInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@kd_id", MySqlDbType.Int32),
                    new MySqlParameter("@cdCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@uIdCdNum", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@phone", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@uAddr", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@carNum", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@st_tm", MySqlDbType.DateTime),
                    new MySqlParameter("@ov_tm", MySqlDbType.DateTime),
                    new MySqlParameter("@lastDoTm", MySqlDbType.DateTime),
                    new MySqlParameter("@outStatus", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@inStatus", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@allAddMon", MySqlDbType.Decimal),
                    new MySqlParameter("@allNum", MySqlDbType.Int32)};
            // Null strings are sent as empty strings, so these columns store '' rather than NULL;
            // Exists relies on '' meaning "no cdCode".
            parameters[0].Value = model.cdId ?? "";
            parameters[1].Value = model.kd_id;
            parameters[2].Value = model.cdCode ?? "";
            parameters[3].Value = model.name ?? "";
            parameters[4].Value = model.uIdCdNum ?? "";
            parameters[5].Value = model.phone ?? "";
            parameters[6].Value = model.uAddr ?? "";
            parameters[7].Value = model.carNum ?? "";
            // Dates pass through RecordsDalHelper.DateValue, and the value it gives for lastDoTm
            // is what the SQL ifnull(@lastDoTm,now()) tests.
            parameters[8].Value = parkCharges.RecordsDalHelper.DateValue(model.st_tm);
            parameters[9].Value = parkCharges.RecordsDalHelper.DateValue(model.ov_tm);
            parameters[10].Value = parkCharges.RecordsDalHelper.DateValue(model.lastDoTm);
            parameters[11].Value = model.outStatus ?? "";
            parameters[12].Value = model.inStatus ?? "";
            parameters[13].Value = model.allAddMon;
            parameters[14].Value = model.allNum;
            return parameters;
        }
    }
}
