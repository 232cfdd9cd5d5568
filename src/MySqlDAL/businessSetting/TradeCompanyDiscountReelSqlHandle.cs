/*
 * Adds and deletes rows of TradeCompanyDiscountReel through parameterized DbHelperMySQL calls.
 * Each row records a merchant code, a reel code, a reel count and the cashier. Add fills in the
 * current server time when no time is given.
 */
using System;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：商户优惠券卷 TradeCompanyDiscountReel
    /// </summary>
    public class TradeCompanyDiscountReelSqlHandle : IDAL.businessSetting.ITradeCompanyDiscountReelSqlHandle
    {
        public TradeCompanyDiscountReelSqlHandle()
        { }

        /// <summary>
        /// 增加一卷（时间未设置时取当前时间），返回新记录编号
        /// </summary>
        public int Add(PMS.Model.businessSetting.TradeCompanyDiscountReel model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into TradeCompanyDiscountReel(code,drCode,reelNum,cashierCode,addTm)");
            // ifnull supplies now() when addTm arrives as DBNull. The trailing select returns the
            // auto-increment id of this insert, read back through GetSingle.
            strSql.Append(" values (@code,@drCode,@reelNum,@cashierCode,ifnull(@addTm,now()));");
            strSql.Append("select LAST_INSERT_ID();");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@code", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@drCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@reelNum", MySqlDbType.Int32),
                    new MySqlParameter("@cashierCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@addTm", MySqlDbType.DateTime)};
            parameters[0].Value = model.code ?? "";
            parameters[1].Value = model.drCode ?? "";
            // reelNum is stored as given; nothing here changes the discountReel count kept in
            // TradeCompany.
            parameters[2].Value = model.reelNum;
            parameters[3].Value = model.cashierCode ?? "";
            parameters[4].Value = model.addTm.HasValue ? (object)model.addTm.Value : DBNull.Value;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 删除编号为 id 且券卷编号为 drCode 的一卷，返回影响行数
        /// </summary>
        public int Delete(int id, string drCode)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32),
                    new MySqlParameter("@drCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = id;
            parameters[1].Value = drCode ?? "";
            // Both id and drCode must match, so an id paired with another reel's code deletes
            // nothing and returns 0. A null drCode is sent as '' and so matches only rows with an
            // empty code.
            return DbHelperMySQL.ExecuteSql("delete from TradeCompanyDiscountReel where id=@id and drCode=@drCode", parameters);
        }
    }
}
