/*
 * Stores merchants in TradeCompany and changes their money and reel counts with single UPDATE
 * statements. Add writes every field from the model, while Update changes only the profile
 * columns. AddTradeCompanyMon, PayTradeCompanyMon and AddDiscountReel adjust amounts in place by
 * merchant code, so the arithmetic happens in the database rather than on a value read earlier.
 * PayTradeCompanyMon folds its balance check into the WHERE clause, and each of these methods
 * reports its outcome through the affected row count.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：商户 TradeCompany（余额 leftMon = 累计充值 allAddMon - 累计消费 allPayMon）
    /// </summary>
    public class TradeCompanySqlHandle : IDAL.businessSetting.ITradeCompanySqlHandle
    {
        /// <summary>
        /// Select list for GetList and GetModel; GetModel reads each of these ten names.
        /// </summary>
        private const string Columns = "id,code,name,phone,address,getDiscount,allAddMon,allPayMon,leftMon,discountReel";

        public TradeCompanySqlHandle()
        { }

        /// <summary>
        /// 是否存在该商户编号
        /// </summary>
        public bool Exists(string code)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@code", MySqlDbType.VarChar, 50)};
            parameters[0].Value = code ?? "";
            // Checks the merchant code only; Add itself does not look for an existing code.
            return DbHelperMySQL.Exists("select count(1) from TradeCompany where code=@code", parameters);
        }

        /// <summary>
        /// 增加一个商户（含初始金额与卷数），返回新记录编号
        /// </summary>
        public int Add(PMS.Model.businessSetting.TradeCompany model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into TradeCompany(code,name,phone,address,getDiscount,allAddMon,allPayMon,leftMon,discountReel)");
            // allAddMon, allPayMon, leftMon and discountReel are inserted exactly as the model
            // holds them, so a new merchant starts with whatever amounts the caller supplies.
            strSql.Append(" values (@code,@name,@phone,@address,@getDiscount,@allAddMon,@allPayMon,@leftMon,@discountReel);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按编号 id 更新商户资料（编号、名称、电话、地址、折扣；金额与卷数只经充值/消费/领券变动），返回影响行数
        /// </summary>
        public int Update(PMS.Model.businessSetting.TradeCompany model)
        {
            StringBuilder strSql = new StringBuilder();
            // The money and reel columns are left out, so a model read earlier cannot overwrite
            // amounts changed since by the methods below. code itself can change here because the
            // row is found by id.
            strSql.Append("update TradeCompany set code=@code,name=@name,phone=@phone,address=@address,getDiscount=@getDiscount where id=@id");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 删除一个商户，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql("delete from TradeCompany where id=@id", parameters);
        }

        /// <summary>
        /// 按商户编号得到一个对象实体，无时为 null
        /// </summary>
        public PMS.Model.businessSetting.TradeCompany GetModel(string code)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@code", MySqlDbType.VarChar, 50)};
            parameters[0].Value = code ?? "";
            // A missing code returns null. The decimal and int columns go through Convert, which
            // rejects DBNull, so they must hold values.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from TradeCompany where code=@code limit 1", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.businessSetting.TradeCompany model = new PMS.Model.businessSetting.TradeCompany();
            model.id = Convert.ToInt32(row["id"]);
            model.code = row["code"].ToString();
            model.name = row["name"].ToString();
            model.phone = row["phone"].ToString();
            model.address = row["address"].ToString();
            model.getDiscount = Convert.ToDecimal(row["getDiscount"]);
            model.allAddMon = Convert.ToDecimal(row["allAddMon"]);
            model.allPayMon = Convert.ToDecimal(row["allPayMon"]);
            model.leftMon = Convert.ToDecimal(row["leftMon"]);
            model.discountReel = Convert.ToInt32(row["discountReel"]);
            return model;
        }

        /// <summary>
        /// 获得数据列表（strWhere 接在 where 后，空为全部）（表名 TradeCompany）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // strWhere is passed on unchanged and goes into the SQL text as written.
            return GetList(0, strWhere, "");
        }

        /// <summary>
        /// 获得全部商户（表名 TradeCompany）
        /// </summary>
        public DataSet GetList()
        {
            return GetList(0, "", "");
        }

        /// <summary>
        /// 获得前几行数据（Top 不大于 0 为全部）（表名 TradeCompany）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from TradeCompany");
            if (!string.IsNullOrEmpty(strWhere))
            {
                // strWhere and filedOrder are placed into the SQL as written. With both empty and
                // Top 0, the result is every merchant in id order.
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "id" : filedOrder));
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "TradeCompany";
            return ds;
        }

        /// <summary>
        /// 商户充值：累计充值与余额各加 money，返回影响行数（无此商户为 0）
        /// </summary>
        public int AddTradeCompanyMon(string code, decimal money)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@code", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@money", MySqlDbType.Decimal)};
            parameters[0].Value = code ?? "";
            parameters[1].Value = money;
            // Both totals move by the same money in one statement, so leftMon = allAddMon -
            // allPayMon stays true if it held before. Adding 50 to 100/30/70 gives 150/30/120.
            return DbHelperMySQL.ExecuteSql("update TradeCompany set allAddMon=allAddMon+@money,leftMon=leftMon+@money where code=@code", parameters);
        }

        /// <summary>
        /// 商户消费：余额不少于 money 时累计消费加、余额减 money，返回影响行数（余额不足或无此商户为 0）
        /// </summary>
        public int PayTradeCompanyMon(string code, decimal money)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@code", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@money", MySqlDbType.Decimal)};
            parameters[0].Value = code ?? "";
            parameters[1].Value = money;
            // The balance test sits in the WHERE clause of the same UPDATE, so it is checked
            // against the row as it is updated, not against a value read earlier. With leftMon 70,
            // money 80 matches no row and returns 0. Money 70 leaves leftMon at 0 and raises
            // allPayMon by 70.
            return DbHelperMySQL.ExecuteSql("update TradeCompany set allPayMon=allPayMon+@money,leftMon=leftMon-@money where code=@code and leftMon>=@money", parameters);
        }

        /// <summary>
        /// 商户领取优惠券卷：卷数加 discountReel，返回影响行数
        /// </summary>
        public int AddDiscountReel(string code, int discountReel)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@code", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@discountReel", MySqlDbType.Int32)};
            parameters[0].Value = code ?? "";
            parameters[1].Value = discountReel;
            // The count is added as given, so a negative discountReel lowers it.
            return DbHelperMySQL.ExecuteSql("update TradeCompany set discountReel=discountReel+@discountReel where code=@code", parameters);
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.TradeCompany model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@code", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@phone", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@address", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@getDiscount", MySqlDbType.Decimal),
                    new MySqlParameter("@allAddMon", MySqlDbType.Decimal),
                    new MySqlParameter("@allPayMon", MySqlDbType.Decimal),
                    new MySqlParameter("@leftMon", MySqlDbType.Decimal),
                    new MySqlParameter("@discountReel", MySqlDbType.Int32),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.code ?? "";
            parameters[1].Value = model.name ?? "";
            parameters[2].Value = model.phone ?? "";
            parameters[3].Value = model.address ?? "";
            parameters[4].Value = model.getDiscount;
            parameters[5].Value = model.allAddMon;
            parameters[6].Value = model.allPayMon;
            parameters[7].Value = model.leftMon;
            parameters[8].Value = model.discountReel;
            parameters[9].Value = model.id;
            return parameters;
        }
    }
}
