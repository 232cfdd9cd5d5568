/*
 * Reads and writes second-level area rows in the AreaKd2 table through the static DbHelperMySQL
 * helper, binding values as MySqlConnector parameters, while GetListByWhere appends a condition
 * built by its caller. Insert and the two full updates share the InsertSql/UpdateSql column lists
 * and one parameter array from AreaKd2Parameters, and each update appends its own where clause.
 * List queries join AreaKd1 to add the parent name and rename the result table to AreaKd2. Car
 * counts stored per area by UpdateCar or Update are what UpdateAreaCarNum later sums into AreaKd1.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.areaSetting
{
    /// <summary>
    /// 数据访问类：二级区域 AreaKd2
    /// </summary>
    public class AreaKd2SqlHandle : IDAL.areaSetting.IAreaKd2SqlHandle
    {
        internal const string InsertSql = "insert into AreaKd2(areaKd1_id,name,maxCarNum,curCarNum,leaveTm,isIn,is_valid,freeTm,ParkID) values (@areaKd1_id,@name,@maxCarNum,@curCarNum,@leaveTm,@isIn,@is_valid,@freeTm,@ParkID)";
        /// <summary>
        /// No where clause on purpose: Update and UpdateByParkID append their own, so using this
        /// string alone would rewrite every row.
        /// </summary>
        internal const string UpdateSql = "update AreaKd2 set areaKd1_id=@areaKd1_id,name=@name,maxCarNum=@maxCarNum,curCarNum=@curCarNum,leaveTm=@leaveTm,isIn=@isIn,is_valid=@is_valid,freeTm=@freeTm,ParkID=@ParkID";

        public AreaKd2SqlHandle()
        { }

        /// <summary>
        /// 是否存在该记录：一级区域 area1Name 下名为 name 的二级区域
        /// </summary>
        public bool Exists(string name, string area1Name)
        {
            StringBuilder strSql = new StringBuilder();
            // Inner join, so an AreaKd2 row whose areaKd1_id matches no AreaKd1 row is never
            // counted.
            strSql.Append("select count(1) from AreaKd2 a2 inner join AreaKd1 a1 on a1.id=a2.areaKd1_id ");
            strSql.Append("where a2.name=@name and a1.name=@area1Name");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@area1Name", MySqlDbType.VarChar, 50)};
            // Null names become empty strings, so a null argument matches rows whose name is empty
            // rather than matching nothing.
            parameters[0].Value = name ?? "";
            parameters[1].Value = area1Name ?? "";
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新记录的ID
        /// </summary>
        public int Add(PMS.Model.areaSetting.AreaKd2 model)
        {
            // Both statements run as one command, and the scalar result is the id generated by the
            // insert; a null result is reported as 0.
            object obj = DbHelperMySQL.GetSingle(InsertSql + ";select LAST_INSERT_ID();", AreaKd2Parameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按ID更新一条数据
        /// </summary>
        public bool Update(PMS.Model.areaSetting.AreaKd2 model)
        {
            // True only when ExecuteSql reports more than zero rows, so a missing id gives false.
            return DbHelperMySQL.ExecuteSql(UpdateSql + " where id=@id", AreaKd2Parameters(model)) > 0;
        }

        /// <summary>
        /// 以parkid为传参更新一条数据：只更新属于车场 model.ParkID 的该ID记录
        /// </summary>
        public bool UpdateByParkID(PMS.Model.areaSetting.AreaKd2 model)
        {
            // If model.ParkID is null it is bound as DBNull, and ParkID=NULL is never true in SQL,
            // so no row is updated and the result is false.
            return DbHelperMySQL.ExecuteSql(UpdateSql + " where id=@id and ParkID=@ParkID", AreaKd2Parameters(model)) > 0;
        }

        /// <summary>
        /// 更新在场车辆数
        /// </summary>
        public bool UpdateCar(int id, int carnum)
        {
            StringBuilder strSql = new StringBuilder();
            // Writes an absolute count, not an increment; AreaKd1 totals are not touched here and
            // stay stale until UpdateAreaCarNum runs.
            strSql.Append("update AreaKd2 set curCarNum=@curCarNum where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@curCarNum", MySqlDbType.Int32),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = carnum;
            parameters[1].Value = id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 更新缴费后允许离场时间：model.areaId 为 0 时更新（model.ParkID 车场的）全部二级区域
        /// </summary>
        public bool UpdateLeaveTm(PMS.Model.ThirdService.ZXDZ.sendTime model)
        {
            StringBuilder strSql = new StringBuilder();
            // Zero id and empty ParkID act as wildcards: areaId 0 with ParkID "A" sets leaveTm on
            // every area of park A, and areaId 0 with a null ParkID sets it on every row.
            strSql.Append("update AreaKd2 set leaveTm=@leaveTm where (@id=0 or id=@id) and (@ParkID='' or ParkID=@ParkID)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@leaveTm", MySqlDbType.Int32),
                    new MySqlParameter("@id", MySqlDbType.Int32),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.leaveTm;
            parameters[1].Value = model.areaId;
            parameters[2].Value = model.ParkID ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Returns the raw row count, so 0 means no row had this id.
            return DbHelperMySQL.ExecuteSql("delete from AreaKd2 where id=@id", parameters);
        }

        /// <summary>
        /// 得到一个对象实体，不存在返回 null
        /// </summary>
        public PMS.Model.areaSetting.AreaKd2 GetModel(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // limit 1 plus the row-count check means a missing id yields null instead of an
            // exception.
            DataSet ds = DbHelperMySQL.Query("select * from AreaKd2 where id=@id limit 1", parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得数据列表：一级区域名称为 area1Name 的二级区域（为空取全部），附一级区域名称 areaKd1Name
        /// </summary>
        public DataSet GetList(string area1Name)
        {
            StringBuilder strSql = new StringBuilder();
            // Left join keeps areas without a matching parent; their areaKd1Name is null.
            strSql.Append("select a2.*,a1.name areaKd1Name from AreaKd2 a2 left join AreaKd1 a1 on a1.id=a2.areaKd1_id ");
            // An empty area1Name lists all areas, orphans included; a non-empty one compares
            // against a1.name, so orphan rows drop out.
            strSql.Append("where (@area1Name='' or a1.name=@area1Name) order by a2.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@area1Name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = area1Name ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // Renamed so callers can find the table by name instead of the driver's default.
            ds.Tables[0].TableName = "AreaKd2";
            return ds;
        }

        /// <summary>
        /// 按是否有效（is_valid = flag）获得二级区域列表，flag 小于0取全部；附一级区域名称 areaKd1Name
        /// </summary>
        public DataSet GetAreaKd2List(short flag)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select a2.*,a1.name areaKd1Name from AreaKd2 a2 left join AreaKd1 a1 on a1.id=a2.areaKd1_id ");
            // Example: flag -1 returns every area, while 0 or 1 returns only rows whose is_valid
            // equals it.
            strSql.Append("where (@flag<0 or a2.is_valid=@flag) order by a2.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@flag", MySqlDbType.Int16)};
            parameters[0].Value = flag;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "AreaKd2";
            return ds;
        }

        /// <summary>
        /// 获取二级区域所属的一级区域ID，不存在返回 0
        /// </summary>
        public int GetOwnerId(int area2Id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = area2Id;
            object obj = DbHelperMySQL.GetSingle("select areaKd1_id from AreaKd2 where id=@id", parameters);
            // No matching row gives a null scalar, reported as 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按条件获得数据列表（strWhere 由调用方拼好，跟在 where 之后）
        /// </summary>
        public DataSet GetListByWhere(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from AreaKd2 ");
            // The null check comes first so Trim is never called on null; whitespace-only input is
            // treated as no condition.
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Trim() != "")
            {
                // strWhere goes into the SQL text as is and must be a complete condition without
                // the where keyword.
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "AreaKd2";
            return ds;
        }

        /// <summary>
        /// 得到一个对象实体（只取行中有的列）
        /// </summary>
        public PMS.Model.areaSetting.AreaKd2 DataRowToModel(DataRow row)
        {
            // Null in, null out, so callers can pass an optional row directly.
            if (row == null)
            {
                return null;
            }
            PMS.Model.areaSetting.AreaKd2 model = new PMS.Model.areaSetting.AreaKd2();
            // Reads only the ten AreaKd2 columns, so rows from GetList carrying the extra
            // areaKd1Name column map the same way.
            model.id = AreaKd1SqlHandle.GetInt(row, "id");
            model.areaKd1_id = AreaKd1SqlHandle.GetInt(row, "areaKd1_id");
            model.name = AreaKd1SqlHandle.GetString(row, "name");
            model.maxCarNum = AreaKd1SqlHandle.GetInt(row, "maxCarNum");
            model.curCarNum = AreaKd1SqlHandle.GetInt(row, "curCarNum");
            model.leaveTm = AreaKd1SqlHandle.GetInt(row, "leaveTm");
            model.isIn = AreaKd1SqlHandle.GetInt(row, "isIn");
            model.is_valid = AreaKd1SqlHandle.GetInt(row, "is_valid");
            model.freeTm = AreaKd1SqlHandle.GetInt(row, "freeTm");
            model.ParkID = AreaKd1SqlHandle.GetString(row, "ParkID");
            return model;
        }

        /// <summary>
        /// 二级区域车位：id、areaKd1_id、name、maxCarNum、curCarNum、leftCarNum（剩余车位，不小于0）；areaKd1_id 为 0 取全部
        /// </summary>
        public DataTable GetCarPort(int areaKd1_id)
        {
            StringBuilder strSql = new StringBuilder();
            // greatest clamps free spaces at zero, for example max 10 with 12 cars present gives
            // 0, not -2; the cast yields a signed integer column.
            strSql.Append("select id,areaKd1_id,name,maxCarNum,curCarNum,cast(greatest(maxCarNum-curCarNum,0) as signed) leftCarNum from AreaKd2 ");
            // areaKd1_id 0 returns the spaces of every area; any other value limits them to that
            // parent.
            strSql.Append("where (@areaKd1_id=0 or areaKd1_id=@areaKd1_id) order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@areaKd1_id", MySqlDbType.Int32)};
            parameters[0].Value = areaKd1_id;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "AreaKd2";
            // Returns the table itself rather than the DataSet, unlike the list methods above.
            return ds.Tables[0];
        }

        /// <summary>
        /// 按二级区域汇总一级区域的总车位数和在场车辆数（只处理有二级区域的一级区域）
        /// </summary>
        public bool UpdateAreaCarNum()
        {
            StringBuilder strSql = new StringBuilder();
            // The subquery sums each parent's children, for example children with max 50 and 30
            // and current 10 and 5 give the parent 80 and 15; the inner join leaves parents
            // without children at their old values.
            strSql.Append("update AreaKd1 a inner join (select areaKd1_id,sum(maxCarNum) m,sum(curCarNum) c from AreaKd2 group by areaKd1_id) t on t.areaKd1_id=a.id ");
            strSql.Append("set a.maxCarNum=t.m,a.curCarNum=t.c");
            // True when any AreaKd1 row is reported as changed.
            return DbHelperMySQL.ExecuteSql(strSql.ToString()) > 0;
        }

        /// <summary>
        /// One array serves insert and both updates; name falls back to an empty string but ParkID
        /// stays null as DBNull, which UpdateByParkID then cannot match.
        /// </summary>
        internal static MySqlParameter[] AreaKd2Parameters(PMS.Model.areaSetting.AreaKd2 model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@areaKd1_id", MySqlDbType.Int32),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@maxCarNum", MySqlDbType.Int32),
                    new MySqlParameter("@curCarNum", MySqlDbType.Int32),
                    new MySqlParameter("@leaveTm", MySqlDbType.Int32),
                    new MySqlParameter("@isIn", MySqlDbType.Int32),
                    new MySqlParameter("@is_valid", MySqlDbType.Int32),
                    new MySqlParameter("@freeTm", MySqlDbType.Int32),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.areaKd1_id;
            parameters[1].Value = model.name ?? "";
            parameters[2].Value = model.maxCarNum;
            parameters[3].Value = model.curCarNum;
            parameters[4].Value = model.leaveTm;
            parameters[5].Value = model.isIn;
            parameters[6].Value = model.is_valid;
            parameters[7].Value = model.freeTm;
            // The object cast lets ?? combine a string with DBNull.Value.
            parameters[8].Value = (object)model.ParkID ?? DBNull.Value;
            parameters[9].Value = model.id;
            return parameters;
        }
    }
}
