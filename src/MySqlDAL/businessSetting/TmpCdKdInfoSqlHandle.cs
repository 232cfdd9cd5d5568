/*
 * Maintains temporary-card types in TmpCdKdInfo and, for cloud sync, their per-weekday time limits
 * in TmpCdKdLimitTmInfo, keyed by kd_id. Add, Update and Add_Cloud share ModelParameters.
 * Add_Cloud either upserts with the caller's id or falls back to Add for a new one, then upserts
 * the limit row for the resulting id. Delete removes the type and then its limit row in two
 * separate statements. GetListZL is the only read that joins the limits; the other reads return
 * type columns only.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：临时卡类型 TmpCdKdInfo（云端下发时连同星期时段限制 TmpCdKdLimitTmInfo）
    /// </summary>
    public class TmpCdKdInfoSqlHandle : IDAL.businessSetting.ITmpCdKdInfoSqlHandle
    {
        /// <summary>
        /// Select list used by GetList and GetModel; GetModel reads each of these six names.
        /// </summary>
        private const string Columns = "id,name,cdType,rateId,settle_tag,remark";

        public TmpCdKdInfoSqlHandle()
        { }

        /// <summary>
        /// 是否存在该名称的类型
        /// </summary>
        public bool Exists(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name ?? "";
            // The name match here is exact, while GetList(name) matches by substring.
            return DbHelperMySQL.Exists("select count(1) from TmpCdKdInfo where name=@name", parameters);
        }

        /// <summary>
        /// 云端下发一个类型及其星期时段限制：按类型编号 id 增加或更新（id 不大于 0 时新增），
        /// 再以 model2 替换该类型的时段限制（model2 为 null 时不动限制）。返回类型编号
        /// </summary>
        public int Add_Cloud(PMS.Model.businessSetting.TmpCdKdInfo model, PMS.Model.businessSetting.MonCdLimitTmInfo model2)
        {
            int id;
            // A positive id is kept, so the type is stored under the number it was sent with. The
            // upsert inserts it or, on an existing key, overwrites every column except id.
            if (model.id > 0)
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into TmpCdKdInfo(id,name,cdType,rateId,settle_tag,remark)");
                strSql.Append(" values (@id,@name,@cdType,@rateId,@settle_tag,@remark)");
                strSql.Append(" on duplicate key update name=values(name),cdType=values(cdType),rateId=values(rateId),settle_tag=values(settle_tag),remark=values(remark)");
                DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
                id = model.id;
            }
            else
            {
                // Without a positive id an auto-increment row is added. If that yields 0, the
                // limit block below is skipped.
                id = Add(model);
            }
            // Limits are written only for a real type id and only when they were sent; a null
            // model2 leaves any stored limit row as it is.
            if (id > 0 && model2 != null)
            {
                StringBuilder limSql = new StringBuilder();
                // On a clash for the same kd_id, every day column, LimDay and IsFreeHolidays is
                // replaced, so the stored row holds exactly the last model2 sent. Null texts are
                // stored as ''.
                limSql.Append("insert into TmpCdKdLimitTmInfo(kd_id,Sunday,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,LimDay,IsFreeHolidays)");
                limSql.Append(" values (@kd_id,@Sunday,@Monday,@Tuesday,@Wednesday,@Thursday,@Friday,@Saturday,@LimDay,@IsFreeHolidays)");
                limSql.Append(" on duplicate key update Sunday=values(Sunday),Monday=values(Monday),Tuesday=values(Tuesday),Wednesday=values(Wednesday),");
                limSql.Append("Thursday=values(Thursday),Friday=values(Friday),Saturday=values(Saturday),LimDay=values(LimDay),IsFreeHolidays=values(IsFreeHolidays)");
                MySqlParameter[] parameters = {
                        new MySqlParameter("@kd_id", MySqlDbType.Int32),
                        new MySqlParameter("@Sunday", MySqlDbType.VarChar, 200),
                        new MySqlParameter("@Monday", MySqlDbType.VarChar, 200),
                        new MySqlParameter("@Tuesday", MySqlDbType.VarChar, 200),
                        new MySqlParameter("@Wednesday", MySqlDbType.VarChar, 200),
                        new MySqlParameter("@Thursday", MySqlDbType.VarChar, 200),
                        new MySqlParameter("@Friday", MySqlDbType.VarChar, 200),
                        new MySqlParameter("@Saturday", MySqlDbType.VarChar, 200),
                        new MySqlParameter("@LimDay", MySqlDbType.VarChar, 50),
                        new MySqlParameter("@IsFreeHolidays", MySqlDbType.VarChar, 10)};
                parameters[0].Value = id;
                parameters[1].Value = model2.Sunday ?? "";
                parameters[2].Value = model2.Monday ?? "";
                parameters[3].Value = model2.Tuesday ?? "";
                parameters[4].Value = model2.Wednesday ?? "";
                parameters[5].Value = model2.Thursday ?? "";
                parameters[6].Value = model2.Friday ?? "";
                parameters[7].Value = model2.Saturday ?? "";
                parameters[8].Value = model2.LimDay ?? "";
                parameters[9].Value = model2.IsFreeHolidays ?? "";
                // This statement runs apart from the type write, with no shared transaction, so a
                // failure here leaves the type already saved.
                DbHelperMySQL.ExecuteSql(limSql.ToString(), parameters);
            }
            return id;
        }

        /// <summary>
        /// 增加一条数据，返回新类型编号
        /// </summary>
        public int Add(PMS.Model.businessSetting.TmpCdKdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // id is left out of the insert so the table assigns it; the @id parameter from
            // ModelParameters is not referenced in this SQL.
            strSql.Append("insert into TmpCdKdInfo(name,cdType,rateId,settle_tag,remark)");
            strSql.Append(" values (@name,@cdType,@rateId,@settle_tag,@remark);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按编号更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.TmpCdKdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // Every column except id is overwritten from the model; false when no row has that id.
            strSql.Append("update TmpCdKdInfo set name=@name,cdType=@cdType,rateId=@rateId,settle_tag=@settle_tag,remark=@remark where id=@id");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 删除一个类型及其时段限制，返回删除的类型数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            MySqlParameter[] limParameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            limParameters[0].Value = id;
            // The type row is deleted first, and its count is what gets returned. The limit delete
            // runs even when no type matched, removing any limit row left for that id, and its
            // count is not reported.
            int rows = DbHelperMySQL.ExecuteSql("delete from TmpCdKdInfo where id=@id", parameters);
            DbHelperMySQL.ExecuteSql("delete from TmpCdKdLimitTmInfo where kd_id=@id", limParameters);
            return rows;
        }

        /// <summary>
        /// 按名称（模糊，空为全部）获得类型列表（表名 TmpCdKdInfo）
        /// </summary>
        public DataSet GetList(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name ?? "";
            // A null or empty name turns the filter off through @name='' in SQL. Otherwise the
            // name is matched anywhere in the text, so "VIP" finds "VIP day".
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from TmpCdKdInfo where (@name='' or name like concat('%',@name,'%')) order by id", parameters);
            ds.Tables[0].TableName = "TmpCdKdInfo";
            return ds;
        }

        /// <summary>
        /// 获得全部类型（表名 TmpCdKdInfo）
        /// </summary>
        public DataSet GetList()
        {
            // Delegates with Top 0 and no where or order text, which gives every type in id order.
            return GetList(0, "", "");
        }

        /// <summary>
        /// 获得前几行数据（strWhere 接在 where 后；Top 不大于 0 为全部）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // strWhere and filedOrder are inserted into the SQL text unchanged, so each must be a
            // valid SQL fragment. For example, Top 5 with both empty gives select ... order by id
            // limit 5.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from TmpCdKdInfo");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "id" : filedOrder));
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "TmpCdKdInfo";
            return ds;
        }

        /// <summary>
        /// 按编号得到一个对象实体，无此类型时为 null
        /// </summary>
        public PMS.Model.businessSetting.TmpCdKdInfo GetModel(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // limit 1 and the empty check make a missing id return null. cdType, rateId and
            // settle_tag must be non-null, since Convert.ToInt32 rejects DBNull.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from TmpCdKdInfo where id=@id limit 1", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.businessSetting.TmpCdKdInfo model = new PMS.Model.businessSetting.TmpCdKdInfo();
            model.id = Convert.ToInt32(row["id"]);
            model.name = row["name"].ToString();
            model.cdType = Convert.ToInt32(row["cdType"]);
            model.rateId = Convert.ToInt32(row["rateId"]);
            model.settle_tag = Convert.ToInt32(row["settle_tag"]);
            model.remark = row["remark"].ToString();
            return model;
        }

        /// <summary>
        /// 获取渠道信息：某渠道类型 cdType 下的临时卡类型（name 模糊，空为全部），带星期时段限制列
        /// </summary>
        public DataTable GetListZL(string name, int cdType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select k.id,k.name,k.cdType,k.rateId,k.settle_tag,k.remark,");
            strSql.Append("l.Sunday,l.Monday,l.Tuesday,l.Wednesday,l.Thursday,l.Friday,l.Saturday,l.LimDay,l.IsFreeHolidays");
            // The left join keeps types that have no limit row, with NULL in the limit columns.
            // cdType must match exactly, while the name filter works as in GetList(name).
            strSql.Append(" from TmpCdKdInfo k left join TmpCdKdLimitTmInfo l on l.kd_id=k.id");
            strSql.Append(" where k.cdType=@cdType and (@name='' or k.name like concat('%',@name,'%')) order by k.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cdType", MySqlDbType.Int32)};
            parameters[0].Value = name ?? "";
            parameters[1].Value = cdType;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "TmpCdKdInfo";
            // Only the first table of the set is returned.
            return ds.Tables[0];
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.TmpCdKdInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cdType", MySqlDbType.Int32),
                    new MySqlParameter("@rateId", MySqlDbType.Int32),
                    new MySqlParameter("@settle_tag", MySqlDbType.Int32),
                    new MySqlParameter("@remark", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.cdType;
            parameters[2].Value = model.rateId;
            parameters[3].Value = model.settle_tag;
            parameters[4].Value = model.remark ?? "";
            parameters[5].Value = model.id;
            return parameters;
        }
    }
}
