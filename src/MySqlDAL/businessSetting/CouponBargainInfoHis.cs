/*
 * Reads and writes the CouponBargainInfoHis table, with serialNum as the lookup key for the
 * existence check, update, delete and single-row read, while the insert returns the
 * database-assigned id. Insert and update share ModelParameters, which fills the same sixteen
 * named parameters, so a column change must be made in the insert, the update, the Columns list,
 * the row mapping and that builder together. GetModel maps one row back to the model, and GetList
 * runs a caller-built filter ordered by id unless told otherwise.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：优惠券交易历史记录 CouponBargainInfoHis（每个流水号 serialNum 一条）
    /// </summary>
    public class CouponBargainInfoHis : IDAL.businessSetting.ICouponBargainInfoHis
    {
        /// <summary>
        /// Sets the column order of the DataSet that GetList returns; GetModel reads columns by
        /// name, so order does not matter there.
        /// </summary>
        private const string Columns = "id,serialNum,tckCode,name,AddMonId,Vipcardid,CouponId,CouponNum,DealTime,Price,TotalMoney,StatTag,AddMsg1,AddMsg2,AddMsg3,AddMsg4,AddMsg5";

        public CouponBargainInfoHis()
        { }

        /// <summary>
        /// 是否存在该流水号的记录
        /// </summary>
        public bool Exists(string serialNum)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@serialNum", MySqlDbType.VarChar, 100)};
            // A null serialNum is sent as an empty string, so Exists(null) checks for rows whose
            // serialNum is empty.
            parameters[0].Value = serialNum ?? "";
            return DbHelperMySQL.Exists("select count(1) from CouponBargainInfoHis where serialNum=@serialNum", parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新记录编号
        /// </summary>
        public int Add(PMS.Model.businessSetting.CouponBargainInfoHis model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into CouponBargainInfoHis(serialNum,tckCode,name,AddMonId,Vipcardid,CouponId,CouponNum,DealTime,Price,TotalMoney,StatTag,AddMsg1,AddMsg2,AddMsg3,AddMsg4,AddMsg5)");
            strSql.Append(" values (@serialNum,@tckCode,@name,@AddMonId,@Vipcardid,@CouponId,@CouponNum,@DealTime,@Price,@TotalMoney,@StatTag,@AddMsg1,@AddMsg2,@AddMsg3,@AddMsg4,@AddMsg5);");
            // The insert and the id query run as one batch through GetSingle, so LAST_INSERT_ID
            // reads the id created by this insert; id is left out of the column list and assigned
            // by the database.
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            // A null scalar gives 0, which is not a valid auto-increment id.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按流水号更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.CouponBargainInfoHis model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update CouponBargainInfoHis set tckCode=@tckCode,name=@name,AddMonId=@AddMonId,Vipcardid=@Vipcardid,CouponId=@CouponId,CouponNum=@CouponNum,");
            strSql.Append("DealTime=@DealTime,Price=@Price,TotalMoney=@TotalMoney,StatTag=@StatTag,AddMsg1=@AddMsg1,AddMsg2=@AddMsg2,AddMsg3=@AddMsg3,AddMsg4=@AddMsg4,AddMsg5=@AddMsg5");
            // Every row with this serialNum is overwritten with the model's values; id is never
            // changed, and false means no row was reported as affected.
            strSql.Append(" where serialNum=@serialNum");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 按流水号删除
        /// </summary>
        public bool Delete(string serialNum)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@serialNum", MySqlDbType.VarChar, 100)};
            // As in Exists, null matches rows with an empty serialNum; every matching row is
            // deleted, and true means at least one was.
            parameters[0].Value = serialNum ?? "";
            return DbHelperMySQL.ExecuteSql("delete from CouponBargainInfoHis where serialNum=@serialNum", parameters) > 0;
        }

        /// <summary>
        /// 按流水号得到一个对象实体，无时为 null
        /// </summary>
        public PMS.Model.businessSetting.CouponBargainInfoHis GetModel(string serialNum)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@serialNum", MySqlDbType.VarChar, 100)};
            parameters[0].Value = serialNum ?? "";
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from CouponBargainInfoHis where serialNum=@serialNum limit 1", parameters);
            // With several rows for one serialNum only the first one the server returns is mapped,
            // as no order by is given.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.businessSetting.CouponBargainInfoHis model = new PMS.Model.businessSetting.CouponBargainInfoHis();
            model.id = Convert.ToInt32(row["id"]);
            model.serialNum = row["serialNum"].ToString();
            model.tckCode = row["tckCode"].ToString();
            model.name = row["name"].ToString();
            // Numeric columns are converted without a DBNull check, so a null in id, AddMonId,
            // CouponId, CouponNum, Price, TotalMoney or StatTag makes Convert throw; string
            // columns turn DBNull into an empty string.
            model.AddMonId = Convert.ToInt32(row["AddMonId"]);
            model.Vipcardid = row["Vipcardid"].ToString();
            model.CouponId = Convert.ToInt32(row["CouponId"]);
            model.CouponNum = Convert.ToInt32(row["CouponNum"]);
            // DateTime.MinValue marks no date: a database null reads back as MinValue and
            // ModelParameters writes MinValue as null, so the null survives a read and write.
            model.DealTime = row["DealTime"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["DealTime"]);
            model.Price = Convert.ToDecimal(row["Price"]);
            model.TotalMoney = Convert.ToDecimal(row["TotalMoney"]);
            model.StatTag = Convert.ToInt32(row["StatTag"]);
            model.AddMsg1 = row["AddMsg1"].ToString();
            model.AddMsg2 = row["AddMsg2"].ToString();
            model.AddMsg3 = row["AddMsg3"].ToString();
            model.AddMsg4 = row["AddMsg4"].ToString();
            model.AddMsg5 = row["AddMsg5"].ToString();
            return model;
        }

        /// <summary>
        /// 获得数据列表（strWhere 接在 where 后，空为全部）（表名 CouponBargainInfoHis）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // Top 0 and an empty order mean every matching row, ordered by id.
            return GetList(0, strWhere, "");
        }

        /// <summary>
        /// 获得前几行数据（Top 不大于 0 为全部）（表名 CouponBargainInfoHis）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from CouponBargainInfoHis");
            // Only null or empty strWhere is skipped, unlike CardsDalHelper.SelectSql, which also
            // skips whitespace-only text.
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "id" : filedOrder));
            if (Top > 0)
            {
                // Example: GetList(10, "StatTag=1", "DealTime desc") builds select ... from
                // CouponBargainInfoHis where StatTag=1 order by DealTime desc limit 10.
                strSql.Append(" limit " + Top);
            }
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            // Renaming the first table lets callers reach it as ds.Tables["CouponBargainInfoHis"].
            ds.Tables[0].TableName = "CouponBargainInfoHis";
            return ds;
        }

        /// <summary>
        /// Builds a fresh array on each call; indices 0 to 15 must stay aligned with the
        /// declarations above, and both the insert and the update reference all sixteen names,
        /// serialNum in the update's where clause.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.CouponBargainInfoHis model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@serialNum", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@tckCode", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@AddMonId", MySqlDbType.Int32),
                    new MySqlParameter("@Vipcardid", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@CouponId", MySqlDbType.Int32),
                    new MySqlParameter("@CouponNum", MySqlDbType.Int32),
                    new MySqlParameter("@DealTime", MySqlDbType.DateTime),
                    new MySqlParameter("@Price", MySqlDbType.Decimal),
                    new MySqlParameter("@TotalMoney", MySqlDbType.Decimal),
                    new MySqlParameter("@StatTag", MySqlDbType.Int32),
                    new MySqlParameter("@AddMsg1", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@AddMsg2", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@AddMsg3", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@AddMsg4", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@AddMsg5", MySqlDbType.VarChar, 100)};
            // Null strings are stored as empty strings, so a read cannot tell a null model field
            // from an empty one.
            parameters[0].Value = model.serialNum ?? "";
            parameters[1].Value = model.tckCode ?? "";
            parameters[2].Value = model.name ?? "";
            parameters[3].Value = model.AddMonId;
            parameters[4].Value = model.Vipcardid ?? "";
            parameters[5].Value = model.CouponId;
            parameters[6].Value = model.CouponNum;
            parameters[7].Value = model.DealTime == DateTime.MinValue ? (object)DBNull.Value : model.DealTime;
            parameters[8].Value = model.Price;
            parameters[9].Value = model.TotalMoney;
            parameters[10].Value = model.StatTag;
            parameters[11].Value = model.AddMsg1 ?? "";
            parameters[12].Value = model.AddMsg2 ?? "";
            parameters[13].Value = model.AddMsg3 ?? "";
            parameters[14].Value = model.AddMsg4 ?? "";
            parameters[15].Value = model.AddMsg5 ?? "";
            return parameters;
        }
    }
}
