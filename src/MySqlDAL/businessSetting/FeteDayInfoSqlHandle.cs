/*
 * Manages per-park holiday dates in the FeteDayInfo table, where theDay and ParkID together
 * identify a row. Add and Update take their values from ModelParameters. Add inserts only when
 * that date is not already set for that park, and Update and Delete find rows by the same pair
 * rather than by id. The read methods return DataSets whose first table is renamed FeteDayInfo,
 * and GetServerTime reads the database server's clock.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：节假日设置 FeteDayInfo（每个车场每个日期一行，theDay 格式 yyyy-MM-dd）
    /// </summary>
    public class FeteDayInfoSqlHandle : IDAL.businessSetting.IFeteDayInfoSqlHandle
    {
        /// <summary>
        /// Shared select list for GetList, GetListByParkID and GetModel, so all three return the
        /// same columns.
        /// </summary>
        private const string Columns = "id,name,theDay,Discount,ParkID";

        public FeteDayInfoSqlHandle()
        { }

        /// <summary>
        /// 是否存在该日期的节假日（任一车场）
        /// </summary>
        public bool Exists(string theDay)
        {
            StringBuilder strSql = new StringBuilder();
            // Matches on the date alone, so a holiday set for any one park makes this true.
            strSql.Append("select count(1) from FeteDayInfo where theDay=@theDay");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@theDay", MySqlDbType.VarChar, 10)};
            parameters[0].Value = theDay ?? "";
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据。返回结果码：0 成功；1 未增加（该车场已设置该日期）
        /// </summary>
        public int Add(PMS.Model.businessSetting.FeteDayInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into FeteDayInfo(name,theDay,Discount,ParkID)");
            // Selecting the values from dual lets a where clause gate the insert. When a row with
            // the same theDay and ParkID already exists, the select yields nothing and no row is
            // inserted. Example: adding a date already stored for that park affects 0 rows, so the
            // result code is 1.
            strSql.Append(" select @name,@theDay,@Discount,@ParkID from dual");
            strSql.Append(" where not exists (select 1 from FeteDayInfo where theDay=@theDay and ParkID=@ParkID)");
            int rows = DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
            return rows > 0 ? 0 : 1;
        }

        /// <summary>
        /// 按日期和车场更新名称、折扣
        /// </summary>
        public bool Update(PMS.Model.businessSetting.FeteDayInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update FeteDayInfo set name=@name,Discount=@Discount");
            strSql.Append(" where theDay=@theDay and ParkID=@ParkID");
            // Only name and Discount change; the row is found by date and park rather than by id,
            // and a pair with no row returns false.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 删除某车场的某个节假日。返回结果码：0 成功；1 未删除（无此记录）
        /// </summary>
        public int Delete(string theDay, string parkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from FeteDayInfo where theDay=@theDay and ParkID=@ParkID");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@theDay", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = theDay ?? "";
            parameters[1].Value = parkID ?? "";
            // Zero affected rows maps to result code 1, meaning no such holiday existed.
            int rows = DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
            return rows > 0 ? 0 : 1;
        }

        /// <summary>
        /// 获得数据列表（表名 FeteDayInfo），按日期排序
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from FeteDayInfo");
            // A whitespace-only strWhere is treated as empty and returns every row; any other
            // value is appended as raw SQL.
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by theDay,id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "FeteDayInfo";
            return ds;
        }

        /// <summary>
        /// 按车场获得数据列表（表名 FeteDayInfo）；车场编号为空时返回全部
        /// </summary>
        public DataSet GetListByParkID(string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from FeteDayInfo");
            // A null or empty ParkID is bound as '', which makes the first test true for every row
            // and returns the whole table. For example, 'P1' makes that test false, so only rows
            // with ParkID P1 match.
            strSql.Append(" where @ParkID='' or ParkID=@ParkID order by theDay,id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ParkID ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "FeteDayInfo";
            return ds;
        }

        /// <summary>
        /// 获得数据库服务器当前时间（表名 ServerTime，列 ServerTime）
        /// </summary>
        public DataSet GetServerTime()
        {
            // Uses the database's now(), so callers get the server's time rather than the local
            // machine's.
            DataSet ds = DbHelperMySQL.Query("select now() as ServerTime");
            ds.Tables[0].TableName = "ServerTime";
            return ds;
        }

        /// <summary>
        /// 获得某日期的节假日记录（各车场，表名 FeteDayInfo）
        /// </summary>
        public DataSet GetModel(string Day)
        {
            StringBuilder strSql = new StringBuilder();
            // Returns a DataSet rather than one model because each park may have its own row for
            // the same date.
            strSql.Append("select " + Columns + " from FeteDayInfo where theDay=@theDay order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@theDay", MySqlDbType.VarChar, 10)};
            parameters[0].Value = Day ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "FeteDayInfo";
            return ds;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.FeteDayInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@theDay", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@Discount", MySqlDbType.Decimal),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.theDay ?? "";
            parameters[2].Value = model.Discount;
            parameters[3].Value = model.ParkID ?? "";
            return parameters;
        }
    }
}
