/*
 * Reads and writes entry/exit records for temporary cars and, when a kind or tag of 2 is passed,
 * the same record shape in the monthly-car table, plus inner-area entries. Every query string is
 * built from TmpCdDalHelper fragments (select list, table names, card and park column names,
 * insert and update clauses) and run through DbHelperMySQL with parameters from
 * RecordsDalHelper.P, given as alternating name/value pairs. Single-record lookups take only the
 * first row of an ordered, limited query. TableOf and KeyWhere choose the target table and the row
 * key, so reads and updates with the same kind hit the same table. Multi-statement changes are
 * collected into a list and run together through ExecuteSqlTran.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：临时车进出场记录 TmpCdInOutInfoTemp（dealTag 0 场内，1 已出场）；
    /// 内嵌区域记录 TmpCdInOutInAreaInfoTemp；kind 2 时按临时车格式读写月租车进出场记录 MonCdInOutInfoTemp
    /// </summary>
    public class TmpCdInOutInfoTemp : IDAL.parkCharges.ITmpCdInOutInfoTemp
    {
        /// <summary>
        /// 按卡号与入场时间查找时的时间容差（秒）
        /// </summary>
        private const int InTmToleranceSeconds = 60;

        public TmpCdInOutInfoTemp()
        { }

        #region 查询
        /// <summary>
        /// 该票号/卡号在场（未出场）的最近一条记录
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModel(string code)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(TmpCdDalHelper.SelectFrom(TmpCdDalHelper.TmpTable));
            // Sorting by id after inTm breaks ties between records that share the same entry time,
            // so the most recently inserted one wins.
            strSql.Append(" where cd_id=@cd_id and dealTag=0 order by inTm desc,id desc limit 1");
            return TmpCdDalHelper.FirstModel(strSql.ToString(), RecordsDalHelper.P("@cd_id", code));
        }

        /// <summary>
        /// 该卡号在停车场内（未出场）的最近一条记录；parkId 为空时不限停车场
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModel(string cdId, string parkId)
        {
            // Kind 0 resolves to the temporary-car table, so this lookup orders by id rather than
            // by entry time as GetModel(code) does.
            return GetModelDescId(cdId, 0, parkId);
        }

        /// <summary>
        /// 按卡号与入场时间获取记录：入场时间相差不超过 60 秒，优先在场、再取时间最接近的
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByCardIDAndInTime(string cardId, DateTime inTm)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(TmpCdDalHelper.SelectFrom(TmpCdDalHelper.TmpTable));
            // The between range is inclusive at both ends, so a record exactly 60 seconds away
            // still matches.
            strSql.Append(" where cd_id=@cd_id and inTm between @bgnTm and @endTm");
            // dealTag sorts ascending, so an in-park record (0) always beats an exited one (1),
            // even if the exited one is closer in time. Example: a target of 10:00:00 with an
            // exited record at 10:00:05 and an in-park record at 10:00:50 returns the in-park
            // record.
            strSql.Append(" order by dealTag,abs(timestampdiff(second,inTm,@inTm)),id desc limit 1");
            // An unset time (DateTime.MinValue) is replaced by the current time, so the search
            // then centres on now. The same value feeds the distance sort and both window bounds.
            DateTime at = (DateTime)RecordsDalHelper.DateValue(inTm == DateTime.MinValue ? DateTime.Now : inTm);
            return TmpCdDalHelper.FirstModel(strSql.ToString(), RecordsDalHelper.P("@cd_id", cardId, "@inTm", at,
                "@bgnTm", at.AddSeconds(-InTmToleranceSeconds), "@endTm", at.AddSeconds(InTmToleranceSeconds)));
        }

        /// <summary>
        /// 设备上最近一辆车：way 1 为出口设备（按出场时间），其他为入口设备（按入场时间）
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByIndevice(string devAdr, int way)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(TmpCdDalHelper.SelectFrom(TmpCdDalHelper.TmpTable));
            // Only exactly 1 selects the exit device. 0, 2 or any other value falls through to the
            // entry-device query.
            if (way == 1)
            {
                strSql.Append(" where outDevAdr=@devAdr order by outTm desc,id desc limit 1");
            }
            else
            {
                strSql.Append(" where inDevAdr=@devAdr order by inTm desc,id desc limit 1");
            }
            return TmpCdDalHelper.FirstModel(strSql.ToString(), RecordsDalHelper.P("@devAdr", devAdr));
        }

        /// <summary>
        /// 该票号/卡号的最近一条记录（含已出场）
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByCode(string code)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(TmpCdDalHelper.SelectFrom(TmpCdDalHelper.TmpTable));
            strSql.Append(" where cd_id=@cd_id order by inTm desc,id desc limit 1");
            return TmpCdDalHelper.FirstModel(strSql.ToString(), RecordsDalHelper.P("@cd_id", code));
        }

        /// <summary>
        /// 该票号/卡号最近一条已出场（dealTag 1）的记录
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelHis(string code)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(TmpCdDalHelper.SelectFrom(TmpCdDalHelper.TmpTable));
            // Exited records are ordered by exit time, because the latest exit matters here rather
            // than the latest entry.
            strSql.Append(" where cd_id=@cd_id and dealTag=1 order by outTm desc,id desc limit 1");
            return TmpCdDalHelper.FirstModel(strSql.ToString(), RecordsDalHelper.P("@cd_id", code));
        }

        /// <summary>
        /// 按流水号获取记录：先月租车在场记录，再临时车在场记录；都没有时取临时车、再月租车中该流水号最近的记录
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelBySerialNum(string serialNum)
        {
            // The order of these four queries sets priority: an in-park monthly record wins over
            // an in-park temporary record, and either wins over any record regardless of dealTag.
            string[] queries = {
                TmpCdDalHelper.SelectFrom(TmpCdDalHelper.MonTable) + " where serialNum=@serialNum and dealTag=0 order by id desc limit 1",
                TmpCdDalHelper.SelectFrom(TmpCdDalHelper.TmpTable) + " where serialNum=@serialNum and dealTag=0 order by id desc limit 1",
                TmpCdDalHelper.SelectFrom(TmpCdDalHelper.TmpTable) + " where serialNum=@serialNum order by id desc limit 1",
                TmpCdDalHelper.SelectFrom(TmpCdDalHelper.MonTable) + " where serialNum=@serialNum order by id desc limit 1" };
            // The loop stops at the first query that yields a model, so later tables are not
            // queried once a match is found.
            foreach (string sql in queries)
            {
                PMS.Model.parkCharges.TmpCdInOutInfoTemp model = TmpCdDalHelper.FirstModel(sql, RecordsDalHelper.P("@serialNum", serialNum));
                if (model != null)
                {
                    return model;
                }
            }
            // Reached only when no query in the list produced a model.
            return null;
        }

        /// <summary>
        /// 该卡在场（未出场）的最近一条记录（按 id 倒序）：kind 2 查月租车记录，其他查临时车记录；parkId 为空时不限停车场
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelDescId(string cdId, int kind, string parkId)
        {
            string table = TableOf(kind);
            StringBuilder strSql = new StringBuilder();
            strSql.Append(TmpCdDalHelper.SelectFrom(table));
            // The card column name depends on the table, so it comes from CardColumn. The
            // parameter is still called @cd_id for both tables.
            strSql.Append(" where " + TmpCdDalHelper.CardColumn(table) + "=@cd_id and dealTag=0");
            // An empty parkId makes the first clause true, so the park filter drops out without
            // building a second SQL shape.
            strSql.Append(" and (@parkId='' or " + TmpCdDalHelper.ParkColumn(table) + "=@parkId)");
            strSql.Append(" order by id desc limit 1");
            return TmpCdDalHelper.FirstModel(strSql.ToString(), RecordsDalHelper.P("@cd_id", cdId, "@parkId", parkId));
        }

        /// <summary>
        /// 该车牌在场（未出场）的最近一条记录（入场车牌或卡号为该车牌）
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByLPN(string plate)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(TmpCdDalHelper.SelectFrom(TmpCdDalHelper.TmpTable));
            // Matching cd_id as well as the entry plate also finds records where the plate itself
            // was stored as the card number.
            strSql.Append(" where (inCarNo=@plate or cd_id=@plate) and dealTag=0 order by inTm desc,id desc limit 1");
            return TmpCdDalHelper.FirstModel(strSql.ToString(), RecordsDalHelper.P("@plate", plate));
        }

        /// <summary>
        /// 该卡号在内嵌区域内（未出区域）的最近一条记录
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetInArea(string cdId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(TmpCdDalHelper.SelectFrom(TmpCdDalHelper.TmpInAreaTable));
            strSql.Append(" where cd_id=@cd_id and dealTag=0 order by inTm desc,id desc limit 1");
            return TmpCdDalHelper.FirstModel(strSql.ToString(), RecordsDalHelper.P("@cd_id", cdId));
        }

        /// <summary>
        /// 是否有该票号/卡号的记录（含已出场，及已转入历史表的）
        /// </summary>
        public bool Exists(string code)
        {
            // Both counts are added inside one scalar select, so a single round trip covers the
            // current table and the history table.
            return DbHelperMySQL.Exists("select (select count(1) from TmpCdInOutInfoTemp where cd_id=@cd_id)+(select count(1) from TmpCdInOutInfoHis where cd_id=@cd_id)", RecordsDalHelper.P("@cd_id", code));
        }

        /// <summary>
        /// 该票号/卡号是否已使用过该优惠券：优惠券交易记录（tckCode 票号、name 券码）、缴费记录或进出记录所记的券码（offLineTckNum）、
        /// 已用的打印优惠券（DiscountInfo.Plate 为该票号/车牌）
        /// </summary>
        public bool ExistCoupon(string couponCode, string cdId)
        {
            // Missing either value returns false without touching the database.
            if (string.IsNullOrEmpty(couponCode) || string.IsNullOrEmpty(cdId))
            {
                return false;
            }
            StringBuilder strSql = new StringBuilder();
            // The four counts are summed into one value, so any single source that records the
            // coupon for this card is enough.
            strSql.Append("select (select count(1) from CouponBargainInfoTemp where tckCode=@cdId and name=@code)");
            strSql.Append("+(select count(1) from AddMonToTmpDealTemp where cd_id=@cdId and offLineTckNum=@code)");
            strSql.Append("+(select count(1) from TmpCdInOutInfoTemp where cd_id=@cdId and offLineTckNum=@code)");
            // Only printed coupons flagged as used (isUsed=1) count, so an issued but unused
            // coupon for the same plate does not match.
            strSql.Append("+(select count(1) from DiscountInfo where DiscountNumber=@code and isUsed=1 and Plate=@cdId)");
            return DbHelperMySQL.Exists(strSql.ToString(), RecordsDalHelper.P("@cdId", cdId, "@code", couponCode));
        }
        #endregion

        #region 增改
        /// <summary>
        /// 增加一条入场记录
        /// </summary>
        public bool Add(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            // True when the insert affected at least one row.
            return DbHelperMySQL.ExecuteSql(TmpCdDalHelper.InsertSql(TmpCdDalHelper.TmpTable), TmpCdDalHelper.ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 增加一条内嵌区域入场记录
        /// </summary>
        public bool AddInArea(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            return DbHelperMySQL.ExecuteSql(TmpCdDalHelper.InsertSql(TmpCdDalHelper.TmpInAreaTable), TmpCdDalHelper.ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 更新一条临时车记录的全部列（同 Update(model, 0)）
        /// </summary>
        public bool Update(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            // Kind 0 resolves through TableOf to the temporary-car table.
            return Update(model, 0);
        }

        /// <summary>
        /// 更新一条记录的全部列：kind 2 为月租车记录（按流水号），其他为临时车记录
        /// （读出的记录按 id 与卡号，新建的实体按流水号）
        /// </summary>
        public bool Update(PMS.Model.parkCharges.TmpCdInOutInfoTemp model, int kind)
        {
            string table = TableOf(kind);
            StringBuilder strSql = new StringBuilder();
            // The SET list comes from the helper per table, because the monthly table has its own
            // column names.
            strSql.Append("update " + table + " set " + TmpCdDalHelper.UpdateSet(table));
            // The parameters from ModelParameters must supply whichever of @id, @cd_id or
            // @serialNum the chosen WHERE uses.
            strSql.Append(" where " + KeyWhere(table, model));
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), TmpCdDalHelper.ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 更新按卡号与入场时间找到的那一条临时车记录的全部列（同卡号同入场时间有多条时取最新一条）
        /// </summary>
        public bool UpdateOne(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            // MySQL permits ORDER BY with LIMIT on a single-table UPDATE, so only the highest id
            // among rows with this card and entry time is changed. inTm must match exactly here,
            // unlike the 60-second window in GetModelByCardIDAndInTime.
            string sql = "update TmpCdInOutInfoTemp set " + TmpCdDalHelper.UpdateSet(TmpCdDalHelper.TmpTable) + " where cd_id=@cd_id and inTm=@inTm order by id desc limit 1";
            return DbHelperMySQL.ExecuteSql(sql, TmpCdDalHelper.ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 更新记录的费率编号
        /// </summary>
        public bool UpdateRateID(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            string sql = "update TmpCdInOutInfoTemp set rateId=@rateId where " + KeyWhere(TmpCdDalHelper.TmpTable, model);
            // All three key parameters are passed, because KeyWhere may choose either the
            // id-and-card form or the serial-number form.
            return DbHelperMySQL.ExecuteSql(sql, RecordsDalHelper.P("@rateId", model.rateId, "@id", model.id, "@cd_id", model.cd_id, "@serialNum", model.serialNum)) > 0;
        }

        /// <summary>
        /// 清除停在该区域出口（ParkingAreaID 为 areaId 的车道设备，或设备地址即 areaId）的在场车辆的出口车牌、设备与图片，
        /// 防止重复缴费；grade 大于0 为内嵌区域记录，其他为外场记录（临时车与月租车）。返回是否清除了记录
        /// </summary>
        public bool ClearExitInfoByArea(string areaId, string grade)
        {
            int level;
            // If parsing fails, level stays 0, so text such as "abc" or null targets the outer
            // tables. "1" or higher targets the inner-area tables.
            int.TryParse(grade, out level);
            string[] tables = level > 0
                ? new string[] { TmpCdDalHelper.TmpInAreaTable, "MonCdInOutInAreaInfoTemp" }
                : new string[] { TmpCdDalHelper.TmpTable, TmpCdDalHelper.MonTable };
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            foreach (string table in tables)
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update " + table + " set outDevAdr='',outCarNo='',outPic=''");
                // Only in-park rows that still hold an exit device are changed. Already-cleared
                // rows and exited records are left alone.
                strSql.Append(" where dealTag=0 and outDevAdr<>''");
                // areaId is matched either directly as a device address or through the lane
                // devices linked to that area in DevConnDevInfo.
                strSql.Append(" and (outDevAdr=@areaId or outDevAdr in (select devAdr from DevConnDevInfo where ParkingAreaID=@areaId))");
                sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(strSql.ToString(), RecordsDalHelper.P("@areaId", areaId)));
            }
            // Both tables are updated in one transaction list, and the return value depends on
            // ExecuteSqlTran's result being above zero.
            return DbHelperMySQL.ExecuteSqlTran(sqlList) > 0;
        }

        /// <summary>
        /// 该车牌是否有未上报（isUpload=0）的 ETC 停车场消费请求
        /// </summary>
        public bool GetCarParkConsumptionReqNoUpload(string plate)
        {
            return DbHelperMySQL.Exists("select count(1) from CarParkConsumptionReq where plateNo=@plateNo and isUpload=0", RecordsDalHelper.P("@plateNo", plate));
        }

        /// <summary>
        /// 按流水号删除进出场记录（tag 2 月租车记录，其他临时车记录），并把该卡在车卡总表（月租车还有月租车表）中置为离场；
        /// 返回是否删除了记录
        /// </summary>
        public bool AllCdInfo_DeleteBySerialNum(string serialNum, int tag)
        {
            string table = TableOf(tag);
            // The card ids are read before the delete, because the rows that carry them are gone
            // afterwards.
            DataSet ds = DbHelperMySQL.Query("select " + TmpCdDalHelper.CardColumn(table) + " as cd_id from " + table + " where serialNum=@serialNum",
                RecordsDalHelper.P("@serialNum", serialNum));
            // With no matching rows nothing is executed, and the method reports false.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return false;
            }
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // The delete goes first in the list, and the status updates follow in the same
            // transaction.
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("delete from " + table + " where serialNum=@serialNum", RecordsDalHelper.P("@serialNum", serialNum)));
            List<string> cards = new List<string>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                string cdId = row["cd_id"].ToString();
                // Blank card ids and repeats are skipped, so several rows sharing a serial number
                // yield one status update per card.
                if (cdId == "" || cards.Contains(cdId))
                {
                    continue;
                }
                cards.Add(cdId);
                sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update AllCdInfo set inStatus='out',lastDoTm=now() where cdId=@cdId", RecordsDalHelper.P("@cdId", cdId)));
                // Monthly cards also carry an in/out status in MonCdBscInfo, so that table is
                // reset alongside AllCdInfo.
                if (table == TmpCdDalHelper.MonTable)
                {
                    sqlList.Add(new KeyValuePair<string, MySqlParameter[]>("update MonCdBscInfo set inStatus='out',lastDoTm=now() where cdId=@cdId", RecordsDalHelper.P("@cdId", cdId)));
                }
            }
            return DbHelperMySQL.ExecuteSqlTran(sqlList) > 0;
        }
        #endregion

        /// <summary>
        /// 记录类别对应的表：2 月租车进出表，其他临时车进出表
        /// </summary>
        private static string TableOf(int kind)
        {
            // Only exactly 2 selects the monthly table. Every other value, including negatives,
            // maps to the temporary-car table.
            return kind == 2 ? TmpCdDalHelper.MonTable : TmpCdDalHelper.TmpTable;
        }

        /// <summary>
        /// 更新一条记录的条件：月租车表按流水号；临时车表读出的记录（id 大于0）按 id 与卡号，新建的实体按流水号
        /// </summary>
        private static string KeyWhere(string table, PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            // The monthly table is always keyed by serial number, whatever the id. A temporary-car
            // model with id 0 or below counts as a new entity.
            if (table != TmpCdDalHelper.MonTable && model.id > 0)
            {
                // Adding the card column to the id check keeps an update from landing on a row
                // whose id matches but belongs to another card.
                return "id=@id and " + TmpCdDalHelper.CardColumn(table) + "=@cd_id";
            }
            return "serialNum=@serialNum";
        }
    }
}
