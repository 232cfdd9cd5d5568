/*
 * Reads and writes the RoomKdInfo table of room types, where each row holds an id, name, devInfo,
 * price and deposit. Add and Update share one parameter builder that stores null strings as empty
 * strings, and GetModel maps a row into a model through DataRowToModel. Callers can choose ids
 * themselves: GetMaxId proposes max(id)+1 and Add keeps any positive id it is given, while
 * DeleteAdd empties the table so a whole list can be inserted again.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：房间类型 RoomKdInfo
    /// </summary>
    public class RoomKdInfo : IDAL.businessSetting.IRoomKdInfo
    {
        /// <summary>
        /// Column list shared by GetModel and GetList, so both return these five columns for
        /// DataRowToModel.
        /// </summary>
        private const string Columns = "id,name,devInfo,price,deposit";

        public RoomKdInfo()
        { }

        /// <summary>
        /// 得到最大ID（下一个可用 id：max(id)+1，无数据时为 1）
        /// </summary>
        public int GetMaxId()
        {
            // ifnull turns the NULL max of an empty table into 0, so the result is 1 when no rows
            // exist; with ids 1, 2 and 5 it is 6.
            object obj = DbHelperMySQL.GetSingle("select ifnull(max(id),0)+1 from RoomKdInfo");
            return obj == null ? 1 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该类型名称
        /// </summary>
        public bool Exists(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            // A null name is searched as an empty string, which is what ModelParameters writes for
            // a null name.
            parameters[0].Value = name ?? "";
            return DbHelperMySQL.Exists("select count(1) from RoomKdInfo where name=@name", parameters);
        }

        /// <summary>
        /// 增加一条数据（id 大于 0 时用该 id，否则自动编号），返回记录的 id
        /// </summary>
        public int Add(PMS.Model.businessSetting.RoomKdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // When model.id is 0 or negative, NULL is sent for id and the row's number comes back
            // through LAST_INSERT_ID; a positive id is inserted as given.
            strSql.Append("insert into RoomKdInfo(id,name,devInfo,price,deposit) values (if(@id>0,@id,null),@name,@devInfo,@price,@deposit);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            // LAST_INSERT_ID reports only automatically generated values, so for an id the caller
            // supplied, the method returns that id instead of the query result.
            if (model.id > 0)
            {
                return model.id;
            }
            // 0 means no id came back.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 清空全部房间类型（整表重新添加前调用），返回删除行数
        /// </summary>
        public int DeleteAdd()
        {
            // Deletes every row without any condition; the return value is the count that
            // ExecuteSql reports.
            return DbHelperMySQL.ExecuteSql("delete from RoomKdInfo");
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.RoomKdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update RoomKdInfo set name=@name,devInfo=@devInfo,price=@price,deposit=@deposit where id=@id");
            // Uses the same parameters as Add; here @id picks the row, and true means ExecuteSql
            // reported at least one row.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql("delete from RoomKdInfo where id=@id", parameters);
        }

        /// <summary>
        /// 得到一个对象实体，无此类型时为 null
        /// </summary>
        public PMS.Model.businessSetting.RoomKdInfo GetModel(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from RoomKdInfo where id=@id", parameters);
            // An id with no row gives null instead of an exception.
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得全部数据列表（表名 RoomKdInfo）
        /// </summary>
        public DataSet GetList()
        {
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from RoomKdInfo order by id");
            // Naming the table lets callers find it in the DataSet as RoomKdInfo.
            ds.Tables[0].TableName = "RoomKdInfo";
            return ds;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.RoomKdInfo DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.RoomKdInfo model = new PMS.Model.businessSetting.RoomKdInfo();
            model.id = parkCharges.RecordsDalHelper.ReadInt(row, "id");
            model.name = parkCharges.RecordsDalHelper.ReadString(row, "name");
            model.devInfo = parkCharges.RecordsDalHelper.ReadString(row, "devInfo");
            model.price = parkCharges.RecordsDalHelper.ReadDecimal(row, "price");
            model.deposit = parkCharges.RecordsDalHelper.ReadDecimal(row, "deposit");
            return model;
        }

        /// <summary>
        /// Builds the five parameters for Add and Update in column order; a null name or devInfo
        /// becomes an empty string, while price and deposit pass through unchanged.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.RoomKdInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@devInfo", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@price", MySqlDbType.Decimal),
                    new MySqlParameter("@deposit", MySqlDbType.Decimal)};
            parameters[0].Value = model.id;
            parameters[1].Value = model.name ?? "";
            parameters[2].Value = model.devInfo ?? "";
            parameters[3].Value = model.price;
            parameters[4].Value = model.deposit;
            return parameters;
        }
    }
}
