/*
 * Keeps coupon transactions in CouponBargainInfoTemp as rows with handleSta 0 until UpdateById
 * sets it to 1. AddCoupon first tries to fold a new entry into an existing unhandled row with the
 * same serialNum and CouponId, and otherwise falls back to AddTwo, which Add also uses, to insert
 * a new row; both build their parameters with ModelParameters. Rows are read back by AddMonId or
 * by a caller-built filter, and removed one at a time with DeleteById.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：优惠券交易临时记录 CouponBargainInfoTemp（handleSta：0 未处理，1 已处理）
    /// </summary>
    public class CouponBargainInfoTemp : IDAL.businessSetting.ICouponBargainInfoTemp
    {
        /// <summary>
        /// Includes handleSta, which the shared parameter builder never sets; inserts fix it at 0.
        /// </summary>
        private const string Columns = "id,serialNum,tckCode,name,AddMonId,Vipcardid,CouponId,CouponNum,DealTime,Price,TotalMoney,StatTag,AddMsg1,AddMsg2,AddMsg3,AddMsg4,AddMsg5,handleSta";

        public CouponBargainInfoTemp()
        { }

        /// <summary>
        /// 添加优惠券操作：同一流水号 serialNum、同一优惠券类型 CouponId 已有未处理记录时，
        /// 累加优惠次数 CouponNum 与总金额 TotalMoney 并更新交易时间；否则新增一条。返回该记录编号
        /// </summary>
        public int AddCoupon(PMS.Model.businessSetting.CouponBargainInfoTemp model)
        {
            StringBuilder updSql = new StringBuilder();
            // id=LAST_INSERT_ID(id) leaves id unchanged but records it as the connection's last
            // insert id, which is how the following select learns which row was updated.
            updSql.Append("update CouponBargainInfoTemp set CouponNum=CouponNum+@CouponNum,TotalMoney=TotalMoney+@TotalMoney,DealTime=@DealTime,id=LAST_INSERT_ID(id)");
            // MySQL allows order by and limit on a single-table update, so when several unhandled
            // rows match only the one with the lowest id is incremented.
            updSql.Append(" where serialNum=@serialNum and CouponId=@CouponId and handleSta=0 order by id limit 1;");
            // ROW_COUNT() keeps an older insert id from being reported when nothing matched; e.g.
            // a row with CouponNum 2 and TotalMoney 10 plus a model with 1 and 5 becomes 3 and 15,
            // and its id is returned.
            updSql.Append("select if(ROW_COUNT()>0,LAST_INSERT_ID(),0);");
            object obj = DbHelperMySQL.GetSingle(updSql.ToString(), ModelParameters(model));
            int id = obj == null ? 0 : Convert.ToInt32(obj);
            // Zero means no unhandled row matched or the scalar was null, so a new row is
            // inserted; on a merge, name, Price and the other fields of the existing row keep
            // their stored values.
            if (id > 0)
            {
                return id;
            }
            return AddTwo(model);
        }

        /// <summary>
        /// 第二次添加操作：把优惠券明细作为单独一条记录写入（未处理），返回新记录编号
        /// </summary>
        public int AddTwo(PMS.Model.businessSetting.CouponBargainInfoTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into CouponBargainInfoTemp(serialNum,tckCode,name,AddMonId,Vipcardid,CouponId,CouponNum,DealTime,Price,TotalMoney,StatTag,AddMsg1,AddMsg2,AddMsg3,AddMsg4,AddMsg5,handleSta)");
            // handleSta is written as a literal 0, so every insert starts unhandled;
            // LAST_INSERT_ID in the same batch returns the new id.
            strSql.Append(" values (@serialNum,@tckCode,@name,@AddMonId,@Vipcardid,@CouponId,@CouponNum,@DealTime,@Price,@TotalMoney,@StatTag,@AddMsg1,@AddMsg2,@AddMsg3,@AddMsg4,@AddMsg5,0);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 增加一条优惠券交易明细（未处理）
        /// </summary>
        public bool Add(PMS.Model.businessSetting.CouponBargainInfoTemp model)
        {
            // Discards the new id and reports only whether one above 0 came back.
            return AddTwo(model) > 0;
        }

        /// <summary>
        /// 按充值/包月记录编号 AddMonId 获得其全部优惠券交易记录（表名 CouponBargainInfoTemp）
        /// </summary>
        public DataSet GetListByAddMonId(int addMonId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@AddMonId", MySqlDbType.Int32)};
            parameters[0].Value = addMonId;
            // Returns handled and unhandled rows alike, in insertion order.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from CouponBargainInfoTemp where AddMonId=@AddMonId order by id", parameters);
            ds.Tables[0].TableName = "CouponBargainInfoTemp";
            return ds;
        }

        /// <summary>
        /// 按编号删除一条，返回影响行数
        /// </summary>
        public int DeleteById(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Returns 0 when id matches no row; handleSta is not checked, so handled rows are
            // deleted too.
            return DbHelperMySQL.ExecuteSql("delete from CouponBargainInfoTemp where id=@id", parameters);
        }

        /// <summary>
        /// 按编号把处理状态 handleSta 置为 1（已处理），返回影响行数
        /// </summary>
        public int UpdateById(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Once a row is set to 1 it no longer matches AddCoupon's merge condition, so later
            // entries for the same serialNum and CouponId create a new row.
            return DbHelperMySQL.ExecuteSql("update CouponBargainInfoTemp set handleSta=1 where id=@id", parameters);
        }

        /// <summary>
        /// 获得数据列表（strWhere 接在 where 后，空为全部）（表名 CouponBargainInfoTemp）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from CouponBargainInfoTemp");
            // Null or empty strWhere returns the whole table; no row limit or custom order is
            // offered, and results are always ordered by id.
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "CouponBargainInfoTemp";
            return ds;
        }

        /// <summary>
        /// Binds all sixteen fields for both AddTwo and AddCoupon, although AddCoupon's update
        /// references only CouponNum, TotalMoney, DealTime, serialNum and CouponId.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.CouponBargainInfoTemp model)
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
            parameters[0].Value = model.serialNum ?? "";
            parameters[1].Value = model.tckCode ?? "";
            parameters[2].Value = model.name ?? "";
            parameters[3].Value = model.AddMonId;
            parameters[4].Value = model.Vipcardid ?? "";
            parameters[5].Value = model.CouponId;
            parameters[6].Value = model.CouponNum;
            // A MinValue DealTime becomes null, which in AddCoupon also clears the merged row's
            // DealTime.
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
