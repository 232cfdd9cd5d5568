/*
 * Reads and updates card records in AllCdInfo, and answers blacklist and special-vehicle questions
 * for a plate from T_PAK_CarkitBlackList. Card and plate lookups share CdParameters (@cdId,
 * @ParkID) and FirstModel, which maps the first row through DataRowToModel. An empty park id
 * removes the park condition, and rows with an empty park id match every park. Blacklist checks
 * fetch rows with ActiveBlackRows, drop any outside their validity window via InTime, then compare
 * each record's area list with the device's area using AreaLimited.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using MySqlDAL.reports;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：车卡基本信息 AllCdInfo（cdKdTag：1 临时，2 月租，3 储值；isDown 为黑名单标记）
    /// 及按车牌查询的黑名单/特殊车辆（T_PAK_CarkitBlackList）
    /// </summary>
    public class AllCdInfo : IDAL.parkCharges.IAllCdInfo
    {
        public AllCdInfo()
        { }

        /// <summary>
        /// 是否存在该卡（任一停车场、任一卡类，同 GetModel）
        /// </summary>
        public bool Exists(string cdId)
        {
            // Passes an empty park id, so a card registered in any park, or found in the fallback
            // card-type tables, counts as existing.
            return GetModel(cdId, "") != null;
        }

        /// <summary>
        /// 通过卡号获取车卡基本信息：parkId 为空时不限停车场；停车场为空的记录对所有停车场有效；
        /// 同一卡号有多条时优先非临时卡、再优先本停车场。总表中没有该卡时，再查其他卡类的基本信息表：
        /// 储值卡 AddMonCdBscInfo（cdKdTag=3）、计次卡 NumCdBscInfo（4）、VIP 卡 VIPCdBscInfo（5）、临时卡 TmpCdBscInfo（1）
        /// </summary>
        public PMS.Model.parkCharges.AllCdInfo GetModel(string cdId, string parkId)
        {
            StringBuilder strSql = new StringBuilder();
            // @ParkID='' lifts the park filter, and ParkID='' lets park-independent rows match any
            // requested park.
            strSql.Append("select * from AllCdInfo where cdId=@cdId and (@ParkID='' or ParkID='' or ParkID=@ParkID)");
            // Sort order: non-temporary cards (cdKdTag<>1 evaluates to 1) come before temporary
            // ones, then an exact park match comes before a blank-park row. For example, given a
            // temporary row for this park and a monthly row with a blank park, the monthly row
            // wins.
            strSql.Append(" order by (cdKdTag<>1) desc,(ParkID=@ParkID) desc limit 1");
            PMS.Model.parkCharges.AllCdInfo model = FirstModel(strSql.ToString(), CdParameters(cdId, parkId));
            if (model != null)
            {
                return model;
            }
            strSql = new StringBuilder();
            strSql.Append("select * from (");
            // Each branch aliases its columns to the AllCdInfo names that DataRowToModel reads,
            // with cdKdTag fixed per table. isOpen is 1 for every branch except TmpCdBscInfo,
            // which supplies its own value.
            strSql.Append("select cdId,3 as cdKdTag,cdKdId as kd_id,name,carNum,1 as isOpen,cdStatus as inStatus from AddMonCdBscInfo where cdId=@cdId");
            strSql.Append(" union all select cdId,4,kd_id,name,carNum,1,inStatus from NumCdBscInfo where cdId=@cdId");
            strSql.Append(" union all select cdId,5,kd_id,name,carNum,1,cdStatus from VIPCdBscInfo where cdId=@cdId");
            strSql.Append(" union all select cdId,1,kd_id,'','',isOpen,cdStatus from TmpCdBscInfo where cdId=@cdId");
            // Non-temporary rows again sort first. This fallback has no park condition.
            strSql.Append(") t order by (cdKdTag<>1) desc limit 1");
            return FirstModel(strSql.ToString(), CdParameters(cdId, parkId));
        }

        /// <summary>
        /// 保存一条黑名单/特殊车辆记录（列同 T_PAK_CarkitBlackList，均为字符串；BlackID 为空时生成，已存在时修改），成功返回 true
        /// </summary>
        public bool T_PAK_CarkitBlackList(DataRow dr)
        {
            PMS.Model.Park_Carkit.T_PAK_CarkitBlackList model = CarkitBlackListSql.DataRowToModel(dr);
            // A row without a plate is rejected before anything is saved.
            if (string.IsNullOrEmpty(model.CarkitNo))
            {
                return false;
            }
            // Returns true when Save reports a positive count.
            return CarkitBlackListSql.Save(model) > 0;
        }

        /// <summary>
        /// 修改车卡场内状态（tag：in 入场，out 出场）及所在区域
        /// </summary>
        public bool UpdateAllCdInfo(string cdId, string tag, string ParkingAreaID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@inStatus", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@ParkingAreaID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdId;
            // A null tag or area is stored as ''. Every AllCdInfo row with this card number is
            // updated, whatever its park.
            parameters[1].Value = tag ?? "";
            parameters[2].Value = ParkingAreaID ?? "";
            return DbHelperMySQL.ExecuteSql("update AllCdInfo set inStatus=@inStatus,ParkingAreaID=@ParkingAreaID,lastDoTm=now() where cdId=@cdId", parameters) > 0;
        }

        /// <summary>
        /// 查询卡信息：卡号、姓名、车牌非空时模糊匹配（表名 AllCdInfo）
        /// </summary>
        public DataSet GetOneIcCardInfo(string cardCdId, string name, string carNum)
        {
            // "1=1" lets each optional filter begin with "and".
            StringBuilder strSql = new StringBuilder("select * from AllCdInfo where 1=1");
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            // Each empty argument leaves its column unfiltered; with all three empty, every card
            // is returned.
            if (!string.IsNullOrEmpty(cardCdId))
            {
                strSql.Append(" and cdId like @cdId");
                parameters.Add(new MySqlParameter("@cdId", "%" + cardCdId + "%"));
            }
            if (!string.IsNullOrEmpty(name))
            {
                strSql.Append(" and name like @name");
                parameters.Add(new MySqlParameter("@name", "%" + name + "%"));
            }
            if (!string.IsNullOrEmpty(carNum))
            {
                strSql.Append(" and carNum like @carNum");
                parameters.Add(new MySqlParameter("@carNum", "%" + carNum + "%"));
            }
            strSql.Append(" order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters.ToArray());
            ds.Tables[0].TableName = "AllCdInfo";
            return ds;
        }

        /// <summary>
        /// 修改卡类型编号
        /// </summary>
        public void UpdateAllCdInfoKd(string cdID, int Kd)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@kd_id", MySqlDbType.Int32)};
            parameters[0].Value = cdID;
            parameters[1].Value = Kd;
            // Changes the card type in every park's row for this card. The affected row count is
            // not returned.
            DbHelperMySQL.ExecuteSql("update AllCdInfo set kd_id=@kd_id,lastDoTm=now() where cdId=@cdId", parameters);
        }

        /// <summary>
        /// 自动退房：所有入住中的卡（isCheck=1）置为退房、离场；有卡被退房时返回 true
        /// </summary>
        public bool AutoCheckOut()
        {
            // Runs across all parks with no card filter.
            return DbHelperMySQL.ExecuteSql("update AllCdInfo set isCheck=0,inStatus='out',lastDoTm=now() where isCheck=1") > 0;
        }

        /// <summary>
        /// 按卡号与停车场更新基本信息，返回影响行数
        /// </summary>
        public int Update(PMS.Model.parkCharges.AllCdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update AllCdInfo set cdKdTag=@cdKdTag,kd_id=@kd_id,name=@name,carNum=@carNum,isOpen=@isOpen,isDown=@isDown,RoomNo=@RoomNo,lastDoTm=now()");
            // Matches the exact park id, so a blank-park row is updated only when model.ParkID is
            // also blank (null becomes '' in ModelParameters).
            strSql.Append(" where cdId=@cdId and ParkID=@ParkID");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 更新出场信息（场内状态、所在区域、入住标记），返回影响行数
        /// </summary>
        public int UpdateExit(PMS.Model.parkCharges.AllCdInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update AllCdInfo set inStatus=@inStatus,ParkingAreaID=@ParkingAreaID,isCheck=@isCheck,lastDoTm=now()");
            // An empty model.ParkID updates the card's rows in every park.
            strSql.Append(" where cdId=@cdId and (@ParkID='' or ParkID=@ParkID)");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 房间卡换房/延期：原房号为 oldRoomNo 的卡改为新房号及信息，返回影响行数
        /// </summary>
        public int UpdateExtension(PMS.Model.parkCharges.AllCdInfo model, string oldRoomNo)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update AllCdInfo set RoomNo=@RoomNo,kd_id=@kd_id,name=@name,carNum=@carNum,isCheck=@isCheck,lastDoTm=now()");
            strSql.Append(" where cdId=@cdId and RoomNo=@oldRoomNo");
            // ModelParameters supplies every model field, including ones this statement ignores.
            // @oldRoomNo is appended, with null becoming ''.
            List<MySqlParameter> parameters = new List<MySqlParameter>(ModelParameters(model));
            parameters.Add(new MySqlParameter("@oldRoomNo", oldRoomNo ?? ""));
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters.ToArray());
        }

        /// <summary>
        /// 特殊车辆（残疾车）优惠信息：有效的 SpecialClass=2 记录，键 BlackID、begin_Time、end_Time、Extend1（1 有效期内通用，2 每日一次）、
        /// CommRateID（取自 Extend2）、record_id；没有时返回 null
        /// </summary>
        public JObject GetObject_SpecialCard(string inCarNo, string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select BlackID,begin_Time,end_Time,Extend1,Extend2 as CommRateID,record_id from T_PAK_CarkitBlackList");
            // Only active (Status=1) records of special class '2' count, and the newest by MTime
            // is chosen. Begin and end times are returned but not checked here.
            strSql.Append(" where CarkitNo=@cdId and Status=1 and SpecialClass='2' and (@ParkID='' or ParkinglotID='' or ParkinglotID=@ParkID)");
            strSql.Append(" order by MTime desc limit 1");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), CdParameters(inCarNo, ParkID));
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            JObject obj = new JObject();
            foreach (DataColumn column in ds.Tables[0].Columns)
            {
                // Every column value is stored in its string form, so NULL becomes ''. Keys follow
                // the select aliases; for example, Extend2 appears as CommRateID.
                obj.Add(column.ColumnName, ds.Tables[0].Rows[0][column].ToString());
            }
            return obj;
        }

        /// <summary>
        /// 登记 ETC 车辆：按卡号与停车场写入 ETC 状态与时间（没有记录时以临时车登记），成功返回 true
        /// </summary>
        public bool OpreateETCList(string cdId, string status, string cTm, string ParkID)
        {
            DateTime etcTm;
            // An empty or unparsable time string falls back to the current time.
            if (!DateTime.TryParse(cTm, out etcTm))
            {
                etcTm = DateTime.Now;
            }
            StringBuilder strSql = new StringBuilder();
            // New rows are registered as temporary (cdKdTag 1), with carNum set equal to cdId.
            strSql.Append("insert into AllCdInfo(cdId,carNum,ParkID,cdKdTag,ETCStatus,ETCTm,lastDoTm) values (@cdId,@cdId,@ParkID,1,@ETCStatus,@ETCTm,now())");
            // When the insert collides with an existing unique key, only the ETC status and times
            // change; the card type and other fields keep their values.
            strSql.Append(" on duplicate key update ETCStatus=values(ETCStatus),ETCTm=values(ETCTm),lastDoTm=now()");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ETCStatus", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@ETCTm", MySqlDbType.DateTime)};
            parameters[0].Value = cdId;
            parameters[1].Value = ParkID ?? "";
            parameters[2].Value = status ?? "";
            parameters[3].Value = etcTm;
            // Returns true when the server reports any affected row.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 修改入住标记，返回影响行数
        /// </summary>
        public int UpdateTmpExit(int isCheck, string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@isCheck", MySqlDbType.Int32),
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = isCheck;
            parameters[1].Value = cdId;
            // Updates every row for this card regardless of park, and returns that count.
            return DbHelperMySQL.ExecuteSql("update AllCdInfo set isCheck=@isCheck,lastDoTm=now() where cdId=@cdId", parameters);
        }

        /// <summary>
        /// 全部车卡（表名 AllCdInfo）
        /// </summary>
        public DataSet GetAllCardInfo()
        {
            DataSet ds = DbHelperMySQL.Query("select * from AllCdInfo order by id");
            ds.Tables[0].TableName = "AllCdInfo";
            return ds;
        }

        /// <summary>
        /// 行转实体
        /// </summary>
        public PMS.Model.parkCharges.AllCdInfo DataRowToModel(DataRow row)
        {
            PMS.Model.parkCharges.AllCdInfo model = new PMS.Model.parkCharges.AllCdInfo();
            // A null row returns null.
            if (row == null)
            {
                return null;
            }
            model.cdId = ReadString(row, "cdId");
            model.cdKdTag = ParseInt(row, "cdKdTag");
            model.kd_id = ParseInt(row, "kd_id");
            model.name = ReadString(row, "name");
            model.carNum = ReadString(row, "carNum");
            model.ParkID = ReadString(row, "ParkID");
            model.isOpen = ParseInt(row, "isOpen");
            model.isDown = ReadString(row, "isDown");
            model.inStatus = ReadString(row, "inStatus");
            model.ParkingAreaID = ReadString(row, "ParkingAreaID");
            model.RoomNo = ReadString(row, "RoomNo");
            model.isCheck = ParseInt(row, "isCheck");
            model.ETCStatus = ReadString(row, "ETCStatus");
            DateTime tm;
            // Times are parsed from their string form; an empty or unparsable value leaves the
            // model's default.
            if (DateTime.TryParse(ReadString(row, "ETCTm"), out tm))
            {
                model.ETCTm = tm;
            }
            if (DateTime.TryParse(ReadString(row, "lastDoTm"), out tm))
            {
                model.lastDoTm = tm;
            }
            return model;
        }

        /// <summary>
        /// 按车牌（车牌号或卡号）取车卡信息，优先非临时卡
        /// </summary>
        public PMS.Model.parkCharges.AllCdInfo GetRealPlate(string strplateno, string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            // The value is matched against both the plate and the card number. Ordering is the
            // same as in GetModel: non-temporary first, then exact park.
            strSql.Append("select * from AllCdInfo where (carNum=@cdId or cdId=@cdId) and (@ParkID='' or ParkID='' or ParkID=@ParkID)");
            strSql.Append(" order by (cdKdTag<>1) desc,(ParkID=@ParkID) desc limit 1");
            return FirstModel(strSql.ToString(), CdParameters(strplateno, ParkID));
        }

        /// <summary>
        /// 该车牌是否登记为 ETC 车辆（ETCStatus='1'）
        /// </summary>
        public bool ExistsETC(string strplateno, string ParkID)
        {
            // Compares the plate with cdId rather than carNum, which fits OpreateETCList storing
            // the plate as cdId.
            return DbHelperMySQL.Exists("select count(1) from AllCdInfo where cdId=@cdId and ETCStatus='1' and (@ParkID='' or ParkID='' or ParkID=@ParkID)", CdParameters(strplateno, ParkID));
        }

        /// <summary>
        /// 该卡的有效黑名单是否限制设备 devAdr 所在区域（黑名单区域为空表示全部区域）
        /// </summary>
        public bool CheckBlackListLimitArea(string devAdr, string cdId)
        {
            // The device area is looked up once. The loop then considers every valid record of any
            // class except '2', in any park.
            string area = DeviceArea(devAdr);
            foreach (DataRow row in ActiveBlackRows(cdId, "", "").Rows)
            {
                // A record with an empty area list applies everywhere, so it returns true at once.
                if (AreaLimited(row["ParkingAreaID"].ToString(), area))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 黑名单标记：没有有效记录（Status=1 且在有效期内）为 "-1"；记录限定了区域且设备 devAdr 所在区域不在其中为 "0"（当前区域可停）；
        /// 否则为记录的 Extend1（1 禁止进出，2 禁止入场，3 仅临时车可入；空为 "1"）
        /// </summary>
        public string GetBlacklist(string strplateno, string devAdr, int SpecialClass, string ParkID)
        {
            // Only the newest valid record, by MTime, decides the result.
            DataTable dt = ActiveBlackRows(strplateno, SpecialClass.ToString(), ParkID);
            if (dt.Rows.Count == 0)
            {
                return "-1";
            }
            DataRow row = dt.Rows[0];
            // A record limited to other areas reports "0", meaning the car may stop in the current
            // area.
            if (!AreaLimited(row["ParkingAreaID"].ToString(), DeviceArea(devAdr)))
            {
                return "0";
            }
            string tag = row["Extend1"].ToString();
            // An empty Extend1 is reported as "1".
            return string.IsNullOrEmpty(tag) ? "1" : tag;
        }

        /// <summary>
        /// 路内特殊车辆表中该车牌的条数
        /// </summary>
        public int GetCatc_t_road_within_special_vehicle(string strplateno, string ParkID)
        {
            // Here a NULL ParkID, as well as '', counts as matching every park.
            object obj = DbHelperMySQL.GetSingle("select count(1) from catc_t_road_within_special_vehicle where plateno=@cdId and (@ParkID='' or ParkID is null or ParkID='' or ParkID=@ParkID)", CdParameters(strplateno, ParkID));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 车牌当前有效的黑名单记录（非特殊车辆；SpecialClass 非空时按其过滤），按修改时间倒序
        /// </summary>
        private static DataTable ActiveBlackRows(string plate, string SpecialClass, string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            // Special class '2' rows are handled by GetObject_SpecialCard and never returned here.
            strSql.Append("select * from T_PAK_CarkitBlackList where CarkitNo=@cdId and Status=1 and SpecialClass<>'2'");
            strSql.Append(" and (@SpecialClass='' or SpecialClass=@SpecialClass) and (@ParkID='' or ParkinglotID='' or ParkinglotID=@ParkID)");
            strSql.Append(" order by MTime desc");
            List<MySqlParameter> parameters = new List<MySqlParameter>(CdParameters(plate, ParkID));
            // An empty SpecialClass disables the class filter.
            parameters.Add(new MySqlParameter("@SpecialClass", SpecialClass ?? ""));
            DataTable dt = DbHelperMySQL.Query(strSql.ToString(), parameters.ToArray()).Tables[0];
            // Clone copies only the schema, so result starts empty and keeps the MTime order as
            // rows are imported.
            DataTable result = dt.Clone();
            // A single "now" is used so every row is judged against the same instant.
            DateTime now = DateTime.Now;
            foreach (DataRow row in dt.Rows)
            {
                if (InTime(row["begin_Time"].ToString(), row["end_Time"].ToString(), now))
                {
                    result.ImportRow(row);
                }
            }
            return result;
        }

        /// <summary>
        /// 是否在有效期内：开始/结束为空表示不限；结束时间只有日期时含当天
        /// </summary>
        private static bool InTime(string begin, string end, DateTime now)
        {
            DateTime tm;
            // A begin time in the future rejects the record. An empty or unparsable begin means no
            // lower bound.
            if (!string.IsNullOrEmpty(begin) && DateTime.TryParse(begin, out tm) && tm > now)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(end) && DateTime.TryParse(end, out tm))
            {
                // An end string of 10 characters or fewer is treated as a bare date and moved to
                // midnight of the next day, so the record stays valid through its last day. A
                // longer end string keeps its exact time.
                if (end.Trim().Length <= 10)
                {
                    tm = tm.Date.AddDays(1);
                }
                if (tm < now)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 设备所在区域（DevConnDevInfo.ParkingAreaID）
        /// </summary>
        private static string DeviceArea(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr ?? "";
            object obj = DbHelperMySQL.GetSingle("select ParkingAreaID from DevConnDevInfo where devAdr=@devAdr", parameters);
            // An unknown device gives '', which matches no named area but is still covered by
            // records with an empty area list.
            return obj == null ? "" : obj.ToString();
        }

        /// <summary>
        /// 黑名单区域列表（逗号分隔，空为全部）是否包含该区域
        /// </summary>
        private static bool AreaLimited(string areaList, string area)
        {
            if (string.IsNullOrEmpty(areaList))
            {
                return true;
            }
            // Entries are split on commas and trimmed, so " B2" matches area B2; empty entries are
            // dropped.
            foreach (string one in areaList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (one.Trim() == area)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This is an instance method because DataRowToModel is one.
        /// </summary>
        private PMS.Model.parkCharges.AllCdInfo FirstModel(string sql, MySqlParameter[] parameters)
        {
            DataSet ds = DbHelperMySQL.Query(sql, parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        private static MySqlParameter[] CdParameters(string cdId, string ParkID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            // Null arguments bind as '', which is what switches off the "@ParkID=''" conditions.
            parameters[0].Value = cdId ?? "";
            parameters[1].Value = ParkID ?? "";
            return parameters;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.parkCharges.AllCdInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cdKdTag", MySqlDbType.Int32),
                    new MySqlParameter("@kd_id", MySqlDbType.Int32),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@carNum", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@isOpen", MySqlDbType.Int32),
                    new MySqlParameter("@isDown", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@inStatus", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@ParkingAreaID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@RoomNo", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@isCheck", MySqlDbType.Int32)};
            parameters[0].Value = model.cdId;
            parameters[1].Value = model.cdKdTag;
            parameters[2].Value = model.kd_id;
            parameters[3].Value = model.name ?? "";
            parameters[4].Value = model.carNum ?? "";
            parameters[5].Value = model.ParkID ?? "";
            parameters[6].Value = model.isOpen;
            // A null isDown is stored as "0", while other null strings become ''.
            parameters[7].Value = model.isDown ?? "0";
            parameters[8].Value = model.inStatus ?? "";
            parameters[9].Value = model.ParkingAreaID ?? "";
            parameters[10].Value = model.RoomNo ?? "";
            parameters[11].Value = model.isCheck;
            return parameters;
        }

    }
}
