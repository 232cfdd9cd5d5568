/*
 * Reads and writes two MySQL tables: coupon types in CouponBscInfo and printed coupons in
 * DiscountInfo, linked by DiscountInfo.DiscountRateID = CouponBscInfo.id. Every statement is
 * parameterised through DbHelperMySQL, and null string inputs are bound as empty strings.
 * Coupon-type reads share the Columns list and are mapped by FirstModel. Writes bind through
 * ModelParameters, whose null code, Status, TckCode or ParkID reach SQL as NULL, so ifnull
 * supplies defaults on insert and keeps stored values on update. Printed coupons carry a use
 * counter in AddMsg1, which AddDiscount starts at '0' and UpdateDiscount raises.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：优惠券类型 CouponBscInfo 与打印的优惠券 DiscountInfo。
    /// 本地优惠券 code 为 "0"；APP 生成的优惠券带折扣码 code 与绑定票号 TckCode，Status "0" 可用、"1" 已用、"nouse" 停用
    /// </summary>
    public class CouponBscInfo
    {
        /// <summary>
        /// Every column FirstModel reads by name must be listed here, or the DataRow indexer
        /// throws.
        /// </summary>
        private const string Columns = "id,name,SendCompany,Price,Time,TotalTime,Addmsg2,Addmsg3,Addmsg4,Addmsg5,rateId,code,StartTm,EndTm,IsFreeAll,Status,TckCode,ParkID";
        /// <summary>
        /// Same rule for GetDiscountModel, which reads each of these columns by name.
        /// </summary>
        private const string DiscountColumns = "id,DiscountRateID,DiscountNumber,PrintTm,isUsed,UseTm,Plate,SmTm,AddMsg1";

        public CouponBscInfo()
        { }

        #region  BasicMethod

        /// <summary>
        /// 是否存在该名称的优惠券
        /// </summary>
        public bool Exists(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100)};
            // A null name is bound as '', so it matches only rows whose name is empty; the other
            // lookups below follow the same pattern.
            parameters[0].Value = name ?? "";
            return DbHelperMySQL.Exists("select count(1) from CouponBscInfo where name=@name", parameters);
        }

        /// <summary>
        /// 修改时查重：除编号 id 外是否还有同名优惠券
        /// </summary>
        public bool Exist(string name, int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = name ?? "";
            parameters[1].Value = id;
            // Excluding the row's own id lets an edit keep its current name without being counted
            // as a duplicate.
            return DbHelperMySQL.Exists("select count(1) from CouponBscInfo where name=@name and id<>@id", parameters);
        }

        /// <summary>
        /// 该优惠券类型是否已打印过优惠券（DiscountInfo 中有记录）
        /// </summary>
        public bool ExistPrint(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Any printed row counts, used or not; GetuseState counts only used ones.
            return DbHelperMySQL.Exists("select count(1) from DiscountInfo where DiscountRateID=@id", parameters);
        }

        /// <summary>
        /// 增加一个优惠券类型（code、Status、TckCode、ParkID 为 null 时分别取 "0"、"0"、空、空）。返回结果码：0 成功，1 未写入（调用方以 0 判成功）
        /// </summary>
        public int Add(PMS.Model.businessSetting.CouponBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into CouponBscInfo(name,SendCompany,Price,Time,TotalTime,Addmsg2,Addmsg3,Addmsg4,Addmsg5,rateId,code,StartTm,EndTm,IsFreeAll,Status,TckCode,ParkID)");
            // Null code and Status default to '0' (a local, available type), and null TckCode and
            // ParkID default to ''. Those defaults match the TckCode<>'' and ParkID=@ParkID
            // filters used elsewhere.
            strSql.Append(" values (@name,@SendCompany,@Price,@Time,@TotalTime,@Addmsg2,@Addmsg3,@Addmsg4,@Addmsg5,@rateId,ifnull(@code,'0'),@StartTm,@EndTm,@IsFreeAll,ifnull(@Status,'0'),ifnull(@TckCode,''),ifnull(@ParkID,''))");
            // ModelParameters also binds @id, but this insert names no id column, so the value is
            // ignored.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0 ? 0 : 1;
        }

        /// <summary>
        /// 按编号更新一个优惠券类型（code、Status、TckCode、ParkID 为 null 时保留原值）。返回结果码：0 成功，1 无此编号（调用方以 0 判成功）
        /// </summary>
        public int Update(PMS.Model.businessSetting.CouponBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update CouponBscInfo set name=@name,SendCompany=@SendCompany,Price=@Price,Time=@Time,TotalTime=@TotalTime,Addmsg2=@Addmsg2,Addmsg3=@Addmsg3,");
            strSql.Append("Addmsg4=@Addmsg4,Addmsg5=@Addmsg5,rateId=@rateId,code=ifnull(@code,code),StartTm=@StartTm,EndTm=@EndTm,IsFreeAll=@IsFreeAll,");
            strSql.Append("Status=ifnull(@Status,Status),TckCode=ifnull(@TckCode,TckCode),ParkID=ifnull(@ParkID,ParkID)");
            strSql.Append(" where id=@id");
            // Parameters are built before the existence check but are used only when the id
            // exists.
            MySqlParameter[] parameters = ModelParameters(model);
            MySqlParameter[] existParameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            existParameters[0].Value = model.id;
            // Success is decided by this check, not by the update's affected-row count, which is
            // discarded.
            if (!DbHelperMySQL.Exists("select count(1) from CouponBscInfo where id=@id", existParameters))
            {
                return 1;
            }
            DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
            return 0;
        }

        /// <summary>
        /// 删除一个优惠券类型。返回结果码：0 成功，1 无此编号（调用方以 0 判成功）
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Removes only the type. Printed coupons with this DiscountRateID stay in DiscountInfo
            // unless DeleteDiscount is also called.
            return DbHelperMySQL.ExecuteSql("delete from CouponBscInfo where id=@id", parameters) > 0 ? 0 : 1;
        }

        /// <summary>
        /// 按编号得到一个对象实体，无时为 null
        /// </summary>
        public PMS.Model.businessSetting.CouponBscInfo GetModel(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return FirstModel("select " + Columns + " from CouponBscInfo where id=@id limit 1", parameters);
        }

        /// <summary>
        /// 按编号 id 或折扣码 DiscountID（非空时）得到一个对象实体（APP 优惠券以 id=0 和折扣码查询），无时为 null
        /// </summary>
        public PMS.Model.businessSetting.CouponBscInfo GetModel(int id, string DiscountID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32),
                    new MySqlParameter("@code", MySqlDbType.VarChar, 100)};
            parameters[0].Value = id;
            parameters[1].Value = DiscountID ?? "";
            // An empty code disables the code branch through @code<>'', leaving only the id match.
            // Ordering by (id=@id) desc puts an exact id match first, then higher ids. For
            // example, id 0 with code 'X' returns the newest row whose code is 'X' when no row has
            // id 0.
            return FirstModel("select " + Columns + " from CouponBscInfo where id=@id or (@code<>'' and code=@code) order by (id=@id) desc,id desc limit 1", parameters);
        }

        /// <summary>
        /// 获得全部优惠券类型（表名 CouponBscInfo）
        /// </summary>
        public DataSet GetList()
        {
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from CouponBscInfo order by id");
            // The first table is renamed so callers can look it up by name; the other list methods
            // do the same.
            ds.Tables[0].TableName = "CouponBscInfo";
            return ds;
        }

        /// <summary>
        /// 获得某车场的优惠券类型（表名 CouponBscInfo）
        /// </summary>
        public DataSet GetListByParkID(string ParkID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ParkID ?? "";
            // A null ParkID becomes '', which matches types stored with the default empty ParkID.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from CouponBscInfo where ParkID=@ParkID order by id", parameters);
            ds.Tables[0].TableName = "CouponBscInfo";
            return ds;
        }

        /// <summary>
        /// 获取除 nouse（停用）状态外的优惠券名称（去重）（表名 CouponBscInfo）
        /// </summary>
        public DataSet GetDistinctList()
        {
            // Rows with a NULL Status are also left out, since a comparison with NULL is not true;
            // Add stores '0' for a null Status.
            DataSet ds = DbHelperMySQL.Query("select distinct name from CouponBscInfo where Status<>'nouse' order by name");
            ds.Tables[0].TableName = "CouponBscInfo";
            return ds;
        }

        /// <summary>
        /// 查询打印的优惠券（带类型名称 name）：isUsed 使用状态（小于 0 为全部），打印时间在 timeS 与 timeE 之间，
        /// type 为类型编号或类型名称（空为全部）；page、pageSize 均大于 0 时分页（page 从 1 起）（表名 DiscountInfo；Tables[1] 为符合条件的记录总数）
        /// </summary>
        public DataSet GetDiscountList(int isUsed, DateTime timeS, DateTime timeE, string type, int page, int pageSize)
        {
            // Shared by the row query and the count query, so both apply the same filters. The
            // left join keeps printed coupons whose type no longer exists, and their name then
            // comes out as ''. type matches either the id as text or the name, e.g. '3' matches
            // DiscountRateID 3 and also a type named '3'. between includes both ends.
            string strFrom = " from DiscountInfo d left join CouponBscInfo c on c.id=d.DiscountRateID"
                + " where d.PrintTm between @timeS and @timeE and (@isUsed<0 or d.isUsed=@isUsed)"
                + " and (@type='' or cast(d.DiscountRateID as char)=@type or c.name=@type)";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select d.id,d.DiscountRateID,ifnull(c.name,'') as name,d.DiscountNumber,d.PrintTm,d.isUsed,d.UseTm,d.Plate,d.SmTm,d.AddMsg1");
            strSql.Append(strFrom);
            strSql.Append(" order by d.PrintTm desc,d.id desc");
            if (page > 0 && pageSize > 0)
            {
                // @offset and @count are always bound but appear in the SQL only on this branch.
                strSql.Append(" limit @offset,@count");
            }
            // The second statement counts every matching row regardless of paging and comes back
            // as Tables[1].
            strSql.Append(";select count(1)" + strFrom);
            MySqlParameter[] parameters = {
                    new MySqlParameter("@timeS", MySqlDbType.DateTime),
                    new MySqlParameter("@timeE", MySqlDbType.DateTime),
                    new MySqlParameter("@isUsed", MySqlDbType.Int32),
                    new MySqlParameter("@type", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@offset", MySqlDbType.Int32),
                    new MySqlParameter("@count", MySqlDbType.Int32)};
            parameters[0].Value = timeS;
            parameters[1].Value = timeE;
            parameters[2].Value = isUsed;
            parameters[3].Value = type ?? "";
            // Offset for 1-based pages, e.g. page 3 with pageSize 20 skips 40 rows.
            parameters[4].Value = page > 0 && pageSize > 0 ? (page - 1) * pageSize : 0;
            parameters[5].Value = pageSize;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "DiscountInfo";
            return ds;
        }

        /// <summary>
        /// 该优惠券类型已使用的优惠券张数（大于 0 时不可删除）
        /// </summary>
        public int GetuseState(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            object obj = DbHelperMySQL.GetSingle("select count(1) from DiscountInfo where DiscountRateID=@id and isUsed=1", parameters);
            // A null scalar is treated as 0 used coupons.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按名称取折扣码，无此名称时为空串
        /// </summary>
        public string GetCodeByName(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100)};
            parameters[0].Value = name ?? "";
            // When names repeat, the lowest id wins; GetModelByname does the same.
            object obj = DbHelperMySQL.GetSingle("select code from CouponBscInfo where name=@name order by id limit 1", parameters);
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 按名称得到一个对象实体，无时为 null
        /// </summary>
        public PMS.Model.businessSetting.CouponBscInfo GetModelByname(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100)};
            parameters[0].Value = name ?? "";
            return FirstModel("select " + Columns + " from CouponBscInfo where name=@name order by id limit 1", parameters);
        }

        /// <summary>
        /// 按名称获得数据列表（表名 CouponBscInfo）
        /// </summary>
        public DataSet GetListbyname(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100)};
            parameters[0].Value = name ?? "";
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from CouponBscInfo where name=@name order by id", parameters);
            ds.Tables[0].TableName = "CouponBscInfo";
            return ds;
        }

        #endregion  BasicMethod

        /// <summary>
        /// 增加一张打印的优惠券（已用次数为 0），返回新记录编号；券号已存在时不写入，返回 0
        /// </summary>
        public int AddDiscount(PMS.Model.businessSetting.DiscountInfo model)
        {
            MySqlParameter[] existParameters = {
                    new MySqlParameter("@DiscountNumber", MySqlDbType.VarChar, 100)};
            existParameters[0].Value = model.DiscountNumber ?? "";
            // A number already stored blocks the insert. The check and the insert are separate
            // statements.
            if (DbHelperMySQL.Exists("select count(1) from DiscountInfo where DiscountNumber=@DiscountNumber", existParameters))
            {
                return 0;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DiscountInfo(DiscountRateID,DiscountNumber,PrintTm,isUsed,UseTm,Plate,SmTm,AddMsg1)");
            // New coupons start unused, with no use time, an empty plate and counter AddMsg1 '0'
            // for UpdateDiscount to raise. The trailing select returns the id this insert created,
            // which GetSingle reads.
            strSql.Append(" values (@DiscountRateID,@DiscountNumber,@PrintTm,0,NULL,'',@SmTm,'0');");
            strSql.Append("select LAST_INSERT_ID();");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@DiscountRateID", MySqlDbType.Int32),
                    new MySqlParameter("@DiscountNumber", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@PrintTm", MySqlDbType.DateTime),
                    new MySqlParameter("@SmTm", MySqlDbType.Int32)};
            // A null type id is stored as NULL, and GetDiscountModel maps NULL back to null.
            parameters[0].Value = model.DiscountRateID.HasValue ? (object)model.DiscountRateID.Value : DBNull.Value;
            parameters[1].Value = model.DiscountNumber ?? "";
            // An unset PrintTm (DateTime.MinValue) is replaced by the current time.
            parameters[2].Value = model.PrintTm == DateTime.MinValue ? DateTime.Now : model.PrintTm;
            parameters[3].Value = model.SmTm;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 删除某优惠券类型打印的全部优惠券
        /// </summary>
        public bool DeleteDiscount(int rateid)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@rateid", MySqlDbType.Int32)};
            parameters[0].Value = rateid;
            // Returns false whenever no printed coupon had this type id.
            return DbHelperMySQL.ExecuteSql("delete from DiscountInfo where DiscountRateID=@rateid", parameters) > 0;
        }

        /// <summary>
        /// 把全部打印优惠券的时间范围 SmTm 清零，返回影响行数
        /// </summary>
        public int ResetSmtm()
        {
            // The where clause skips rows already at 0, so the count is only rows actually
            // changed.
            return DbHelperMySQL.ExecuteSql("update DiscountInfo set SmTm=0 where SmTm<>0");
        }

        /// <summary>
        /// 按券号得到打印的优惠券，无时为 null
        /// </summary>
        public PMS.Model.businessSetting.DiscountInfo GetDiscountModel(string DiscountNumber)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@DiscountNumber", MySqlDbType.VarChar, 100)};
            parameters[0].Value = DiscountNumber ?? "";
            DataSet ds = DbHelperMySQL.Query("select " + DiscountColumns + " from DiscountInfo where DiscountNumber=@DiscountNumber limit 1", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.businessSetting.DiscountInfo model = new PMS.Model.businessSetting.DiscountInfo();
            model.id = Convert.ToInt32(row["id"]);
            // Only DiscountRateID and UseTm map DBNull to null. id, PrintTm, isUsed and SmTm must
            // hold values, since Convert throws on DBNull.
            model.DiscountRateID = row["DiscountRateID"] == DBNull.Value ? (int?)null : Convert.ToInt32(row["DiscountRateID"]);
            model.DiscountNumber = row["DiscountNumber"].ToString();
            model.PrintTm = Convert.ToDateTime(row["PrintTm"]);
            model.isUsed = Convert.ToInt32(row["isUsed"]);
            model.UseTm = row["UseTm"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["UseTm"]);
            model.Plate = row["Plate"].ToString();
            model.SmTm = Convert.ToInt32(row["SmTm"]);
            model.AddMsg1 = row["AddMsg1"].ToString();
            return model;
        }

        /// <summary>
        /// 使用一次优惠券：置为已用、记下使用时间与车牌，已用次数 AddMsg1 加 1。返回影响行数
        /// </summary>
        public int UpdateDiscount(string DiscountNumber, string Plate)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@DiscountNumber", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@Plate", MySqlDbType.VarChar, 20)};
            parameters[0].Value = DiscountNumber ?? "";
            parameters[1].Value = Plate ?? "";
            // isUsed is set to 1 on every call, while AddMsg1 counts the calls: '0' becomes '1',
            // then '2'. A non-numeric AddMsg1 such as '' casts to 0 first. Returns 0 when no
            // coupon has this number.
            return DbHelperMySQL.ExecuteSql("update DiscountInfo set isUsed=1,UseTm=now(),Plate=@Plate,AddMsg1=cast(cast(AddMsg1 as signed)+1 as char) where DiscountNumber=@DiscountNumber", parameters);
        }

        /// <summary>
        /// 使用一次优惠券（不记车牌）：置为已用、记下使用时间，已用次数 AddMsg1 加 1。返回影响行数
        /// </summary>
        public int UpdateDiscount(string DiscountNumber)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@DiscountNumber", MySqlDbType.VarChar, 100)};
            parameters[0].Value = DiscountNumber ?? "";
            // Same as the overload above, but leaves Plate as it is.
            return DbHelperMySQL.ExecuteSql("update DiscountInfo set isUsed=1,UseTm=now(),AddMsg1=cast(cast(AddMsg1 as signed)+1 as char) where DiscountNumber=@DiscountNumber", parameters);
        }

        /// <summary>
        /// 修改优惠券的时间范围 SmTm，返回影响行数
        /// </summary>
        public int UpdateSmTm(string number, int smtm)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@DiscountNumber", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@SmTm", MySqlDbType.Int32)};
            parameters[0].Value = number ?? "";
            parameters[1].Value = smtm;
            // Returns 0 when no coupon has this number.
            return DbHelperMySQL.ExecuteSql("update DiscountInfo set SmTm=@SmTm where DiscountNumber=@DiscountNumber", parameters);
        }

        /// <summary>
        /// 取绑定在票号/二维码 TckCode 上的可用（Status '0'）APP 优惠券的折扣码，无时为空串
        /// </summary>
        public string GetTckDiscountModel(string TckCode)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@TckCode", MySqlDbType.VarChar, 100)};
            parameters[0].Value = TckCode ?? "";
            // TckCode<>'' restricts the lookup to APP coupons, so an empty argument never matches
            // a local type. The newest matching row wins.
            object obj = DbHelperMySQL.GetSingle("select code from CouponBscInfo where TckCode<>'' and TckCode=@TckCode and Status='0' order by id desc limit 1", parameters);
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// APP 优惠券已使用：把折扣码为 code 的 APP 优惠券状态置为 "1"，返回影响行数
        /// </summary>
        public int UpdateCouponStatusAPP(string code)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@code", MySqlDbType.VarChar, 100)};
            parameters[0].Value = code ?? "";
            // The TckCode<>'' guard keeps local types, whose code is '0', out of the update even
            // when '0' is passed. Every APP row sharing the code is marked used.
            return DbHelperMySQL.ExecuteSql("update CouponBscInfo set Status='1' where TckCode<>'' and code=@code", parameters);
        }

        /// <summary>
        /// Maps the first row to a model, or returns null when there is none; each caller adds
        /// limit 1. Only StartTm and EndTm accept NULL. The numeric and boolean columns must hold
        /// values, or Convert throws.
        /// </summary>
        private static PMS.Model.businessSetting.CouponBscInfo FirstModel(string sql, MySqlParameter[] parameters)
        {
            DataSet ds = DbHelperMySQL.Query(sql, parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.businessSetting.CouponBscInfo model = new PMS.Model.businessSetting.CouponBscInfo();
            model.id = Convert.ToInt32(row["id"]);
            model.name = row["name"].ToString();
            model.SendCompany = row["SendCompany"].ToString();
            model.Price = Convert.ToDecimal(row["Price"]);
            model.Time = Convert.ToInt32(row["Time"]);
            model.TotalTime = Convert.ToInt32(row["TotalTime"]);
            model.Addmsg2 = row["Addmsg2"].ToString();
            model.Addmsg3 = Convert.ToInt32(row["Addmsg3"]);
            model.Addmsg4 = row["Addmsg4"].ToString();
            model.Addmsg5 = row["Addmsg5"].ToString();
            model.rateId = Convert.ToInt32(row["rateId"]);
            model.code = row["code"].ToString();
            model.StartTm = row["StartTm"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["StartTm"]);
            model.EndTm = row["EndTm"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["EndTm"]);
            // Written as 0/1 by ModelParameters and read back through Convert.ToBoolean.
            model.IsFreeAll = Convert.ToBoolean(row["IsFreeAll"]);
            model.Status = row["Status"].ToString();
            model.TckCode = row["TckCode"].ToString();
            model.ParkID = row["ParkID"].ToString();
            return model;
        }

        /// <summary>
        /// One parameter set serves both Add and Update, and SQL binds by name, so the order only
        /// matters for the index-based assignments below. Strings without an ifnull in SQL become
        /// '' and are never NULL. code, Status, TckCode and ParkID keep null as DBNull so ifnull
        /// can act on them.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.CouponBscInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@SendCompany", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@Price", MySqlDbType.Decimal),
                    new MySqlParameter("@Time", MySqlDbType.Int32),
                    new MySqlParameter("@TotalTime", MySqlDbType.Int32),
                    new MySqlParameter("@Addmsg2", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Addmsg3", MySqlDbType.Int32),
                    new MySqlParameter("@Addmsg4", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Addmsg5", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@rateId", MySqlDbType.Int32),
                    new MySqlParameter("@code", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@StartTm", MySqlDbType.DateTime),
                    new MySqlParameter("@EndTm", MySqlDbType.DateTime),
                    new MySqlParameter("@IsFreeAll", MySqlDbType.Int32),
                    new MySqlParameter("@Status", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@TckCode", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.SendCompany ?? "";
            parameters[2].Value = model.Price;
            parameters[3].Value = model.Time;
            parameters[4].Value = model.TotalTime;
            parameters[5].Value = model.Addmsg2 ?? "";
            parameters[6].Value = model.Addmsg3;
            parameters[7].Value = model.Addmsg4 ?? "";
            parameters[8].Value = model.Addmsg5 ?? "";
            parameters[9].Value = model.rateId;
            parameters[10].Value = model.code == null ? (object)DBNull.Value : model.code;
            parameters[11].Value = model.StartTm.HasValue ? (object)model.StartTm.Value : DBNull.Value;
            parameters[12].Value = model.EndTm.HasValue ? (object)model.EndTm.Value : DBNull.Value;
            parameters[13].Value = model.IsFreeAll ? 1 : 0;
            parameters[14].Value = model.Status == null ? (object)DBNull.Value : model.Status;
            parameters[15].Value = model.TckCode == null ? (object)DBNull.Value : model.TckCode;
            parameters[16].Value = model.ParkID == null ? (object)DBNull.Value : model.ParkID;
            // @id is referenced only by Update's where clause.
            parameters[17].Value = model.id;
            return parameters;
        }
    }
}
