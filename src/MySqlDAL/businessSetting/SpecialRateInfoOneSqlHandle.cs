/*
 * Reads and writes first-level special rates in SpecialRateInfoOne, and deletes their second-level
 * rows in SpecialRateOneConnInfo together with the parent. Add, the cloud upsert and Update all
 * take parameters from ModelParameters and share the Columns, Values and SetList fragments, so a
 * new column has to go into all of them together. Each rate carries two identifiers: the local
 * numeric id, which is copied into rateOneID on read, and the cloud RateOneID string, which is
 * stored as NULL when empty. GetModel maps its row through DataRowToModel, whose helpers turn
 * missing values into 0 or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：一级特殊费率 SpecialRateInfoOne
    /// </summary>
    public class SpecialRateInfoOneSqlHandle : IDAL.businessSetting.ISpecialRateInfoOneSqlHandle
    {
        /// <summary>
        /// id is left out, so inserts never set it themselves; the id is read back with
        /// LAST_INSERT_ID.
        /// </summary>
        private const string Columns = "name,freeTm,fstDayMon,thenDayMon,isForBuss,promotion,RateOneID,Status,ParkID";
        /// <summary>
        /// NULLIF stores an empty RateOneID as NULL; ModelParameters turns a null RateOneID into an
        /// empty string, so null and empty both end up NULL.
        /// </summary>
        private const string Values = "@name,@freeTm,@fstDayMon,@thenDayMon,@isForBuss,@promotion,NULLIF(@RateOneID,''),@Status,@ParkID";
        /// <summary>
        /// RateOneID is left out, so the cloud upsert keeps a row's existing value and Update
        /// appends its own assignment.
        /// </summary>
        private const string SetList = "name=@name,freeTm=@freeTm,fstDayMon=@fstDayMon,thenDayMon=@thenDayMon,isForBuss=@isForBuss,promotion=@promotion,Status=@Status,ParkID=@ParkID";

        public SpecialRateInfoOneSqlHandle()
        { }

        /// <summary>
        /// 是否存在该名称的特殊费率
        /// </summary>
        public bool Exists(string name)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from SpecialRateInfoOne where name=@name");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name;
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新增的Id
        /// </summary>
        public int Add(PMS.Model.businessSetting.SpecialRateInfoOne model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into SpecialRateInfoOne(" + Columns + ")");
            strSql.Append(" values (" + Values + ");");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            // Returns 0 when no id comes back.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 云端下发一级特殊费率：与 SpecialRateInfoOne_ADD_Cloud_Tao_WBM 相同（按 RateOneID 新增或更新）
        /// </summary>
        public int SpecialRateInfoOne_ADD_Cloud_Tao(PMS.Model.businessSetting.SpecialRateInfoOne model)
        {
            return SpecialRateInfoOne_ADD_Cloud_Tao_WBM(model);
        }

        /// <summary>
        /// 云端下发一级特殊费率：RateOneID 已有则更新该条（含 Status、ParkID），否则新增；
        /// 返回该费率的本地Id（失败为0）
        /// </summary>
        public int SpecialRateInfoOne_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.SpecialRateInfoOne model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into SpecialRateInfoOne(" + Columns + ")");
            strSql.Append(" values (" + Values + ")");
            // If the insert hits an existing unique key, the row is updated with SetList instead;
            // id=LAST_INSERT_ID(id) makes the next select return that existing row's id, so both
            // the insert and the update paths yield the local id.
            strSql.Append(" on duplicate key update " + SetList + ",id=LAST_INSERT_ID(id);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.SpecialRateInfoOne model)
        {
            StringBuilder strSql = new StringBuilder();
            // Unlike the cloud upsert, Update also rewrites RateOneID, and clears it to NULL when
            // the model's value is null or empty.
            strSql.Append("update SpecialRateInfoOne set " + SetList + ",RateOneID=NULLIF(@RateOneID,'')");
            strSql.Append(" where id=@id");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 删除一级特殊费率及其二级特殊费率，返回删除的行数
        /// </summary>
        public int Delete(int id)
        {
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // The second-level rows are deleted before their parent, and both statements go to
            // ExecuteSqlTran as one list; each statement gets its own parameter array.
            MySqlParameter[] p2 = { new MySqlParameter("@id", MySqlDbType.Int32) { Value = id } };
            MySqlParameter[] p1 = { new MySqlParameter("@id", MySqlDbType.Int32) { Value = id } };
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from SpecialRateOneConnInfo where father_id=@id", p2));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from SpecialRateInfoOne where id=@id", p1));
            return DbHelperMySQL.ExecuteSqlTran(sqlList);
        }

        /// <summary>
        /// 获得全部一级特殊费率（表名 SpecialRateInfoOne）
        /// </summary>
        public DataSet GetList()
        {
            // Selects every column with *, which gives DataRowToModel-shaped rows including id,
            // RateOneID, Status and ParkID.
            DataSet ds = DbHelperMySQL.Query("select * from SpecialRateInfoOne order by id");
            ds.Tables[0].TableName = "SpecialRateInfoOne";
            return ds;
        }

        /// <summary>
        /// 获取车场可用的一级特殊费率（ParkID 可为逗号分隔的多个车场，空为全部；Status 为0的不取）
        /// </summary>
        public DataSet GetListByParkID(string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            // Rates with Status 0 are left out even when no park filter applies.
            strSql.Append("select * from SpecialRateInfoOne where Status<>0");
            // A null or empty ParkID skips the park filter. Otherwise the list and the row's
            // ParkID are both wrapped in commas and compared as whole items: for '3,12' the text
            // ',3,12,' contains ',12,' but not ',1,', so park 12 matches and park 1 does not.
            // Spaces inside the list are kept, so '3, 12' does not match 12, and rows whose ParkID
            // is NULL never match a non-empty list.
            strSql.Append(" and (IFNULL(@ParkID,'')='' or instr(concat(',',@ParkID,','),concat(',',ltrim(ParkID),','))>0)");
            strSql.Append(" order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 500)};
            parameters[0].Value = ParkID;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // Uses the same table name as GetList, so callers read either result the same way.
            ds.Tables[0].TableName = "SpecialRateInfoOne";
            return ds;
        }

        /// <summary>
        /// 获得前几行数据（Top 不大于0 为全部）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from SpecialRateInfoOne");
            if (!string.IsNullOrEmpty(strWhere))
            {
                // strWhere and filedOrder are pasted in as SQL text, so each has to be a complete
                // fragment such as a condition or a column list.
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "id" : filedOrder));
            if (Top > 0)
            {
                // A Top of 5 appends 'limit 5'; 0 or less returns every row.
                strSql.Append(" limit " + Top);
            }
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "SpecialRateInfoOne";
            return ds;
        }

        /// <summary>
        /// 按名称获取特殊费率Id，无则为空串
        /// </summary>
        public string GetId(string name)
        {
            StringBuilder strSql = new StringBuilder();
            // Names are not assumed unique here; with duplicates, the lowest id is returned.
            strSql.Append("select id from SpecialRateInfoOne where name=@name order by id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            // The id is returned as text, or as an empty string when no row matches.
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 按Id获取特殊费率名称，无则为空串
        /// </summary>
        public string GetName(string id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select name from SpecialRateInfoOne where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.VarChar, 50)};
            parameters[0].Value = id;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 得到一个对象实体，无则为 null
        /// </summary>
        public PMS.Model.businessSetting.SpecialRateInfoOne GetModel(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from SpecialRateInfoOne where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // An id with no row gives null.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 行转实体（rateOneID 取本地 id，即二级特殊费率的 father_id）
        /// </summary>
        private static PMS.Model.businessSetting.SpecialRateInfoOne DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.SpecialRateInfoOne model = new PMS.Model.businessSetting.SpecialRateInfoOne();
            model.id = ToInt(row["id"]);
            // rateOneID takes the local id because second-level rows point to their parent through
            // father_id, while RateOneID keeps the cloud string.
            model.rateOneID = model.id;
            model.name = ToStr(row["name"]);
            model.freeTm = ToInt(row["freeTm"]);
            model.fstDayMon = ToFloat(row["fstDayMon"]);
            model.thenDayMon = ToFloat(row["thenDayMon"]);
            model.isForBuss = ToInt(row["isForBuss"]);
            model.promotion = ToFloat(row["promotion"]);
            // A NULL RateOneID reads back as null; on write, ModelParameters and NULLIF turn it
            // back into NULL, so the value comes back unchanged.
            model.RateOneID = ToStr(row["RateOneID"]);
            model.Status = ToInt(row["Status"]);
            model.ParkID = ToStr(row["ParkID"]);
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.SpecialRateInfoOne model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@freeTm", MySqlDbType.Int32),
                    new MySqlParameter("@fstDayMon", MySqlDbType.Float),
                    new MySqlParameter("@thenDayMon", MySqlDbType.Float),
                    new MySqlParameter("@isForBuss", MySqlDbType.Int32),
                    new MySqlParameter("@promotion", MySqlDbType.Float),
                    new MySqlParameter("@RateOneID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Status", MySqlDbType.Int32),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.freeTm;
            parameters[2].Value = model.fstDayMon;
            parameters[3].Value = model.thenDayMon;
            parameters[4].Value = model.isForBuss;
            parameters[5].Value = model.promotion;
            parameters[6].Value = model.RateOneID ?? "";
            parameters[7].Value = model.Status;
            // ParkID is the only value sent as a database NULL when missing; the other strings
            // become empty strings.
            parameters[8].Value = (object)model.ParkID ?? DBNull.Value;
            parameters[9].Value = model.id;
            return parameters;
        }

        /// <summary>
        /// Null, DBNull and empty text all read as 0, and ToFloat follows the same rule.
        /// </summary>
        private static int ToInt(object o)
        {
            return o == null || o == DBNull.Value || o.ToString() == "" ? 0 : Convert.ToInt32(o);
        }

        private static float ToFloat(object o)
        {
            return o == null || o == DBNull.Value || o.ToString() == "" ? 0f : Convert.ToSingle(o);
        }

        /// <summary>
        /// Keeps a database NULL as null, unlike the numeric helpers, which fall back to 0.
        /// </summary>
        private static string ToStr(object o)
        {
            return o == null || o == DBNull.Value ? null : o.ToString();
        }
    }
}
