/*
 * Keeps the reason texts in ReasonInfo, each tagged with a ReasonType. It offers add, update and
 * delete by id, plus two list reads: one for all reasons and one for a single type.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：原因设置 ReasonInfo（按原因类型 ReasonType 分组的说明文字）
    /// </summary>
    public class ReasonInfo : IDAL.businessSetting.IReasonInfo
    {
        public ReasonInfo()
        { }

        /// <summary>
        /// 增加一条数据，返回新记录的 id（大于 0）
        /// </summary>
        public int Add(PMS.Model.businessSetting.ReasonInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // The insert and LAST_INSERT_ID run as one batch, so the number read back is the id of
            // this insert; a null result gives 0.
            strSql.Append("insert into ReasonInfo(Reason,ReasonType) values (@Reason,@ReasonType);");
            strSql.Append("select LAST_INSERT_ID();");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@Reason", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@ReasonType", MySqlDbType.VarChar, 50)};
            // Null Reason and ReasonType are stored as empty strings rather than NULL.
            parameters[0].Value = model.Reason ?? "";
            parameters[1].Value = model.ReasonType ?? "";
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据，返回影响行数
        /// </summary>
        public int Update(PMS.Model.businessSetting.ReasonInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ReasonInfo set Reason=@Reason,ReasonType=@ReasonType where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@Reason", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@ReasonType", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.Reason ?? "";
            parameters[1].Value = model.ReasonType ?? "";
            parameters[2].Value = model.id;
            // Returns the raw affected-row count, so 0 means no row had that id.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from ReasonInfo where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获得全部原因（表名 ReasonInfo）
        /// </summary>
        public DataTable GetModel()
        {
            // Sorting by ReasonType, then id, keeps each type's reasons together and ordered by id
            // within the type.
            DataSet ds = DbHelperMySQL.Query("select id,Reason,ReasonType from ReasonInfo order by ReasonType,id");
            ds.Tables[0].TableName = "ReasonInfo";
            // Only the renamed table is returned, not the DataSet around it.
            return ds.Tables[0];
        }

        /// <summary>
        /// 获得某类型的原因（表名 ReasonInfo）
        /// </summary>
        public DataTable GetModel(string ReasonType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,Reason,ReasonType from ReasonInfo where ReasonType=@ReasonType order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ReasonType", MySqlDbType.VarChar, 50)};
            // A null type is searched as the empty string, so it returns the reasons saved without
            // a type.
            parameters[0].Value = ReasonType ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "ReasonInfo";
            return ds.Tables[0];
        }
    }
}
