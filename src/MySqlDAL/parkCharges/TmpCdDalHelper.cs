/*
 * Builds the SQL and parameters for three vehicle in/out tables that share one column layout, and
 * maps their rows to the TmpCdInOutInfoTemp model. The monthly table names its card and park
 * columns differently. CardColumn and ParkColumn pick the real names, SelectFrom aliases them back
 * to cd_id and parkId, and InsertSql and UpdateSet keep the parameter names @cd_id and @parkId.
 * CommonColumns drives the select, insert and set lists, while ModelParameters and ToModel list
 * the same fields by hand. Adding a column therefore means changing all three places.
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
    /// 临时车进出记录、缴费记录等数据访问类共用的小工具：参数、列读取、临时车进出记录的列与行转实体
    /// </summary>
    internal static class TmpCdDalHelper
    {
        /// <summary>
        /// 临时车进出表 TmpCdInOutInfoTemp
        /// </summary>
        public const string TmpTable = "TmpCdInOutInfoTemp";
        /// <summary>
        /// 临时车内嵌区域进出表 TmpCdInOutInAreaInfoTemp（列同临时车进出表）
        /// </summary>
        public const string TmpInAreaTable = "TmpCdInOutInAreaInfoTemp";
        /// <summary>
        /// 月租车进出表 MonCdInOutInfoTemp（卡号列 cdId、停车场列 ParkID，其余列同临时车进出表）
        /// </summary>
        public const string MonTable = "MonCdInOutInfoTemp";

        /// <summary>
        /// 临时车进出记录除 id、卡号、停车场外的列
        /// </summary>
        private static readonly string[] CommonColumns = {
            "serialNum", "inTm", "outTm", "payTm", "deadline", "inDevAdr", "outDevAdr", "inUserCode", "outUserCode",
            "inPic", "outPic", "inCarNo", "outCarNo", "payPcAdr", "cashierCode", "remarks", "leaveTm", "payTag", "dealTag",
            "offInsert", "rateId", "is_offLine", "sysflag", "shouldPay", "realPay", "ptickets", "other", "offLineTckNum",
            "phone", "Area2Id", "parkName" };

        /// <summary>
        /// 该表的卡号列
        /// </summary>
        public static string CardColumn(string table)
        {
            // Only an exact match on MonTable switches the name. TmpTable, TmpInAreaTable and any
            // other text get cd_id.
            return table == MonTable ? "cdId" : "cd_id";
        }

        /// <summary>
        /// 该表的停车场列
        /// </summary>
        public static string ParkColumn(string table)
        {
            // Uses the same MonTable test as CardColumn: MonTable gives ParkID, and TmpTable gives
            // parkId.
            return table == MonTable ? "ParkID" : "parkId";
        }

        /// <summary>
        /// 按临时车进出记录的列名查询该表："select 列 from 表"（月租车表的卡号、停车场列改名为 cd_id、parkId）
        /// </summary>
        public static string SelectFrom(string table)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,");
            // The alias makes a monthly row look like a temporary one, so ToModel can read cd_id
            // and parkId from either table.
            strSql.Append(table == MonTable ? "cdId as cd_id," : "cd_id,");
            strSql.Append(string.Join(",", CommonColumns));
            strSql.Append(table == MonTable ? ",ParkID as parkId" : ",parkId");
            strSql.Append(" from " + table);
            return strSql.ToString();
        }

        /// <summary>
        /// 插入一条记录的语句（参数见 ModelParameters）
        /// </summary>
        public static string InsertSql(string table)
        {
            // id is left out of the insert. The statement sets the card column, then every
            // CommonColumns entry, then the park column, in that order.
            List<string> columns = new List<string>();
            List<string> values = new List<string>();
            columns.Add(CardColumn(table));
            values.Add("@cd_id");
            foreach (string column in CommonColumns)
            {
                columns.Add(column);
                values.Add("@" + column);
            }
            columns.Add(ParkColumn(table));
            values.Add("@parkId");
            // Example for MonTable: insert into
            // MonCdInOutInfoTemp(cdId,serialNum,…,parkName,ParkID) values
            // (@cd_id,@serialNum,…,@parkName,@parkId).
            return "insert into " + table + "(" + string.Join(",", columns) + ") values (" + string.Join(",", values) + ")";
        }

        /// <summary>
        /// 更新所有列的 set 子句（参数见 ModelParameters）
        /// </summary>
        public static string UpdateSet(string table)
        {
            List<string> sets = new List<string>();
            sets.Add(CardColumn(table) + "=@cd_id");
            foreach (string column in CommonColumns)
            {
                sets.Add(column + "=@" + column);
            }
            sets.Add(ParkColumn(table) + "=@parkId");
            // The clause has no where part. The caller appends its own condition, and @id from
            // ModelParameters is available for it.
            return string.Join(",", sets);
        }

        /// <summary>
        /// 实体的全部参数（@id、@cd_id、@parkId 及其余各列同名参数；未设置的日期写 NULL，空串写 ''）
        /// </summary>
        public static MySqlParameter[] ModelParameters(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            // Dates pass through DateValue, so DateTime.MinValue is written as NULL and other
            // dates lose their milliseconds. Null strings become '' inside P. @id is included even
            // though InsertSql does not reference it.
            return P("@id", model.id, "@cd_id", model.cd_id, "@serialNum", model.serialNum,
                "@inTm", DateValue(model.inTm), "@outTm", DateValue(model.outTm), "@payTm", DateValue(model.payTm), "@deadline", DateValue(model.deadline),
                "@inDevAdr", model.inDevAdr, "@outDevAdr", model.outDevAdr, "@inUserCode", model.inUserCode, "@outUserCode", model.outUserCode,
                "@inPic", model.inPic, "@outPic", model.outPic, "@inCarNo", model.inCarNo, "@outCarNo", model.outCarNo,
                "@payPcAdr", model.payPcAdr, "@cashierCode", model.cashierCode, "@remarks", model.remarks,
                "@leaveTm", model.leaveTm, "@payTag", model.payTag, "@dealTag", model.dealTag, "@offInsert", model.offInsert,
                "@rateId", model.rateId, "@is_offLine", model.is_offLine, "@sysflag", model.sysflag,
                "@shouldPay", model.shouldPay, "@realPay", model.realPay, "@ptickets", model.ptickets, "@other", model.other,
                "@offLineTckNum", model.offLineTckNum, "@phone", model.phone, "@Area2Id", model.Area2Id, "@parkName", model.parkName,
                "@parkId", model.parkId);
        }

        /// <summary>
        /// 行转实体（SelectFrom 的行，或含同名列的行）
        /// </summary>
        public static PMS.Model.parkCharges.TmpCdInOutInfoTemp ToModel(DataRow row)
        {
            PMS.Model.parkCharges.TmpCdInOutInfoTemp model = new PMS.Model.parkCharges.TmpCdInOutInfoTemp();
            // Each column is read by name with a default, so a row lacking some columns still
            // maps, leaving those fields at 0, '' or DateTime.MinValue. Numeric columns holding
            // non-numeric text make Convert throw.
            model.id = ReadInt(row, "id");
            model.cd_id = ReadString(row, "cd_id");
            model.serialNum = ReadString(row, "serialNum");
            model.inTm = ReadDate(row, "inTm");
            model.outTm = ReadDate(row, "outTm");
            model.payTm = ReadDate(row, "payTm");
            model.deadline = ReadDate(row, "deadline");
            model.inDevAdr = ReadString(row, "inDevAdr");
            model.outDevAdr = ReadString(row, "outDevAdr");
            model.inUserCode = ReadString(row, "inUserCode");
            model.outUserCode = ReadString(row, "outUserCode");
            model.inPic = ReadString(row, "inPic");
            model.outPic = ReadString(row, "outPic");
            model.inCarNo = ReadString(row, "inCarNo");
            model.outCarNo = ReadString(row, "outCarNo");
            model.payPcAdr = ReadString(row, "payPcAdr");
            model.cashierCode = ReadString(row, "cashierCode");
            model.remarks = ReadString(row, "remarks");
            // leaveTm is read as an integer, unlike the other *Tm fields, which are dates.
            model.leaveTm = ReadInt(row, "leaveTm");
            model.payTag = ReadInt(row, "payTag");
            model.dealTag = ReadInt(row, "dealTag");
            model.offInsert = ReadInt(row, "offInsert");
            model.rateId = ReadInt(row, "rateId");
            model.is_offLine = ReadInt(row, "is_offLine");
            model.sysflag = ReadInt(row, "sysflag");
            model.shouldPay = ReadDecimal(row, "shouldPay");
            model.realPay = ReadDecimal(row, "realPay");
            model.ptickets = ReadDecimal(row, "ptickets");
            model.other = ReadDecimal(row, "other");
            model.offLineTckNum = ReadString(row, "offLineTckNum");
            model.phone = ReadString(row, "phone");
            model.Area2Id = ReadString(row, "Area2Id");
            model.parkName = ReadString(row, "parkName");
            model.parkId = ReadString(row, "parkId");
            return model;
        }

        /// <summary>
        /// 执行查询，返回第一行转成的实体（无行时为 null）
        /// </summary>
        public static PMS.Model.parkCharges.TmpCdInOutInfoTemp FirstModel(string sql, MySqlParameter[] parameters)
        {
            DataSet ds = DbHelperMySQL.Query(sql, parameters);
            // Expects at least one result table. Only the first row is mapped, and the rest are
            // ignored.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return ToModel(ds.Tables[0].Rows[0]);
        }

        /// <summary>
        /// 读可空金额列（NULL 为 null）
        /// </summary>
        public static decimal? ReadNullableDecimal(DataRow row, string column)
        {
            // Unlike ReadDecimal, an unset amount stays null instead of 0, so callers can tell an
            // amount that was never recorded from a zero amount.
            if (row.Table.Columns.Contains(column) && row[column] != DBNull.Value && row[column].ToString() != "")
            {
                return Convert.ToDecimal(row[column]);
            }
            return null;
        }
    }
}
