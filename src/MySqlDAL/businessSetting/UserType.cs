/*
 * Reads and writes rows of the UserType table, where each user type carries three rate ids: a
 * regular one, one for fete days and one for rest days. All selects and the insert take their
 * column set from Columns, so every query handles the same five columns in the same order. Reads
 * map rows through DataRowToModel, and writes build their values through ModelParameters. A null
 * string from a caller or model is sent as an empty string rather than as database NULL.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：用户类型 UserType（特殊计费：平日、节假日、双休日费率）
    /// </summary>
    public class UserType
    {
        /// <summary>
        /// The order here must match the values list in Add, because the insert pairs columns and
        /// values by position.
        /// </summary>
        private const string Columns = "UserTypeID,name,rateId,feteDay_rateId,restDay_rateId";

        public UserType()
        { }

        /// <summary>
        /// 得到一个对象实体，无则为 null
        /// </summary>
        public PMS.Model.businessSetting.UserType GetModel(string UserTypeID)
        {
            StringBuilder strSql = new StringBuilder();
            // limit 1 means that if UserTypeID is duplicated, only the first row the server
            // returns is mapped.
            strSql.Append("select " + Columns + " from UserType where UserTypeID=@UserTypeID limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@UserTypeID", MySqlDbType.VarChar, 50)};
            // A null id is bound as an empty string, so the lookup looks for a row whose key is
            // empty instead of failing.
            parameters[0].Value = UserTypeID ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得数据列表（表名 UserType）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from UserType");
            // Null, empty and whitespace-only conditions are all skipped, so any of them returns
            // the whole table.
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Trim() != "")
            {
                // strWhere is appended as raw SQL text, so the caller gives a complete condition
                // such as name='x' without the where keyword.
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by UserTypeID");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            // Renaming the first table lets callers reach it as ds.Tables["UserType"].
            ds.Tables[0].TableName = "UserType";
            return ds;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.businessSetting.UserType model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into UserType(" + Columns + ")");
            strSql.Append(" values (@UserTypeID,@name,@rateId,@feteDay_rateId,@restDay_rateId)");
            // True when at least one row was inserted. It reuses the parameter array that Update
            // uses, with all five values bound.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 按用户类型编号更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.UserType model)
        {
            StringBuilder strSql = new StringBuilder();
            // UserTypeID is not in the set list, so an update never changes the key. A model whose
            // id matches no row makes this return false.
            strSql.Append("update UserType set name=@name,rateId=@rateId,feteDay_rateId=@feteDay_rateId,restDay_rateId=@restDay_rateId");
            strSql.Append(" where UserTypeID=@UserTypeID");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string UserTypeID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from UserType where UserTypeID=@UserTypeID");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@UserTypeID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = UserTypeID ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        private static PMS.Model.businessSetting.UserType DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.UserType model = new PMS.Model.businessSetting.UserType();
            // Every column is read with ToString, so a database NULL becomes an empty string
            // rather than null.
            model.UserTypeID = row["UserTypeID"].ToString();
            model.name = row["name"].ToString();
            model.rateId = row["rateId"].ToString();
            model.feteDay_rateId = row["feteDay_rateId"].ToString();
            model.restDay_rateId = row["restDay_rateId"].ToString();
            return model;
        }

        /// <summary>
        /// Builds all five parameters for both Add and Update. A null string property is sent as an
        /// empty string, so neither method writes NULL.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.UserType model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@UserTypeID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@rateId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@feteDay_rateId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@restDay_rateId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.UserTypeID ?? "";
            parameters[1].Value = model.name ?? "";
            parameters[2].Value = model.rateId ?? "";
            parameters[3].Value = model.feteDay_rateId ?? "";
            parameters[4].Value = model.restDay_rateId ?? "";
            return parameters;
        }
    }
}
