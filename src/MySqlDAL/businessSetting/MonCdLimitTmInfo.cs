/*
 * Reads and writes rows of MonCdLimitTmInfo, which holds a string for each weekday plus LimDay,
 * MonKdID, IsFreeHolidays, RuleId and ParkID. Add and Update both bind values through Parameters.
 * Reads either go through DataRowToModel or return raw DataSets whose first table is renamed
 * MonCdLimitTmInfo. Add returns the new auto-assigned id, while Exists, Update, Delete and
 * GetModel find rows by id.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：月卡限行时段 MonCdLimitTmInfo
    /// </summary>
    public class MonCdLimitTmInfo : IDAL.businessSetting.IMonCdLimitTmInfo
    {
        /// <summary>
        /// Insert column list without id, so the table assigns the id on Add. The selects use *
        /// instead, which is why DataRowToModel can also read id.
        /// </summary>
        internal const string Columns = "kd_id,Sunday,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,LimDay,MonKdID,IsFreeHolidays,RuleId,ParkID";

        public MonCdLimitTmInfo()
        { }

        /// <summary>
        /// 得到最大ID（无记录时为0）
        /// </summary>
        public int GetMaxId()
        {
            object obj = DbHelperMySQL.GetSingle("select max(id) from MonCdLimitTmInfo");
            // A null result from GetSingle gives 0, the value documented for an empty table.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.Exists("select count(1) from MonCdLimitTmInfo where id=@id", parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新编号
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdLimitTmInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into MonCdLimitTmInfo(" + Columns + ")");
            // The insert and select last_insert_id() run as one command text, so the id read back
            // is the one generated by this insert on the same connection.
            strSql.Append(" values (@kd_id,@Sunday,@Monday,@Tuesday,@Wednesday,@Thursday,@Friday,@Saturday,@LimDay,@MonKdID,@IsFreeHolidays,@RuleId,@ParkID);select last_insert_id();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), Parameters(model));
            // GetSingle's value is that new id; a null result returns 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按编号更新一条数据，返回影响行数
        /// </summary>
        public int Update(PMS.Model.businessSetting.MonCdLimitTmInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update MonCdLimitTmInfo set kd_id=@kd_id,Sunday=@Sunday,Monday=@Monday,Tuesday=@Tuesday,Wednesday=@Wednesday,Thursday=@Thursday,Friday=@Friday,");
            strSql.Append("Saturday=@Saturday,LimDay=@LimDay,MonKdID=@MonKdID,IsFreeHolidays=@IsFreeHolidays,RuleId=@RuleId,ParkID=@ParkID where id=@id");
            // Returns the affected row count directly, which is 0 when no row has this id.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), Parameters(model));
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Deleting an id that has no row runs without error and changes nothing.
            DbHelperMySQL.ExecuteSql("delete from MonCdLimitTmInfo where id=@id", parameters);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.MonCdLimitTmInfo GetModel(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // limit 1 yields at most one row, which DataRowToModel maps by column name; no row
            // returns null.
            DataSet ds = DbHelperMySQL.Query("select * from MonCdLimitTmInfo where id=@id limit 1", parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得数据列表（表名 MonCdLimitTmInfo）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from MonCdLimitTmInfo");
            // A whitespace-only strWhere is treated as none; any other value is appended as raw
            // SQL after where.
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "MonCdLimitTmInfo";
            return ds;
        }

        /// <summary>
        /// 获得前几行数据（Top 不大于0时不限；filedOrder 为空时按 id）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from MonCdLimitTmInfo");
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            // filedOrder is raw SQL as well. Example: Top 10 with an empty strWhere and empty
            // filedOrder gives "select * from MonCdLimitTmInfo order by id limit 10".
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "id" : filedOrder));
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "MonCdLimitTmInfo";
            return ds;
        }

        /// <summary>
        /// 行转实体
        /// </summary>
        internal static PMS.Model.businessSetting.MonCdLimitTmInfo DataRowToModel(DataRow row)
        {
            // The row must contain every column read below, including id, or the indexer throws.
            // id and kd_id go through int.Parse, so a null there fails, while the string fields
            // turn DBNull into an empty string.
            PMS.Model.businessSetting.MonCdLimitTmInfo model = new PMS.Model.businessSetting.MonCdLimitTmInfo();
            model.id = int.Parse(row["id"].ToString());
            model.kd_id = int.Parse(row["kd_id"].ToString());
            model.Sunday = row["Sunday"].ToString();
            model.Monday = row["Monday"].ToString();
            model.Tuesday = row["Tuesday"].ToString();
            model.Wednesday = row["Wednesday"].ToString();
            model.Thursday = row["Thursday"].ToString();
            model.Friday = row["Friday"].ToString();
            model.Saturday = row["Saturday"].ToString();
            model.LimDay = row["LimDay"].ToString();
            model.MonKdID = row["MonKdID"].ToString();
            model.IsFreeHolidays = row["IsFreeHolidays"].ToString();
            model.RuleId = row["RuleId"].ToString();
            model.ParkID = row["ParkID"].ToString();
            return model;
        }

        /// <summary>
        /// 参数（含 @id）
        /// </summary>
        internal static MySqlParameter[] Parameters(PMS.Model.businessSetting.MonCdLimitTmInfo model)
        {
            // The array order is fixed, and index 13 is @id. Only Update's where clause refers to
            // @id; Add's statement does not, so the model's id has no effect on an insert.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@kd_id", MySqlDbType.Int32),
                    new MySqlParameter("@Sunday", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@Monday", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@Tuesday", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@Wednesday", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@Thursday", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@Friday", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@Saturday", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@LimDay", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@MonKdID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@IsFreeHolidays", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@RuleId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.kd_id;
            parameters[1].Value = model.Sunday ?? "";
            parameters[2].Value = model.Monday ?? "";
            parameters[3].Value = model.Tuesday ?? "";
            parameters[4].Value = model.Wednesday ?? "";
            parameters[5].Value = model.Thursday ?? "";
            parameters[6].Value = model.Friday ?? "";
            parameters[7].Value = model.Saturday ?? "";
            parameters[8].Value = model.LimDay ?? "";
            parameters[9].Value = model.MonKdID ?? "";
            // A null or empty IsFreeHolidays is stored as "0", while the other null strings become
            // empty strings.
            parameters[10].Value = string.IsNullOrEmpty(model.IsFreeHolidays) ? "0" : model.IsFreeHolidays;
            parameters[11].Value = model.RuleId ?? "";
            parameters[12].Value = model.ParkID ?? "";
            parameters[13].Value = model.id;
            return parameters;
        }
    }
}
