/*
 * Maps records in Park to and from PMS.Model.sysSetting.Park, stores per-park third-party settings
 * in four config tables, and writes plate-colour rates and copied rows into other tables. Park
 * inserts and updates share one parameter builder, ParkParameters, and reads go through
 * DataRowToModel, which accepts partial column sets. Config saves go through SaveConfig, which
 * turns a JObject into an insert-or-update keyed on ParkID; ADD_Other and AddWechatAndAlipayConfig
 * pass two such statements together to DbHelperMySQL.ExecuteSqlTran. InsertRow copies a DataRow
 * into a named table by matching its columns against that table's schema.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using MySqlConnector;
using Newtonsoft.Json.Linq;

namespace MySqlDAL.sysSetting
{
    /// <summary>
    /// 数据访问类：车场信息 Park 及第三方配置（OSS、电子发票、支付宝、微信）、车牌颜色费率
    /// </summary>
    public class ParkSqlHandle : IDAL.sysSetting.IParkSqlHandle
    {
        /// <summary>
        /// These arrays are the lists of column names SaveConfig may write for each config table; a
        /// JObject key not listed here is ignored, and only these names reach the SQL text.
        /// </summary>
        private static readonly string[] OSSColumns = { "AccessKeyId", "AccessKeySecret", "Endpoint", "BucketName" };
        private static readonly string[] InvoiceColumns = { "TransportType", "park_code", "appid", "appsecret", "url", "qr_url", "invoice_url", "invoice_qr_url", "invoice_key" };
        private static readonly string[] AlipayColumns = { "alipayName", "alipay_pid", "alipay_app_id", "alipay_charset", "alipay_sign_type", "alipay_rsa_public_key", "rsa_private_key", "alipay_buyid", "alipayType", "TagName", "GoodsName", "status" };
        private static readonly string[] WeChatColumns = { "WeChatName", "WeChatAPPID", "WeChatAPPSECRET", "WeChatMCHID", "WeChatSubMCHID", "WeChatKEY", "WeChatSSLCERT_PASSWORD", "isWxService", "WeChatType", "MchPrivateKey", "PlatPublicKey", "TagName", "GoodsName", "Status" };

        public ParkSqlHandle()
        { }

        #region 车场信息
        /// <summary>
        /// 增加一条数据，返回影响行数
        /// </summary>
        public int ADD(PMS.Model.sysSetting.Park model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into Park(name,addr,phone,PMSID,scanpayurl,UploadUrl,WxChangeUrl,OnlinePayUrl,UnSenseServer,VIPServer,PhotoUrl,ClientAPIUrl,VideoAPIUrl,ETCUrl,ETC_ParkCode,ETC_CertPwd)");
            strSql.Append(" values (@name,@addr,@phone,@PMSID,@scanpayurl,@UploadUrl,@WxChangeUrl,@OnlinePayUrl,@UnSenseServer,@VIPServer,@PhotoUrl,@ClientAPIUrl,@VideoAPIUrl,@ETCUrl,@ETC_ParkCode,@ETC_CertPwd)");
            // ADD and Update share ParkParameters, so the parameter names in both SQL strings must
            // match the names it creates.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ParkParameters(model));
        }

        /// <summary>
        /// 按车场编号 PMSID 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.sysSetting.Park model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Park set name=@name,addr=@addr,phone=@phone,scanpayurl=@scanpayurl,UploadUrl=@UploadUrl,WxChangeUrl=@WxChangeUrl,OnlinePayUrl=@OnlinePayUrl,");
            strSql.Append("UnSenseServer=@UnSenseServer,VIPServer=@VIPServer,PhotoUrl=@PhotoUrl,ClientAPIUrl=@ClientAPIUrl,VideoAPIUrl=@VideoAPIUrl,ETCUrl=@ETCUrl,ETC_ParkCode=@ETC_ParkCode,ETC_CertPwd=@ETC_CertPwd");
            // PMSID appears only in the WHERE clause, so this method can't change a park's number;
            // a PMSID that matches no row updates nothing and returns false.
            strSql.Append(" where PMSID=@PMSID");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ParkParameters(model)) > 0;
        }

        /// <summary>
        /// 修改公司信息（名称、地址、电话）
        /// </summary>
        public bool EditCompany(PMS.Model.sysSetting.Park model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update Park set name=@name,addr=@addr,phone=@phone where PMSID=@PMSID");
            // Of the full parameter set that ParkParameters builds, only name, addr, phone and
            // PMSID are used here.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ParkParameters(model)) > 0;
        }

        /// <summary>
        /// 删除车场（obj_Park: ParkID）
        /// </summary>
        public bool DeletePark(JObject obj_Park)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from Park where PMSID=@ParkID");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            // The key read from the JObject is ParkID, matched against the PMSID column; a missing
            // key gives a null value, which equals no row, so nothing is deleted and false is
            // returned.
            parameters[0].Value = obj_Park.Value<string>("ParkID");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 获得全部车场数据（表名 Park）
        /// </summary>
        public DataSet GetList()
        {
            DataSet ds = DbHelperMySQL.Query("select * from Park order by id");
            ds.Tables[0].TableName = "Park";
            return ds;
        }

        /// <summary>
        /// 按车场编号获得数据（表名 Park）
        /// </summary>
        public DataSet GetList(string ParkinglotID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@PMSID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ParkinglotID;
            DataSet ds = DbHelperMySQL.Query("select * from Park where PMSID=@PMSID order by id", parameters);
            ds.Tables[0].TableName = "Park";
            return ds;
        }

        /// <summary>
        /// 获得车场（公司）列表：编号、名称、地址、电话
        /// </summary>
        public DataSet GetParkCompanyList()
        {
            DataSet ds = DbHelperMySQL.Query("select PMSID,name,addr,phone from Park order by id");
            ds.Tables[0].TableName = "Park";
            return ds;
        }

        /// <summary>
        /// 分页获取车场数据（obj_park: PMSID，空为全部）；Tables[0] 数据（表名 Park），Tables[1] 总数；
        /// StartIndex/EndIndex 为从1开始的行号（含），-1/-1 不分页
        /// </summary>
        public DataSet GetListByPage(JObject obj_park, int StartIndex, int EndIndex)
        {
            string strWhere = "";
            // An empty or missing PMSID leaves strWhere empty, so both the page and the count
            // cover every park.
            string pmsId = obj_park.Value<string>("PMSID");
            if (!string.IsNullOrEmpty(pmsId))
            {
                strWhere = " where PMSID=@PMSID";
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from Park" + strWhere + " order by id");
            if (StartIndex > 0 && EndIndex > 0)
            {
                // Offset and count are bound as parameters. Example: StartIndex 21 and EndIndex 30
                // give offset 20 and count 10; if either index is 0 or less, no limit is added and
                // every matching row is returned.
                strSql.Append(" limit @offset,@count");
            }
            // The count shares strWhere and the parameter array, so it counts all matching rows
            // regardless of the page.
            strSql.Append(";select count(1) from Park" + strWhere);
            MySqlParameter[] parameters = {
                    new MySqlParameter("@PMSID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@offset", MySqlDbType.Int32),
                    new MySqlParameter("@count", MySqlDbType.Int32)};
            // All three parameters are bound even when the SQL doesn't reference them, such as
            // @PMSID with no filter or the limit pair when not paging.
            parameters[0].Value = pmsId;
            parameters[1].Value = StartIndex - 1;
            parameters[2].Value = EndIndex - StartIndex + 1;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "Park";
            return ds;
        }

        /// <summary>
        /// 按车场编号得到一个对象实体
        /// </summary>
        public PMS.Model.sysSetting.Park GetModel(string parkId)
        {
            // Reuses the PMSID query; when several rows share the number, the one with the lowest
            // id is mapped, and no row gives null.
            DataSet ds = GetList(parkId);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 得到一个对象实体（只取行中有的列）
        /// </summary>
        public PMS.Model.sysSetting.Park DataRowToModel(DataRow row)
        {
            PMS.Model.sysSetting.Park model = new PMS.Model.sysSetting.Park();
            // get returns null both for a column the row lacks and for a database NULL, so rows
            // from narrow queries such as GetParkCompanyList still map, leaving the other fields
            // null.
            Func<string, string> get = col => row.Table.Columns.Contains(col) && row[col] != DBNull.Value ? row[col].ToString() : null;
            // id is parsed only when present; otherwise it keeps its default value.
            if (get("id") != null) model.id = int.Parse(get("id"));
            model.name = get("name");
            model.addr = get("addr");
            model.phone = get("phone");
            model.PMSID = get("PMSID");
            model.ScanPayUrl = get("scanpayurl");
            model.UploadUrl = get("UploadUrl");
            model.WxChangeUrl = get("WxChangeUrl");
            model.OnlinePayUrl = get("OnlinePayUrl");
            model.UnSenseServer = get("UnSenseServer");
            model.VIPServer = get("VIPServer");
            model.PhotoUrl = get("PhotoUrl");
            model.ClientAPIUrl = get("ClientAPIUrl");
            model.VideoAPIUrl = get("VideoAPIUrl");
            model.ETCUrl = get("ETCUrl");
            model.ETC_ParkCode = get("ETC_ParkCode");
            model.ETC_CertPwd = get("ETC_CertPwd");
            return model;
        }

        /// <summary>
        /// Builds all sixteen parameters for every caller; the array order and the indexed Value
        /// assignments below must stay aligned, because values are set by position.
        /// </summary>
        private static MySqlParameter[] ParkParameters(PMS.Model.sysSetting.Park model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@addr", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@phone", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@PMSID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@scanpayurl", MySqlDbType.VarChar, 255),
                    new MySqlParameter("@UploadUrl", MySqlDbType.VarChar, 255),
                    new MySqlParameter("@WxChangeUrl", MySqlDbType.VarChar, 255),
                    new MySqlParameter("@OnlinePayUrl", MySqlDbType.VarChar, 255),
                    new MySqlParameter("@UnSenseServer", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@VIPServer", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@PhotoUrl", MySqlDbType.VarChar, 255),
                    new MySqlParameter("@ClientAPIUrl", MySqlDbType.VarChar, 255),
                    new MySqlParameter("@VideoAPIUrl", MySqlDbType.VarChar, 255),
                    new MySqlParameter("@ETCUrl", MySqlDbType.VarChar, 255),
                    new MySqlParameter("@ETC_ParkCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ETC_CertPwd", MySqlDbType.VarChar, 100)};
            parameters[0].Value = model.name;
            parameters[1].Value = model.addr;
            parameters[2].Value = model.phone;
            parameters[3].Value = model.PMSID;
            parameters[4].Value = model.ScanPayUrl;
            parameters[5].Value = model.UploadUrl;
            parameters[6].Value = model.WxChangeUrl;
            parameters[7].Value = model.OnlinePayUrl;
            parameters[8].Value = model.UnSenseServer;
            parameters[9].Value = model.VIPServer;
            parameters[10].Value = model.PhotoUrl;
            parameters[11].Value = model.ClientAPIUrl;
            parameters[12].Value = model.VideoAPIUrl;
            parameters[13].Value = model.ETCUrl;
            parameters[14].Value = model.ETC_ParkCode;
            parameters[15].Value = model.ETC_CertPwd;
            return parameters;
        }
        #endregion

        #region 第三方配置
        /// <summary>
        /// 保存 OSS 配置与推送（电子发票）配置，按 obj_Push 的 ParkID 有则更新、无则插入，返回影响行数
        /// </summary>
        public int ADD_Other(JObject obj_OSS, JObject obj_Push)
        {
            // The ParkID from obj_Push keys both the OSS row and the invoice row; a missing ParkID
            // falls back to an empty string, which is then used as the key.
            string parkId = obj_Push.Value<string>("ParkID") ?? "";
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>
            {
                SaveConfig("OSSInfo", OSSColumns, obj_OSS, parkId),
                SaveConfig("InvoiceInfo", InvoiceColumns, obj_Push, parkId)
            };
            return DbHelperMySQL.ExecuteSqlTran(sqlList);
        }

        /// <summary>
        /// 获取车场的第三方配置：表0 OSS，表1 电子发票/推送，表2 支付宝，表3 微信（ParkID 为空取全部）
        /// </summary>
        public DataSet GetListByParkID_Other(string ParkID)
        {
            // The empty-string test lets one statement serve both cases: with ParkID '' the first
            // condition is true for every row, otherwise only that park's rows match. The order by
            // clause sits inside strWhere, so each of the four selects is sorted by id.
            string strWhere = " where @ParkID='' or ParkID=@ParkID order by id";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from OSSInfo" + strWhere + ";");
            strSql.Append("select * from InvoiceInfo" + strWhere + ";");
            strSql.Append("select * from AlipayInfo" + strWhere + ";");
            strSql.Append("select * from WeChatPayInfo" + strWhere);
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            // A null ParkID becomes '', which selects all parks.
            parameters[0].Value = ParkID ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获取支付宝配置（列名为键），无配置返回 null
        /// </summary>
        public JObject GetModel_Alipay()
        {
            // Takes the lowest-id row regardless of park; JArray.FromObject turns the table into
            // an array of objects keyed by column name, and the first element is returned.
            DataTable dt = DbHelperMySQL.Query("select * from AlipayInfo order by id limit 1").Tables[0];
            return dt.Rows.Count > 0 ? (JObject)JArray.FromObject(dt)[0] : null;
        }

        /// <summary>
        /// 获取微信支付配置（列名为键），无配置返回 null
        /// </summary>
        public JObject GetModel_WechatPay()
        {
            // This makes the same lowest-id pick, regardless of park, as GetModel_Alipay.
            DataTable dt = DbHelperMySQL.Query("select * from WeChatPayInfo order by id limit 1").Tables[0];
            return dt.Rows.Count > 0 ? (JObject)JArray.FromObject(dt)[0] : null;
        }

        /// <summary>
        /// 保存微信与支付宝配置，按各自的 ParkID 有则更新、无则插入
        /// </summary>
        public bool AddWechatAndAlipayConfig(JObject obj_Wechat, JObject obj_Alipay)
        {
            // Each config uses the ParkID read from its own JObject, so the two rows may belong to
            // different parks.
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>
            {
                SaveConfig("WeChatPayInfo", WeChatColumns, obj_Wechat, obj_Wechat.Value<string>("ParkID") ?? ""),
                SaveConfig("AlipayInfo", AlipayColumns, obj_Alipay, obj_Alipay.Value<string>("ParkID") ?? "")
            };
            return DbHelperMySQL.ExecuteSqlTran(sqlList) > 0;
        }

        /// <summary>
        /// 保存微信与支付宝配置（ZZW 版本，同 AddWechatAndAlipayConfig）
        /// </summary>
        public bool AddWechatAndAlipayConfig_ZZW(JObject obj_Wechat, JObject obj_Alipay)
        {
            // Delegates unchanged, so both names behave the same way.
            return AddWechatAndAlipayConfig(obj_Wechat, obj_Alipay);
        }

        /// <summary>
        /// 生成按 ParkID（唯一键）有则更新、无则插入的语句，只写 obj 中存在的列
        /// </summary>
        private static KeyValuePair<string, MySqlParameter[]> SaveConfig(string table, string[] columns, JObject obj, string parkId)
        {
            // ParkID always comes first, so even an object with none of the listed columns yields
            // a valid statement keyed on ParkID alone.
            List<string> names = new List<string> { "ParkID" };
            List<MySqlParameter> parameters = new List<MySqlParameter> { new MySqlParameter("@ParkID", parkId) };
            // Only listed columns that the JObject actually contains are written; absent ones keep
            // their stored value on update and are left out of the insert. Each value is read as a
            // string.
            foreach (string col in columns.Where(obj.ContainsKey))
            {
                names.Add(col);
                parameters.Add(new MySqlParameter("@" + col, obj.Value<string>(col)));
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into " + table + "(" + string.Join(",", names) + ")");
            strSql.Append(" values (@" + string.Join(",@", names) + ")");
            // On a duplicate key, the same columns are overwritten with the new values. Example:
            // AlipayInfo with keys alipayName and status gives insert into
            // AlipayInfo(ParkID,alipayName,status) values (@ParkID,@alipayName,@status) on
            // duplicate key update
            // ParkID=values(ParkID),alipayName=values(alipayName),status=values(status).
            strSql.Append(" on duplicate key update " + string.Join(",", names.Select(n => n + "=values(" + n + ")")));
            return new KeyValuePair<string, MySqlParameter[]>(strSql.ToString(), parameters.ToArray());
        }
        #endregion

        #region 费率及其他
        /// <summary>
        /// 增加一条车牌颜色费率，返回影响行数
        /// </summary>
        public int Add_RatePlateColor(string plateColor, string commRateID, string holidayRateID, string weekEndRateID, int Status, string ParkingAreaID, string RateType, string parkId, string package_id)
        {
            // Passing id 0 forces the insert branch.
            return Add_RatePlateColor_WBM(0, plateColor, commRateID, holidayRateID, weekEndRateID, Status, ParkingAreaID, RateType, parkId, package_id);
        }

        /// <summary>
        /// 车牌颜色费率：id 大于0 时更新该条，否则增加一条；返回影响行数
        /// </summary>
        public int Add_RatePlateColor_WBM(int id, string plateColor, string commRateID, string holidayRateID, string weekEndRateID, int Status, string ParkingAreaID, string RateType, string parkId, string package_id)
        {
            StringBuilder strSql = new StringBuilder();
            // Any id of 0 or below inserts; a positive id that matches no row updates nothing and
            // returns 0.
            if (id > 0)
            {
                strSql.Append("update T_PAK_RatePlateColor set plateColor=@plateColor,CommRateID=@CommRateID,HolidayRateID=@HolidayRateID,WeekEndRateID=@WeekEndRateID,");
                strSql.Append("Status=@Status,ParkingAreaID=@ParkingAreaID,ParkID=@ParkID,RateType=@RateType,package_id=@package_id where id=@id");
            }
            else
            {
                strSql.Append("insert into T_PAK_RatePlateColor(plateColor,CommRateID,HolidayRateID,WeekEndRateID,Status,ParkingAreaID,ParkID,RateType,package_id)");
                strSql.Append(" values (@plateColor,@CommRateID,@HolidayRateID,@WeekEndRateID,@Status,@ParkingAreaID,@ParkID,@RateType,@package_id)");
            }
            MySqlParameter[] parameters = {
                    new MySqlParameter("@plateColor", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@CommRateID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@HolidayRateID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@WeekEndRateID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Status", MySqlDbType.Int32),
                    new MySqlParameter("@ParkingAreaID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@RateType", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@package_id", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = plateColor;
            parameters[1].Value = commRateID;
            parameters[2].Value = holidayRateID;
            parameters[3].Value = weekEndRateID;
            parameters[4].Value = Status;
            parameters[5].Value = ParkingAreaID;
            parameters[6].Value = parkId;
            parameters[7].Value = RateType;
            parameters[8].Value = package_id;
            // @id is bound on both branches, though the insert statement doesn't use it.
            parameters[9].Value = id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获取车牌颜色费率列表（SeachType 非空时按 ParkID 过滤）
        /// </summary>
        public DataSet GetT_PAK_RatePlateColorList(string ParkID, string SeachType)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from T_PAK_RatePlateColor");
            // The ParkID filter is switched by SeachType, not by ParkID: ("P1", "") returns every
            // row, while ("P1", "x") returns only P1's rows.
            if (!string.IsNullOrEmpty(SeachType))
            {
                strSql.Append(" where ParkID=@ParkID");
            }
            strSql.Append(" order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ParkID;
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 将云端费率 T_PAK_Rate 的一行写入二级费率表 SecRate
        /// </summary>
        public int Add_T_PAK_Rate_ToSecRate(DataRow dr)
        {
            // Copies the row through InsertRow, so only columns that SecRate has are written.
            return InsertRow("SecRate", dr);
        }

        /// <summary>
        /// 增加一条路内特殊车辆
        /// </summary>
        public int AddCatc_t_road_within_special_vehicle(DataRow dr)
        {
            return InsertRow("catc_t_road_within_special_vehicle", dr);
        }

        /// <summary>
        /// 插入车牌车色价格优惠券
        /// </summary>
        public int AddT_Trade_CouponInfo_Plate(DataRow dr)
        {
            return InsertRow("T_Trade_CouponInfo_Plate", dr);
        }

        /// <summary>
        /// 车牌在车牌优惠券表（T_Trade_CouponInfo_Plate）中的行数
        /// </summary>
        public int Gett_trade_couponinfo_plate(string plate)
        {
            // count(1) always yields one row, so the result is the number of matching rows, or 0
            // when there are none.
            return Convert.ToInt32(DbHelperMySQL.GetSingle("select count(1) from T_Trade_CouponInfo_Plate where Plate=@Plate", new MySqlParameter("@Plate", plate)));
        }

        /// <summary>
        /// 把 DataRow 中与目标表同名的列插入目标表，返回影响行数
        /// </summary>
        private static int InsertRow(string table, DataRow dr)
        {
            MySqlParameter[] tableParam = { new MySqlParameter("@table", MySqlDbType.VarChar, 64) };
            tableParam[0].Value = table;
            // The target's columns come from information_schema for the current database, so the
            // insert follows whatever columns that table has.
            DataTable columns = DbHelperMySQL.Query("select COLUMN_NAME from information_schema.COLUMNS where TABLE_SCHEMA=database() and TABLE_NAME=@table", tableParam).Tables[0];
            List<string> names = new List<string>();
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            foreach (DataRow col in columns.Rows)
            {
                string name = col[0].ToString();
                // Only columns present in both the table and the row are copied; extra columns in
                // the DataRow are skipped, and table columns the row lacks are left out of the
                // insert.
                if (dr.Table.Columns.Contains(name))
                {
                    names.Add("`" + name + "`");
                    // Parameters are named by position (@p0, @p1 and so on), so placeholders stay
                    // in step even for column names that aren't valid parameter names. Example:
                    // table columns id, Plate, Color and a row with Plate, Color, Extra give
                    // insert into T(`Plate`,`Color`) values (@p0,@p1).
                    parameters.Add(new MySqlParameter("@p" + parameters.Count, dr[name]));
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into " + table + "(" + string.Join(",", names) + ")");
            strSql.Append(" values (" + string.Join(",", parameters.Select(p => p.ParameterName)) + ")");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters.ToArray());
        }
        #endregion
    }
}
