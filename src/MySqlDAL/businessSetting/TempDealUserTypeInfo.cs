/*
 * Reads and writes TempDealUserTypeInfo rows, each of which ties a serialNum and cd_id to a
 * userType, a value and three AddMsg fields. Add and Update share ModelParameters, which stores
 * null strings as empty strings, and every read selects the same Columns, with GetModel mapping
 * its row through DataRowToModel. A single row is looked up by serialNum, where the newest row
 * wins, and DeleteList removes several ids in one statement.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：特殊计费用户类型（每笔交易）TempDealUserTypeInfo
    /// </summary>
    public class TempDealUserTypeInfo : IDAL.businessSetting.ITempDealUserTypeInfo
    {
        /// <summary>
        /// Includes id so DataRowToModel can fill it, even though Add leaves id out.
        /// </summary>
        private const string Columns = "id,cd_id,serialNum,userType,value,AddMsg1,AddMsg2,AddMsg3";

        public TempDealUserTypeInfo()
        { }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.Exists("select count(1) from TempDealUserTypeInfo where id=@id", parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新记录的 id
        /// </summary>
        public int Add(PMS.Model.businessSetting.TempDealUserTypeInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // id is left out here, and the new row's id is read back through LAST_INSERT_ID.
            strSql.Append("insert into TempDealUserTypeInfo(cd_id,serialNum,userType,value,AddMsg1,AddMsg2,AddMsg3)");
            strSql.Append(" values (@cd_id,@serialNum,@userType,@value,@AddMsg1,@AddMsg2,@AddMsg3);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.TempDealUserTypeInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update TempDealUserTypeInfo set cd_id=@cd_id,serialNum=@serialNum,userType=@userType,value=@value,");
            strSql.Append("AddMsg1=@AddMsg1,AddMsg2=@AddMsg2,AddMsg3=@AddMsg3 where id=@id");
            // @id, the last parameter, picks the row; Add does not use it.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql("delete from TempDealUserTypeInfo where id=@id", parameters) > 0;
        }

        /// <summary>
        /// 批量删除数据，idlist 为逗号分隔的 id（非数字项忽略）
        /// </summary>
        public bool DeleteList(string idlist)
        {
            List<string> names = new List<string>();
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            // A null idlist is treated as empty and ends in false below.
            foreach (string item in (idlist ?? "").Split(','))
            {
                int id;
                // Each item loses surrounding spaces and single quotes before parsing, so "3,
                // '7',x" gives @id0=3 and @id1=7 and skips x.
                if (int.TryParse(item.Trim().Trim('\''), out id))
                {
                    // Names are numbered by the current count, which keeps them unique in the in
                    // list.
                    string name = "@id" + parameters.Count;
                    names.Add(name);
                    MySqlParameter parameter = new MySqlParameter(name, MySqlDbType.Int32);
                    parameter.Value = id;
                    parameters.Add(parameter);
                }
            }
            // With no valid id, no statement is run.
            if (parameters.Count == 0)
            {
                return false;
            }
            // Only the generated parameter names go into the SQL text, for example 'in
            // (@id0,@id1)'.
            string strSql = "delete from TempDealUserTypeInfo where id in (" + string.Join(",", names) + ")";
            return DbHelperMySQL.ExecuteSql(strSql, parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 按交易流水号得到一个对象实体（多条时取最新），无则为 null
        /// </summary>
        public PMS.Model.businessSetting.TempDealUserTypeInfo GetModel(string serialNum)
        {
            StringBuilder strSql = new StringBuilder();
            // When several rows share a serialNum, the one with the highest id is taken.
            strSql.Append("select " + Columns + " from TempDealUserTypeInfo where serialNum=@serialNum order by id desc limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@serialNum", MySqlDbType.VarChar, 50)};
            // A null serialNum is searched as an empty string, which is what ModelParameters
            // writes for null.
            parameters[0].Value = serialNum ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得数据列表（表名 TempDealUserTypeInfo）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from TempDealUserTypeInfo");
            // An empty or whitespace-only strWhere adds no where clause; anything else is appended
            // as SQL text.
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "TempDealUserTypeInfo";
            return ds;
        }

        /// <summary>
        /// 获得前几行数据（Top&lt;=0 时不限），strWhere 为条件，filedOrder 为排序字段
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from TempDealUserTypeInfo");
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "id" : filedOrder));
            if (Top > 0)
            {
                // A Top of 10 appends 'limit 10'; 0 or less returns every row.
                strSql.Append(" limit " + Top);
            }
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "TempDealUserTypeInfo";
            return ds;
        }

        private static PMS.Model.businessSetting.TempDealUserTypeInfo DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.TempDealUserTypeInfo model = new PMS.Model.businessSetting.TempDealUserTypeInfo();
            // A NULL id prints as an empty string, so the model keeps its default value; userType
            // follows the same rule.
            if (row["id"].ToString() != "")
            {
                model.id = int.Parse(row["id"].ToString());
            }
            // DBNull.ToString gives an empty string, so NULL text columns become empty strings,
            // not null.
            model.cd_id = row["cd_id"].ToString();
            model.serialNum = row["serialNum"].ToString();
            if (row["userType"].ToString() != "")
            {
                model.userType = int.Parse(row["userType"].ToString());
            }
            model.value = row["value"].ToString();
            model.AddMsg1 = row["AddMsg1"].ToString();
            model.AddMsg2 = row["AddMsg2"].ToString();
            model.AddMsg3 = row["AddMsg3"].ToString();
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.TempDealUserTypeInfo model)
        {
            // Eight parameters: seven for Add's columns, plus @id, which only Update uses.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cd_id", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@serialNum", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@userType", MySqlDbType.Int32),
                    new MySqlParameter("@value", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@AddMsg1", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@AddMsg2", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@AddMsg3", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            // Null strings are stored as empty strings, so they read back as the same empty
            // strings.
            parameters[0].Value = model.cd_id ?? "";
            parameters[1].Value = model.serialNum ?? "";
            parameters[2].Value = model.userType;
            parameters[3].Value = model.value ?? "";
            parameters[4].Value = model.AddMsg1 ?? "";
            parameters[5].Value = model.AddMsg2 ?? "";
            parameters[6].Value = model.AddMsg3 ?? "";
            parameters[7].Value = model.id;
            return parameters;
        }
    }
}
