/*
 * Reads and writes monthly-card entry and exit records keyed by serialNum. Every write takes one
 * path: a Values overload turns a monthly or temporary-car model into a dictionary keyed by column
 * name, Insert or UpdateBySerialNum builds SQL from a comma-separated column list, and Parameters
 * takes each listed column's value from that dictionary, so every listed name must be a key there.
 * Most reads go through First, which maps a query's first row with DataRowToModel.
 * UpdateMorethanSpaces also edits MonCdBscInfo and MonCdOtherPlate to pass a multi-space order's
 * monthly spot to a waiting car.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：月租车进出场记录 MonCdInOutInfoTemp（dealTag 0 场内，1 已出场），
    /// 及转移记录 MonCdInOutInfoTransfer（列相同）。记录以流水号 serialNum 识别；
    /// 停车场条件：parkId 为空时不限，停车场为空的记录对所有停车场有效
    /// </summary>
    public class MonCdInOutInfoTemp : IDAL.parkCharges.IMonCdInOutInfoTemp
    {
        /// <summary>
        /// 除 id 外的全部列
        /// </summary>
        internal const string Columns = "cdId,serialNum,inTm,outTm,payTm,deadline,inDevAdr,outDevAdr,inUserCode,outUserCode,inPic,outPic,inCarNo,outCarNo,payPcAdr,cashierCode,remarks," +
            "leaveTm,payTag,dealTag,offInsert,rateId,is_offLine,sysflag,shouldPay,realPay,ptickets,other,offLineTckNum,phone,Area2Id,parkName,ParkID";

        /// <summary>
        /// Update 写的列：出场、缴费与处理信息
        /// </summary>
        private const string UpdateColumns = "outTm,payTm,deadline,outDevAdr,outUserCode,outPic,outCarNo,payPcAdr,cashierCode,remarks,leaveTm,payTag,dealTag,rateId,shouldPay,realPay,ptickets,other";

        private const string ParkCondition = " and (@ParkID='' or ParkID='' or ParkID=@ParkID)";

        public MonCdInOutInfoTemp()
        { }

        #region 增改
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            // Writes every column in Columns; id is not among them. Returns true when the insert
            // reports at least one affected row.
            return Insert("MonCdInOutInfoTemp", Values(model)) > 0;
        }

        /// <summary>
        /// 增加一条转移记录（MonCdInOutInfoTransfer）
        /// </summary>
        public bool AddTransfer(PMS.Model.parkCharges.MonCdInOutInfoTemp monCdInOutInfoTempModel)
        {
            // Uses the same column list and mapping as Add; only the table name differs, so
            // MonCdInOutInfoTransfer must have the same column names.
            return Insert("MonCdInOutInfoTransfer", Values(monCdInOutInfoTempModel)) > 0;
        }

        /// <summary>
        /// 按流水号更新出场、缴费与处理信息（出场时间/设备/操作员/照片/车牌、缴费时间、截止时间、金额、停车时长、标记、备注）
        /// </summary>
        public bool Update(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            // Only the UpdateColumns are set, so entry fields such as cdId, inTm, inDevAdr, inPic
            // and ParkID keep their stored values. Returns false when the update reports no
            // affected row, for example when no record has this serialNum.
            return UpdateBySerialNum(UpdateColumns, Values(model)) > 0;
        }

        /// <summary>
        /// 按流水号更新所有字段
        /// </summary>
        public bool UpdateAll(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            // serialNum is taken out of the SET list because it is the key, and UpdateBySerialNum
            // binds it again for the where clause. The Replace works because 'serialNum,' occurs
            // once in Columns, right after cdId.
            return UpdateBySerialNum(Columns.Replace("serialNum,", ""), Values(model)) > 0;
        }

        /// <summary>
        /// 按流水号用临时车进出模型（cd_id→cdId，parkId→ParkID，其余同名）更新所有字段
        /// </summary>
        public bool UpdateAllAsTmp(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            // The temporary-car overload of Values supplies cd_id under the key cdId and parkId
            // under ParkID, so the same column list can be written to MonCdInOutInfoTemp.
            return UpdateBySerialNum(Columns.Replace("serialNum,", ""), Values(model)) > 0;
        }

        /// <summary>
        /// 一车多位：本车（strplateno，流水号 serialNum）在 outTm 离场后，若同一订单（orderId 为空时按车牌查找）中有车位满时入场、
        /// 按临时车收费（MonCdBscInfo/MonCdOtherPlate 的 addMsg2='1'）的在场车，取最早入场的一辆：其在场记录的 deadline 置为 outTm（停止收费），
        /// 并把它改为占用月租车位（addMsg2='0'）。cdId 返回该车牌；有记录被修改时返回 true
        /// </summary>
        public bool UpdateMorethanSpaces(string orderId, string strplateno, DateTime outTm, ref string cdId, string serialNum)
        {
            // Cleared first so that cdId stays empty on every false return.
            cdId = "";
            if (string.IsNullOrEmpty(orderId))
            {
                // The plate is looked up both as a card's own plate (k=0) and as an active extra
                // plate (Status=1, k=1). Ordering by k prefers the card's own order when the plate
                // appears in both.
                object obj = DbHelperMySQL.GetSingle("select orderId from (select orderId,0 as k from MonCdBscInfo where cdId=@cdId union all select orderId,1 from MonCdOtherPlate where othercdId=@cdId and Status=1) t order by k limit 1",
                    P("@cdId", strplateno ?? ""));
                orderId = obj == null ? "" : obj.ToString();
                // A plate that belongs to no order has no sibling car to switch, so nothing is
                // changed.
                if (orderId == "")
                {
                    return false;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // Candidates are in-park records (dealTag=0) of other plates in the same order. The
            // leaving car's plate and its own record are excluded even if still open.
            strSql.Append("select r.cdId,r.serialNum from MonCdInOutInfoTemp r where r.dealTag=0 and r.cdId<>@plate and r.serialNum<>@serialNum and r.cdId in (");
            // The union merges the order's own plate and its active extra plates that are flagged
            // addMsg2='1', so a plate listed in both tables is taken once.
            strSql.Append("select cdId from MonCdBscInfo where orderId=@orderId and addMsg2='1' union select othercdId from MonCdOtherPlate where orderId=@orderId and Status=1 and addMsg2='1')");
            // Earliest entry first, with id breaking ties. For example, waiting plates B (in at
            // 08:00) and C (in at 09:00) give B.
            strSql.Append(" order by r.inTm,r.id limit 1");
            DataRow row = FirstRow(strSql.ToString(), P("@orderId", orderId, "@plate", strplateno ?? "", "@serialNum", serialNum ?? ""));
            if (row == null)
            {
                return false;
            }
            // The chosen plate is both the returned cdId and the key for the two addMsg2 updates.
            string other = row["cdId"].ToString();
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // The candidate's deadline becomes the leaving car's outTm, the instant the monthly
            // spot was freed.
            MySqlParameter[] p1 = { DateParameter("@deadline", outTm), new MySqlParameter("@serialNum", row["serialNum"].ToString()) };
            // The dealTag=0 condition leaves the record unchanged if that car has left in the
            // meantime.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update MonCdInOutInfoTemp set deadline=@deadline where serialNum=@serialNum and dealTag=0", p1));
            // The plate may be the card's own plate or an extra plate, so both tables get the same
            // update. The table that does not hold it changes no rows.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update MonCdBscInfo set addMsg2='0' where orderId=@orderId and cdId=@cdId", P("@orderId", orderId, "@cdId", other)));
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update MonCdOtherPlate set addMsg2='0' where orderId=@orderId and othercdId=@cdId", P("@orderId", orderId, "@cdId", other)));
            DbHelperMySQL.ExecuteSqlTran(sqlList);
            cdId = other;
            return true;
        }
        #endregion

        #region 查询
        /// <summary>
        /// 在设备 devAdr 入场、处理标记为 way（0 场内，1 已出场）的最近一条记录
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByIndevice(string devAdr, int way)
        {
            // Latest by inTm, with id as the tie-break; way is compared with dealTag as given.
            // Null arguments become empty strings here and in the other queries, so a null never
            // matches a NULL column.
            return First("select * from MonCdInOutInfoTemp where inDevAdr=@devAdr and dealTag=@way order by inTm desc,id desc limit 1",
                P("@devAdr", devAdr ?? "", "@way", way));
        }

        /// <summary>
        /// 该卡入场时间为 InTm 的记录
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByInTm(string cdId, DateTime InTm)
        {
            // inTm must be exactly equal; if several records share it, the one with the highest id
            // is returned.
            return First("select * from MonCdInOutInfoTemp where cdId=@cdId and inTm=@inTm order by id desc limit 1",
                new MySqlParameter("@cdId", cdId ?? ""), DateParameter("@inTm", InTm));
        }

        /// <summary>
        /// 该卡出场时间为 outTm 的记录
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByOutTm(string cd_id, DateTime outTm)
        {
            // A record with no outTm can never match, since a NULL outTm fails the equality.
            return First("select * from MonCdInOutInfoTemp where cdId=@cdId and outTm=@outTm order by id desc limit 1",
                new MySqlParameter("@cdId", cd_id ?? ""), DateParameter("@outTm", outTm));
        }

        /// <summary>
        /// 入场或出场照片为 url 的最近一条记录
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByUrl(string url)
        {
            // Matches either picture column, newest entry first.
            return First("select * from MonCdInOutInfoTemp where inPic=@url or outPic=@url order by inTm desc,id desc limit 1", P("@url", url ?? ""));
        }

        /// <summary>
        /// 该卡入场时间不是 InTm 的最近一条记录（同一张卡的另一次进出）
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByNotInTm(string cdId, DateTime InTm)
        {
            // A record whose inTm is NULL counts as a different pass, so it can be returned as
            // well.
            return First("select * from MonCdInOutInfoTemp where cdId=@cdId and (inTm is null or inTm<>@inTm) order by inTm desc,id desc limit 1",
                new MySqlParameter("@cdId", cdId ?? ""), DateParameter("@inTm", InTm));
        }

        /// <summary>
        /// 按流水号得到记录
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelBySerialNum(string serialNum)
        {
            // If a serialNum is duplicated, the record with the highest id wins.
            return First("select * from MonCdInOutInfoTemp where serialNum=@serialNum order by id desc limit 1", P("@serialNum", serialNum ?? ""));
        }

        /// <summary>
        /// 按流水号得到记录，转为临时车进出模型（cdId→cd_id，ParkID→parkId）
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelBySerialNumAsTmp(string serialNum)
        {
            // cd_id is added as an alias of cdId so the temporary-car model can be filled from
            // this monthly row.
            PMS.Model.parkCharges.TmpCdInOutInfoTemp model = TmpCdDalHelper.FirstModel("select *,cdId as cd_id from MonCdInOutInfoTemp where serialNum=@serialNum order by id desc limit 1", P("@serialNum", serialNum ?? ""));
            if (model != null)
            {
                model.id = 0; // 月租表的编号不是临时车表的编号
            }
            return model;
        }

        /// <summary>
        /// 该卡在场（dealTag=0）的最近一条记录；没有时为 null
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelDesc(string cdId, string parkId)
        {
            // A null or empty parkId searches all parks; otherwise rows of that park and rows
            // without a park qualify.
            return First("select * from MonCdInOutInfoTemp where cdId=@cdId and dealTag=0" + ParkCondition + " order by inTm desc,id desc limit 1",
                P("@cdId", cdId ?? "", "@ParkID", parkId ?? ""));
        }

        /// <summary>
        /// 该卡最近一条记录（不论是否出场），用于取进出照片
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelTao(string cdId)
        {
            return First("select * from MonCdInOutInfoTemp where cdId=@cdId order by inTm desc,id desc limit 1", P("@cdId", cdId ?? ""));
        }

        /// <summary>
        /// 该车牌（卡号或入场车牌）在 Date（yyyy-MM-dd）当天入场、已出场（dealTag&lt;&gt;0）的最近一条记录（日租车当天已收金额 shouldPay）
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModel_NowDate(string plateNo, string Date, string parkId)
        {
            DateTime day;
            // An unparseable Date gives null instead of an exception.
            if (!DateTime.TryParse(Date, out day))
            {
                return null;
            }
            // The day is the half-open range from day.Date to the next midnight, and any time part
            // in Date is dropped. So an inTm at 23:59:59 of that day matches, but 00:00 of the
            // next day does not.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@plateNo", plateNo ?? ""),
                    new MySqlParameter("@ParkID", parkId ?? ""),
                    DateParameter("@dayBgn", day.Date),
                    DateParameter("@dayEnd", day.Date.AddDays(1))};
            // plateNo is checked against both cdId and inCarNo, so a record whose entry plate
            // differs from its card id is still found. dealTag<>0 leaves out cars that are still
            // inside.
            return First("select * from MonCdInOutInfoTemp where (cdId=@plateNo or inCarNo=@plateNo) and dealTag<>0 and inTm>=@dayBgn and inTm<@dayEnd" + ParkCondition + " order by inTm desc,id desc limit 1", parameters);
        }

        /// <summary>
        /// 按流水号得到转移记录（MonCdInOutInfoTransfer）
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetTransferModelBySerialNum(string serialNum)
        {
            // Same lookup as GetModelBySerialNum, run against the transfer table.
            return First("select * from MonCdInOutInfoTransfer where serialNum=@serialNum order by id desc limit 1", P("@serialNum", serialNum ?? ""));
        }
        #endregion

        #region 内部
        private static int Insert(string table, Dictionary<string, object> values)
        {
            // The column list and the parameter list both come from Columns: 'cdId,serialNum,…'
            // becomes '(cdId,serialNum,…) values (@cdId,@serialNum,…)'.
            string sql = "insert into " + table + "(" + Columns + ") values (@" + Columns.Replace(",", ",@") + ")";
            return DbHelperMySQL.ExecuteSql(sql, Parameters(Columns, values));
        }

        private static int UpdateBySerialNum(string columns, Dictionary<string, object> values)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update MonCdInOutInfoTemp set ");
            // Each name becomes 'name=@name'. For example, 'outTm,payTm' gives 'set
            // outTm=@outTm,payTm=@payTm where serialNum=@serialNum'.
            string[] names = columns.Split(',');
            for (int i = 0; i < names.Length; i++)
            {
                strSql.Append((i > 0 ? "," : "") + names[i] + "=@" + names[i]);
            }
            strSql.Append(" where serialNum=@serialNum");
            // serialNum is appended only for the where clause, so columns must not already contain
            // it, or the parameter would be added twice.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), Parameters(columns + ",serialNum", values));
        }

        private static MySqlParameter[] Parameters(string columns, Dictionary<string, object> values)
        {
            List<MySqlParameter> list = new List<MySqlParameter>();
            foreach (string name in columns.Split(','))
            {
                // A column name missing from the dictionary throws KeyNotFoundException, so the
                // column lists and Values must stay in step.
                object value = values[name];
                // DateTime values go through DateParameter; other values are bound as they are,
                // with null sent as an empty string.
                if (value is DateTime)
                {
                    list.Add(DateParameter("@" + name, (DateTime)value));
                }
                else
                {
                    list.Add(new MySqlParameter("@" + name, value ?? ""));
                }
            }
            return list.ToArray();
        }

        private static Dictionary<string, object> Values(PMS.Model.parkCharges.MonCdInOutInfoTemp m)
        {
            // Keys are exactly the names in Columns; serialNum serves both the insert and the
            // update's where clause.
            return new Dictionary<string, object> {
                { "cdId", m.cdId }, { "serialNum", m.serialNum }, { "inTm", m.inTm }, { "outTm", m.outTm }, { "payTm", m.payTm }, { "deadline", m.deadline },
                { "inDevAdr", m.inDevAdr }, { "outDevAdr", m.outDevAdr }, { "inUserCode", m.inUserCode }, { "outUserCode", m.outUserCode },
                { "inPic", m.inPic }, { "outPic", m.outPic }, { "inCarNo", m.inCarNo }, { "outCarNo", m.outCarNo }, { "payPcAdr", m.payPcAdr },
                { "cashierCode", m.cashierCode }, { "remarks", m.remarks }, { "leaveTm", m.leaveTm }, { "payTag", m.payTag }, { "dealTag", m.dealTag },
                { "offInsert", m.offInsert }, { "rateId", m.rateId }, { "is_offLine", m.is_offLine }, { "sysflag", m.sysflag },
                { "shouldPay", m.shouldPay }, { "realPay", m.realPay }, { "ptickets", m.ptickets }, { "other", m.other },
                { "offLineTckNum", m.offLineTckNum }, { "phone", m.phone }, { "Area2Id", m.Area2Id }, { "parkName", m.parkName }, { "ParkID", m.ParkID } };
        }

        private static Dictionary<string, object> Values(PMS.Model.parkCharges.TmpCdInOutInfoTemp m)
        {
            // Same keys as the monthly overload; only cdId and ParkID read the differently named
            // cd_id and parkId.
            return new Dictionary<string, object> {
                { "cdId", m.cd_id }, { "serialNum", m.serialNum }, { "inTm", m.inTm }, { "outTm", m.outTm }, { "payTm", m.payTm }, { "deadline", m.deadline },
                { "inDevAdr", m.inDevAdr }, { "outDevAdr", m.outDevAdr }, { "inUserCode", m.inUserCode }, { "outUserCode", m.outUserCode },
                { "inPic", m.inPic }, { "outPic", m.outPic }, { "inCarNo", m.inCarNo }, { "outCarNo", m.outCarNo }, { "payPcAdr", m.payPcAdr },
                { "cashierCode", m.cashierCode }, { "remarks", m.remarks }, { "leaveTm", m.leaveTm }, { "payTag", m.payTag }, { "dealTag", m.dealTag },
                { "offInsert", m.offInsert }, { "rateId", m.rateId }, { "is_offLine", m.is_offLine }, { "sysflag", m.sysflag },
                { "shouldPay", m.shouldPay }, { "realPay", m.realPay }, { "ptickets", m.ptickets }, { "other", m.other },
                { "offLineTckNum", m.offLineTckNum }, { "phone", m.phone }, { "Area2Id", m.Area2Id }, { "parkName", m.parkName }, { "ParkID", m.parkId } };
        }

        private static PMS.Model.parkCharges.MonCdInOutInfoTemp First(string sql, params MySqlParameter[] parameters)
        {
            DataRow row = FirstRow(sql, parameters);
            // Returns null when the query returns no row. The mapping reads every column, so every
            // query passed here uses select *.
            return row == null ? null : DataRowToModel(row);
        }

        /// <summary>
        /// 数据行转为月租车进出模型
        /// </summary>
        public static PMS.Model.parkCharges.MonCdInOutInfoTemp DataRowToModel(DataRow row)
        {
            // Each field is read by column name through the Read helpers, so the row must include
            // id and all the columns in Columns.
            PMS.Model.parkCharges.MonCdInOutInfoTemp m = new PMS.Model.parkCharges.MonCdInOutInfoTemp();
            m.id = ReadInt(row, "id");
            m.cdId = ReadString(row, "cdId");
            m.serialNum = ReadString(row, "serialNum");
            m.inTm = ReadDate(row, "inTm");
            m.outTm = ReadDate(row, "outTm");
            m.payTm = ReadDate(row, "payTm");
            m.deadline = ReadDate(row, "deadline");
            m.inDevAdr = ReadString(row, "inDevAdr");
            m.outDevAdr = ReadString(row, "outDevAdr");
            m.inUserCode = ReadString(row, "inUserCode");
            m.outUserCode = ReadString(row, "outUserCode");
            m.inPic = ReadString(row, "inPic");
            m.outPic = ReadString(row, "outPic");
            m.inCarNo = ReadString(row, "inCarNo");
            m.outCarNo = ReadString(row, "outCarNo");
            m.payPcAdr = ReadString(row, "payPcAdr");
            m.cashierCode = ReadString(row, "cashierCode");
            m.remarks = ReadString(row, "remarks");
            m.leaveTm = ReadInt(row, "leaveTm");
            m.payTag = ReadInt(row, "payTag");
            m.dealTag = ReadInt(row, "dealTag");
            m.offInsert = ReadInt(row, "offInsert");
            m.rateId = ReadInt(row, "rateId");
            m.is_offLine = ReadInt(row, "is_offLine");
            m.sysflag = ReadInt(row, "sysflag");
            m.shouldPay = ReadDecimal(row, "shouldPay");
            m.realPay = ReadDecimal(row, "realPay");
            m.ptickets = ReadDecimal(row, "ptickets");
            m.other = ReadDecimal(row, "other");
            m.offLineTckNum = ReadString(row, "offLineTckNum");
            m.phone = ReadString(row, "phone");
            m.Area2Id = ReadString(row, "Area2Id");
            m.parkName = ReadString(row, "parkName");
            m.ParkID = ReadString(row, "ParkID");
            return m;
        }
        #endregion
    }
}
