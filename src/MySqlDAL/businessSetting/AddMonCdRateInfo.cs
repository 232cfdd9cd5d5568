/*
 * Stores the pricing segments of stored-value card types in AddMonCdRateInfo. Each segment charges
 * payMon for a parking time from bgnTm to endTm minutes, and the class looks up the segment that
 * covers a given time. Single-row reads go through FirstModel, which runs the query and maps only
 * its first row with DataRowToModel, while writes bind through ModelParameters. Ids can be chosen
 * by the caller, for example from GetMaxId, or left to the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：储值卡类型费率段 AddMonCdRateInfo（停车时长在 [bgnTm, endTm] 分钟内收 payMon）
    /// </summary>
    public class AddMonCdRateInfo : IDAL.businessSetting.IAddMonCdRateInfo
    {
        /// <summary>
        /// Every select here uses this list, which matches the names DataRowToModel reads.
        /// </summary>
        private const string Columns = "id,AddMonKdID,bgnTm,endTm,payMon";

        public AddMonCdRateInfo()
        { }

        /// <summary>
        /// 得到最大ID（下一个可用 id：max(id)+1，无数据时为 1）
        /// </summary>
        public int GetMaxId()
        {
            // With ids 3 and 7 this returns 8. On an empty table max is NULL, ifnull makes it 0,
            // and the result is 1. The number is computed, not reserved.
            object obj = DbHelperMySQL.GetSingle("select ifnull(max(id),0)+1 from AddMonCdRateInfo");
            return obj == null ? 1 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.Exists("select count(1) from AddMonCdRateInfo where id=@id", parameters);
        }

        /// <summary>
        /// 增加一条数据（id 大于 0 时用该 id，否则自动编号），返回记录的 id
        /// </summary>
        public int Add(PMS.Model.businessSetting.AddMonCdRateInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into AddMonCdRateInfo(id,AddMonKdID,bgnTm,endTm,payMon)");
            // A positive id is inserted as given. Otherwise NULL is inserted so that the database
            // assigns the id.
            strSql.Append(" values (if(@id>0,@id,null),@AddMonKdID,@bgnTm,@endTm,@payMon);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            // LAST_INSERT_ID reports only ids the database generated, so when the caller supplied
            // the id, that id is returned instead.
            if (model.id > 0)
            {
                return model.id;
            }
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.AddMonCdRateInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // All four value columns are overwritten and id only selects the row; an unknown id
            // gives false.
            strSql.Append("update AddMonCdRateInfo set AddMonKdID=@AddMonKdID,bgnTm=@bgnTm,endTm=@endTm,payMon=@payMon where id=@id");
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
            return DbHelperMySQL.ExecuteSql("delete from AddMonCdRateInfo where id=@id", parameters) > 0;
        }

        /// <summary>
        /// 批量删除数据，idlist 为逗号分隔的 id（非数字项忽略）
        /// </summary>
        public bool DeleteList(string idlist)
        {
            List<string> names = new List<string>();
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            foreach (string item in (idlist ?? "").Split(','))
            {
                int id;
                // Spaces and single quotes around each item are stripped, so "1, '2',x" binds
                // @id0=1 and @id1=2 and skips x. Each id becomes its own parameter instead of
                // being joined into the SQL text.
                if (int.TryParse(item.Trim().Trim('\''), out id))
                {
                    string name = "@id" + parameters.Count;
                    names.Add(name);
                    MySqlParameter parameter = new MySqlParameter(name, MySqlDbType.Int32);
                    parameter.Value = id;
                    parameters.Add(parameter);
                }
            }
            // With no usable id, no query runs and the method returns false.
            if (names.Count == 0)
            {
                return false;
            }
            // Only the generated parameter names are placed in the SQL, and the values stay bound.
            // Returns true when at least one row was deleted.
            string strSql = "delete from AddMonCdRateInfo where id in (" + string.Join(",", names) + ")";
            return DbHelperMySQL.ExecuteSql(strSql, parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 得到一个对象实体，无此记录时为 null
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdRateInfo GetModel(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return FirstModel("select " + Columns + " from AddMonCdRateInfo where id=@id", parameters);
        }

        /// <summary>
        /// 获得某储值卡类型的全部费率段，按开始时长排序
        /// </summary>
        public DataSet GetList(string AddMonKdID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@AddMonKdID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = AddMonKdID ?? "";
            // Sorting by bgnTm and then id lists the segments in time order, with a fixed order
            // for segments that start at the same minute.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from AddMonCdRateInfo where AddMonKdID=@AddMonKdID order by bgnTm,id", parameters);
            ds.Tables[0].TableName = "AddMonCdRateInfo";
            return ds;
        }

        /// <summary>
        /// 按停车时长 InTm（分钟）取费率段：bgnTm &lt;= InTm &lt;= endTm，多段命中时取开始最早的一段；无则 null
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdRateInfo GetRateByInTm(string AddMonKdID, int InTm)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@AddMonKdID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@InTm", MySqlDbType.Int32)};
            parameters[0].Value = AddMonKdID ?? "";
            parameters[1].Value = InTm;
            // Both bounds are inclusive. For example, segments 0–30 and 30–60 both contain InTm
            // 30, and ordering by bgnTm picks 0–30. InTm 90 with no covering segment gives null.
            return FirstModel("select " + Columns + " from AddMonCdRateInfo where AddMonKdID=@AddMonKdID and bgnTm<=@InTm and endTm>=@InTm order by bgnTm,id limit 1", parameters);
        }

        /// <summary>
        /// 按开始、结束时长取该类型的费率段（精确匹配）；无则 null
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdRateInfo GetRateByBgnAndEnd(string AddMonKdID, int bgn, int end)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@AddMonKdID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@bgn", MySqlDbType.Int32),
                    new MySqlParameter("@end", MySqlDbType.Int32)};
            parameters[0].Value = AddMonKdID ?? "";
            parameters[1].Value = bgn;
            parameters[2].Value = end;
            // Both ends must match exactly; when several segments share them, the one with the
            // lowest id is returned.
            return FirstModel("select " + Columns + " from AddMonCdRateInfo where AddMonKdID=@AddMonKdID and bgnTm=@bgn and endTm=@end order by id limit 1", parameters);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdRateInfo DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.AddMonCdRateInfo model = new PMS.Model.businessSetting.AddMonCdRateInfo();
            // Reads each field by name, so the row must carry the five names in Columns.
            model.id = parkCharges.RecordsDalHelper.ReadInt(row, "id");
            model.AddMonKdID = parkCharges.RecordsDalHelper.ReadInt(row, "AddMonKdID");
            model.bgnTm = parkCharges.RecordsDalHelper.ReadInt(row, "bgnTm");
            model.endTm = parkCharges.RecordsDalHelper.ReadInt(row, "endTm");
            model.payMon = parkCharges.RecordsDalHelper.ReadDecimal(row, "payMon");
            return model;
        }

        /// <summary>
        /// Runs the query and maps only the first row, returning null on an empty result. GetModel
        /// and both rate lookups rely on it.
        /// </summary>
        private PMS.Model.businessSetting.AddMonCdRateInfo FirstModel(string strSql, MySqlParameter[] parameters)
        {
            DataSet ds = DbHelperMySQL.Query(strSql, parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Binds id as well, so that Add can choose between the given id and database numbering and
        /// Update can find its row.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.AddMonCdRateInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32),
                    new MySqlParameter("@AddMonKdID", MySqlDbType.Int32),
                    new MySqlParameter("@bgnTm", MySqlDbType.Int32),
                    new MySqlParameter("@endTm", MySqlDbType.Int32),
                    new MySqlParameter("@payMon", MySqlDbType.Decimal)};
            parameters[0].Value = model.id;
            parameters[1].Value = model.AddMonKdID;
            parameters[2].Value = model.bgnTm;
            parameters[3].Value = model.endTm;
            parameters[4].Value = model.payMon;
            return parameters;
        }
    }
}
