/*
 * Reads and writes stored-value card rows in AddMonCdBscInfo, the card's device links in
 * AddMonCdConnDev and the deletion log in CdDelInfo. Add and Update share ModelParameters, and
 * GetModel and GetList share the Columns list, so both reads return the fields that DataRowToModel
 * maps back into a model. Balance changes are computed in SQL from the stored values. Removing a
 * card copies it into the log and then deletes it in one call to ExecuteSqlTran. Null string
 * arguments are bound as empty strings, so lookups compare against '' rather than NULL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：储值卡基本信息 AddMonCdBscInfo（卡状态 cdStatus：in 场内，out 场外）
    /// </summary>
    public class AddMonCdBscInfoSqlHandle : IDAL.businessSetting.IAddMonCdBscInfoSqlHandle
    {
        /// <summary>
        /// Add's values list matches this column order by position. A column added here must also
        /// be added to that list, to Update's set clause, to ModelParameters and to DataRowToModel.
        /// </summary>
        private const string Columns = "cdId,cdKdId,cdNum,name,uIdCdNum,phone,uAddr,carNum,st_tm,ov_tm,cdStatus,allAddMon,allPayMon,leftMon";

        public AddMonCdBscInfoSqlHandle()
        { }

        /// <summary>
        /// 是否存在该卡：卡号 cdId 相同，或卡面号 cdNum 等于 cdCode（cdCode 非空时）
        /// </summary>
        public bool Exists(string cdId, string cdCode)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cdCode", MySqlDbType.VarChar, 50)};
            // With cdCode empty, the second clause is off. Exists("A1", "") matches only cdId A1,
            // while Exists("A1", "B7") also finds a different card whose cdNum is B7.
            parameters[0].Value = cdId ?? "";
            parameters[1].Value = cdCode ?? "";
            return DbHelperMySQL.Exists("select count(1) from AddMonCdBscInfo where cdId=@cdId or (@cdCode<>'' and cdNum=@cdCode)", parameters);
        }

        /// <summary>
        /// 增加一张储值卡，返回影响行数
        /// </summary>
        public int Add(PMS.Model.businessSetting.AddMonCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into AddMonCdBscInfo(" + Columns + ")");
            strSql.Append(" values (@cdId,@cdKdId,@cdNum,@name,@uIdCdNum,@phone,@uAddr,@carNum,@st_tm,@ov_tm,@cdStatus,@allAddMon,@allPayMon,@leftMon)");
            // ModelParameters supplies the same fourteen named parameters for this insert and for
            // Update. Because they are named, their array order does not need to follow the column
            // order.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 按卡号更新一张储值卡（含金额），返回影响行数
        /// </summary>
        public int Update(PMS.Model.businessSetting.AddMonCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update AddMonCdBscInfo set cdKdId=@cdKdId,cdNum=@cdNum,name=@name,uIdCdNum=@uIdCdNum,phone=@phone,uAddr=@uAddr,carNum=@carNum,");
            strSql.Append("st_tm=@st_tm,ov_tm=@ov_tm,cdStatus=@cdStatus,allAddMon=@allAddMon,allPayMon=@allPayMon,leftMon=@leftMon");
            // cdId is the key and is not changed. allAddMon, allPayMon and leftMon are overwritten
            // with the model's values, not adjusted.
            strSql.Append(" where cdId=@cdId");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 注销（删除）一张储值卡：在 CdDelInfo 中记下卡信息、余额、操作员 cashierCode 和时间，再删除该卡。返回删除的卡数
        /// </summary>
        public int Delete(string cdId, string cashierCode)
        {
            StringBuilder logSql = new StringBuilder();
            logSql.Append("insert into CdDelInfo(cdType,cdId,cdCode,name,carNum,leftMon,leftNum,cashierCode,delTm)");
            // The log row is built by selecting the card itself, so this statement must run before
            // the delete; afterwards there would be nothing to copy. cdType is fixed to 'AddMon'
            // and leftNum to 0.
            logSql.Append(" select 'AddMon',cdId,cdNum,name,carNum,leftMon,0,@cashierCode,now() from AddMonCdBscInfo where cdId=@cdId");
            MySqlParameter[] logParameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cashierCode", MySqlDbType.VarChar, 50)};
            logParameters[0].Value = cdId ?? "";
            logParameters[1].Value = cashierCode ?? "";
            MySqlParameter[] delParameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            delParameters[0].Value = cdId ?? "";
            // Both statements are passed together to ExecuteSqlTran in list order, log insert
            // first. One card gives one copied row and one deleted row, and the total is halved on
            // return, so 2 becomes 1 and an unknown cdId gives 0.
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(logSql.ToString(), logParameters));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from AddMonCdBscInfo where cdId=@cdId", delParameters));
            // 记录行数与删除行数相同
            return DbHelperMySQL.ExecuteSqlTran(sqlList) / 2;
        }

        /// <summary>
        /// 按卡号得到一个对象实体，无此卡时为 null
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdBscInfo GetModel(string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdId ?? "";
            // limit 1 keeps a single row for DataRowToModel, even if several rows share the cdId.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from AddMonCdBscInfo where cdId=@cdId limit 1", parameters);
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
            // Passes Top 0 and an empty order, so all matching rows come back sorted by the
            // default cdId.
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
            // cdId is the fallback order. The table is renamed afterwards so that callers find it
            // as AddMonCdBscInfo, whatever name Query gave it.
            DataSet ds = DbHelperMySQL.Query(CardsDalHelper.SelectSql(Columns, "AddMonCdBscInfo", Top, strWhere, filedOrder, "cdId"));
            ds.Tables[0].TableName = "AddMonCdBscInfo";
            return ds;
        }

        /// <summary>
        /// 删除该储值卡与设备（通道）的全部授权关联（表 AddMonCdConnDev），返回删除行数
        /// </summary>
        public int DeleteAllDev(string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdId ?? "";
            // Only the link rows are removed; the card in AddMonCdBscInfo stays as it is.
            return DbHelperMySQL.ExecuteSql("delete from AddMonCdConnDev where cdId=@cdId", parameters);
        }

        /// <summary>
        /// 扣费：累计消费 allPayMon 加 payMon，余额 leftMon 减 payMon。返回影响行数
        /// </summary>
        public int UpdateAddMonCdBscInfoMon(decimal payMon, string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@payMon", MySqlDbType.Decimal),
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = payMon;
            parameters[1].Value = cdId ?? "";
            // The database computes both sums from the row's current values in one statement, so a
            // balance read earlier cannot overwrite a newer one. For example, leftMon 100 and
            // allPayMon 20 with payMon 15 become 85 and 35; a negative payMon moves both the other
            // way.
            return DbHelperMySQL.ExecuteSql("update AddMonCdBscInfo set allPayMon=allPayMon+@payMon,leftMon=leftMon-@payMon where cdId=@cdId", parameters);
        }

        /// <summary>
        /// 更新卡状态（in 场内 / out 场外）
        /// </summary>
        public bool UpdateCdStatus(string cdId, string status)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@status", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = status ?? "";
            parameters[1].Value = cdId ?? "";
            // Returns true when at least one row was changed and false for an unknown cdId. The
            // status text is stored as passed, without being checked against in or out.
            return DbHelperMySQL.ExecuteSql("update AddMonCdBscInfo set cdStatus=@status where cdId=@cdId", parameters) > 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdBscInfo DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.AddMonCdBscInfo model = new PMS.Model.businessSetting.AddMonCdBscInfo();
            // Each field is read by column name through RecordsDalHelper, so the row must come
            // from a query that selects these names, such as one built from Columns.
            model.cdId = parkCharges.RecordsDalHelper.ReadString(row, "cdId");
            model.cdKdId = parkCharges.RecordsDalHelper.ReadInt(row, "cdKdId");
            model.cdNum = parkCharges.RecordsDalHelper.ReadString(row, "cdNum");
            model.name = parkCharges.RecordsDalHelper.ReadString(row, "name");
            model.uIdCdNum = parkCharges.RecordsDalHelper.ReadString(row, "uIdCdNum");
            model.phone = parkCharges.RecordsDalHelper.ReadString(row, "phone");
            model.uAddr = parkCharges.RecordsDalHelper.ReadString(row, "uAddr");
            model.carNum = parkCharges.RecordsDalHelper.ReadString(row, "carNum");
            model.st_tm = parkCharges.RecordsDalHelper.ReadDate(row, "st_tm");
            model.ov_tm = parkCharges.RecordsDalHelper.ReadDate(row, "ov_tm");
            model.cdStatus = parkCharges.RecordsDalHelper.ReadString(row, "cdStatus");
            model.allAddMon = parkCharges.RecordsDalHelper.ReadDecimal(row, "allAddMon");
            model.allPayMon = parkCharges.RecordsDalHelper.ReadDecimal(row, "allPayMon");
            model.leftMon = parkCharges.RecordsDalHelper.ReadDecimal(row, "leftMon");
            return model;
        }

        /// <summary>
        /// Binds a card model for Add and Update, turning null strings into empty strings and
        /// passing the dates through DateValue.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.AddMonCdBscInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cdKdId", MySqlDbType.Int32),
                    new MySqlParameter("@cdNum", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@uIdCdNum", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@phone", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@uAddr", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@carNum", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@st_tm", MySqlDbType.DateTime),
                    new MySqlParameter("@ov_tm", MySqlDbType.DateTime),
                    new MySqlParameter("@cdStatus", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@allAddMon", MySqlDbType.Decimal),
                    new MySqlParameter("@allPayMon", MySqlDbType.Decimal),
                    new MySqlParameter("@leftMon", MySqlDbType.Decimal)};
            parameters[0].Value = model.cdId ?? "";
            parameters[1].Value = model.cdKdId;
            parameters[2].Value = model.cdNum ?? "";
            parameters[3].Value = model.name ?? "";
            parameters[4].Value = model.uIdCdNum ?? "";
            parameters[5].Value = model.phone ?? "";
            parameters[6].Value = model.uAddr ?? "";
            parameters[7].Value = model.carNum ?? "";
            parameters[8].Value = parkCharges.RecordsDalHelper.DateValue(model.st_tm);
            parameters[9].Value = parkCharges.RecordsDalHelper.DateValue(model.ov_tm);
            // A null or empty status is stored as out, so a card saved without a status counts as
            // outside.
            parameters[10].Value = string.IsNullOrEmpty(model.cdStatus) ? "out" : model.cdStatus;
            parameters[11].Value = model.allAddMon;
            parameters[12].Value = model.allPayMon;
            parameters[13].Value = model.leftMon;
            return parameters;
        }
    }
}
