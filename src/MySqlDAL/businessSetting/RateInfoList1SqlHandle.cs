/*
 * Manages first-level rates in RateInfoList1, both rates created locally and rates pushed down
 * with a cloud rule id in RateOneID, plus one id lookup in SpecialRateInfoOne. Writes share the
 * Columns, Values and SetList fragments and a sixteen-parameter array from ModelParameters, so a
 * column added to one fragment has to be added to the others and to that array. The cloud upsert
 * returns the local id whether it inserted or updated a row. Delete removes the matching
 * RateInfoList2 rows together with the parent through one ExecuteSqlTran call. Reads use select *,
 * and rows are mapped through converters that accept NULL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：一级费率 RateInfoList1
    /// </summary>
    public class RateInfoList1SqlHandle : IDAL.businessSetting.IRateInfoList1SqlHandle
    {
        /// <summary>
        /// Columns and Values pair up by position; RateOneID appears in both but not in SetList.
        /// </summary>
        private const string Columns = "name,promotion,freeTm,fstDayMon,thenDayMon,maxMon,isMaxMon,isForBuss,isMutiTm,Status,RateOneID,calWithFirstPeriod,freeTimeCalType,timePoint,ParkID";
        /// <summary>
        /// ModelParameters sends a null RateOneID as '', and NULLIF turns that '' back into SQL
        /// NULL, so a rate without a cloud id stores NULL rather than an empty string.
        /// </summary>
        private const string Values = "@name,@promotion,@freeTm,@fstDayMon,@thenDayMon,@maxMon,@isMaxMon,@isForBuss,@isMutiTm,@Status,NULLIF(@RateOneID,''),@calWithFirstPeriod,@freeTimeCalType,@timePoint,@ParkID";
        /// <summary>
        /// id and RateOneID are left out: the upsert then leaves RateOneID as stored, and Update
        /// appends RateOneID itself.
        /// </summary>
        private const string SetList = "name=@name,promotion=@promotion,freeTm=@freeTm,fstDayMon=@fstDayMon,thenDayMon=@thenDayMon,maxMon=@maxMon,isMaxMon=@isMaxMon,isForBuss=@isForBuss,isMutiTm=@isMutiTm,Status=@Status,calWithFirstPeriod=@calWithFirstPeriod,freeTimeCalType=@freeTimeCalType,timePoint=@timePoint,ParkID=@ParkID";

        public RateInfoList1SqlHandle()
        { }

        #region  BasicMethod

        /// <summary>
        /// 是否存在该名称的费率
        /// </summary>
        public bool Exists(string name)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from RateInfoList1 where name=@name");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            // name is bound as given, without the null-to-empty step used elsewhere in this class.
            parameters[0].Value = name;
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 根据云端规则ID（RateOneID）查询一级费率的本地Id，无则为0
        /// </summary>
        public int GetModelRateOneID(string nml_rateId)
        {
            StringBuilder strSql = new StringBuilder();
            // limit 1 returns a single local id even if several rows carry the same RateOneID; no
            // row gives 0.
            strSql.Append("select id from RateInfoList1 where RateOneID=@RateOneID limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@RateOneID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = nml_rateId;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 根据云端规则ID（RateOneID）查询一级特殊费率的本地Id，无则为0
        /// </summary>
        public int GetModelSpecialRateOneID(string nml_rateId)
        {
            StringBuilder strSql = new StringBuilder();
            // Same lookup, but against SpecialRateInfoOne, so the id belongs to that table, not to
            // RateInfoList1.
            strSql.Append("select id from SpecialRateInfoOne where RateOneID=@RateOneID limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@RateOneID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = nml_rateId;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 增加一条数据，返回新增的Id
        /// </summary>
        public int Add(PMS.Model.businessSetting.RateInfoList1 model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into RateInfoList1(" + Columns + ")");
            strSql.Append(" values (" + Values + ");");
            // LAST_INSERT_ID in the same batch returns the auto id just assigned by the insert.
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 云端下发一级费率：与 RateInfoList1_ADD_Cloud_Tao_WBM 相同（按 RateOneID 新增或更新）
        /// </summary>
        public int RateInfoList1_ADD_Cloud_Tao(PMS.Model.businessSetting.RateInfoList1 model)
        {
            // A plain alias, so both names behave the same.
            return RateInfoList1_ADD_Cloud_Tao_WBM(model);
        }

        /// <summary>
        /// 云端下发一级费率：RateOneID 已有则更新该条（含 Status、ParkID），否则新增；
        /// 返回该费率的本地Id（失败为0）
        /// </summary>
        public int RateInfoList1_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.RateInfoList1 model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into RateInfoList1(" + Columns + ")");
            strSql.Append(" values (" + Values + ")");
            // On a duplicate key, id=LAST_INSERT_ID(id) leaves id unchanged but makes MySQL
            // remember the existing row's id, so the following select returns it. Without it, the
            // update path would not return this row's id. Example: overwriting row 7 returns 7,
            // and a fresh insert returns the new auto id.
            strSql.Append(" on duplicate key update " + SetList + ",id=LAST_INSERT_ID(id);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.RateInfoList1 model)
        {
            StringBuilder strSql = new StringBuilder();
            // RateOneID is written here because SetList omits it, and an empty value becomes NULL
            // through NULLIF; the where clause takes model.id, the last parameter.
            strSql.Append("update RateInfoList1 set " + SetList + ",RateOneID=NULLIF(@RateOneID,'')");
            strSql.Append(" where id=@id");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 删除一级费率及其二级时段，返回删除的行数
        /// </summary>
        public int Delete(int id)
        {
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // Each statement gets its own parameter array rather than sharing one MySqlParameter
            // instance.
            MySqlParameter[] p2 = { new MySqlParameter("@id", MySqlDbType.Int32) { Value = id } };
            MySqlParameter[] p1 = { new MySqlParameter("@id", MySqlDbType.Int32) { Value = id } };
            // The RateInfoList2 rows go first, so the parent is never removed while its periods
            // remain; both statements are handed to ExecuteSqlTran together.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from RateInfoList2 where rate1_id=@id", p2));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from RateInfoList1 where id=@id", p1));
            // The result is whatever total ExecuteSqlTran reports for both statements; if it sums
            // affected rows, a rate with three periods counts as 4.
            return DbHelperMySQL.ExecuteSqlTran(sqlList);
        }

        /// <summary>
        /// 获得全部一级费率（表名 RateInfoList1）
        /// </summary>
        public DataSet GetList()
        {
            DataSet ds = DbHelperMySQL.Query("select * from RateInfoList1 order by id");
            ds.Tables[0].TableName = "RateInfoList1";
            return ds;
        }

        /// <summary>
        /// 获取车场可用的一级费率（ParkID 可为逗号分隔的多个车场，空为全部；Status 为0的不取）
        /// </summary>
        public DataSet GetListByParkID(string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            // Rates with Status 0 are never returned, whatever the park filter.
            strSql.Append("select * from RateInfoList1 where Status<>0");
            // Both the list and the row's ParkID are wrapped in commas so only whole entries
            // match. With ParkID "1,12", a row holding "12" matches because ",1,12," contains
            // ",12,", while a row holding "2" does not. ltrim drops leading spaces from the stored
            // value, and a NULL stored ParkID passes only when the filter is empty or null.
            strSql.Append(" and (IFNULL(@ParkID,'')='' or instr(concat(',',@ParkID,','),concat(',',ltrim(ParkID),','))>0)");
            strSql.Append(" order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 500)};
            parameters[0].Value = ParkID;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "RateInfoList1";
            return ds;
        }

        /// <summary>
        /// 按名称获取一级费率Id，无则为0
        /// </summary>
        public int GetId(string name)
        {
            StringBuilder strSql = new StringBuilder();
            // order by id with limit 1 returns the lowest id when several rates share a name.
            strSql.Append("select id from RateInfoList1 where name=@name order by id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按Id获取一级费率名称，无则为空串
        /// </summary>
        public string GetName(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select name from RateInfoList1 where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            // A missing row gives an empty string rather than null.
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 得到一个对象实体，无则为 null
        /// </summary>
        public PMS.Model.businessSetting.RateInfoList1 GetModel(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from RateInfoList1 where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获取当前最大的一级费率Id（无数据为 "0"）
        /// </summary>
        public string GetTopId()
        {
            // ifnull turns an empty table's NULL maximum into 0, and a missing result also maps to
            // "0", so callers get numeric text either way.
            object obj = DbHelperMySQL.GetSingle("select ifnull(max(id),0) from RateInfoList1");
            return obj == null ? "0" : obj.ToString();
        }

        /// <summary>
        /// 二级费率页面用：json 为一级费率Id，返回该一级费率行（表名 RateInfoList1）
        /// </summary>
        public DataSet GetListSecRate(string json)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from RateInfoList1 where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.VarChar, 50)};
            parameters[0].Value = json;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "RateInfoList1";
            return ds;
        }

        #endregion  BasicMethod

        /// <summary>
        /// 行转实体
        /// </summary>
        private static PMS.Model.businessSetting.RateInfoList1 DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.RateInfoList1 model = new PMS.Model.businessSetting.RateInfoList1();
            // Fields are read by column name from select *, so the table must keep these names; a
            // NULL number becomes 0 and NULL text stays null.
            model.id = ToInt(row["id"]);
            model.name = ToStr(row["name"]);
            model.promotion = ToFloat(row["promotion"]);
            model.freeTm = ToInt(row["freeTm"]);
            model.fstDayMon = ToFloat(row["fstDayMon"]);
            model.thenDayMon = ToFloat(row["thenDayMon"]);
            model.maxMon = ToFloat(row["maxMon"]);
            model.isMaxMon = ToInt(row["isMaxMon"]);
            model.isForBuss = ToInt(row["isForBuss"]);
            model.isMutiTm = ToInt(row["isMutiTm"]);
            model.Status = ToInt(row["Status"]);
            // A NULL RateOneID reads back as null. ModelParameters then sends it as '', and NULLIF
            // stores NULL again, so a load-and-save round trip keeps it unset.
            model.RateOneID = ToStr(row["RateOneID"]);
            model.calWithFirstPeriod = ToInt(row["calWithFirstPeriod"]);
            model.freeTimeCalType = ToInt(row["freeTimeCalType"]);
            model.timePoint = ToStr(row["timePoint"]);
            model.ParkID = ToStr(row["ParkID"]);
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.RateInfoList1 model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@promotion", MySqlDbType.Float),
                    new MySqlParameter("@freeTm", MySqlDbType.Int32),
                    new MySqlParameter("@fstDayMon", MySqlDbType.Float),
                    new MySqlParameter("@thenDayMon", MySqlDbType.Float),
                    new MySqlParameter("@maxMon", MySqlDbType.Float),
                    new MySqlParameter("@isMaxMon", MySqlDbType.Int32),
                    new MySqlParameter("@isForBuss", MySqlDbType.Int32),
                    new MySqlParameter("@isMutiTm", MySqlDbType.Int32),
                    new MySqlParameter("@Status", MySqlDbType.Int32),
                    new MySqlParameter("@RateOneID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@calWithFirstPeriod", MySqlDbType.Int32),
                    new MySqlParameter("@freeTimeCalType", MySqlDbType.Int32),
                    new MySqlParameter("@timePoint", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.promotion;
            parameters[2].Value = model.freeTm;
            parameters[3].Value = model.fstDayMon;
            parameters[4].Value = model.thenDayMon;
            parameters[5].Value = model.maxMon;
            parameters[6].Value = model.isMaxMon;
            parameters[7].Value = model.isForBuss;
            parameters[8].Value = model.isMutiTm;
            parameters[9].Value = model.Status;
            // name and RateOneID turn null into '', while timePoint and ParkID below are sent as
            // NULL, so those two columns keep NULL for a null model field.
            parameters[10].Value = model.RateOneID ?? "";
            parameters[11].Value = model.calWithFirstPeriod;
            parameters[12].Value = model.freeTimeCalType;
            parameters[13].Value = (object)model.timePoint ?? DBNull.Value;
            parameters[14].Value = (object)model.ParkID ?? DBNull.Value;
            parameters[15].Value = model.id;
            return parameters;
        }

        private static int ToInt(object o)
        {
            // null, DBNull and empty text all count as 0; any other text must parse as an integer,
            // or Convert.ToInt32 throws.
            return o == null || o == DBNull.Value || o.ToString() == "" ? 0 : Convert.ToInt32(o);
        }

        private static float ToFloat(object o)
        {
            // Same rule as ToInt, giving 0f for null, DBNull or empty text.
            return o == null || o == DBNull.Value || o.ToString() == "" ? 0f : Convert.ToSingle(o);
        }

        private static string ToStr(object o)
        {
            // Unlike the numeric converters, a database NULL becomes null here, not an empty
            // string or a default value.
            return o == null || o == DBNull.Value ? null : o.ToString();
        }
    }
}
