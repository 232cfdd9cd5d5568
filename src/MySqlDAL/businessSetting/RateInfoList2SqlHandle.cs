/*
 * Reads and writes the time periods stored in RateInfoList2, each tied to a parent rate through
 * rate1_id and carrying base, additional and maximum charge settings. Every insert and update
 * builds its SQL from the three column constants and fills values through ModelParameters, so all
 * write paths share one parameter list. Single-row reads go through DataRowToModel and its ToInt,
 * ToFloat and ToStr converters. Periods are sorted and matched by TIME(bgnTm), so the stored time
 * strings are compared as clock times. The cloud import first resolves the parent rate by
 * RateOneID, then decides between updating an existing period and inserting a new one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：二级费率（一级费率下的时段）RateInfoList2
    /// </summary>
    public class RateInfoList2SqlHandle : IDAL.businessSetting.IRateInfoList2SqlHandle
    {
        /// <summary>
        /// Columns, Values and SetList name the same fourteen fields in the same order, and each
        /// placeholder must exist in ModelParameters. id is left out, so a plain insert lets the
        /// table number the row. SetList includes rate1_id, so an update can also move a period to
        /// another parent rate.
        /// </summary>
        private const string Columns = "rate1_id,RateOneID,bgnTm,overTm,baseTm,baseMon,addTm,addMon,addTwoTm,addTwoMon,isMaxMon,maxMon,freeTime,Status";
        private const string Values = "@rate1_id,@RateOneID,@bgnTm,@overTm,@baseTm,@baseMon,@addTm,@addMon,@addTwoTm,@addTwoMon,@isMaxMon,@maxMon,@freeTime,@Status";
        private const string SetList = "rate1_id=@rate1_id,RateOneID=@RateOneID,bgnTm=@bgnTm,overTm=@overTm,baseTm=@baseTm,baseMon=@baseMon,addTm=@addTm,addMon=@addMon,addTwoTm=@addTwoTm,addTwoMon=@addTwoMon,isMaxMon=@isMaxMon,maxMon=@maxMon,freeTime=@freeTime,Status=@Status";

        public RateInfoList2SqlHandle()
        { }

        #region  BasicMethod

        /// <summary>
        /// 一级费率 rate1_id 下是否已有该起止时间的时段
        /// </summary>
        public bool Exists(int rate1_id, string tmBgn, string tmEnd)
        {
            StringBuilder strSql = new StringBuilder();
            // A period counts only when it matches both the start and the end exactly, so an
            // overlapping period with different bounds is not reported; DbHelperMySQL.Exists turns
            // the count into the bool.
            strSql.Append("select count(1) from RateInfoList2 where rate1_id=@rate1_id and bgnTm=@bgnTm and overTm=@overTm");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@rate1_id", MySqlDbType.Int32),
                    new MySqlParameter("@bgnTm", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@overTm", MySqlDbType.VarChar, 20)};
            parameters[0].Value = rate1_id;
            parameters[1].Value = tmBgn;
            parameters[2].Value = tmEnd;
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新增的Id
        /// </summary>
        public int Add(PMS.Model.businessSetting.RateInfoList2 model)
        {
            StringBuilder strSql = new StringBuilder();
            // The id passed to ModelParameters is bound to @id but goes unused, since Columns has
            // no id column. LAST_INSERT_ID runs in the same batch and returns the table-chosen
            // number; a null result becomes 0.
            strSql.Append("insert into RateInfoList2(" + Columns + ")");
            strSql.Append(" values (" + Values + ");");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model, model.rate1_id, model.id));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 云端下发二级费率：与 RateInfoList2_ADD_Cloud_Tao_WBM 相同
        /// </summary>
        public int RateInfoList2_ADD_Cloud_Tao(PMS.Model.businessSetting.RateInfoList2 model)
        {
            return RateInfoList2_ADD_Cloud_Tao_WBM(model);
        }

        /// <summary>
        /// 云端下发二级费率（时段）：按 RateOneID 找到本地一级费率作为 rate1_id（找不到返回0）；
        /// 云端 id 在该一级费率下已有则更新该条，否则同起止时间的时段已有则更新该条，
        /// 否则新增（云端 id 未被占用时沿用该 id）。返回该时段的本地Id（失败为0）
        /// </summary>
        public int RateInfoList2_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.RateInfoList2 model)
        {
            MySqlParameter[] p1 = {
                    new MySqlParameter("@RateOneID", MySqlDbType.VarChar, 50)};
            p1[0].Value = model.RateOneID ?? "";
            // The RateOneID<>'' condition means a model whose RateOneID is null or empty never
            // finds a parent, so the method returns 0 without writing anything.
            object objRate1 = DbHelperMySQL.GetSingle("select id from RateInfoList1 where RateOneID=@RateOneID and RateOneID<>'' limit 1", p1);
            if (objRate1 == null)
            {
                return 0;
            }
            int rate1Id = Convert.ToInt32(objRate1);

            int rowId = 0;
            // Step one: the cloud id counts only when that row already belongs to the same parent.
            // For example, cloud id 15 with local parent 3 matches only a row where id=15 and
            // rate1_id=3; a row 15 under parent 4 is passed over.
            if (model.id > 0)
            {
                MySqlParameter[] p2 = {
                        new MySqlParameter("@id", MySqlDbType.Int32),
                        new MySqlParameter("@rate1_id", MySqlDbType.Int32)};
                p2[0].Value = model.id;
                p2[1].Value = rate1Id;
                object obj = DbHelperMySQL.GetSingle("select id from RateInfoList2 where id=@id and rate1_id=@rate1_id", p2);
                rowId = obj == null ? 0 : Convert.ToInt32(obj);
            }
            // Step two, reached when the id did not match or was 0: look for a period with the
            // same start and end under this parent, taking the lowest id if several exist. For
            // example, row 7 under parent 3 running 08:00:00–20:00:00 is picked for a cloud period
            // with those bounds.
            if (rowId == 0)
            {
                MySqlParameter[] p3 = {
                        new MySqlParameter("@rate1_id", MySqlDbType.Int32),
                        new MySqlParameter("@bgnTm", MySqlDbType.VarChar, 20),
                        new MySqlParameter("@overTm", MySqlDbType.VarChar, 20)};
                p3[0].Value = rate1Id;
                p3[1].Value = model.bgnTm ?? "";
                p3[2].Value = model.overTm ?? "";
                object obj = DbHelperMySQL.GetSingle("select id from RateInfoList2 where rate1_id=@rate1_id and bgnTm=@bgnTm and overTm=@overTm order by id limit 1", p3);
                rowId = obj == null ? 0 : Convert.ToInt32(obj);
            }

            StringBuilder strSql = new StringBuilder();
            // Either match is overwritten in full, with rate1_id set to the resolved parent, and
            // rowId is returned without checking how many rows changed.
            if (rowId > 0)
            {
                strSql.Append("update RateInfoList2 set " + SetList + " where id=@id");
                DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model, rate1Id, rowId));
                return rowId;
            }
            if (model.id > 0)
            {
                // 云端 id 未被占用时沿用，以后同 id 下发即可找到该条
                strSql.Append("insert into RateInfoList2(id," + Columns + ")");
                // Because the insert is written as insert…select from dual guarded by not exists,
                // an id already held by a row of another parent results in no insert rather than a
                // duplicate-key error. row_count() then reports 1 or 0.
                strSql.Append(" select @id," + Values + " from dual where not exists (select 1 from RateInfoList2 where id=@id);");
                strSql.Append("select row_count();");
                object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model, rate1Id, model.id));
                // Only a count above zero proves the cloud id was stored; otherwise control drops
                // to the ordinary insert below.
                if (obj != null && Convert.ToInt32(obj) > 0)
                {
                    return model.id;
                }
                // The builder still holds the guarded insert. Without clearing it, the ordinary
                // insert would be appended and the guarded statement run again in the same batch.
                strSql.Clear();
            }
            strSql.Append("insert into RateInfoList2(" + Columns + ")");
            strSql.Append(" values (" + Values + ");");
            strSql.Append("select LAST_INSERT_ID();");
            // Passing 0 as id is harmless because Columns has no id. For example, when cloud id 15
            // belongs to another parent, the period is stored under a new table-chosen id, and
            // that id is returned instead of 15.
            object newId = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model, rate1Id, 0));
            return newId == null ? 0 : Convert.ToInt32(newId);
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.RateInfoList2 model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update RateInfoList2 set " + SetList + " where id=@id");
            // rate1_id comes from the model here, unlike the cloud path, which substitutes the
            // resolved parent. true means ExecuteSql reported at least one affected row.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model, model.rate1_id, model.id)) > 0;
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from RateInfoList2 where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获得一级费率 rate1_id 的全部时段，按开始时间排序（表名 RateInfoList2）
        /// </summary>
        public DataSet GetList(int rate1_id)
        {
            StringBuilder strSql = new StringBuilder();
            // TIME(bgnTm) sorts by clock time, so a period starting at '9:00:00' comes before one
            // at '10:00:00', although text order would reverse them. id breaks ties between equal
            // starts.
            strSql.Append("select * from RateInfoList2 where rate1_id=@rate1_id order by TIME(bgnTm),id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@rate1_id", MySqlDbType.Int32)};
            parameters[0].Value = rate1_id;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "RateInfoList2";
            return ds;
        }

        /// <summary>
        /// 得到一级费率 rate1_id 的（首个）时段实体，用于不分时段的费率；无则为 null
        /// </summary>
        public PMS.Model.businessSetting.RateInfoList2 GetModel(int rate1_id)
        {
            StringBuilder strSql = new StringBuilder();
            // Uses the same order as GetList, so this returns the earliest-starting period; for a
            // rate with a single period, that is the period itself.
            strSql.Append("select * from RateInfoList2 where rate1_id=@rate1_id order by TIME(bgnTm),id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@rate1_id", MySqlDbType.Int32)};
            parameters[0].Value = rate1_id;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        #endregion  BasicMethod

        #region 自定义方法

        /// <summary>
        /// 得到一级费率 rate1_id 下包含时刻 inTime（HH:mm:ss）的时段，含跨零点的时段；无则为 null
        /// </summary>
        public PMS.Model.businessSetting.RateInfoList2 GetInTime(int rate1_id, string inTime)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from RateInfoList2 where rate1_id=@rate1_id and (");
            // The first branch covers periods within one day, bounds included. For
            // 08:00:00–20:00:00, both 08:00:00 and 20:00:00 match, while 21:00:00 does not; when
            // start equals end, only that instant matches.
            strSql.Append("(TIME(bgnTm)<=TIME(overTm) and TIME(@inTime) between TIME(bgnTm) and TIME(overTm))");
            // The second branch covers periods that cross midnight, where start is later than end.
            // For 22:00:00–06:00:00, 23:30:00 matches through the first test and 05:00:00 through
            // the second, while 12:00:00 matches neither.
            strSql.Append(" or (TIME(bgnTm)>TIME(overTm) and (TIME(@inTime)>=TIME(bgnTm) or TIME(@inTime)<=TIME(overTm))))");
            // When several periods contain the time, the one with the earliest start wins, then
            // the lowest id.
            strSql.Append(" order by TIME(bgnTm),id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@rate1_id", MySqlDbType.Int32),
                    new MySqlParameter("@inTime", MySqlDbType.VarChar, 20)};
            parameters[0].Value = rate1_id;
            parameters[1].Value = inTime;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        #endregion

        /// <summary>
        /// 行转实体
        /// </summary>
        private static PMS.Model.businessSetting.RateInfoList2 DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.RateInfoList2 model = new PMS.Model.businessSetting.RateInfoList2();
            // Each column is read by name, so the select * queries must return all fifteen. A null
            // or empty numeric value becomes 0, and a null text value stays null.
            model.id = ToInt(row["id"]);
            model.rate1_id = ToInt(row["rate1_id"]);
            model.RateOneID = ToStr(row["RateOneID"]);
            model.bgnTm = ToStr(row["bgnTm"]);
            model.overTm = ToStr(row["overTm"]);
            model.baseTm = ToInt(row["baseTm"]);
            model.baseMon = ToFloat(row["baseMon"]);
            model.addTm = ToInt(row["addTm"]);
            model.addMon = ToFloat(row["addMon"]);
            model.addTwoTm = ToInt(row["addTwoTm"]);
            model.addTwoMon = ToFloat(row["addTwoMon"]);
            model.isMaxMon = ToInt(row["isMaxMon"]);
            model.maxMon = ToFloat(row["maxMon"]);
            model.freeTime = ToInt(row["freeTime"]);
            model.Status = ToInt(row["Status"]);
            return model;
        }

        /// <summary>
        /// Builds the fifteen parameters shared by every insert and update. rate1_id and id are
        /// passed separately so callers can substitute the resolved parent and the target row. The
        /// index used in each assignment below must match that parameter's position in the array.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.RateInfoList2 model, int rate1_id, int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@rate1_id", MySqlDbType.Int32),
                    new MySqlParameter("@RateOneID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@bgnTm", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@overTm", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@baseTm", MySqlDbType.Int32),
                    new MySqlParameter("@baseMon", MySqlDbType.Float),
                    new MySqlParameter("@addTm", MySqlDbType.Int32),
                    new MySqlParameter("@addMon", MySqlDbType.Float),
                    new MySqlParameter("@addTwoTm", MySqlDbType.Int32),
                    new MySqlParameter("@addTwoMon", MySqlDbType.Float),
                    new MySqlParameter("@isMaxMon", MySqlDbType.Int32),
                    new MySqlParameter("@maxMon", MySqlDbType.Float),
                    new MySqlParameter("@freeTime", MySqlDbType.Int32),
                    new MySqlParameter("@Status", MySqlDbType.Int32),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = rate1_id;
            // A missing RateOneID is stored as NULL. Missing start and end times default to
            // 00:00:00 and 23:59:59, so the period spans the whole day.
            parameters[1].Value = (object)model.RateOneID ?? DBNull.Value;
            parameters[2].Value = model.bgnTm ?? "00:00:00";
            parameters[3].Value = model.overTm ?? "23:59:59";
            parameters[4].Value = model.baseTm;
            parameters[5].Value = model.baseMon;
            parameters[6].Value = model.addTm;
            parameters[7].Value = model.addMon;
            parameters[8].Value = model.addTwoTm;
            parameters[9].Value = model.addTwoMon;
            parameters[10].Value = model.isMaxMon;
            parameters[11].Value = model.maxMon;
            parameters[12].Value = model.freeTime;
            parameters[13].Value = model.Status;
            parameters[14].Value = id;
            return parameters;
        }

        private static int ToInt(object o)
        {
            // An empty string is treated like NULL and gives 0 instead of reaching
            // Convert.ToInt32.
            return o == null || o == DBNull.Value || o.ToString() == "" ? 0 : Convert.ToInt32(o);
        }

        private static float ToFloat(object o)
        {
            return o == null || o == DBNull.Value || o.ToString() == "" ? 0f : Convert.ToSingle(o);
        }

        private static string ToStr(object o)
        {
            // Unlike the numeric converters, this keeps NULL as null rather than giving a default.
            return o == null || o == DBNull.Value ? null : o.ToString();
        }
    }
}
