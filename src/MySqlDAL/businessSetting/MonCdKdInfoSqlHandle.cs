/*
 * Reads and writes MySQL rows for monthly card types (MonCdKdInfo), the areas and area rules a
 * package may use, the links between packages and rules, and the restricted time slots in
 * MonCdLimitTmInfo, and it hands blacklist saves to another class. Queries go through
 * DbHelperMySQL with named parameters, except the caller-supplied where texts, which are appended
 * as SQL. Type writes share one column list: Columns drives ValueList and SetList, and Parameters
 * supplies a matching @name for each column plus @id. Add_Cloud is the upsert keyed on the package
 * code MonKdID, and Add_Qf_MonCardType runs through it. Row and JSON values are read through Text,
 * Int, Dec, Str and IntOf, which turn missing or null input into "" or 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using PMS.Model.businessSetting;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：月卡类型（套餐）MonCdKdInfo，及套餐可用区域 T_PAK_MonthPackageInfo_Area、区域规则 T_PAK_MonthPackageInfo_AreaRule、
    /// 套餐与规则关系 T_PAK_MonthPackageInfo_ToAreaRule、限行时段 MonCdLimitTmInfo，以及加入黑名单
    /// </summary>
    public class MonCdKdInfoSqlHandle
    {
        /// <summary>
        /// The 21 columns written on insert and update, in the order ValueList and SetList emit
        /// them; id is left out so inserts get the auto value. Each name here becomes an @
        /// placeholder, so a new column also needs a same-named parameter in Parameters and a read
        /// in DataRowToModel.
        /// </summary>
        private const string Columns = "name,psbkSta,shouldPay,months,IntervalTm,feteDaySta,restDaySta,MonKdID,Status,PaytmType,RateId,ClearTag,st_tm,ov_tm,Spaces,AlarmMon,LeftMon,AllAddMon,ParkID,LEDShow,LEDVoice";

        public MonCdKdInfoSqlHandle()
        { }

        #region 月卡类型
        /// <summary>
        /// 分页获取月卡类型：json 为关键字（匹配名称或套餐编号，空为全部）；page 从1开始，pageSize 不大于0时不分页；totalcount 返回总条数
        /// </summary>
        public DataSet GetListByPage(string json, int pageSize, int page, ref string totalcount)
        {
            // Passing null rather than "" for the park makes GetKdPage skip the ParkID filter
            // entirely.
            return GetKdPage(json, null, pageSize, page, ref totalcount);
        }

        /// <summary>
        /// 按停车场分页获取月卡类型，其余同 GetListByPage
        /// </summary>
        public DataSet GetListByPage_ParkID(string json, string ParkID, int pageSize, int page, ref string totalcount)
        {
            // A null park becomes "", so this overload always filters by park; with "" it returns
            // only types whose ParkID is empty.
            return GetKdPage(json, ParkID ?? "", pageSize, page, ref totalcount);
        }

        private DataSet GetKdPage(string json, string ParkID, int pageSize, int page, ref string totalcount)
        {
            // "where 1=1" lets each optional filter be appended with a leading " and" whether or
            // not an earlier filter was added.
            StringBuilder strWhere = new StringBuilder(" where 1=1");
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            if (!string.IsNullOrEmpty(json))
            {
                strWhere.Append(" and (name like @key or MonKdID like @key)");
                // The keyword is wrapped in % for a contains match, and one @key parameter serves
                // both the name and the MonKdID comparison.
                parameters.Add(new MySqlParameter("@key", "%" + json + "%"));
            }
            if (ParkID != null)
            {
                strWhere.Append(" and ParkID=@ParkID");
                parameters.Add(new MySqlParameter("@ParkID", ParkID));
            }
            // The count uses the same where clause without paging, so totalcount is the full match
            // count: 45 matches with pageSize 20 give "45", while page 3 returns 5 rows.
            object count = DbHelperMySQL.GetSingle("select count(1) from MonCdKdInfo" + strWhere, parameters.ToArray());
            totalcount = count == null ? "0" : count.ToString();
            // Clone gives the second command fresh parameter objects with the same names and
            // values instead of the instances already attached to the count command. Ordering by
            // id keeps page contents stable between calls.
            DataSet ds = DbHelperMySQL.Query("select * from MonCdKdInfo" + strWhere + " order by id" + PageLimit(pageSize, page), Clone(parameters));
            ds.Tables[0].TableName = "MonCdKdInfo";
            return ds;
        }

        /// <summary>
        /// 是否存在该名称的月卡类型
        /// </summary>
        public bool Exists(string name)
        {
            // Any row with exactly this name counts, whatever its park.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100)};
            parameters[0].Value = name;
            return DbHelperMySQL.Exists("select count(1) from MonCdKdInfo where name=@name", parameters);
        }

        /// <summary>
        /// 增加一条数据（套餐编号为空时生成），返回新编号
        /// </summary>
        public int Add(MonCdKdInfo model)
        {
            if (string.IsNullOrEmpty(model.MonKdID))
            {
                // A missing package code is generated as "MK" plus the current time to the
                // millisecond (17 digits) and written back into the model, so the caller and
                // Add_Cloud see the code that was stored.
                model.MonKdID = "MK" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into MonCdKdInfo(" + Columns + ")");
            // The insert and "select last_insert_id()" go as one batch, so GetSingle returns the
            // auto id of the row just inserted.
            strSql.Append(" values (" + ValueList() + ");select last_insert_id();");
            // Parameters also carries @id, which the insert text does not reference.
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), Parameters(model));
            // A null result maps to 0, which Add_Cloud reads as a failed insert.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按编号更新一条数据
        /// </summary>
        public bool Update(MonCdKdInfo model)
        {
            // Every column in Columns is overwritten from the model, so fields left unset are
            // written as 0, "" or NULL dates rather than kept; load the row first, for example
            // with GetModel, when changing only some fields.
            return DbHelperMySQL.ExecuteSql("update MonCdKdInfo set " + SetList() + " where id=@id", Parameters(model)) > 0;
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Only the type row is removed; cards whose kd_id points at it stay, and
            // DeleteMonByMonKd is the method that removes those.
            return DbHelperMySQL.ExecuteSql("delete from MonCdKdInfo where id=@id", parameters);
        }

        /// <summary>
        /// 按套餐编号取月卡类型的编号（没有时为0）
        /// </summary>
        public int GetMonKdIDModel(string monKdID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@MonKdID", MySqlDbType.VarChar, 50)};
            // A null code becomes "", which matches the first type whose MonKdID is empty, if one
            // exists.
            parameters[0].Value = monKdID ?? "";
            // With duplicate codes the lowest id wins.
            object obj = DbHelperMySQL.GetSingle("select id from MonCdKdInfo where MonKdID=@MonKdID order by id limit 1", parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 云端/管理端保存月卡类型：按套餐编号增改（编号为空时生成），并在给出限行时段时按套餐编号增改其限行时段；返回月卡类型的影响行数
        /// </summary>
        public int Add_Cloud(MonCdKdInfo model, PMS.Model.businessSetting.MonCdLimitTmInfo model2)
        {
            // An empty code skips the lookup and always inserts; Add then generates the code.
            int id = string.IsNullOrEmpty(model.MonKdID) ? 0 : GetMonKdIDModel(model.MonKdID);
            int rows;
            if (id > 0)
            {
                // The id must be set before Parameters runs, because @id in the where clause is
                // bound from the model.
                model.id = id;
                rows = DbHelperMySQL.ExecuteSql("update MonCdKdInfo set " + SetList() + " where id=@id", Parameters(model));
            }
            else
            {
                // Add returns the new auto id or 0, so rows becomes 1 on success and 0 on failure.
                model.id = Add(model);
                rows = model.id > 0 ? 1 : 0;
            }
            // The time slot is saved only after the type write succeeded and only when HasLimit
            // finds at least one weekday or LimDay filled in.
            if (rows > 0 && HasLimit(model2))
            {
                model2.kd_id = model.id;
                model2.MonKdID = model.MonKdID;
                // An empty RuleId marks a type-level slot, the same marker GetLimList filters on,
                // keeping it apart from area-rule slots stored in the same table.
                model2.RuleId = "";
                if (string.IsNullOrEmpty(model2.ParkID))
                {
                    model2.ParkID = model.ParkID ?? "";
                }
                // SaveLimit updates the first slot with this kd_id and an empty RuleId, or inserts
                // one if none exists.
                SaveLimit(model2, "kd_id=@kd_id and RuleId=''");
            }
            return rows;
        }

        /// <summary>
        /// 导入（QF）月卡类型：JSON 键同表列名（MonKdID、name、shouldPay、months、psbkSta、PaytmType、Spaces、ParkID、rateId/RateId 等），按套餐编号增改，返回影响行数
        /// </summary>
        public int Add_Qf_MonCardType(JObject obj)
        {
            // MonKdID<>'' stops an empty code from matching a stored type whose code is empty, so
            // such input always leads to an insert.
            DataSet ds = DbHelperMySQL.Query("select * from MonCdKdInfo where MonKdID=@MonKdID and MonKdID<>'' order by id limit 1", new MySqlParameter("@MonKdID", Str(obj, "MonKdID")));
            // Starting from the stored row keeps columns the import never sets, such as ClearTag,
            // AlarmMon, LeftMon, AllAddMon, LEDShow and LEDVoice.
            MonCdKdInfo model = ds.Tables[0].Rows.Count > 0 ? DataRowToModel(ds.Tables[0].Rows[0]) : new MonCdKdInfo();
            // The listed keys are always assigned, so a key absent from the JSON overwrites the
            // stored value with "" or 0; omitting "Spaces", for example, sets Spaces to 0.
            model.MonKdID = Str(obj, "MonKdID");
            model.name = Str(obj, "name");
            model.psbkSta = IntOf(obj, "psbkSta");
            float shouldPay;
            // An unparsable or missing amount leaves shouldPay at 0.
            float.TryParse(Str(obj, "shouldPay"), out shouldPay);
            model.shouldPay = shouldPay;
            model.months = IntOf(obj, "months");
            model.IntervalTm = IntOf(obj, "IntervalTm");
            model.feteDaySta = IntOf(obj, "feteDaySta");
            model.restDaySta = IntOf(obj, "restDaySta");
            model.Status = IntOf(obj, "Status");
            model.PaytmType = IntOf(obj, "PaytmType");
            // "RateId" takes precedence; "rateId" is read only when RateId is missing or empty.
            model.RateId = Str(obj, "RateId") != "" ? Str(obj, "RateId") : Str(obj, "rateId");
            model.Spaces = IntOf(obj, "Spaces");
            model.ParkID = Str(obj, "ParkID");
            DateTime tm;
            // Dates change only when the text parses, so a missing or malformed st_tm or ov_tm
            // keeps the stored date, or the default for a new type.
            if (DateTime.TryParse(Str(obj, "st_tm"), out tm))
            {
                model.st_tm = tm;
            }
            if (DateTime.TryParse(Str(obj, "ov_tm"), out tm))
            {
                model.ov_tm = tm;
            }
            // The name check comes after the model is built but before any write, so a record
            // without a name changes nothing and returns 0.
            if (string.IsNullOrEmpty(model.name))
            {
                return 0;
            }
            // No time slot is passed, so an import never touches MonCdLimitTmInfo.
            return Add_Cloud(model, null);
        }

        /// <summary>
        /// 按编号得到月卡类型；车牌颜色费率表 T_PAK_RatePlateColor 中有该套餐（package_id）、该颜色（plateColor）的有效费率时，RateId 取其 CommRateID
        /// </summary>
        public MonCdKdInfo GetModel(int id, int color)
        {
            StringBuilder strSql = new StringBuilder();
            // The correlated subquery picks a plate-color rate: the newest (highest id) active row
            // for this package code and color with a non-empty CommRateID; ifnull falls back to
            // the type's own RateId. A type with an empty code never matches and keeps its own
            // rate.
            strSql.Append("select k.*,ifnull((select r.CommRateID from T_PAK_RatePlateColor r where r.package_id=k.MonKdID and k.MonKdID<>''");
            strSql.Append(" and r.plateColor=@color and r.Status=1 and ifnull(r.CommRateID,'')<>'' order by r.id desc limit 1),k.RateId) as ColorRateId");
            strSql.Append(" from MonCdKdInfo k where k.id=@id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32),
                    new MySqlParameter("@color", MySqlDbType.VarChar, 20)};
            parameters[0].Value = id;
            // The color is compared as text, so color 2 matches plateColor '2'.
            parameters[1].Value = color.ToString();
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                // An unknown id yields null rather than an empty model.
                return null;
            }
            MonCdKdInfo model = DataRowToModel(ds.Tables[0].Rows[0]);
            // The chosen rate replaces RateId only on the returned object, not in the table: a
            // stored RateId "R1" with an active color rate "C9" comes back as "C9".
            model.RateId = ds.Tables[0].Rows[0]["ColorRateId"].ToString();
            return model;
        }

        /// <summary>
        /// 按名称得到月卡类型
        /// </summary>
        public MonCdKdInfo GetModel(string name)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100)};
            parameters[0].Value = name;
            // If several types share the name, the lowest id is returned.
            DataSet ds = DbHelperMySQL.Query("select * from MonCdKdInfo where name=@name order by id limit 1", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return DataRowToModel(ds.Tables[0].Rows[0]);
        }

        /// <summary>
        /// 全部月卡类型（表名 MonCdKdInfo）
        /// </summary>
        public DataSet GetList()
        {
            DataSet ds = DbHelperMySQL.Query("select * from MonCdKdInfo order by id");
            ds.Tables[0].TableName = "MonCdKdInfo";
            return ds;
        }

        /// <summary>
        /// 月卡类型列表（显示用）：列为编号、名称、金额、月数、防潜回、缴费方式、车位数；LanguageType 为英文（"en"、"en-*" 或 "2"）时列名为英文，否则为中文
        /// </summary>
        public DataSet GetList(string LanguageType)
        {
            bool en = CardsDalHelper.IsEnglish(LanguageType);
            StringBuilder strSql = new StringBuilder();
            // Only id keeps its own name; the other columns take language-dependent aliases from
            // KdDisplayColumns.
            strSql.Append("select id," + KdDisplayColumns(en) + " from MonCdKdInfo k order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "MonCdKdInfo";
            return ds;
        }

        /// <summary>
        /// 月卡列表（显示用）：按用户名、卡号模糊过滤（空为全部），带月卡类型名称；列名规则同 GetList(LanguageType)
        /// </summary>
        public DataSet GetList(string userName, string cardNum, string LanguageType)
        {
            bool en = CardsDalHelper.IsEnglish(LanguageType);
            StringBuilder strSql = new StringBuilder();
            // orderId keeps its column name in both languages.
            strSql.Append("select c.orderId,");
            strSql.Append(en ? "c.cdId as CardNo,c.carNum as PlateNo,c.name as UserName,k.name as CardType,c.st_tm as StartTime,c.ov_tm as EndTime"
                             : "c.cdId as 卡号,c.carNum as 车牌号,c.name as 用户名,k.name as 月卡类型,c.st_tm as 开始日期,c.ov_tm as 到期日期");
            // The left join keeps cards whose kd_id has no matching type; their type-name column
            // is NULL.
            strSql.Append(" from MonCdBscInfo c left join MonCdKdInfo k on k.id=c.kd_id where 1=1");
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            if (!string.IsNullOrEmpty(userName))
            {
                strSql.Append(" and c.name like @name");
                parameters.Add(new MySqlParameter("@name", "%" + userName + "%"));
            }
            if (!string.IsNullOrEmpty(cardNum))
            {
                strSql.Append(" and c.cdId like @cdId");
                parameters.Add(new MySqlParameter("@cdId", "%" + cardNum + "%"));
            }
            strSql.Append(" order by c.id");
            // With neither filter the parameter array is empty and every card is listed.
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters.ToArray());
            ds.Tables[0].TableName = "MonCdBscInfo";
            return ds;
        }

        /// <summary>
        /// 删除月卡类型对应的全部月卡（按类型编号 kd_id 或套餐编号），及其车卡基本信息、一车多位车牌；类型不存在时返回 false
        /// </summary>
        public bool DeleteMonByMonKd(string monKdID)
        {
            // The argument is tried first as a package code and, if no type has that code, parsed
            // as a numeric type id: "15" with no type coded "15" targets type id 15. Null or
            // unknown non-numeric text returns false.
            int id = GetMonKdIDModel(monKdID);
            if (id <= 0 && !int.TryParse(monKdID, out id))
            {
                return false;
            }
            MySqlParameter[] parameters = {
                    new MySqlParameter("@kd_id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // The resolved id must still exist as a type; otherwise nothing is deleted.
            if (!DbHelperMySQL.Exists("select count(1) from MonCdKdInfo where id=@kd_id", parameters))
            {
                return false;
            }
            string cards = "select cdId from MonCdBscInfo where kd_id=@kd_id";
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // Both dependent deletes find their rows through MonCdBscInfo, so they must run before
            // the MonCdBscInfo delete; the inner selects are wrapped in a derived table t. Only
            // AllCdInfo rows with cdKdTag=2 are removed, and the MonCdKdInfo row itself stays.
            sqlList.Add(Sql("delete from AllCdInfo where cdKdTag=2 and cdId in (select cdId from (" + cards + ") t)", id));
            sqlList.Add(Sql("delete from MonCdOtherPlate where orderId in (select orderId from (select orderId from MonCdBscInfo where kd_id=@kd_id) t)", id));
            sqlList.Add(Sql("delete from MonCdBscInfo where kd_id=@kd_id", id));
            // The three statements go to ExecuteSqlTran as one list; true is returned once it
            // returns, whatever row counts the statements produced.
            DbHelperMySQL.ExecuteSqlTran(sqlList);
            return true;
        }

        /// <summary>
        /// 行转实体
        /// </summary>
        public MonCdKdInfo DataRowToModel(DataRow row)
        {
            // A null row yields null rather than an empty model.
            if (row == null)
            {
                return null;
            }
            MonCdKdInfo model = new MonCdKdInfo();
            // Text returns "" for a missing column or DBNull, so absent numbers become 0 and
            // absent or malformed dates keep the model default; rows from selects that return only
            // some columns still map.
            model.id = Int(row, "id");
            model.name = Text(row, "name");
            model.psbkSta = Int(row, "psbkSta");
            float shouldPay;
            float.TryParse(Text(row, "shouldPay"), out shouldPay);
            model.shouldPay = shouldPay;
            model.months = Int(row, "months");
            model.IntervalTm = Int(row, "IntervalTm");
            model.feteDaySta = Int(row, "feteDaySta");
            model.restDaySta = Int(row, "restDaySta");
            model.MonKdID = Text(row, "MonKdID");
            model.Status = Int(row, "Status");
            model.PaytmType = Int(row, "PaytmType");
            model.RateId = Text(row, "RateId");
            model.ClearTag = Int(row, "ClearTag");
            DateTime tm;
            if (DateTime.TryParse(Text(row, "st_tm"), out tm))
            {
                model.st_tm = tm;
            }
            if (DateTime.TryParse(Text(row, "ov_tm"), out tm))
            {
                model.ov_tm = tm;
            }
            model.Spaces = Int(row, "Spaces");
            // The three money columns are read as decimal and fall back to 0 when empty or not
            // numeric.
            model.AlarmMon = Dec(row, "AlarmMon");
            model.LeftMon = Dec(row, "LeftMon");
            model.AllAddMon = Dec(row, "AllAddMon");
            model.ParkID = Text(row, "ParkID");
            model.LEDShow = Text(row, "LEDShow");
            model.LEDVoice = Text(row, "LEDVoice");
            return model;
        }
        #endregion

        #region 月卡类型可用区域
        /// <summary>
        /// 套餐可用区域列表：strWhere 为调用方条件（列 id、MonKdID、AreaId、areaName），表名 T_PAK_MonthPackageInfo_Area
        /// </summary>
        public DataSet GetListKdToArea(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // The area name is taken from the first AreaKd1 row whose ParkingAreaID equals the
            // area id, or "" if none. Wrapping the select as derived table t lets the caller's
            // where text refer to the computed areaName.
            strSql.Append("select * from (select a.id,a.MonKdID,a.AreaId,ifnull((select k.name from AreaKd1 k where k.ParkingAreaID=a.AreaId limit 1),'') as areaName");
            strSql.Append(" from T_PAK_MonthPackageInfo_Area a) t");
            // strWhere is inserted as SQL text after " where "; null, empty or blank text adds no
            // clause.
            AppendWhere(strSql, strWhere);
            strSql.Append(" order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "T_PAK_MonthPackageInfo_Area";
            return ds;
        }

        /// <summary>
        /// 删除套餐的全部可用区域，返回删除行数
        /// </summary>
        public int MonKd_Area_Delete_Cloud(string MonKdID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@MonKdID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = MonKdID ?? "";
            // Every area row for the code is removed; a null code becomes "" and clears rows whose
            // code is empty.
            return DbHelperMySQL.ExecuteSql("delete from T_PAK_MonthPackageInfo_Area where MonKdID=@MonKdID", parameters);
        }

        /// <summary>
        /// 增加套餐的一个可用区域，返回影响行数
        /// </summary>
        public int MonKd_Area_Add_Cloud(string MonKdID, string AreaId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@MonKdID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@AreaId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = MonKdID ?? "";
            parameters[1].Value = AreaId ?? "";
            // No duplicate check is made, so adding the same area twice sends two inserts.
            return DbHelperMySQL.ExecuteSql("insert into T_PAK_MonthPackageInfo_Area(MonKdID,AreaId) values (@MonKdID,@AreaId)", parameters);
        }
        #endregion

        #region 区域规则与限行时段
        /// <summary>
        /// 区域规则列表：strWhere 为调用方条件（空为全部），表名 T_PAK_MonthPackageInfo_AreaRule
        /// </summary>
        public DataSet GetListAreaRule(string strWhere)
        {
            StringBuilder strSql = new StringBuilder("select * from T_PAK_MonthPackageInfo_AreaRule");
            // Same rule as in GetListKdToArea: the caller's text becomes the where clause as
            // written, and blank text lists all rules.
            AppendWhere(strSql, strWhere);
            strSql.Append(" order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "T_PAK_MonthPackageInfo_AreaRule";
            return ds;
        }

        /// <summary>
        /// 按停车场取区域规则列表
        /// </summary>
        public DataSet GetListAreaRuleByParkID(string ParkID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ParkID ?? "";
            // The park id is matched exactly, with null treated as "".
            DataSet ds = DbHelperMySQL.Query("select * from T_PAK_MonthPackageInfo_AreaRule where ParkId=@ParkId order by id", parameters);
            ds.Tables[0].TableName = "T_PAK_MonthPackageInfo_AreaRule";
            return ds;
        }

        /// <summary>
        /// 套餐与区域规则关系列表：strWhere 为调用方条件（列 id、RuleId、packageId、RuleName、AreaId、ParkType），表名 T_PAK_MonthPackageInfo_ToAreaRule
        /// </summary>
        public DataSet GetListKdToAreaRule(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // The left join keeps a link whose rule is missing, showing RuleName and AreaId as ""
            // and ParkType as 0.
            strSql.Append("select * from (select c.id,c.RuleId,c.packageId,ifnull(r.RuleName,'') as RuleName,ifnull(r.AreaId,'') as AreaId,ifnull(r.ParkType,0) as ParkType");
            strSql.Append(" from T_PAK_MonthPackageInfo_ToAreaRule c left join T_PAK_MonthPackageInfo_AreaRule r on r.RuleId=c.RuleId) t");
            AppendWhere(strSql, strWhere);
            strSql.Append(" order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "T_PAK_MonthPackageInfo_ToAreaRule";
            return ds;
        }

        /// <summary>
        /// 月卡类型（kd_id）的限行时段（不含区域规则的）
        /// </summary>
        public DataTable GetLimList(int kd_id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@kd_id", MySqlDbType.Int32)};
            parameters[0].Value = kd_id;
            // RuleId='' limits the result to type-level slots, leaving out slots stored for area
            // rules with the same kd_id.
            DataTable dt = DbHelperMySQL.Query("select * from MonCdLimitTmInfo where kd_id=@kd_id and RuleId='' order by id", parameters).Tables[0];
            dt.TableName = "MonCdLimitTmInfo";
            return dt;
        }

        /// <summary>
        /// 区域规则（RuleId）的限行时段
        /// </summary>
        public DataTable GetLimList_AreaRule(string ruleId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@RuleId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ruleId ?? "";
            // RuleId<>'' makes a null or empty rule id return no rows instead of every type-level
            // slot.
            DataTable dt = DbHelperMySQL.Query("select * from MonCdLimitTmInfo where RuleId=@RuleId and RuleId<>'' order by id", parameters).Tables[0];
            dt.TableName = "MonCdLimitTmInfo";
            return dt;
        }

        /// <summary>
        /// 某区域（ParkingAreaID）内某套餐的有效区域规则（经 T_PAK_MonthPackageInfo_ToAreaRule 关联）；没有时为 null
        /// </summary>
        public T_PAK_MonthPackageInfo_AreaRule GetAreaRule(string areaId, string monKdId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select r.* from T_PAK_MonthPackageInfo_AreaRule r join T_PAK_MonthPackageInfo_ToAreaRule c on c.RuleId=r.RuleId");
            // Only active rules (Status=1) count; if several match, the lowest rule id is used.
            strSql.Append(" where r.AreaId=@AreaId and c.packageId=@packageId and r.Status=1 order by r.id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@AreaId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@packageId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = areaId ?? "";
            parameters[1].Value = monKdId ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            // Only the columns read below are mapped, and any missing column comes back as "" or
            // 0.
            T_PAK_MonthPackageInfo_AreaRule model = new T_PAK_MonthPackageInfo_AreaRule();
            model.RuleId = Text(row, "RuleId");
            model.RuleName = Text(row, "RuleName");
            model.AreaId = Text(row, "AreaId");
            model.LimitTimeId = Text(row, "LimitTimeId");
            model.ParkId = Text(row, "ParkId");
            model.RateID = Text(row, "RateID");
            model.HolidayRateID = Text(row, "HolidayRateID");
            model.WeekEndRateID = Text(row, "WeekEndRateID");
            model.ParkType = Int(row, "ParkType");
            model.Settle_tag = Int(row, "Settle_tag");
            model.Status = Int(row, "Status");
            model.MUser = Text(row, "MUser");
            model.MTime = Text(row, "MTime");
            return model;
        }

        /// <summary>
        /// 保存一条区域规则（行列：RuleName、RuleId、AreaId、LimitTimeId、ParkId、RateID、HolidayRateID、WeekEndRateID、ParkType、MTime、Status、MUser、Settle_tag、limit），
        /// 按 RuleId 增改；行的 limit 非空时按 RuleId 增改其限行时段
        /// </summary>
        public void AddAreaRule(DataRow dataRow, PMS.Model.businessSetting.MonCdLimitTmInfo monCdLimitTmInfoModel)
        {
            string ruleId = Text(dataRow, "RuleId");
            StringBuilder strSql = new StringBuilder();
            // The upsert updates every listed column except RuleId when the insert collides with
            // an existing unique or primary key, so repeating the call for the same key overwrites
            // the rule rather than adding a row.
            strSql.Append("insert into T_PAK_MonthPackageInfo_AreaRule(RuleId,RuleName,AreaId,LimitTimeId,ParkId,RateID,HolidayRateID,WeekEndRateID,ParkType,MTime,Status,MUser,Settle_tag)");
            strSql.Append(" values (@RuleId,@RuleName,@AreaId,@LimitTimeId,@ParkId,@RateID,@HolidayRateID,@WeekEndRateID,@ParkType,@MTime,@Status,@MUser,@Settle_tag)");
            strSql.Append(" on duplicate key update RuleName=values(RuleName),AreaId=values(AreaId),LimitTimeId=values(LimitTimeId),ParkId=values(ParkId),RateID=values(RateID),");
            strSql.Append("HolidayRateID=values(HolidayRateID),WeekEndRateID=values(WeekEndRateID),ParkType=values(ParkType),MTime=values(MTime),Status=values(Status),MUser=values(MUser),Settle_tag=values(Settle_tag)");
            int status;
            // A missing or non-numeric Status defaults to 1, the active value GetAreaRule
            // requires.
            if (!int.TryParse(Text(dataRow, "Status"), out status))
            {
                status = 1;
            }
            string mTime = Text(dataRow, "MTime");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@RuleId", ruleId),
                    new MySqlParameter("@RuleName", Text(dataRow, "RuleName")),
                    new MySqlParameter("@AreaId", Text(dataRow, "AreaId")),
                    new MySqlParameter("@LimitTimeId", Text(dataRow, "LimitTimeId")),
                    new MySqlParameter("@ParkId", Text(dataRow, "ParkId")),
                    new MySqlParameter("@RateID", Text(dataRow, "RateID")),
                    new MySqlParameter("@HolidayRateID", Text(dataRow, "HolidayRateID")),
                    new MySqlParameter("@WeekEndRateID", Text(dataRow, "WeekEndRateID")),
                    new MySqlParameter("@ParkType", Int(dataRow, "ParkType")),
                    new MySqlParameter("@MTime", mTime == "" ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") : mTime),
                    new MySqlParameter("@Status", status),
                    new MySqlParameter("@MUser", Text(dataRow, "MUser")),
                    new MySqlParameter("@Settle_tag", Int(dataRow, "Settle_tag"))};
            DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
            // The rule row is always written first; its time slot is saved only when the row's
            // limit column is non-empty and the model has at least one day filled in.
            if (Text(dataRow, "limit") != "" && HasLimit(monCdLimitTmInfoModel))
            {
                // The slot is keyed by RuleId alone, so it is updated or inserted for this rule
                // whatever kd_id it carries.
                monCdLimitTmInfoModel.RuleId = ruleId;
                if (string.IsNullOrEmpty(monCdLimitTmInfoModel.ParkID))
                {
                    // A slot without its own park takes the rule's ParkId.
                    monCdLimitTmInfoModel.ParkID = Text(dataRow, "ParkId");
                }
                SaveLimit(monCdLimitTmInfoModel, "RuleId=@RuleId");
            }
        }

        /// <summary>
        /// 增加一条套餐与区域规则的关系（行列：RuleId、packageId）
        /// </summary>
        public void AddMonToAreaRule(DataRow dataRow)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@RuleId", Text(dataRow, "RuleId")),
                    new MySqlParameter("@packageId", Text(dataRow, "packageId"))};
            // No duplicate check is made; DeleteMonToAreaRule clears all links of a package before
            // they are added again.
            DbHelperMySQL.ExecuteSql("insert into T_PAK_MonthPackageInfo_ToAreaRule(RuleId,packageId) values (@RuleId,@packageId)", parameters);
        }

        /// <summary>
        /// 删除套餐的全部区域规则关系
        /// </summary>
        public void DeleteMonToAreaRule(string packageId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@packageId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = packageId ?? "";
            DbHelperMySQL.ExecuteSql("delete from T_PAK_MonthPackageInfo_ToAreaRule where packageId=@packageId", parameters);
        }

        /// <summary>
        /// 限行时段是否给出（任一天或限行日非空）
        /// </summary>
        private static bool HasLimit(PMS.Model.businessSetting.MonCdLimitTmInfo m)
        {
            // One non-empty weekday or LimDay is enough; a model with all eight empty or null
            // counts as no slot given.
            return m != null && !(string.IsNullOrEmpty(m.Sunday) && string.IsNullOrEmpty(m.Monday) && string.IsNullOrEmpty(m.Tuesday) && string.IsNullOrEmpty(m.Wednesday)
                && string.IsNullOrEmpty(m.Thursday) && string.IsNullOrEmpty(m.Friday) && string.IsNullOrEmpty(m.Saturday) && string.IsNullOrEmpty(m.LimDay));
        }

        /// <summary>
        /// 按条件（kd_id/RuleId）增改一条限行时段
        /// </summary>
        private static void SaveLimit(PMS.Model.businessSetting.MonCdLimitTmInfo model, string keyWhere)
        {
            // Both parameters are always bound and keyWhere picks which are used: Add_Cloud passes
            // "kd_id=@kd_id and RuleId=''", AddAreaRule passes "RuleId=@RuleId".
            MySqlParameter[] keyParameters = {
                    new MySqlParameter("@kd_id", model.kd_id),
                    new MySqlParameter("@RuleId", model.RuleId ?? "")};
            // If several slots match, only the lowest id is updated and the rest are left as they
            // are.
            object id = DbHelperMySQL.GetSingle("select id from MonCdLimitTmInfo where " + keyWhere + " order by id limit 1", keyParameters);
            MonCdLimitTmInfo limitDal = new MonCdLimitTmInfo();
            if (id == null)
            {
                limitDal.Add(model);
            }
            else
            {
                // The found id is copied onto the model so Update targets that row.
                model.id = Convert.ToInt32(id);
                limitDal.Update(model);
            }
        }
        #endregion

        #region 黑名单
        /// <summary>
        /// 加入（或按 BlackID 修改、Status=0 时移除）一条黑名单，并同步车卡基本信息的黑名单标记；返回影响行数
        /// </summary>
        public int CarkitBlackList_Add(PMS.Model.Park_Carkit.T_PAK_CarkitBlackList model)
        {
            // A null model or an empty CarkitNo returns 0 without any database call.
            if (model == null || string.IsNullOrEmpty(model.CarkitNo))
            {
                return 0;
            }
            // The write is delegated to reports.CarkitBlackListSql.Save, and its result is
            // returned unchanged.
            return reports.CarkitBlackListSql.Save(model);
        }
        #endregion

        #region 工具
        private static string ValueList()
        {
            // Prefixes every column with @, so "name,psbkSta" becomes "@name,@psbkSta", matching
            // the names in Parameters.
            return "@" + Columns.Replace(",", ",@");
        }

        private static string SetList()
        {
            StringBuilder set = new StringBuilder();
            // Builds "name=@name,psbkSta=@psbkSta,..." in Columns order, putting a comma before
            // each item except the first.
            foreach (string column in Columns.Split(','))
            {
                if (set.Length > 0)
                {
                    set.Append(",");
                }
                set.Append(column + "=@" + column);
            }
            return set.ToString();
        }

        private static string KdDisplayColumns(bool en)
        {
            if (en)
            {
                // psbkSta 0 shows No (否); any other value shows Yes (是).
                return "k.name as Name,k.shouldPay as Amount,k.months as Months,if(k.psbkSta=0,'No','Yes') as AntiPassback,k.PaytmType as PayType,k.Spaces as Spaces";
            }
            return "k.name as 名称,k.shouldPay as 金额,k.months as 月数,if(k.psbkSta=0,'否','是') as 防潜回,k.PaytmType as 缴费方式,k.Spaces as 车位数";
        }

        internal static string PageLimit(int pageSize, int page)
        {
            // A pageSize of 0 or less adds no limit, so every matching row comes back.
            if (pageSize <= 0)
            {
                return "";
            }
            if (page <= 0)
            {
                // A page below 1 is treated as page 1: pageSize 20, page 0 gives " limit 0,20".
                page = 1;
            }
            // The offset is (page-1)*pageSize computed in long, so page 3 of 20 gives " limit
            // 40,20" and large page numbers do not wrap around int.
            return " limit " + ((long)(page - 1) * pageSize) + "," + pageSize;
        }

        internal static void AppendWhere(StringBuilder strSql, string strWhere)
        {
            // Null, empty or whitespace-only text adds nothing, so the query returns all rows.
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
        }

        internal static MySqlParameter[] Clone(List<MySqlParameter> parameters)
        {
            List<MySqlParameter> list = new List<MySqlParameter>();
            foreach (MySqlParameter p in parameters)
            {
                // Only name and value are copied, so any type or size set on the original
                // parameter is not carried over.
                list.Add(new MySqlParameter(p.ParameterName, p.Value));
            }
            return list.ToArray();
        }

        private static KeyValuePair<string, MySqlParameter[]> Sql(string sql, int kd_id)
        {
            // Each statement gets its own one-element parameter array for @kd_id.
            return new KeyValuePair<string, MySqlParameter[]>(sql, new MySqlParameter[] { new MySqlParameter("@kd_id", kd_id) });
        }

        private static MySqlParameter[] Parameters(MonCdKdInfo model)
        {
            // Binding is by name, so order here does not matter; null strings are sent as "" and
            // unset dates as NULL through DateOrNull.
            return new MySqlParameter[] {
                    new MySqlParameter("@name", model.name ?? ""),
                    new MySqlParameter("@psbkSta", model.psbkSta),
                    new MySqlParameter("@shouldPay", model.shouldPay),
                    new MySqlParameter("@months", model.months),
                    new MySqlParameter("@IntervalTm", model.IntervalTm),
                    new MySqlParameter("@feteDaySta", model.feteDaySta),
                    new MySqlParameter("@restDaySta", model.restDaySta),
                    new MySqlParameter("@MonKdID", model.MonKdID ?? ""),
                    new MySqlParameter("@Status", model.Status),
                    new MySqlParameter("@PaytmType", model.PaytmType),
                    new MySqlParameter("@RateId", model.RateId ?? ""),
                    new MySqlParameter("@ClearTag", model.ClearTag),
                    new MySqlParameter("@st_tm", DateOrNull(model.st_tm)),
                    new MySqlParameter("@ov_tm", DateOrNull(model.ov_tm)),
                    new MySqlParameter("@Spaces", model.Spaces),
                    new MySqlParameter("@AlarmMon", model.AlarmMon),
                    new MySqlParameter("@LeftMon", model.LeftMon),
                    new MySqlParameter("@AllAddMon", model.AllAddMon),
                    new MySqlParameter("@ParkID", model.ParkID ?? ""),
                    new MySqlParameter("@LEDShow", model.LEDShow ?? ""),
                    new MySqlParameter("@LEDVoice", model.LEDVoice ?? ""),
                    new MySqlParameter("@id", model.id)};
        }

        internal static object DateOrNull(DateTime value)
        {
            // DateTime.MinValue is the default of an unset DateTime, so an unset date is stored as
            // NULL rather than as that minimum date.
            if (value == DateTime.MinValue)
            {
                return DBNull.Value;
            }
            return value;
        }

        private static string Str(JObject obj, string key)
        {
            JToken token = obj == null ? null : obj[key];
            // A null object, an absent key or a JSON null all give ""; any other token is returned
            // as its text.
            return token == null || token.Type == JTokenType.Null ? "" : token.ToString();
        }

        private static int IntOf(JObject obj, string key)
        {
            int value;
            // Anything that is not a whole number gives 0, so "3.5" or "" both become 0.
            return int.TryParse(Str(obj, key), out value) ? value : 0;
        }

        private static string Text(DataRow row, string column)
        {
            // The column check lets rows from narrower selects be read without an exception,
            // returning "" for columns they lack.
            if (row == null || !row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
            {
                return "";
            }
            return row[column].ToString();
        }

        private static int Int(DataRow row, string column)
        {
            int value;
            return int.TryParse(Text(row, column), out value) ? value : 0;
        }

        private static decimal Dec(DataRow row, string column)
        {
            decimal value;
            // Empty or non-numeric text gives 0, while "12.50" gives 12.50.
            return decimal.TryParse(Text(row, column), out value) ? value : 0;
        }
        #endregion
    }
}
