/*
 * Reads and writes monthly-card rows in MonCdBscInfo through DbHelperMySQL, and keeps the linked
 * tables in step: extra plates in MonCdOtherPlate, allowed devices in MonCdConnDev and
 * AddMonCdConnDev, and the card register AllCdInfo. A write that spans several tables is built as
 * a list of SQL and parameter pairs and run by Tran in one transaction. Callers read the row
 * counts of that list by position, so the order of statements in each list matters. A card row is
 * known by its orderId, which Insert generates when it is missing; extra plates and the
 * parking-space checks group plates by that same orderId. The space logic compares the plates of
 * an order that are in the park (inStatus 'in') with Spaces, and marks a plate that enters beyond
 * the limit with addMsg2 '1'.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：月租车基本信息 MonCdBscInfo（一行一张月卡，orderId 为该行订单号），及一车多位其他车牌 MonCdOtherPlate、
    /// 月卡/储值卡可用设备 MonCdConnDev/AddMonCdConnDev、黑名单分页查询；月卡增删改同时登记车卡基本信息 AllCdInfo（cdKdTag=2）
    /// </summary>
    public class MonCdBscInfoSqlHandle
    {
        private const string Columns = "orderId,cdId,cdCode,carNum,name,phone,uAddr,uIdCdNum,kd_id,MonKdID,st_tm,ov_tm,devTag,isOpen,lastDoTm,carType,carColor,addMsg1,addMsg2,cdTag,inStatus,Spaces,ParkID,allAddMon,addMonUserCode,LeftMon,AlarmMon";
        /// <summary>
        /// SET clause for UpdateRow. It leaves orderId, inStatus, ParkID, addMsg1, addMsg2, cdTag,
        /// LeftMon and AlarmMon untouched. It writes devTag=0 as a literal, so every edit puts the
        /// card back into the list returned by GetDownLoadWhiteList.
        /// </summary>
        private const string UpdateSet = "cdId=@cdId,cdCode=@cdCode,carNum=@carNum,name=@name,phone=@phone,uAddr=@uAddr,uIdCdNum=@uIdCdNum,kd_id=@kd_id,MonKdID=@MonKdID,st_tm=@st_tm,ov_tm=@ov_tm,devTag=0,isOpen=@isOpen,lastDoTm=@lastDoTm,carType=@carType,carColor=@carColor,Spaces=@Spaces,allAddMon=@allAddMon,addMonUserCode=@addMonUserCode";
        /// <summary>
        /// Static counter shared by all instances, used for the last three digits of generated
        /// order numbers. Random.Next(0, 900) starts it anywhere from 0 to 899.
        /// </summary>
        private static int orderSeq = new Random().Next(0, 900);

        /// <summary>
        /// Instances hold no state of their own; only the static orderSeq is shared between them.
        /// </summary>
        public MonCdBscInfoSqlHandle()
        { }

        #region 增删改
        /// <summary>
        /// 是否存在该卡号（或卡面编号）的月卡
        /// </summary>
        public bool Exists(string cdId, string cdCode)
        {
            // The cdCode branch is guarded by @cdCode<>''. An empty face code, or a null one that
            // P turns into "", therefore never matches the many cards that have no code, and only
            // the cdId test applies.
            return DbHelperMySQL.Exists("select count(1) from MonCdBscInfo where cdId=@cdId or (@cdCode<>'' and cdCode=@cdCode)", P("@cdId", cdId, "@cdCode", cdCode));
        }

        /// <summary>
        /// 增加一张月卡（卡号在任何停车场已有月卡时不增加），并登记车卡基本信息；返回增加的行数
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            // Checks the card number across all parking lots, unlike AddByParkID. A match returns
            // 0 and writes nothing to MonCdBscInfo or AllCdInfo.
            if (DbHelperMySQL.Exists("select count(1) from MonCdBscInfo where cdId=@cdId", P("@cdId", model.cdId)))
            {
                return 0;
            }
            return Insert(model);
        }

        /// <summary>
        /// 增加一张本停车场的月卡（卡号在该停车场已有月卡时不增加），并登记车卡基本信息；返回增加的行数
        /// </summary>
        public int AddByParkID(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            // The same card number under another ParkID does not block the insert here, so one
            // cdId can have one row per parking lot.
            if (DbHelperMySQL.Exists("select count(1) from MonCdBscInfo where cdId=@cdId and ParkID=@ParkID", P("@cdId", model.cdId, "@ParkID", model.ParkID)))
            {
                return 0;
            }
            return Insert(model);
        }

        /// <summary>
        /// 云端下发月卡：按卡号与停车场增改，返回影响行数
        /// </summary>
        public int Add_Cloud(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            // When several rows exist for the same card and lot, the lowest id wins. A null ParkID
            // is sent as "", which matches only rows stored with an empty ParkID.
            object orderId = DbHelperMySQL.GetSingle("select orderId from MonCdBscInfo where cdId=@cdId and ParkID=@ParkID order by id limit 1", P("@cdId", model.cdId, "@ParkID", model.ParkID ?? ""));
            if (orderId == null)
            {
                return Insert(model);
            }
            // The stored order number replaces whatever orderId the caller sent. UpdateRow, which
            // matches on orderId alone, then edits the existing row instead of missing it.
            model.orderId = orderId.ToString();
            return UpdateRow(model, false) ? 1 : 0;
        }

        /// <summary>
        /// 云端下发月卡（新）：按订单号增改，返回影响行数
        /// </summary>
        public int Add_Cloud_New(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            // An empty orderId always goes to Insert, which generates a new order number. Repeated
            // calls without an orderId therefore add a new row each time.
            if (!string.IsNullOrEmpty(model.orderId) && DbHelperMySQL.Exists("select count(1) from MonCdBscInfo where orderId=@orderId", P("@orderId", model.orderId)))
            {
                return UpdateRow(model, false) ? 1 : 0;
            }
            return Insert(model);
        }

        /// <summary>
        /// 月卡会员新增/续期：该停车场已有此卡时改为新的到期日并累加充值金额，否则增加；返回影响行数
        /// </summary>
        public int AddMonFromMon(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", model.cdId),
                    new MySqlParameter("@ParkID", model.ParkID ?? ""),
                    new MySqlParameter("@ov_tm", DateOrNull(model.ov_tm)),
                    new MySqlParameter("@allAddMon", model.allAddMon),
                    new MySqlParameter("@addMonUserCode", model.addMonUserCode ?? "")};
            // allAddMon is added to the stored total instead of replacing it: a stored 300 plus a
            // model value of 100 leaves 400. Of the dates, only ov_tm changes; st_tm keeps its
            // value.
            int rows = DbHelperMySQL.ExecuteSql("update MonCdBscInfo set ov_tm=@ov_tm,allAddMon=allAddMon+@allAddMon,addMonUserCode=@addMonUserCode,devTag=0,lastDoTm=now() where cdId=@cdId and ParkID=@ParkID", parameters);
            // When no row of this card exists in this lot, the whole model is inserted, and its
            // allAddMon becomes the starting total.
            return rows > 0 ? rows : Insert(model);
        }

        /// <summary>
        /// 按订单号（model.orderId）修改月卡（不改场内状态与停车场），卡号变化时同步车卡基本信息
        /// </summary>
        public bool Update(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return UpdateRow(model, false);
        }

        /// <summary>
        /// 按订单号与停车场修改月卡，其余同 Update
        /// </summary>
        public bool UpdateByParkID(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return UpdateRow(model, true);
        }

        /// <summary>
        /// 修改有效期（开始、到期），并置为待下载；停车场为空时不限停车场
        /// </summary>
        public bool UpdateDate(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", model.cdId),
                    new MySqlParameter("@ParkID", model.ParkID ?? ""),
                    new MySqlParameter("@st_tm", DateOrNull(model.st_tm)),
                    new MySqlParameter("@ov_tm", DateOrNull(model.ov_tm))};
            // @ParkID='' removes the park filter, so a null or empty ParkID changes the dates of
            // this card in every parking lot. devTag=0 queues the card for download again.
            return DbHelperMySQL.ExecuteSql("update MonCdBscInfo set st_tm=@st_tm,ov_tm=@ov_tm,devTag=0,lastDoTm=now() where cdId=@cdId and (@ParkID='' or ParkID=@ParkID)", parameters) > 0;
        }

        /// <summary>
        /// 续费后修改到期日，并置为待下载；停车场为空时不限停车场
        /// </summary>
        public bool UpdateDateD(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", model.cdId),
                    new MySqlParameter("@ParkID", model.ParkID ?? ""),
                    new MySqlParameter("@ov_tm", DateOrNull(model.ov_tm))};
            // Follows the same park rule as UpdateDate; only the expiry date changes.
            return DbHelperMySQL.ExecuteSql("update MonCdBscInfo set ov_tm=@ov_tm,devTag=0,lastDoTm=now() where cdId=@cdId and (@ParkID='' or ParkID=@ParkID)", parameters) > 0;
        }

        /// <summary>
        /// 删除该卡号的月卡（所有停车场）及其一车多位车牌、可用设备，车卡基本信息中去掉月卡登记（有黑名单标记的改为临时车）；
        /// 返回删除的月卡行数。cashierCode 为操作员，删除本身不需要
        /// </summary>
        public int Delete(string cdId, string cashierCode)
        {
            // The condition's parameters are passed as a factory, so DeleteCards can build a
            // separate parameter array for each of its seven statements.
            return DeleteCards("cdId=@cdId", () => P("@cdId", cdId));
        }

        /// <summary>
        /// 删除本停车场该卡号的月卡，其余同 Delete
        /// </summary>
        public int DeleteByParkID(string cdId, string cashierCode, string ParkID)
        {
            return DeleteCards("cdId=@cdId and ParkID=@ParkID", () => P("@cdId", cdId, "@ParkID", ParkID ?? ""));
        }

        /// <summary>
        /// 按卡面编号删除月卡，其余同 Delete
        /// </summary>
        public int DeleteMonNum(string deleCardId, string cashierCode)
        {
            // cdCode<>'' keeps an empty deleCardId from matching every card that has no face code.
            return DeleteCards("cdCode=@cdCode and cdCode<>''", () => P("@cdCode", deleCardId));
        }

        /// <summary>
        /// 删除全部月卡
        /// </summary>
        public void deleteAllMon()
        {
            // "1=1" makes every subquery in DeleteCards select all cards. The factory returns an
            // empty array because this condition has no parameters.
            DeleteCards("1=1", () => new MySqlParameter[0]);
        }

        /// <summary>
        /// 修改卡的场内状态（status：in/out）。入场时该订单其他在场车牌已占满车位则 addMsg2 置 "1"（按临时车收费），否则 "0"；
        /// tag 为调用方的处理标记（现有调用均为 "out"），不影响写入
        /// </summary>
        public bool UpdateCdStatus(string cdId, string status, string tag)
        {
            // Looks up the order in any parking lot. The card's own row is tried first, then an
            // active extra-plate row.
            string orderId = OrderIdOf(cdId, "");
            string needPay = "0";
            if (status == "in" && orderId != "")
            {
                // Only entries are checked. With Spaces 2 and two other plates of the order
                // already in, 2 >= 2 gives "1", and this car is charged as temporary; with one
                // other plate in, the flag is "0". Exits always write "0".
                int spaces = SpacesOf(orderId);
                needPay = InParkPlates(orderId, cdId).Count >= spaces ? "1" : "0";
            }
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // Main-card rows and extra-plate rows are written in one transaction, and each
            // statement gets its own array from P. The card row is matched by cdId in every lot.
            // The plate rows are matched by othercdId in every order, whatever their Status.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update MonCdBscInfo set inStatus=@inStatus,addMsg2=@addMsg2,lastDoTm=now() where cdId=@cdId",
                P("@cdId", cdId, "@inStatus", status, "@addMsg2", needPay)));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update MonCdOtherPlate set inStatus=@inStatus,addMsg2=@addMsg2 where othercdId=@cdId",
                P("@cdId", cdId, "@inStatus", status, "@addMsg2", needPay)));
            int[] rows = Tran(sqlList);
            // True when either table had a matching row.
            return rows[0] + rows[1] > 0;
        }
        #endregion

        #region 查询
        /// <summary>
        /// 按卡号得到月卡；parkID 为空时不限停车场
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo GetModel(string cdId, string parkID)
        {
            // The lowest id comes first when the card exists in several lots. A null parkID
            // becomes "", which turns off the park filter.
            return FirstModel("select * from MonCdBscInfo where cdId=@cdId and (@ParkID='' or ParkID=@ParkID) order by id limit 1", P("@cdId", cdId, "@ParkID", parkID ?? ""));
        }

        /// <summary>
        /// 按订单号得到月卡
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo GetModelById(string curMonId)
        {
            // Takes the first row with this order number; there is no order by.
            return FirstModel("select * from MonCdBscInfo where orderId=@orderId limit 1", P("@orderId", curMonId));
        }

        /// <summary>
        /// 按订单号得到有停车场编号的月卡（多停车场方式）
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo GetModelHaveParkIDById(string curMonId)
        {
            // Skips rows stored without a ParkID, so a match means the order belongs to a specific
            // lot.
            return FirstModel("select * from MonCdBscInfo where orderId=@orderId and ParkID<>'' limit 1", P("@orderId", curMonId));
        }

        /// <summary>
        /// 按车牌（卡号或车牌号）取有效期最晚的月卡；ParkID 为空时不限停车场
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo GetModel_ExpireDate(string strplateno, string ParkID)
        {
            // The plate may match either cdId or carNum. Ordering by ov_tm desc returns the card
            // that runs longest when several match.
            return FirstModel("select * from MonCdBscInfo where (cdId=@cdId or carNum=@cdId) and (@ParkID='' or ParkID=@ParkID) order by ov_tm desc limit 1", P("@cdId", strplateno, "@ParkID", ParkID ?? ""));
        }

        /// <summary>
        /// 按车牌取有效期最晚的月卡（不限停车场）
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo GetModel_ExpireDate(string strplateno)
        {
            // Passing "" turns off the park condition in the overload above.
            return GetModel_ExpireDate(strplateno, "");
        }

        /// <summary>
        /// 全部月卡（表名 MonCdBscInfo）
        /// </summary>
        public DataSet GetList()
        {
            // Named sets only Tables[0].TableName, so callers can look the table up by that name.
            return Named(DbHelperMySQL.Query("select * from MonCdBscInfo order by id"), "MonCdBscInfo");
        }

        /// <summary>
        /// 分页获取月卡（带月卡类型名称 kdName、是否过期 isExpired）：json 为关键字（匹配卡号、车牌、姓名、电话，空为全部）；
        /// page 从1开始，pageSize 不大于0时不分页；totalcount 返回总条数
        /// </summary>
        public DataSet GetListByPage(string json, int pageSize, int page, ref string totalcount)
        {
            // A null ParkID leaves CardPage with no park condition at all, unlike an empty one. -1
            // and "" turn off the expiry, card and type filters.
            return CardPage(json, null, -1, "", "", pageSize, page, ref totalcount);
        }

        /// <summary>
        /// 按停车场分页获取月卡：isExpired 1 只取已过期，0 只取未过期，其他不限；cdId 非空时模糊匹配卡号；kd_id 非空时按类型编号（或套餐编号）；其余同 GetListByPage
        /// </summary>
        public DataSet GetListByPageByParkID(string json, string ParkID, int pageSize, int page, int isExpired, string cdId, string kd_id, ref string totalcount)
        {
            // A null ParkID becomes "", so this filters to cards whose ParkID is empty, not to all
            // cards.
            return CardPage(json, ParkID ?? "", isExpired, cdId, kd_id, pageSize, page, ref totalcount);
        }

        /// <summary>
        /// 按条件查询月卡：卡号、卡面编号、姓名、车牌非空时模糊匹配，停车场非空时相等（表名 MonCdBscInfo）
        /// </summary>
        public DataSet GetModelByCode(string cdID, string cdCode, string Name, string CarNo, string parkInfoID)
        {
            // "where 1=1" lets each optional condition be appended with a leading " and".
            StringBuilder strSql = new StringBuilder("select * from MonCdBscInfo where 1=1");
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            // Like names its parameters @like0, @like1 and so on from the list size, so any mix of
            // empty and non-empty filters still gives unique names. For cdID "A" and Name "B" the
            // clause becomes " and cdId like @like0 and name like @like1". Values go in unescaped
            // between % signs, so % and _ typed by the user act as wildcards.
            Like(strSql, parameters, "cdId", cdID);
            Like(strSql, parameters, "cdCode", cdCode);
            Like(strSql, parameters, "name", Name);
            Like(strSql, parameters, "carNum", CarNo);
            if (!string.IsNullOrEmpty(parkInfoID))
            {
                strSql.Append(" and ParkID=@ParkID");
                parameters.Add(new MySqlParameter("@ParkID", parkInfoID));
            }
            strSql.Append(" order by id");
            return Named(DbHelperMySQL.Query(strSql.ToString(), parameters.ToArray()), "MonCdBscInfo");
        }

        /// <summary>
        /// 该卡号的全部月卡记录（表名 MonCdBscInfo）
        /// </summary>
        public DataSet GetInfoBycdId(string cdId)
        {
            // Returns this card's row from every lot, in id order.
            return Named(DbHelperMySQL.Query("select * from MonCdBscInfo where cdId=@cdId order by id", P("@cdId", cdId)), "MonCdBscInfo");
        }

        /// <summary>
        /// 按车牌取月卡订单：卡号/车牌号为该车牌的月卡，及该车牌作为一车多位车牌所属的月卡（列 orderId、cdId、kd_id、MonKdID、ParkID）
        /// </summary>
        public DataSet GetMonIDByCarNo(string PrCarNo)
        {
            StringBuilder strSql = new StringBuilder();
            // One @cdId parameter is used in three places: the card number, the plate column and
            // the extra-plate subquery. The subquery counts only plates with Status=1.
            strSql.Append("select orderId,cdId,kd_id,MonKdID,ParkID from MonCdBscInfo where cdId=@cdId or carNum=@cdId");
            strSql.Append(" or orderId in (select orderId from MonCdOtherPlate where othercdId=@cdId and Status=1) order by id");
            return Named(DbHelperMySQL.Query(strSql.ToString(), P("@cdId", PrCarNo)), "MonCdBscInfo");
        }

        /// <summary>
        /// 与该车牌同一订单的全部车牌（月卡车牌及一车多位车牌，列 carNo、orderId）
        /// </summary>
        public DataSet GetAllCarNoByCarNo(string carNo)
        {
            StringBuilder strSql = new StringBuilder();
            // OrdersOfPlate finds every order the plate belongs to, and both halves then list all
            // plates of those orders. union drops duplicate (carNo, orderId) pairs, for example a
            // main card that is also listed as an extra plate of its own order.
            strSql.Append("select cdId as carNo,orderId from MonCdBscInfo where orderId in (select orderId from (" + OrdersOfPlate + ") o)");
            strSql.Append(" union select othercdId as carNo,orderId from MonCdOtherPlate where Status=1 and orderId in (select orderId from (" + OrdersOfPlate + ") o)");
            return Named(DbHelperMySQL.Query(strSql.ToString(), P("@cdId", carNo)), "MonCdBscInfo");
        }

        /// <summary>
        /// 按最后操作时间段分页：tmS/tmE 为空时不限；sIndex/eIndex 为从1开始的行号（含），不大于0时不分页。Tables[0] 数据，Tables[1] 总数（列 totalCount）
        /// </summary>
        public DataSet GetMonCdBscInfoListByPage(DateTime? tmS, DateTime? tmE, int sIndex, int eIndex)
        {
            // Optional time bounds are appended to one where clause, which both the data query and
            // the count query use.
            StringBuilder strWhere = new StringBuilder(" where 1=1");
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            if (tmS.HasValue)
            {
                strWhere.Append(" and lastDoTm>=@tmS");
                parameters.Add(new MySqlParameter("@tmS", tmS.Value));
            }
            if (tmE.HasValue)
            {
                strWhere.Append(" and lastDoTm<=@tmE");
                parameters.Add(new MySqlParameter("@tmE", tmE.Value));
            }
            StringBuilder strSql = new StringBuilder("select * from MonCdBscInfo" + strWhere + " order by lastDoTm desc,id desc");
            if (sIndex > 0 && eIndex > 0)
            {
                // Converts the row numbers to a MySQL offset and count: sIndex 21 and eIndex 40
                // give "limit 20,20". If eIndex is below sIndex the count is clamped to 0, and no
                // rows come back.
                strSql.Append(" limit " + (sIndex - 1) + "," + Math.Max(eIndex - sIndex + 1, 0));
            }
            // This second statement in the same batch fills Tables[1] with the unpaged total under
            // the same filters and parameters.
            strSql.Append(";select count(1) as totalCount from MonCdBscInfo" + strWhere);
            return Named(DbHelperMySQL.Query(strSql.ToString(), parameters.ToArray()), "MonCdBscInfo");
        }

        /// <summary>
        /// 登记了身份证号的月卡（列 orderId、cdId、carNum、name、uIdCdNum、ov_tm）
        /// </summary>
        public DataSet GetIDCardList()
        {
            // Only rows with a non-empty uIdCdNum are returned.
            return Named(DbHelperMySQL.Query("select orderId,cdId,carNum,name,uIdCdNum,ov_tm from MonCdBscInfo where uIdCdNum<>'' order by id"), "MonCdBscInfo");
        }

        /// <summary>
        /// 有卡面编号的月卡（列 orderId、cdCode、cdId、carNum、name、ov_tm）
        /// </summary>
        public DataSet GetMonNumList()
        {
            // Only cards that have a face code are listed.
            return Named(DbHelperMySQL.Query("select orderId,cdCode,cdId,carNum,name,ov_tm from MonCdBscInfo where cdCode<>'' order by id"), "MonCdBscInfo");
        }

        /// <summary>
        /// 导出月卡资料（carType 非空时按车型过滤，带月卡类型名称）；path 非空时另写为 UTF-8 CSV 文件
        /// </summary>
        public DataSet ExportMonBasInfo(string path, string carType)
        {
            StringBuilder strSql = new StringBuilder();
            // The left join keeps cards whose kd_id has no MonCdKdInfo row; their kdName is "".
            strSql.Append("select c.cdId,c.cdCode,c.carNum,c.name,c.phone,c.uAddr,c.uIdCdNum,ifnull(k.name,'') as kdName,c.st_tm,c.ov_tm,c.carType,c.carColor,c.Spaces,c.ParkID");
            // A null carType arrives as "" through P, which turns off the car type filter.
            strSql.Append(" from MonCdBscInfo c left join MonCdKdInfo k on k.id=c.kd_id where (@carType='' or c.carType=@carType) order by c.id");
            DataSet ds = Named(DbHelperMySQL.Query(strSql.ToString(), P("@carType", carType)), "MonCdBscInfo");
            if (!string.IsNullOrEmpty(path))
            {
                nowParkMsg.NowSql.WriteCsv(ds.Tables[0], path);
            }
            return ds;
        }

        /// <summary>
        /// 需要下载到设备的白名单：启用且待下载（devTag=0）的月卡
        /// </summary>
        public DataSet GetDownLoadWhiteList()
        {
            // The columns match what DataRowToModelNew reads. UpdateRow, UpdateDate, UpdateDateD
            // and AddMonFromMon reset devTag to 0, which brings a card back into this list. Only
            // rows with isOpen=1 appear.
            return Named(DbHelperMySQL.Query("select cdId,carNum,st_tm,ov_tm,isOpen,kd_id,ParkID,orderId from MonCdBscInfo where devTag=0 and isOpen=1 order by id"), "MonCdBscInfo");
        }

        /// <summary>
        /// 行转实体（select * 的行）
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo DataRowToModel(DataRow row)
        {
            if (row == null)
            {
                return null;
            }
            // DataRowToModelNew fills the eight white-list fields; the remaining columns are
            // filled here.
            PMS.Model.businessSetting.MonCdBscInfo model = DataRowToModelNew(row);
            model.cdCode = ReadString(row, "cdCode");
            model.name = ReadString(row, "name");
            model.phone = ReadString(row, "phone");
            model.uAddr = ReadString(row, "uAddr");
            model.uIdCdNum = ReadString(row, "uIdCdNum");
            model.MonKdID = ReadString(row, "MonKdID");
            model.devTag = ParseInt(row, "devTag");
            model.lastDoTm = Date(row, "lastDoTm");
            model.carType = ReadString(row, "carType");
            model.carColor = ReadString(row, "carColor");
            model.addMsg1 = ReadString(row, "addMsg1");
            model.addMsg2 = ReadString(row, "addMsg2");
            model.cdTag = ParseInt(row, "cdTag");
            model.inStatus = ReadString(row, "inStatus");
            model.Spaces = ParseInt(row, "Spaces");
            float allAddMon;
            // allAddMon is read as text and then parsed. A value that does not parse leaves 0.
            float.TryParse(ReadString(row, "allAddMon"), out allAddMon);
            model.allAddMon = allAddMon;
            model.addMonUserCode = ReadString(row, "addMonUserCode");
            model.LeftMon = ParseDecimal(row, "LeftMon");
            model.AlarmMon = ParseDecimal(row, "AlarmMon");
            return model;
        }

        /// <summary>
        /// 白名单行转实体（GetDownLoadWhiteList 的列：cdId、carNum、st_tm、ov_tm、isOpen、kd_id、ParkID、orderId）
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo DataRowToModelNew(DataRow row)
        {
            // A row without a cdId value is treated as no card.
            if (row == null || ReadString(row, "cdId") == "")
            {
                return null;
            }
            PMS.Model.businessSetting.MonCdBscInfo model = new PMS.Model.businessSetting.MonCdBscInfo();
            model.cdId = ReadString(row, "cdId");
            model.carNum = ReadString(row, "carNum");
            // Date returns DateTime.MinValue when the column is absent or null, so callers can
            // test for that value.
            model.st_tm = Date(row, "st_tm");
            model.ov_tm = Date(row, "ov_tm");
            model.isOpen = ParseInt(row, "isOpen");
            model.kd_id = ParseInt(row, "kd_id");
            model.ParkID = ReadString(row, "ParkID");
            model.orderId = ReadString(row, "orderId");
            return model;
        }
        #endregion

        #region 黑名单分页
        /// <summary>
        /// 分页获取黑名单（含已移除，按修改时间倒序）：json 为车牌关键字（空为全部）；page 从1开始，pageSize 不大于0时不分页；totalcount 返回总条数
        /// </summary>
        public DataSet t_pak_carkitblacklistByPage(string json, int pageSize, int page, ref string totalcount)
        {
            // A null ParkID and -1 for both flags turn off those filters in BlackPage.
            return BlackPage(json, null, -1, -1, pageSize, page, ref totalcount);
        }

        /// <summary>
        /// 按停车场分页获取黑名单：Status、Extend1 不小于0时按其过滤；其余同 t_pak_carkitblacklistByPage
        /// </summary>
        public DataSet t_pak_carkitblacklistByPage_ParkID(string json, string ParkID, int pageSize, int page, int Status, int Extend1, ref string totalcount)
        {
            // A null ParkID becomes "", which matches only blacklist rows with an empty
            // ParkinglotID.
            return BlackPage(json, ParkID ?? "", Status, Extend1, pageSize, page, ref totalcount);
        }

        private DataSet BlackPage(string json, string ParkID, int Status, int Extend1, int pageSize, int page, ref string totalcount)
        {
            StringBuilder strWhere = new StringBuilder(" where 1=1");
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            // The list is still empty here, so the keyword parameter is named @like0.
            Like(strWhere, parameters, "CarkitNo", json);
            if (ParkID != null)
            {
                strWhere.Append(" and ParkinglotID=@ParkID");
                parameters.Add(new MySqlParameter("@ParkID", ParkID));
            }
            if (Status >= 0)
            {
                strWhere.Append(" and Status=@Status");
                parameters.Add(new MySqlParameter("@Status", Status));
            }
            if (Extend1 >= 0)
            {
                strWhere.Append(" and Extend1=@Extend1");
                // Extend1 is compared as text, so the number is sent in string form: 1 becomes
                // "1".
                parameters.Add(new MySqlParameter("@Extend1", Extend1.ToString()));
            }
            // The total is counted with the same filters before paging. A null result is reported
            // as "0".
            object count = DbHelperMySQL.GetSingle("select count(1) from T_PAK_CarkitBlackList" + strWhere, parameters.ToArray());
            totalcount = count == null ? "0" : count.ToString();
            // The page query is given Clone(parameters) rather than the list the count query
            // already received. Rows are ordered newest modification first, with ties broken by
            // ID.
            DataSet ds = DbHelperMySQL.Query("select * from T_PAK_CarkitBlackList" + strWhere + " order by MTime desc,ID desc" + MonCdKdInfoSqlHandle.PageLimit(pageSize, page), MonCdKdInfoSqlHandle.Clone(parameters));
            return Named(ds, "T_PAK_CarkitBlackList");
        }
        #endregion

        #region 一车多位
        /// <summary>
        /// 给月卡 cdId 增加一个车牌 othercdId（同一订单），并登记为月租车；月卡不存在或车牌已在该订单时返回0
        /// </summary>
        public int AddOtherPlate(string cdId, string othercdId)
        {
            // Takes the first card row in any lot and uses its orderId. With update=false, a plate
            // already in that order is left alone and 0 is returned.
            PMS.Model.businessSetting.MonCdBscInfo card = GetModel(cdId, "");
            return card == null ? 0 : SaveOtherPlate(card, othercdId, 1, false);
        }

        /// <summary>
        /// 给停车场 parkId 的月卡 cdId 增加一个车牌，其余同 AddOtherPlate
        /// </summary>
        public int AddOtherPlate_Cloud(string cdId, string othercdId, string parkId)
        {
            // Works like AddOtherPlate, but the card is looked up only in the given lot; a null
            // parkId means any lot.
            PMS.Model.businessSetting.MonCdBscInfo card = GetModel(cdId, parkId ?? "");
            return card == null ? 0 : SaveOtherPlate(card, othercdId, 1, false);
        }

        /// <summary>
        /// 云端下发一车多位车牌：按订单号与车牌增改（Status 1 有效，0 停用），返回影响行数；订单不存在时为0
        /// </summary>
        public int AddOtherPlate_Cloud_New(string orderId, string othercdId, int Status, string parkId)
        {
            // update=true lets a repeated download change the Status of an existing plate instead
            // of returning 0.
            PMS.Model.businessSetting.MonCdBscInfo card = FirstModel("select * from MonCdBscInfo where orderId=@orderId and (@ParkID='' or ParkID=@ParkID) limit 1", P("@orderId", orderId, "@ParkID", parkId ?? ""));
            return card == null ? 0 : SaveOtherPlate(card, othercdId, Status, true);
        }

        /// <summary>
        /// 删除与该车牌相关的一车多位记录（作为主卡的全部其他车牌，或作为其他车牌的本条），并去掉其月租登记；返回删除行数
        /// </summary>
        public int DeleteOtherPlate(string cdId)
        {
            // Covers both cases. When cdId is a main card, the subquery lists all its extra
            // plates; when it is itself an extra plate, it lists only that plate.
            string plates = "select othercdId from MonCdOtherPlate where cdId=@cdId or othercdId=@cdId";
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // The first two statements must run before the MonCdOtherPlate delete, because both
            // take their plate list from that table. Plates that still have their own MonCdBscInfo
            // row keep their registration. For the others, rows with isDown '', '0' or '-1' are
            // deleted, and any remaining cdKdTag=2 row becomes cdKdTag=1.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from AllCdInfo where cdKdTag=2 and isDown in ('','0','-1') and cdId in (" + plates + ") and cdId not in (select cdId from MonCdBscInfo)", P("@cdId", cdId)));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update AllCdInfo set cdKdTag=1,lastDoTm=now() where cdKdTag=2 and cdId in (" + plates + ") and cdId not in (select cdId from MonCdBscInfo)", P("@cdId", cdId)));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from MonCdOtherPlate where cdId=@cdId or othercdId=@cdId", P("@cdId", cdId)));
            // Index 2 is the delete from MonCdOtherPlate, so the count is of plate rows, not
            // register rows.
            return Tran(sqlList)[2];
        }

        /// <summary>
        /// 订单的一车多位车牌（表名 MonCdOtherPlate）
        /// </summary>
        public DataSet GetOtherPlateList(string orderId)
        {
            // Inactive plates (Status 0) are included.
            return Named(DbHelperMySQL.Query("select * from MonCdOtherPlate where orderId=@orderId order by id", P("@orderId", orderId)), "MonCdOtherPlate");
        }

        /// <summary>
        /// 一车多位车牌所属月卡的卡号（没有时为空串）
        /// </summary>
        public string GetcdIdbyOtherId(string othercdId)
        {
            // Only active plates count. If the plate is listed under several orders, the lowest id
            // wins.
            object obj = DbHelperMySQL.GetSingle("select cdId from MonCdOtherPlate where othercdId=@cdId and Status=1 order by id limit 1", P("@cdId", othercdId));
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 车位是否足够（true 为足够）：该订单除本车外在场车牌数小于车位数；othercdId 返回其他在场车牌（逗号分隔）
        /// </summary>
        public bool IsMorethanSpaces(string cdId, string orderId, ref string othercdId, string devAdr, string parkId)
        {
            // Passes isExit=false and no payment data, so this is the entry check: there is space
            // when the other in-park plates are fewer than Spaces.
            return IsMorethanSpaces_New(cdId, orderId, ref othercdId, devAdr, 0, "", parkId, false);
        }

        /// <summary>
        /// 车位是否足够（true 为足够）：入场/缴费时该订单除本车外在场车牌数小于车位数；isExit 为 true（本车已离场）时不大于车位数即足够；
        /// othercdId 返回其他在场车牌（逗号分隔）。订单号为空时按车牌查找
        /// </summary>
        public bool IsMorethanSpaces_New(string cdId, string orderId, ref string othercdId, string devAdr, int PaytmType, string serialNum, string parkId, bool isExit = false)
        {
            if (string.IsNullOrEmpty(orderId))
            {
                // An empty orderId is resolved from the plate, limited to parkId unless parkId is
                // empty.
                orderId = OrderIdOf(cdId, parkId);
            }
            if (orderId == "")
            {
                // A plate that belongs to no order is reported as having enough space, with no
                // other plates.
                othercdId = "";
                return true;
            }
            int spaces = SpacesOf(orderId);
            List<string> others = InParkPlates(orderId, cdId);
            othercdId = string.Join(",", others);
            // With Spaces 2 and other plates A and B in the park, entry gives 2 < 2, so false, and
            // othercdId is "A,B". With isExit true, 2 <= 2 gives true.
            return isExit ? others.Count <= spaces : others.Count < spaces;
        }

        /// <summary>
        /// 本车离场后，把该订单中一辆车位满时入场（addMsg2='1'，按临时车收费）的在场车牌改为免费（addMsg2='0'）；othercdId 返回该车牌（没有时为空串）
        /// </summary>
        public void UpdateMorethanSpacesNeedPay(string cdId, string orderId, string devAdr, ref string othercdId, string inUserCode, string serialNum, string parkId)
        {
            if (string.IsNullOrEmpty(orderId))
            {
                orderId = OrderIdOf(cdId, parkId);
            }
            StringBuilder strSql = new StringBuilder();
            // Finds one other plate of the order that entered while the spaces were full
            // (addMsg2='1') and is still in. It searches both the main-card rows and the active
            // extra plates. limit 1 has no order by, so no particular plate is guaranteed when
            // several qualify.
            strSql.Append("select cdId from (select cdId,lastDoTm as tm from MonCdBscInfo where orderId=@orderId and inStatus='in' and addMsg2='1' and cdId<>@cdId");
            strSql.Append(" union all select othercdId,null from MonCdOtherPlate where orderId=@orderId and Status=1 and inStatus='in' and addMsg2='1' and othercdId<>@cdId) t limit 1");
            object plate = DbHelperMySQL.GetSingle(strSql.ToString(), P("@orderId", orderId ?? "", "@cdId", cdId));
            othercdId = plate == null ? "" : plate.ToString();
            // Nothing to release: othercdId stays "" and no update runs. This also happens when no
            // order was found.
            if (othercdId == "")
            {
                return;
            }
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // The plate's flag is cleared in both tables, limited to this order, inside one
            // transaction.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update MonCdBscInfo set addMsg2='0' where orderId=@orderId and cdId=@cdId", P("@orderId", orderId, "@cdId", othercdId)));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update MonCdOtherPlate set addMsg2='0' where orderId=@orderId and othercdId=@cdId", P("@orderId", orderId, "@cdId", othercdId)));
            Tran(sqlList);
        }

        /// <summary>
        /// 剩余车位（列 OutStatus 出口、InStatus 入口、CurParkStatus 当前）：按该卡所属订单的车位数与在场车牌数计算——
        /// 出口为本车离场后、入口为本车入场后、当前为此刻的剩余车位
        /// </summary>
        public DataTable GetPlateAreaStatus(string cdId, string devAdr)
        {
            DataTable dt = new DataTable("PlateAreaStatus");
            dt.Columns.Add("OutStatus", typeof(int));
            dt.Columns.Add("InStatus", typeof(int));
            dt.Columns.Add("CurParkStatus", typeof(int));
            // The order is looked up in any lot. Without an order, the table keeps its three
            // columns and has no rows.
            string orderId = OrderIdOf(cdId, "");
            if (orderId != "")
            {
                int spaces = SpacesOf(orderId);
                int others = InParkPlates(orderId, cdId).Count;
                // The count that includes this car is compared with the count that excludes it,
                // which shows whether this car itself is in.
                bool selfIn = InParkPlates(orderId, "").Count > others;
                // With Spaces 3, one other plate in and this car in, the row is Out 2, In 1,
                // Current 1; with this car out, Current is 2. Values are not clamped, so Spaces 1
                // with two others in gives -1 for Out.
                dt.Rows.Add(spaces - others, spaces - others - 1, spaces - others - (selfIn ? 1 : 0));
            }
            return dt;
        }

        /// <summary>
        /// 月卡车在不可用区域的停留分钟数：设备 devAdr 所在区域不在该卡月卡类型的可用区域（T_PAK_MonthPackageInfo_Area）中、且车辆在场时，
        /// 为车卡基本信息中最后入场至今的分钟数；类型未限定区域或区域可用时为0。orderId 为空时按卡号取月卡
        /// </summary>
        public int GetPlateAreaStayTime(string cdId, string devAdr, string orderId)
        {
            // An order number takes priority. If it finds nothing, the first card for cdId in any
            // lot is used.
            PMS.Model.businessSetting.MonCdBscInfo card = string.IsNullOrEmpty(orderId) ? null : GetModelById(orderId);
            if (card == null)
            {
                card = GetModel(cdId, "");
            }
            if (card == null)
            {
                // An unknown card has no stay time.
                return 0;
            }
            StringBuilder strSql = new StringBuilder();
            // Counts the minutes since AllCdInfo.lastDoTm, and only while the register row shows
            // the car in the park.
            strSql.Append("select timestampdiff(minute,a.lastDoTm,now()) from AllCdInfo a where a.cdId=@cdId and a.inStatus='in' and a.lastDoTm is not null");
            // First condition: the card's type has at least one area row. Types without area
            // limits give no row, so the result is 0.
            strSql.Append(" and exists (select 1 from T_PAK_MonthPackageInfo_Area m join MonCdKdInfo k on k.MonKdID=m.MonKdID where k.id=@kd_id)");
            // Second condition: no allowed area of that type contains the device devAdr. If the
            // device is in an allowed area, the result is 0. A null devAdr is sent as "".
            strSql.Append(" and not exists (select 1 from T_PAK_MonthPackageInfo_Area m join MonCdKdInfo k on k.MonKdID=m.MonKdID join DevConnDevInfo d on d.ParkingAreaID=m.AreaId");
            strSql.Append(" where k.id=@kd_id and d.devAdr=@devAdr) order by a.lastDoTm desc limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", cdId),
                    new MySqlParameter("@kd_id", card.kd_id),
                    new MySqlParameter("@devAdr", devAdr ?? "")};
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            // A last entry 90 minutes ago gives 90. A lastDoTm in the future gives a negative
            // difference, which is raised to 0.
            return obj == null ? 0 : Math.Max(Convert.ToInt32(obj), 0);
        }
        #endregion

        #region 可用设备
        /// <summary>
        /// 增加月卡（或月卡类型）可用设备/区域（tag 0 设备，1 区域），已存在时改标记；返回影响行数
        /// </summary>
        public int AddDevConn(string cdId, string devAdr, short tag)
        {
            // tag is a short here and widens to int for SaveConn; 0 means a device, 1 an area.
            return SaveConn("MonCdConnDev", cdId, devAdr, tag);
        }

        /// <summary>
        /// 删除一条可用设备，返回影响行数
        /// </summary>
        public int DeleteDevConn(string cdId, string devAdr)
        {
            // Removes only the exact pair of cdId and devAdr.
            return DbHelperMySQL.ExecuteSql("delete from MonCdConnDev where cdId=@cdId and devAdr=@devAdr", P("@cdId", cdId, "@devAdr", devAdr));
        }

        /// <summary>
        /// 删除该卡全部可用设备，返回影响行数
        /// </summary>
        public int DeleteAllDev(string cdId)
        {
            return DbHelperMySQL.ExecuteSql("delete from MonCdConnDev where cdId=@cdId", P("@cdId", cdId));
        }

        /// <summary>
        /// 可用设备列表（IsArea 0 设备，1 区域；表名 MonCdConnDev）
        /// </summary>
        public DataSet GetDevConnList(string MonKdId, short IsArea)
        {
            // The key value goes into the cdId column. IsArea is sent as an int to match the
            // stored tag.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MonKdId),
                    new MySqlParameter("@tag", (int)IsArea)};
            return Named(DbHelperMySQL.Query("select * from MonCdConnDev where cdId=@cdId and tag=@tag order by id", parameters), "MonCdConnDev");
        }

        /// <summary>
        /// 是否存在该可用设备
        /// </summary>
        public bool ExistsConn(string MonKdID, string devAdr)
        {
            return DbHelperMySQL.Exists("select count(1) from MonCdConnDev where cdId=@cdId and devAdr=@devAdr", P("@cdId", MonKdID, "@devAdr", devAdr));
        }

        /// <summary>
        /// 增加储值卡可用设备，已存在时改标记；返回影响行数
        /// </summary>
        public int AddDevConn_AddMon(string cdId, string devAdr, int tag)
        {
            // Same insert-or-update as AddDevConn, but on the stored-value-card table.
            return SaveConn("AddMonCdConnDev", cdId, devAdr, tag);
        }

        /// <summary>
        /// 是否存在该储值卡可用设备
        /// </summary>
        public bool ExistsConn_AddMon(string cdId, string devAdr)
        {
            return DbHelperMySQL.Exists("select count(1) from AddMonCdConnDev where cdId=@cdId and devAdr=@devAdr", P("@cdId", cdId, "@devAdr", devAdr));
        }
        #endregion

        #region 导入
        /// <summary>
        /// 导入（QF）开卡信息：JSON 键同表列名（cdId 或 carNum、name、phone、kd_id 或 MonKdID、st_tm、ov_tm、Spaces、ParkID、orderId），
        /// 按卡号与停车场增改；返回影响行数（卡号为空时为0）
        /// </summary>
        public int Add_Qf_MonCardOpenInfo(JObject obj)
        {
            PMS.Model.businessSetting.MonCdBscInfo model = new PMS.Model.businessSetting.MonCdBscInfo();
            // carNum is used when cdId is missing. If neither is present, the record is skipped
            // and 0 is returned.
            model.cdId = Str(obj, "cdId") != "" ? Str(obj, "cdId") : Str(obj, "carNum");
            if (model.cdId == "")
            {
                return 0;
            }
            // Likewise, carNum falls back to the card number.
            model.carNum = Str(obj, "carNum") != "" ? Str(obj, "carNum") : model.cdId;
            model.cdCode = Str(obj, "cdCode");
            model.name = Str(obj, "name");
            model.phone = Str(obj, "phone");
            model.ParkID = Str(obj, "ParkID");
            model.orderId = Str(obj, "orderId");
            int kdId;
            // A numeric kd_id wins. Otherwise MonCdKdInfoSqlHandle.GetMonKdIDModel turns the
            // MonKdID text into a type number.
            if (!int.TryParse(Str(obj, "kd_id"), out kdId))
            {
                kdId = new MonCdKdInfoSqlHandle().GetMonKdIDModel(Str(obj, "MonKdID"));
            }
            model.kd_id = kdId;
            // MonKdID is stored as the numeric type number in text form, not as the incoming
            // MonKdID string.
            model.MonKdID = kdId.ToString();
            DateTime tm;
            // DateTime.TryParse uses the current culture. A missing or unreadable start date
            // becomes now.
            model.st_tm = DateTime.TryParse(Str(obj, "st_tm"), out tm) ? tm : DateTime.Now;
            // A missing or unreadable expiry leaves ov_tm at its default value.
            if (DateTime.TryParse(Str(obj, "ov_tm"), out tm))
            {
                model.ov_tm = tm;
            }
            int spaces;
            // Missing or unreadable Spaces means one space.
            model.Spaces = int.TryParse(Str(obj, "Spaces"), out spaces) ? spaces : 1;
            model.isOpen = 1;
            model.cdTag = 1;
            // Add_Cloud keys on cdId and ParkID. For an existing card, the stored orderId replaces
            // the JSON one, and only the UpdateSet columns change.
            return Add_Cloud(model);
        }
        #endregion

        #region 内部
        /// <summary>
        /// 月卡行所属订单中的车牌（主卡及有效的其他车牌）里此刻在场的，除 exceptPlate 外
        /// </summary>
        private static List<string> InParkPlates(string orderId, string exceptPlate)
        {
            StringBuilder strSql = new StringBuilder();
            // union (not union all) drops duplicates, so a plate listed as both the main card and
            // an extra plate counts once. Passing "" as exceptPlate counts every plate, as
            // GetPlateAreaStatus does. Inactive extra plates (Status 0) are never counted.
            strSql.Append("select cdId from MonCdBscInfo where orderId=@orderId and inStatus='in' and cdId<>@cdId");
            strSql.Append(" union select othercdId from MonCdOtherPlate where orderId=@orderId and Status=1 and inStatus='in' and othercdId<>@cdId");
            DataTable dt = DbHelperMySQL.Query(strSql.ToString(), P("@orderId", orderId, "@cdId", exceptPlate ?? "")).Tables[0];
            List<string> list = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(row[0].ToString());
            }
            return list;
        }

        /// <summary>
        /// 车牌所属订单号：月卡本身，或作为有效的一车多位车牌所属的订单；没有时为空串
        /// </summary>
        private static string OrderIdOf(string cdId, string parkId)
        {
            // The card's own row is tried first, and an active extra-plate row only if none
            // exists. Both queries take the lowest id, and an empty parkId means any lot.
            object obj = DbHelperMySQL.GetSingle("select orderId from MonCdBscInfo where cdId=@cdId and (@ParkID='' or ParkID=@ParkID) order by id limit 1", P("@cdId", cdId, "@ParkID", parkId ?? ""));
            if (obj == null)
            {
                obj = DbHelperMySQL.GetSingle("select orderId from MonCdOtherPlate where othercdId=@cdId and Status=1 and (@ParkID='' or ParkID=@ParkID) order by id limit 1", P("@cdId", cdId, "@ParkID", parkId ?? ""));
            }
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 订单的车位数（至少1）
        /// </summary>
        private static int SpacesOf(string orderId)
        {
            // The query has no order by. When several rows share the order number, any one of them
            // may supply Spaces.
            object obj = DbHelperMySQL.GetSingle("select Spaces from MonCdBscInfo where orderId=@orderId", P("@orderId", orderId));
            int spaces = obj == null ? 1 : Convert.ToInt32(obj);
            // No row gives 1, and a stored 0 or negative value is raised to 1, so an order always
            // has at least one space.
            return spaces < 1 ? 1 : spaces;
        }

        /// <summary>
        /// 车牌（@cdId）所属的订单号：卡号/车牌号为该车牌的月卡，及该车牌作为有效一车多位车牌所属的订单
        /// </summary>
        private const string OrdersOfPlate = "select orderId from MonCdBscInfo where cdId=@cdId or carNum=@cdId union select orderId from MonCdOtherPlate where othercdId=@cdId and Status=1";

        /// <summary>
        /// Inserts the card and its AllCdInfo registration in one transaction.
        /// </summary>
        private int Insert(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            if (string.IsNullOrEmpty(model.orderId))
            {
                // With orderSeq at 41, the increment gives 42, 42 % 900 = 42, and adding 100 gives
                // 142. The number is then "MO", the 17-digit local time to the millisecond, and
                // "142". The mask keeps the value non-negative after the counter wraps. The suffix
                // always has three digits (100 to 999) and repeats every 900 calls.
                model.orderId = "MO" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + (100 + (Interlocked.Increment(ref orderSeq) & 0x7fffffff) % 900).ToString();
            }
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // Replace puts "@" before every name except the first, and the literal "@" covers the
            // first: "orderId,cdId" becomes "@orderId,@cdId".
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("insert into MonCdBscInfo(" + Columns + ") values (@" + Columns.Replace(",", ",@") + ")", Parameters(model)));
            // The register stores the plate in carNum, falling back to the card number when carNum
            // is empty.
            sqlList.Add(RegisterAllCd(model.cdId, model.ParkID, model.kd_id, model.name, string.IsNullOrEmpty(model.carNum) ? model.cdId : model.carNum, model.isOpen));
            // Index 0 is the MonCdBscInfo insert, so the result counts card rows only.
            return Tran(sqlList)[0];
        }

        private bool UpdateRow(PMS.Model.businessSetting.MonCdBscInfo model, bool byPark)
        {
            // Without byPark, the row is matched by order number only, and the @ParkID parameter
            // passed below has no effect.
            string where = byPark ? "orderId=@orderId and ParkID=@ParkID" : "orderId=@orderId";
            // The old row is read first, both to confirm it exists and to get the previous cdId
            // and ParkID.
            PMS.Model.businessSetting.MonCdBscInfo old = FirstModel("select * from MonCdBscInfo where " + where + " limit 1", P("@orderId", model.orderId, "@ParkID", model.ParkID ?? ""));
            if (old == null)
            {
                return false;
            }
            // A model without lastDoTm gets the current time before the parameters are built.
            if (model.lastDoTm == DateTime.MinValue)
            {
                model.lastDoTm = DateTime.Now;
            }
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update MonCdBscInfo set " + UpdateSet + " where " + where, Parameters(model)));
            // When the card number has changed, the old number's register row in the old lot is
            // deleted, or demoted to cdKdTag=1, before the new number is registered.
            if (old.cdId != model.cdId)
            {
                sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from AllCdInfo where cdId=@cdId and ParkID=@ParkID and cdKdTag=2 and isDown in ('','0','-1')", P("@cdId", old.cdId, "@ParkID", old.ParkID)));
                sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update AllCdInfo set cdKdTag=1,lastDoTm=now() where cdId=@cdId and ParkID=@ParkID and cdKdTag=2", P("@cdId", old.cdId, "@ParkID", old.ParkID)));
            }
            // The registration uses old.ParkID because UpdateSet never changes ParkID.
            sqlList.Add(RegisterAllCd(model.cdId, old.ParkID, model.kd_id, model.name, string.IsNullOrEmpty(model.carNum) ? model.cdId : model.carNum, model.isOpen));
            // The result reflects only the MonCdBscInfo update at index 0.
            return Tran(sqlList)[0] > 0;
        }

        /// <summary>
        /// 删除满足条件（MonCdBscInfo 上的 where）的月卡及其一车多位车牌、可用设备与月租登记；返回删除的月卡行数
        /// </summary>
        private int DeleteCards(string where, Func<MySqlParameter[]> parameters)
        {
            // Three subqueries come from the same condition: the order numbers, the extra plates
            // of those orders, and the (cdId, ParkID) pairs of the cards.
            string orders = "select orderId from MonCdBscInfo where " + where;
            string others = "select othercdId from MonCdOtherPlate where orderId in (" + orders + ")";
            string cards = "select cdId,ParkID from MonCdBscInfo where " + where;
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // Statement order matters. Steps 0 to 5 find cards or plates through subqueries on
            // MonCdBscInfo or MonCdOtherPlate, so they must run before those rows are deleted.
            // Each step calls parameters() for a fresh array. Here the extra plates' register rows
            // with isDown '', '0' or '-1' are deleted.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from AllCdInfo where cdKdTag=2 and isDown in ('','0','-1') and cdId in (" + others + ")", parameters()));
            // Any register row of those plates that is still a monthly card becomes cdKdTag=1.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update AllCdInfo set cdKdTag=1,lastDoTm=now() where cdKdTag=2 and cdId in (" + others + ")", parameters()));
            // The extra plates are deleted only after their register rows were handled above.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from MonCdOtherPlate where orderId in (" + orders + ")", parameters()));
            // Removes allowed devices keyed by the card numbers being deleted.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from MonCdConnDev where cdId in (select cdId from MonCdBscInfo where " + where + ")", parameters()));
            // The cards' own register rows are matched per lot by (cdId, ParkID). Rows with isDown
            // '', '0' or '-1' are deleted, and the next statement turns any remaining cdKdTag=2
            // row into cdKdTag=1.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from AllCdInfo where cdKdTag=2 and isDown in ('','0','-1') and (cdId,ParkID) in (" + cards + ")", parameters()));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update AllCdInfo set cdKdTag=1,lastDoTm=now() where cdKdTag=2 and (cdId,ParkID) in (" + cards + ")", parameters()));
            // Runs last, because every earlier subquery reads this table.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from MonCdBscInfo where " + where, parameters()));
            // Index 6 is this delete, so the result counts card rows.
            return Tran(sqlList)[6];
        }

        /// <summary>
        /// 一车多位车牌增改，并登记为月租车（Status 为 0 时不登记）；返回影响行数
        /// </summary>
        private int SaveOtherPlate(PMS.Model.businessSetting.MonCdBscInfo card, string othercdId, int Status, bool update)
        {
            // No plate means no write.
            if (string.IsNullOrEmpty(othercdId))
            {
                return 0;
            }
            bool exists = DbHelperMySQL.Exists("select count(1) from MonCdOtherPlate where orderId=@orderId and othercdId=@othercdId", P("@orderId", card.orderId, "@othercdId", othercdId));
            // An existing plate may be changed only in update mode.
            if (exists && !update)
            {
                return 0;
            }
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // P takes only strings, so the int Status is added to a copy of this array below.
            MySqlParameter[] parameters = P("@orderId", card.orderId, "@cdId", card.cdId, "@othercdId", othercdId, "@ParkID", card.ParkID ?? "");
            string sql = exists ? "update MonCdOtherPlate set cdId=@cdId,Status=@Status,ParkID=@ParkID where orderId=@orderId and othercdId=@othercdId"
                                : "insert into MonCdOtherPlate(orderId,cdId,othercdId,Status,ParkID) values (@orderId,@cdId,@othercdId,@Status,@ParkID)";
            List<MySqlParameter> list = new List<MySqlParameter>(parameters);
            list.Add(new MySqlParameter("@Status", Status));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(sql, list.ToArray()));
            // Status 0 writes the plate row but leaves AllCdInfo untouched, neither adding nor
            // removing a registration.
            if (Status == 1)
            {
                // The extra plate is registered with the card's lot, type, owner name and open
                // flag, and with the plate itself as carNum.
                sqlList.Add(RegisterAllCd(othercdId, card.ParkID, card.kd_id, card.name, othercdId, card.isOpen));
            }
            // Index 0 is the MonCdOtherPlate insert or update.
            return Tran(sqlList)[0];
        }

        /// <summary>
        /// 车卡基本信息中登记为月租车（cdKdTag=2），已有记录时改为月租
        /// </summary>
        private static KeyValuePair<string, MySqlParameter[]> RegisterAllCd(string cdId, string ParkID, int kd_id, string name, string carNum, int isOpen)
        {
            // Returns the statement and its parameters without running them, so callers can put it
            // into their own Tran list.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into AllCdInfo(cdId,cdKdTag,kd_id,name,carNum,ParkID,isOpen,lastDoTm) values (@cdId,2,@kd_id,@name,@carNum,@ParkID,@isOpen,now())");
            // On a duplicate key, the existing row becomes a monthly card (cdKdTag=2) with the new
            // type, name, plate and open flag; its ParkID is not changed.
            strSql.Append(" on duplicate key update cdKdTag=2,kd_id=values(kd_id),name=values(name),carNum=values(carNum),isOpen=values(isOpen),lastDoTm=now()");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", cdId),
                    new MySqlParameter("@kd_id", kd_id),
                    new MySqlParameter("@name", name ?? ""),
                    new MySqlParameter("@carNum", carNum ?? ""),
                    new MySqlParameter("@ParkID", ParkID ?? ""),
                    new MySqlParameter("@isOpen", isOpen)};
            return new KeyValuePair<string, MySqlParameter[]>(strSql.ToString(), parameters);
        }

        /// <summary>
        /// Checks for the row, then updates or inserts it in the table named by the caller. The
        /// check gets its own VarChar parameters from P.
        /// </summary>
        private static int SaveConn(string table, string cdId, string devAdr, int tag)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", cdId),
                    new MySqlParameter("@devAdr", devAdr),
                    new MySqlParameter("@tag", tag)};
            if (DbHelperMySQL.Exists("select count(1) from " + table + " where cdId=@cdId and devAdr=@devAdr", P("@cdId", cdId, "@devAdr", devAdr)))
            {
                return DbHelperMySQL.ExecuteSql("update " + table + " set tag=@tag where cdId=@cdId and devAdr=@devAdr", parameters);
            }
            return DbHelperMySQL.ExecuteSql("insert into " + table + "(cdId,devAdr,tag) values (@cdId,@devAdr,@tag)", parameters);
        }

        /// <summary>
        /// Builds one where clause that both the count query and the page query use, so the total
        /// matches the rows being paged.
        /// </summary>
        private DataSet CardPage(string json, string ParkID, int isExpired, string cdId, string kd_id, int pageSize, int page, ref string totalcount)
        {
            StringBuilder strWhere = new StringBuilder(" where 1=1");
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            if (!string.IsNullOrEmpty(json))
            {
                // One @key parameter is matched against four columns: key "88" matches any card
                // with "88" in cdId, carNum, name or phone.
                strWhere.Append(" and (c.cdId like @key or c.carNum like @key or c.name like @key or c.phone like @key)");
                parameters.Add(new MySqlParameter("@key", "%" + json + "%"));
            }
            // null means no park filter; "" matches only cards with an empty ParkID.
            if (ParkID != null)
            {
                strWhere.Append(" and c.ParkID=@ParkID");
                parameters.Add(new MySqlParameter("@ParkID", ParkID));
            }
            // Expiry is compared with the database's now(), the same expression as the isExpired
            // column below.
            if (isExpired == 1)
            {
                strWhere.Append(" and c.ov_tm<now()");
            }
            else if (isExpired == 0)
            {
                strWhere.Append(" and c.ov_tm>=now()");
            }
            Like(strWhere, parameters, "c.cdId", cdId);
            if (!string.IsNullOrEmpty(kd_id))
            {
                // The kd_id text matches either the numeric type id or the type's MonKdID: "5"
                // finds cards with kd_id 5 and cards whose type has MonKdID "5".
                strWhere.Append(" and (cast(c.kd_id as char)=@kd_id or k.MonKdID=@kd_id)");
                parameters.Add(new MySqlParameter("@kd_id", kd_id));
            }
            string from = " from MonCdBscInfo c left join MonCdKdInfo k on k.id=c.kd_id";
            // The total is counted before paging. A null result is reported as "0".
            object count = DbHelperMySQL.GetSingle("select count(1)" + from + strWhere, parameters.ToArray());
            totalcount = count == null ? "0" : count.ToString();
            // isExpired is 1 for cards whose ov_tm has passed. Rows are ordered newest first.
            DataSet ds = DbHelperMySQL.Query("select c.*,ifnull(k.name,'') as kdName,if(c.ov_tm<now(),1,0) as isExpired" + from + strWhere + " order by c.id desc"
                + MonCdKdInfoSqlHandle.PageLimit(pageSize, page), MonCdKdInfoSqlHandle.Clone(parameters));
            return Named(ds, "MonCdBscInfo");
        }

        private PMS.Model.businessSetting.MonCdBscInfo FirstModel(string sql, MySqlParameter[] parameters)
        {
            // Only the first row is converted; other matches are ignored.
            DataSet ds = DbHelperMySQL.Query(sql, parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 在一个事务中执行，返回每条语句的影响行数
        /// </summary>
        private static int[] Tran(List<KeyValuePair<string, MySqlParameter[]>> sqlList)
        {
            // rows[i] holds the row count of statement i, and callers index into it by that
            // position.
            int[] rows = new int[sqlList.Count];
            using (MySqlConnection connection = new MySqlConnection(DbHelperMySQL.connectionString))
            {
                // All statements share this connection and one transaction. If any statement
                // throws, Commit is skipped, and disposing the uncommitted transaction rolls every
                // statement back.
                connection.Open();
                using (MySqlTransaction trans = connection.BeginTransaction())
                {
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        using (MySqlCommand cmd = new MySqlCommand(sqlList[i].Key, connection, trans))
                        {
                            // A null parameter array is allowed for statements without parameters.
                            if (sqlList[i].Value != null)
                            {
                                cmd.Parameters.AddRange(sqlList[i].Value);
                            }
                            rows[i] = cmd.ExecuteNonQuery();
                        }
                    }
                    trans.Commit();
                }
            }
            return rows;
        }

        private static void Like(StringBuilder strSql, List<MySqlParameter> parameters, string column, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // The name comes from the current list size, so names stay unique within one
                // query.
                string name = "@like" + parameters.Count;
                strSql.Append(" and " + column + " like " + name);
                parameters.Add(new MySqlParameter(name, "%" + value + "%"));
            }
        }

        private static DataSet Named(DataSet ds, string name)
        {
            // Only the first table is renamed; the count table of GetMonCdBscInfoListByPage keeps
            // its default name.
            ds.Tables[0].TableName = name;
            return ds;
        }

        /// <summary>
        /// 成对的参数名与值
        /// </summary>
        private static MySqlParameter[] P(params string[] nameValues)
        {
            // Integer division drops an odd trailing name. P("@cdId", "A", "@ParkID", null) gives
            // two parameters, the second with value "".
            MySqlParameter[] parameters = new MySqlParameter[nameValues.Length / 2];
            for (int i = 0; i < parameters.Length; i++)
            {
                // Every value is sent as VarChar, including numbers passed in as strings.
                parameters[i] = new MySqlParameter(nameValues[2 * i], MySqlDbType.VarChar);
                parameters[i].Value = nameValues[2 * i + 1] ?? "";
            }
            return parameters;
        }

        private static MySqlParameter[] Parameters(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            // Null strings become "". An empty addMsg2 becomes "0", an empty inStatus becomes
            // "init", and a missing lastDoTm becomes the current time.
            return new MySqlParameter[] {
                    new MySqlParameter("@orderId", model.orderId ?? ""),
                    new MySqlParameter("@cdId", model.cdId ?? ""),
                    new MySqlParameter("@cdCode", model.cdCode ?? ""),
                    new MySqlParameter("@carNum", model.carNum ?? ""),
                    new MySqlParameter("@name", model.name ?? ""),
                    new MySqlParameter("@phone", model.phone ?? ""),
                    new MySqlParameter("@uAddr", model.uAddr ?? ""),
                    new MySqlParameter("@uIdCdNum", model.uIdCdNum ?? ""),
                    new MySqlParameter("@kd_id", model.kd_id),
                    new MySqlParameter("@MonKdID", model.MonKdID ?? ""),
                    new MySqlParameter("@st_tm", DateOrNull(model.st_tm)),
                    new MySqlParameter("@ov_tm", DateOrNull(model.ov_tm)),
                    new MySqlParameter("@devTag", model.devTag),
                    new MySqlParameter("@isOpen", model.isOpen),
                    new MySqlParameter("@lastDoTm", model.lastDoTm == DateTime.MinValue ? DateTime.Now : model.lastDoTm),
                    new MySqlParameter("@carType", model.carType ?? ""),
                    new MySqlParameter("@carColor", model.carColor ?? ""),
                    new MySqlParameter("@addMsg1", model.addMsg1 ?? ""),
                    new MySqlParameter("@addMsg2", string.IsNullOrEmpty(model.addMsg2) ? "0" : model.addMsg2),
                    new MySqlParameter("@cdTag", model.cdTag),
                    new MySqlParameter("@inStatus", string.IsNullOrEmpty(model.inStatus) ? "init" : model.inStatus),
                    new MySqlParameter("@Spaces", model.Spaces),
                    new MySqlParameter("@ParkID", model.ParkID ?? ""),
                    new MySqlParameter("@allAddMon", model.allAddMon),
                    new MySqlParameter("@addMonUserCode", model.addMonUserCode ?? ""),
                    new MySqlParameter("@LeftMon", model.LeftMon),
                    new MySqlParameter("@AlarmMon", model.AlarmMon)};
        }

        private static object DateOrNull(DateTime value)
        {
            // Both dates and expiry pass through MonCdKdInfoSqlHandle.DateOrNull, so date handling
            // is the same in both classes.
            return MonCdKdInfoSqlHandle.DateOrNull(value);
        }

        private static string Str(JObject obj, string key)
        {
            // A null object, a missing key or a JSON null all give "". Other tokens use ToString,
            // so the number 3 becomes "3".
            JToken token = obj == null ? null : obj[key];
            return token == null || token.Type == JTokenType.Null ? "" : token.ToString();
        }

        private static DateTime Date(DataRow row, string column)
        {
            // A missing column or a DBNull value gives DateTime.MinValue.
            if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
            {
                return DateTime.MinValue;
            }
            // A DateTime value from the driver is used as is. Anything else is parsed from its
            // text, and an unreadable value gives MinValue.
            if (row[column] is DateTime)
            {
                return (DateTime)row[column];
            }
            DateTime value;
            return DateTime.TryParse(row[column].ToString(), out value) ? value : DateTime.MinValue;
        }
        #endregion
    }
}
