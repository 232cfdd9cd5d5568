/*
 * Manages VIP card types, or levels, each with a name, an Integral value and a discount, in the
 * VIPCdKdInfo table keyed by an integer id. The id can come from the caller or from the database.
 * Add inserts NULL for id when model.id is not positive and reads LAST_INSERT_ID in the same call.
 * GetMaxId offers max(id)+1 for callers that pick an id themselves. Reads map rows through
 * DataRowToModel, and Add and Update share ModelParameters.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：VIP 卡类型（等级）VIPCdKdInfo
    /// </summary>
    public class VIPCdKdInfo : IDAL.businessSetting.IVIPCdKdInfo
    {
        private const string Columns = "id,name,Integral,discount";

        public VIPCdKdInfo()
        { }

        /// <summary>
        /// 得到最大ID（下一个可用 id：max(id)+1，无数据时为 1）
        /// </summary>
        public int GetMaxId()
        {
            // ifnull turns an empty table's max into 0, so the result is 1. With ids 1, 2 and 7
            // the result is 8.
            object obj = DbHelperMySQL.GetSingle("select ifnull(max(id),0)+1 from VIPCdKdInfo");
            // The null branch is only a fallback, since an aggregate without group by returns one
            // row.
            return obj == null ? 1 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该类型名称
        /// </summary>
        public bool Exists(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name ?? "";
            // Matches on name alone, so callers can check that a type name is free before calling
            // Add.
            return DbHelperMySQL.Exists("select count(1) from VIPCdKdInfo where name=@name", parameters);
        }

        /// <summary>
        /// 增加一条数据（id 大于 0 时用该 id，否则自动编号），返回记录的 id
        /// </summary>
        public int Add(PMS.Model.businessSetting.VIPCdKdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // When @id is 0 or negative, the if() writes NULL into id and leaves the value to the
            // database. Otherwise the given id is stored.
            strSql.Append("insert into VIPCdKdInfo(id,name,Integral,discount) values (if(@id>0,@id,null),@name,@Integral,@discount);");
            // Both statements go in one call so that LAST_INSERT_ID is read on the same connection
            // as the insert.
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            // When the caller supplied an id, that id is returned without looking at the query
            // result. For example, model.id 5 returns 5.
            if (model.id > 0)
            {
                return model.id;
            }
            // For a database-chosen id, the value from the second statement is returned. A null
            // result gives 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.VIPCdKdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // id only selects the row and is never changed. Returns false if no type has that id.
            strSql.Append("update VIPCdKdInfo set name=@name,Integral=@Integral,discount=@discount where id=@id");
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
            return DbHelperMySQL.ExecuteSql("delete from VIPCdKdInfo where id=@id", parameters) > 0;
        }

        /// <summary>
        /// 按积分和类型名称得到一个对象实体（两者均相同），无则 null
        /// </summary>
        public PMS.Model.businessSetting.VIPCdKdInfo GetModel(int Integral, string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@Integral", MySqlDbType.Int32),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = Integral;
            parameters[1].Value = name ?? "";
            // Both Integral and name must match. order by id makes the lowest id win when
            // duplicates exist.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from VIPCdKdInfo where Integral=@Integral and name=@name order by id limit 1", parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得全部数据列表（表名 VIPCdKdInfo），按积分排序
        /// </summary>
        public DataSet GetList()
        {
            // Sorted by Integral, with id breaking ties, so lower levels come first.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from VIPCdKdInfo order by Integral,id");
            ds.Tables[0].TableName = "VIPCdKdInfo";
            return ds;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.VIPCdKdInfo DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.VIPCdKdInfo model = new PMS.Model.businessSetting.VIPCdKdInfo();
            model.id = parkCharges.RecordsDalHelper.ReadInt(row, "id");
            model.name = parkCharges.RecordsDalHelper.ReadString(row, "name");
            model.Integral = parkCharges.RecordsDalHelper.ReadInt(row, "Integral");
            // discount is read as decimal and bound as MySqlDbType.Decimal in ModelParameters, so
            // no float rounding enters.
            model.discount = parkCharges.RecordsDalHelper.ReadDecimal(row, "discount");
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.VIPCdKdInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Integral", MySqlDbType.Int32),
                    new MySqlParameter("@discount", MySqlDbType.Decimal)};
            // Update uses @id in its where clause. Add uses it only through the if() test.
            parameters[0].Value = model.id;
            parameters[1].Value = model.name ?? "";
            parameters[2].Value = model.Integral;
            parameters[3].Value = model.discount;
            return parameters;
        }
    }
}
