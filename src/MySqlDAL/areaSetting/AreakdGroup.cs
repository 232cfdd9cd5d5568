/*
 * Reads and writes area groups in the AreakdGroup table through DbHelperMySQL, each group holding
 * a name, an areaKd1_ids text value and a state. Add and Update share one parameter array from
 * GroupParameters, while UpdateState and Delete bind only the fields they need. GetList filters on
 * the id as text so the caller can pass an empty string for all groups.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.areaSetting
{
    /// <summary>
    /// 数据访问类：区域分组 AreakdGroup
    /// </summary>
    public class AreakdGroup : IDAL.areaSetting.IAreakdGroup
    {
        public AreakdGroup()
        { }

        /// <summary>
        /// 获得分组列表：groupid 为空取全部，否则取该ID的分组
        /// </summary>
        public DataSet GetList(string groupid)
        {
            StringBuilder strSql = new StringBuilder();
            // The id is compared as text: " 5 " is trimmed to "5" and matches id 5, but "05"
            // matches nothing because the cast gives "5".
            strSql.Append("select id,name,areaKd1_ids,state from AreakdGroup where (@groupid='' or cast(id as char)=@groupid) order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@groupid", MySqlDbType.VarChar, 20)};
            parameters[0].Value = (groupid ?? "").Trim();
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "AreakdGroup";
            return ds;
        }

        /// <summary>
        /// 增加一条数据，返回新记录的ID
        /// </summary>
        public int Add(PMS.Model.areaSetting.AreakdGroup model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into AreakdGroup(name,areaKd1_ids,state) values (@name,@areaKd1_ids,@state);");
            strSql.Append("select LAST_INSERT_ID();");
            // Insert and LAST_INSERT_ID run in one command, so the scalar is the new id; a null
            // result is reported as 0.
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), GroupParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按ID更新一条数据，返回影响行数
        /// </summary>
        public int Update(PMS.Model.areaSetting.AreakdGroup model)
        {
            // Rewrites name, areaKd1_ids and state together, so the model must carry all three
            // current values.
            return DbHelperMySQL.ExecuteSql("update AreakdGroup set name=@name,areaKd1_ids=@areaKd1_ids,state=@state where id=@id", GroupParameters(model));
        }

        /// <summary>
        /// 按ID更新分组状态，返回影响行数
        /// </summary>
        public int UpdateState(PMS.Model.areaSetting.AreakdGroup model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@state", MySqlDbType.Int32),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.state;
            parameters[1].Value = model.id;
            // Touches only state, so name and areaKd1_ids stay as stored.
            return DbHelperMySQL.ExecuteSql("update AreakdGroup set state=@state where id=@id", parameters);
        }

        /// <summary>
        /// 是否存在该分组名称
        /// </summary>
        public bool Exists(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            // A null name is looked up as an empty string.
            parameters[0].Value = name ?? "";
            return DbHelperMySQL.Exists("select count(1) from AreakdGroup where name=@name", parameters);
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql("delete from AreakdGroup where id=@id", parameters);
        }

        private static MySqlParameter[] GroupParameters(PMS.Model.areaSetting.AreakdGroup model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@areaKd1_ids", MySqlDbType.VarChar, 500),
                    new MySqlParameter("@state", MySqlDbType.Int32),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            // A null areaKd1_ids is stored as NULL while a null name becomes an empty string.
            parameters[1].Value = (object)model.areaKd1_ids ?? DBNull.Value;
            parameters[2].Value = model.state;
            parameters[3].Value = model.id;
            return parameters;
        }
    }
}
