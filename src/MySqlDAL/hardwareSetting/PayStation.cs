/*
 * Reads and writes pay-station rows in PayStation, the station's ticket-settings row in TckInInfo,
 * extra payment items in ExtraPayment, and their payment records in ExtraPaymentRecord. Each
 * method builds one parameterised statement, or two separated by ';', and runs it through
 * DbHelperMySQL. Most list methods coalesce null arguments to "" and pair each parameter with an
 * "@x='' or ..." guard, so an empty argument turns that filter off. Paged lists must pass the same
 * page and pageSize to LimitClause and PagingParameters, so the limit placeholders and their
 * values appear together. They return the page in Tables[0] and the unpaged count in Tables[1].
 * Single-row lookups go through FirstModel and DataRowToModel.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：缴费机 PayStation（另含缴费机出口票据设置 TckInInfo、缴费项 ExtraPayment 及其缴费记录 ExtraPaymentRecord）
    /// </summary>
    public class PayStation
    {
        /// <summary>
        /// The class holds no state. Every method builds its own statement and parameters on each
        /// call.
        /// </summary>
        public PayStation()
        { }

        #region 缴费机
        /// <summary>
        /// 是否存在该序列号的缴费机
        /// </summary>
        public bool Exits(string SerialNumber)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from PayStation where SerialNumber=@SerialNumber");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@SerialNumber", MySqlDbType.VarChar, 100)};
            // A null serial number is checked as "", so it asks whether a station with an empty
            // serial exists.
            parameters[0].Value = SerialNumber ?? "";
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加或更新一台缴费机（按 PayStationID：不存在则新增，存在则更新设备信息，不改状态、心跳与注册信息），
        /// 返回影响行数（0 为失败）
        /// </summary>
        public int Add_Cloud(PMS.Model.hardwareSetting.PayStation model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into PayStation(PayStationID,Name,SerialNumber,Type,ParkingAreaID,HeartbeatInterval,LeaveTm,DelState,IsCenter,DevIP,ParkInfoID) ");
            strSql.Append("values (@PayStationID,@Name,@SerialNumber,@Type,@ParkingAreaID,@HeartbeatInterval,@LeaveTm,@DelState,@IsCenter,@DevIP,@ParkInfoID) ");
            // The update branch rewrites every supplied column, including SerialNumber. State,
            // StateTm, LastHeartbeat, IsRegister and Version are not in the list and keep their
            // stored values.
            strSql.Append("on duplicate key update Name=values(Name),SerialNumber=values(SerialNumber),Type=values(Type),ParkingAreaID=values(ParkingAreaID),");
            strSql.Append("HeartbeatInterval=values(HeartbeatInterval),LeaveTm=values(LeaveTm),DelState=values(DelState),IsCenter=values(IsCenter),DevIP=values(DevIP),ParkInfoID=values(ParkInfoID)");
            // ModelParameters supplies all eleven values in the column order used above.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 缴费机心跳：记录最近一次心跳时间，返回影响行数（0 为无此缴费机）
        /// </summary>
        public int Update(string PaystationID)
        {
            StringBuilder strSql = new StringBuilder();
            // The heartbeat is stamped with the database clock. GetStatusOfPayStation compares it
            // against the same clock, so host clock drift does not affect the online test.
            strSql.Append("update PayStation set LastHeartbeat=now() where PayStationID=@PayStationID");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = PaystationID ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 记录缴费机上报的状态，返回影响行数（0 为无此缴费机）
        /// </summary>
        public int UpdateState(string PaystationID, string state)
        {
            StringBuilder strSql = new StringBuilder();
            // StateTm records when the database received the state. The stored state text is
            // whatever the station sent, or "" for null.
            strSql.Append("update PayStation set State=@State,StateTm=now() where PayStationID=@PayStationID");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@State", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = state ?? "";
            parameters[1].Value = PaystationID ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获得缴费机列表（各条件为空时不限；名称模糊匹配，其余精确匹配）
        /// </summary>
        public DataSet GetList(string name, string SerialNumber, string ParkingAreaID, string Type)
        {
            // Passing "" for ParkID turns off the ParkInfoID filter, so stations from every
            // parking lot are listed.
            return GetListByParkID(name, SerialNumber, ParkingAreaID, Type, "");
        }

        /// <summary>
        /// 按停车场编号获得缴费机列表（各条件为空时不限；名称模糊匹配，其余精确匹配）
        /// </summary>
        public DataSet GetListByParkID(string name, string SerialNumber, string ParkingAreaID, string Type, string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            // Name is matched with LIKE, so "%" or "_" typed in the name act as wildcards. The
            // other filters need an exact match.
            strSql.Append("select * from PayStation where (@Name='' or Name like concat('%',@Name,'%')) ");
            strSql.Append("and (@SerialNumber='' or SerialNumber=@SerialNumber) and (@ParkingAreaID='' or ParkingAreaID=@ParkingAreaID) ");
            // The ParkID argument is compared with the ParkInfoID column.
            strSql.Append("and (@Type='' or Type=@Type) and (@ParkID='' or ParkInfoID=@ParkID) ");
            strSql.Append("order by PayStationID");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@Name", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@SerialNumber", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@ParkingAreaID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Type", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name ?? "";
            parameters[1].Value = SerialNumber ?? "";
            parameters[2].Value = ParkingAreaID ?? "";
            parameters[3].Value = Type ?? "";
            parameters[4].Value = ParkID ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 缴费机状态列表（devId 为空时为全部）：设备信息、上报状态、最近心跳、是否在线（最近心跳在 3 个心跳间隔内），
        /// 未处理故障数；Tables[0] 数据，Tables[1] 总数；page、pageSize 从1开始，不大于0时不分页
        /// </summary>
        public DataSet GetStatusOfPayStation(string devId, int page, int pageSize)
        {
            // The same where text is used in the data query and in the count query, so the total
            // always reflects the same filter as the page.
            string strWhere = " where (@devId='' or p.PayStationID=@devId)";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select p.PayStationID,p.Name,p.SerialNumber,p.Type,p.ParkingAreaID,p.DevIP,p.ParkInfoID,p.DelState,p.IsCenter,p.HeartbeatInterval,");
            strSql.Append("p.State,p.StateTm,p.LastHeartbeat,p.IsRegister,p.Version,");
            // A station is online when its last heartbeat is within three heartbeat intervals. For
            // an interval of 10 the window is 30 seconds, and an interval of 0 or less is raised
            // to 1, giving 3 seconds. A NULL interval makes greatest() NULL, so Online is 0.
            strSql.Append("case when p.LastHeartbeat is not null and p.LastHeartbeat>=now()-interval (3*greatest(p.HeartbeatInterval,1)) second then 1 else 0 end as Online,");
            // Correlated subquery counting only faults with dealState=0 for each station; stations
            // without faults get 0.
            strSql.Append("(select count(1) from PayStationFaultMsg f where f.PayStationID=p.PayStationID and f.dealState=0) as FaultCount ");
            strSql.Append("from PayStation p" + strWhere + " order by p.PayStationID");
            // The limit applies only to the first statement. The count after the ';' sees all
            // matching rows, so Tables[1] holds the full total.
            strSql.Append(LimitClause(page, pageSize) + ";");
            strSql.Append("select count(1) from PayStation p" + strWhere);
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devId ?? "";
            // PagingParameters appends @offset and @count only when LimitClause has put the
            // placeholders into the text.
            return DbHelperMySQL.Query(strSql.ToString(), PagingParameters(parameters, page, pageSize));
        }

        /// <summary>
        /// 缴费机主界面使用的币种：Tables[0] 为已下发到该设备的币种（主币在前），
        /// Tables[1] 为已下发到该设备的面额（含币种名称）
        /// </summary>
        public DataSet PayStationByCurrency(string devId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select CurrencyID,CurrencyName,isMajor,exchangeRate,currencySymbol from Currency ");
            // find_in_set matches @devId against whole entries of the comma-separated downDevAdr
            // list. "A1" matches "A1,B2" but not "A10". Major currencies sort first.
            strSql.Append("where find_in_set(@devId,downDevAdr) order by isMajor desc,CurrencyID;");
            strSql.Append("select d.denominationID,d.CurrencyID,c.CurrencyName,d.type,d.currencyType,d.isAvailable,d.denomination ");
            // The left join keeps denominations whose CurrencyID has no Currency row; their
            // CurrencyName comes back NULL.
            strSql.Append("from Denomination d left join Currency c on c.CurrencyID=d.CurrencyID ");
            strSql.Append("where find_in_set(@devId,d.downDevAdr) order by d.CurrencyID,d.type,d.currencyType,d.denomination");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devId ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 按缴费机编号得到一个对象实体（无记录时为 null）
        /// </summary>
        public PMS.Model.hardwareSetting.PayStation GetModel(string PaystationID)
        {
            StringBuilder strSql = new StringBuilder();
            // limit 1 keeps the result to at most one row, and FirstModel turns an empty result
            // into null.
            strSql.Append("select * from PayStation where PayStationID=@PayStationID limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = PaystationID ?? "";
            return FirstModel(DbHelperMySQL.Query(strSql.ToString(), parameters));
        }

        /// <summary>
        /// 按所属车道设备地址与是否中央缴费机得到一个对象实体（无记录时为 null）
        /// </summary>
        public PMS.Model.hardwareSetting.PayStation GetModel(string devAdr, int isCenter)
        {
            StringBuilder strSql = new StringBuilder();
            // When several stations share the lane address and centre flag, the lowest id is
            // returned.
            strSql.Append("select * from PayStation where ParkingAreaID=@devAdr and IsCenter=@IsCenter order by id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@IsCenter", MySqlDbType.Int32)};
            parameters[0].Value = devAdr ?? "";
            parameters[1].Value = isCenter;
            return FirstModel(DbHelperMySQL.Query(strSql.ToString(), parameters));
        }

        /// <summary>
        /// 按设备IP得到一个对象实体（无记录时为 null）
        /// </summary>
        public PMS.Model.hardwareSetting.PayStation GetPayStationInfo(string DevIP)
        {
            StringBuilder strSql = new StringBuilder();
            // As with the lane lookup, the lowest id wins when two stations report the same IP.
            strSql.Append("select * from PayStation where DevIP=@DevIP order by id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@DevIP", MySqlDbType.VarChar, 50)};
            parameters[0].Value = DevIP ?? "";
            return FirstModel(DbHelperMySQL.Query(strSql.ToString(), parameters));
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.hardwareSetting.PayStation DataRowToModel(DataRow row)
        {
            // String fields are read with ToString, so DBNull becomes "". Integer fields are
            // parsed only when non-empty and otherwise keep the model's default. Every column read
            // here must be present in the row, which the select * queries guarantee. Non-numeric
            // text in an integer column makes int.Parse throw.
            if (row == null)
            {
                return null;
            }
            PMS.Model.hardwareSetting.PayStation model = new PMS.Model.hardwareSetting.PayStation();
            model.PayStationID = row["PayStationID"].ToString();
            model.Name = row["Name"].ToString();
            model.SerialNumber = row["SerialNumber"].ToString();
            model.Type = row["Type"].ToString();
            model.ParkingAreaID = row["ParkingAreaID"].ToString();
            if (row["HeartbeatInterval"].ToString() != "")
            {
                model.HeartbeatInterval = int.Parse(row["HeartbeatInterval"].ToString());
            }
            if (row["LeaveTm"].ToString() != "")
            {
                model.LeaveTm = int.Parse(row["LeaveTm"].ToString());
            }
            if (row["DelState"].ToString() != "")
            {
                model.DelState = int.Parse(row["DelState"].ToString());
            }
            if (row["IsCenter"].ToString() != "")
            {
                model.IsCenter = int.Parse(row["IsCenter"].ToString());
            }
            model.DevIP = row["DevIP"].ToString();
            model.ParkInfoID = row["ParkInfoID"].ToString();
            return model;
        }
        #endregion

        #region 票据信息（缴费机在出口收票设备设置 TckInInfo 中的一行，devAdr 为缴费机编号）
        /// <summary>
        /// 新增缴费机的票据信息（devAdr=PayStationID，devName=Name，ParkID=ParkInfoID），返回影响行数（已存在时为0）
        /// </summary>
        public int AddTckInInfo(PMS.Model.hardwareSetting.PayStation model)
        {
            StringBuilder strSql = new StringBuilder();
            // insert ignore skips a row that collides with a key instead of raising an error, so a
            // repeated call returns 0. Only three of the model's parameters are referenced.
            strSql.Append("insert ignore into TckInInfo(devAdr,devName,ParkID) values (@PayStationID,@Name,@ParkInfoID)");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 更新缴费机的票据信息（设备名称、停车场），返回影响行数（0 为无此记录）
        /// </summary>
        public int UpdateTckInInfo(PMS.Model.hardwareSetting.PayStation model)
        {
            StringBuilder strSql = new StringBuilder();
            // Matches on devAdr, which holds the station's PayStationID, so one station's ticket
            // row is renamed and re-parked.
            strSql.Append("update TckInInfo set devName=@Name,ParkID=@ParkInfoID where devAdr=@PayStationID");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 删除缴费机的票据信息
        /// </summary>
        public bool DeleteTckInInfo(string id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from TckInInfo where devAdr=@devAdr");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            // A null id deletes rows whose devAdr is "". The result is true when at least one row
            // was removed.
            parameters[0].Value = id ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }
        #endregion

        #region 缴费项
        /// <summary>
        /// 增加（id 为 -1 或不大于0）或按 id 更新一个缴费项，返回影响行数（0 为失败或无此缴费项）
        /// </summary>
        public int Add_ExtraPayment(PMS.Model.hardwareSetting.ExtraPayment model)
        {
            StringBuilder strSql = new StringBuilder();
            // Any id of 0 or below inserts a new item. For a positive id such as 5, row 5 is
            // updated, and 0 is returned if it does not exist.
            if (model.id <= 0)
            {
                strSql.Append("insert into ExtraPayment(name,price,extend,extend1) values (@name,@price,@extend,@extend1)");
            }
            else
            {
                strSql.Append("update ExtraPayment set name=@name,price=@price,extend=@extend,extend1=@extend1 where id=@id");
            }
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@price", MySqlDbType.Decimal),
                    new MySqlParameter("@extend", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@extend1", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.price;
            parameters[2].Value = model.extend ?? "";
            parameters[3].Value = model.extend1 ?? "";
            parameters[4].Value = model.id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条缴费项缴费记录（记录当时的项目名称；price 为空时取缴费项单价），
        /// 返回影响行数（0 为无此缴费项或金额无效）
        /// </summary>
        public int Add_ExtraPaymentSubmit(string devAdr, string paymentId, string price, string userCode)
        {
            // DBNull here makes ifnull(@price,price) in the statement fall back to the item's own
            // unit price.
            object priceValue = DBNull.Value;
            if (!string.IsNullOrWhiteSpace(price))
            {
                decimal parsed;
                // Parsed with the invariant culture, so "12.50" gives 12.50. Thousands separators
                // are allowed, so "1,200" gives 1200.
                if (!decimal.TryParse(price.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out parsed))
                {
                    // Text that cannot be parsed stops before any database call and returns 0,
                    // which is the same signal as a missing item.
                    return 0;
                }
                priceValue = parsed;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ExtraPaymentRecord(devAdr,paymentId,name,price,userCode,payTm) ");
            // insert ... select copies the item's current name and id into the record. When no
            // ExtraPayment row has id=@paymentId, nothing is selected and 0 rows are inserted.
            strSql.Append("select @devAdr,id,name,ifnull(@price,price),@userCode,now() from ExtraPayment where id=@paymentId");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@price", MySqlDbType.Decimal),
                    new MySqlParameter("@userCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@paymentId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr ?? "";
            parameters[1].Value = priceValue;
            parameters[2].Value = userCode ?? "";
            parameters[3].Value = paymentId ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 分页获得缴费项（名称模糊匹配，为空时为全部）；Tables[0] 数据，Tables[1] 总数；page、pageSize 不大于0时不分页
        /// </summary>
        public DataSet GetList_ExtraPayment(string name, int page, int pageSize)
        {
            string strWhere = " where (@name='' or name like concat('%',@name,'%'))";
            StringBuilder strSql = new StringBuilder();
            // Ordering by id gives stable pages, so the same page and pageSize return the same
            // items while the table is unchanged.
            strSql.Append("select id,name,price,extend,extend1 from ExtraPayment" + strWhere + " order by id");
            strSql.Append(LimitClause(page, pageSize) + ";");
            strSql.Append("select count(1) from ExtraPayment" + strWhere);
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100)};
            parameters[0].Value = name ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), PagingParameters(parameters, page, pageSize));
        }

        /// <summary>
        /// 分页获得缴费项缴费记录（操作员、设备为空时不限），按时间倒序；Tables[0] 数据，Tables[1] 总数；page、pageSize 不大于0时不分页
        /// </summary>
        public DataSet GetRecord_ExtraPayment(string userCode, string devAdr, int page, int pageSize)
        {
            string strWhere = " where (@userCode='' or userCode=@userCode) and (@devAdr='' or devAdr=@devAdr)";
            StringBuilder strSql = new StringBuilder();
            // Newest records come first, and id breaks ties between records with the same payTm so
            // rows do not shift across page boundaries.
            strSql.Append("select id,devAdr,paymentId,name,price,userCode,payTm from ExtraPaymentRecord" + strWhere + " order by payTm desc,id desc");
            strSql.Append(LimitClause(page, pageSize) + ";");
            strSql.Append("select count(1) from ExtraPaymentRecord" + strWhere);
            MySqlParameter[] parameters = {
                    new MySqlParameter("@userCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = userCode ?? "";
            parameters[1].Value = devAdr ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), PagingParameters(parameters, page, pageSize));
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Shared by Add_Cloud, AddTckInInfo and UpdateTckInInfo. Each statement references only
        /// the names it needs, and the rest go unused. Null strings are sent as "".
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.hardwareSetting.PayStation model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Name", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@SerialNumber", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@Type", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkingAreaID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@HeartbeatInterval", MySqlDbType.Int32),
                    new MySqlParameter("@LeaveTm", MySqlDbType.Int32),
                    new MySqlParameter("@DelState", MySqlDbType.Int32),
                    new MySqlParameter("@IsCenter", MySqlDbType.Int32),
                    new MySqlParameter("@DevIP", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkInfoID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.PayStationID ?? "";
            parameters[1].Value = model.Name ?? "";
            parameters[2].Value = model.SerialNumber ?? "";
            parameters[3].Value = model.Type ?? "";
            parameters[4].Value = model.ParkingAreaID ?? "";
            parameters[5].Value = model.HeartbeatInterval;
            parameters[6].Value = model.LeaveTm;
            parameters[7].Value = model.DelState;
            parameters[8].Value = model.IsCenter;
            parameters[9].Value = model.DevIP ?? "";
            parameters[10].Value = model.ParkInfoID ?? "";
            return parameters;
        }

        /// <summary>
        /// Expects the query to produce at least one table. It returns the first row or null, and
        /// does not check for more rows.
        /// </summary>
        private PMS.Model.hardwareSetting.PayStation FirstModel(DataSet ds)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Paging happens only when both values are positive. For example, page 0 or pageSize 0
        /// returns every row.
        /// </summary>
        private static string LimitClause(int page, int pageSize)
        {
            return (page > 0 && pageSize > 0) ? " limit @offset,@count" : "";
        }

        private static MySqlParameter[] PagingParameters(MySqlParameter[] parameters, int page, int pageSize)
        {
            if (page <= 0 || pageSize <= 0)
            {
                return parameters;
            }
            // The caller's array is copied into a larger new one instead of being changed in
            // place.
            MySqlParameter[] all = new MySqlParameter[parameters.Length + 2];
            parameters.CopyTo(all, 0);
            // The offset skips the earlier pages. For page 3 and pageSize 20 it is 40, so rows
            // 41–60 are returned.
            all[parameters.Length] = new MySqlParameter("@offset", MySqlDbType.Int32) { Value = (page - 1) * pageSize };
            all[parameters.Length + 1] = new MySqlParameter("@count", MySqlDbType.Int32) { Value = pageSize };
            return all;
        }
        #endregion
    }
}
