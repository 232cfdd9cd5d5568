/*
 * Stores operator shift groups in the ATmWork table, each a name with a start time, an end time
 * and a remark, through DbHelperMySQL. GetList and GetModel select the same Columns list so their
 * rows map through DataRowToModel, and Add and Update share one parameter array from
 * ModelParameters. Times are converted by CardsDalHelper.ToSecond for GetList and by
 * RecordsDalHelper.DateValue everywhere else before binding.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：操作员班组 ATmWork
    /// </summary>
    public class ATmWorkSqlHandle : IDAL.businessSetting.IATmWorkSqlHandle
    {
        /// <summary>
        /// Shared by both queries so DataRowToModel always finds the five columns it reads.
        /// </summary>
        private const string Columns = "id,name,bgnTm,endTm,remark";

        public ATmWorkSqlHandle()
        { }

        /// <summary>
        /// 是否存在该班组名称
        /// </summary>
        public bool Exists(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name ?? "";
            // Name match is exact, unlike the partial match in GetList.
            return DbHelperMySQL.Exists("select count(1) from ATmWork where name=@name", parameters);
        }

        /// <summary>
        /// 按班组名称（模糊匹配，空为不限）和时间范围查看班组：班组时间 [bgnTm, endTm] 落在给定范围内，按开始时间排序
        /// </summary>
        public DataSet GetList(string name, DateTime bgnTm, DateTime endTm)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from ATmWork");
            // An empty name disables the name filter; otherwise any shift whose name contains it
            // matches. Only shifts lying wholly inside the range match: with a range of 08:00 to
            // 18:00, a shift of 07:00 to 15:00 is excluded.
            strSql.Append(" where (@name='' or name like concat('%',@name,'%')) and bgnTm>=@bgnTm and endTm<=@endTm");
            // id breaks ties between shifts that start at the same time, keeping the order stable.
            strSql.Append(" order by bgnTm,id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@bgnTm", MySqlDbType.DateTime),
                    new MySqlParameter("@endTm", MySqlDbType.DateTime)};
            parameters[0].Value = name ?? "";
            parameters[1].Value = CardsDalHelper.ToSecond(bgnTm);
            parameters[2].Value = CardsDalHelper.ToSecond(endTm);
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "ATmWork";
            return ds;
        }

        /// <summary>
        /// 增加一个班组，返回新记录的 id
        /// </summary>
        public int Add(PMS.Model.businessSetting.ATmWork model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ATmWork(name,bgnTm,endTm,remark) values (@name,@bgnTm,@endTm,@remark);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            // The new id comes from LAST_INSERT_ID in the same command; a null scalar is reported
            // as 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一个班组
        /// </summary>
        public bool Update(PMS.Model.businessSetting.ATmWork model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ATmWork set name=@name,bgnTm=@bgnTm,endTm=@endTm,remark=@remark where id=@id");
            // True only when ExecuteSql reports more than zero rows, so an unknown id gives false.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 根据班组名称、班组开始时间和班组结束时间查询一条数据，无则 null
        /// </summary>
        public PMS.Model.businessSetting.ATmWork GetModel(string name, DateTime bgnTm, DateTime endTm)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@bgnTm", MySqlDbType.DateTime),
                    new MySqlParameter("@endTm", MySqlDbType.DateTime)};
            parameters[0].Value = name ?? "";
            parameters[1].Value = parkCharges.RecordsDalHelper.DateValue(bgnTm);
            parameters[2].Value = parkCharges.RecordsDalHelper.DateValue(endTm);
            // All three values must match exactly; if several rows do, the lowest id is returned.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from ATmWork where name=@name and bgnTm=@bgnTm and endTm=@endTm order by id limit 1", parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 根据 id 删除一个班组，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Returns the row count, so 0 means no shift had this id.
            return DbHelperMySQL.ExecuteSql("delete from ATmWork where id=@id", parameters);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.ATmWork DataRowToModel(DataRow row)
        {
            // Reads the five columns named in Columns through the RecordsDalHelper readers.
            PMS.Model.businessSetting.ATmWork model = new PMS.Model.businessSetting.ATmWork();
            model.id = parkCharges.RecordsDalHelper.ReadInt(row, "id");
            model.name = parkCharges.RecordsDalHelper.ReadString(row, "name");
            model.bgnTm = parkCharges.RecordsDalHelper.ReadDate(row, "bgnTm");
            model.endTm = parkCharges.RecordsDalHelper.ReadDate(row, "endTm");
            model.remark = parkCharges.RecordsDalHelper.ReadString(row, "remark");
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.ATmWork model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@bgnTm", MySqlDbType.DateTime),
                    new MySqlParameter("@endTm", MySqlDbType.DateTime),
                    new MySqlParameter("@remark", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = parkCharges.RecordsDalHelper.DateValue(model.bgnTm);
            parameters[2].Value = parkCharges.RecordsDalHelper.DateValue(model.endTm);
            parameters[3].Value = model.remark ?? "";
            parameters[4].Value = model.id;
            return parameters;
        }
    }
}
