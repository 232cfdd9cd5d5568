/*
 * Reads and writes rows of the MonCdInOutInfoTemp table and drives the upload cycle that pushes
 * those rows and their pictures to the cloud. A caller fetches a batch with GetListByLeft or
 * GetPicListByLeft and uploads each row. It then calls UpdateByLeft or UpdatePicByLeft with the
 * row's serialNum and the dealTag it uploaded, which sets the matching tag equal to dealTag, so
 * the row drops out of the next batch. Add and Update build their SQL from the shared Columns list
 * and bind values through ModelParameters, so the two must name the same columns. GetModel maps
 * one row back to the model, reading each column by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;
using MySqlDAL.parkCharges;

namespace MySqlDAL.CloudOPR
{
    /// <summary>
    /// 数据访问类：月租车进出场记录 MonCdInOutInfoTemp 的云端上传。
    /// UpLoadTag/UpPicTag 记已上传的记录/图片所对应的 dealTag（-1 未上传），与 dealTag 不同即待上传；每次最多取 100 条（按 id 先后）
    /// </summary>
    public class MonCdInOutInfoTemp : IDAL.CloudOPR.IMonCdInOutInfoTemp
    {
        /// <summary>
        /// Upper limit on rows per fetch. It is appended straight into the LIMIT clause of both
        /// pending-row queries.
        /// </summary>
        private const int BatchSize = 100;
        private static readonly string[] Columns = {
            "cdId", "serialNum", "inTm", "outTm", "payTm", "deadline", "inDevAdr", "outDevAdr", "inUserCode", "outUserCode",
            "inPic", "outPic", "inCarNo", "outCarNo", "payPcAdr", "cashierCode", "remarks", "leaveTm", "payTag", "dealTag",
            "offInsert", "rateId", "is_offLine", "sysflag", "shouldPay", "realPay", "ptickets", "other", "offLineTckNum",
            "phone", "Area2Id", "parkName", "ParkID" };

        public MonCdInOutInfoTemp()
        { }

        /// <summary>
        /// 最大的 id（无记录时为0）
        /// </summary>
        public int GetMaxId()
        {
            // ifnull turns the NULL that max() gives on an empty table into 0. The null check on
            // obj covers the helper returning no value at all.
            object obj = DbHelperMySQL.GetSingle("select ifnull(max(id),0) from MonCdInOutInfoTemp");
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该 id 的记录
        /// </summary>
        public bool Exists(int id)
        {
            // Matches on the primary id only. serialNum, which the upload methods use, is not
            // checked here.
            return DbHelperMySQL.Exists("select count(1) from MonCdInOutInfoTemp where id=@id", RecordsDalHelper.P("@id", id));
        }

        /// <summary>
        /// 增加一条记录，返回新记录的 id
        /// </summary>
        public int Add(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            // Produces e.g. "insert into MonCdInOutInfoTemp(cdId,serialNum,...)". The next line
            // joins with ",@" after a leading "@", giving "values (@cdId,@serialNum,...)", one
            // placeholder per column.
            strSql.Append("insert into MonCdInOutInfoTemp(" + string.Join(",", Columns) + ")");
            // last_insert_id() runs in the same batch as the insert, so it returns the id
            // generated by this insert.
            strSql.Append(" values (@" + string.Join(",@", Columns) + ");select last_insert_id();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            // 0 means no id came back.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条记录的全部列
        /// </summary>
        public bool Update(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            // Each entry has the form "cdId=@cdId". The WHERE clause uses @id, which
            // ModelParameters also supplies, so model.id must be the stored row's id. If no row
            // has that id, nothing changes and false is returned.
            List<string> sets = new List<string>();
            foreach (string column in Columns)
            {
                sets.Add(column + "=@" + column);
            }
            return DbHelperMySQL.ExecuteSql("update MonCdInOutInfoTemp set " + string.Join(",", sets) + " where id=@id", ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 标记该流水号的记录已上传：UpLoadTag 置为上传时的 dealTag
        /// </summary>
        public bool UpdateByLeft(string serialNum, int Dealtag)
        {
            // Marks every row with this serialNum, not a single row by id. It returns true when at
            // least one row changed. The dealTag passed in is stored, not the row's current value.
            // Example: a row uploaded with dealTag 1 later moves to 2; UpLoadTag becomes 1, 1<>2,
            // so the row is picked up again.
            return DbHelperMySQL.ExecuteSql("update MonCdInOutInfoTemp set UpLoadTag=@dealTag where serialNum=@serialNum",
                RecordsDalHelper.P("@dealTag", Dealtag, "@serialNum", serialNum)) > 0;
        }

        /// <summary>
        /// 标记该流水号的图片已上传：UpPicTag 置为上传时的 dealTag
        /// </summary>
        public bool UpdatePicByLeft(string serialNum, int Dealtag)
        {
            // Same scheme as UpdateByLeft but on UpPicTag, so record upload and picture upload are
            // tracked independently.
            return DbHelperMySQL.ExecuteSql("update MonCdInOutInfoTemp set UpPicTag=@dealTag where serialNum=@serialNum",
                RecordsDalHelper.P("@dealTag", Dealtag, "@serialNum", serialNum)) > 0;
        }

        /// <summary>
        /// 待上传的记录（UpLoadTag 与 dealTag 不同）
        /// </summary>
        public DataSet GetListByLeft()
        {
            // Oldest id first, at most BatchSize rows. A row stays in these results until its
            // UpLoadTag is set equal to its dealTag.
            DataSet ds = DbHelperMySQL.Query("select * from MonCdInOutInfoTemp where UpLoadTag<>dealTag order by id limit " + BatchSize);
            // Replaces the default table name with the real table name so consumers can look the
            // table up by that name.
            ds.Tables[0].TableName = "MonCdInOutInfoTemp";
            return ds;
        }

        /// <summary>
        /// 待上传图片的记录（有入场或出场图片，UpPicTag 与 dealTag 不同）
        /// </summary>
        public DataSet GetPicListByLeft()
        {
            // A row qualifies when UpPicTag differs from dealTag and at least one of inPic or
            // outPic is neither '' nor '0'. In SQL, a NULL picture column does not satisfy "not
            // in", so NULL counts as no picture.
            DataSet ds = DbHelperMySQL.Query("select * from MonCdInOutInfoTemp where UpPicTag<>dealTag and (inPic not in ('','0') or outPic not in ('','0')) order by id limit " + BatchSize);
            ds.Tables[0].TableName = "MonCdInOutInfoTemp";
            return ds;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModel(int id)
        {
            DataSet ds = DbHelperMySQL.Query("select * from MonCdInOutInfoTemp where id=@id", RecordsDalHelper.P("@id", id));
            // Returns null when no row has this id, so callers must check for null.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.parkCharges.MonCdInOutInfoTemp model = new PMS.Model.parkCharges.MonCdInOutInfoTemp();
            // Each field is read by column name through the RecordsDalHelper readers. How they
            // treat database nulls is decided there.
            model.id = RecordsDalHelper.ReadInt(row, "id");
            model.cdId = RecordsDalHelper.ReadString(row, "cdId");
            model.serialNum = RecordsDalHelper.ReadString(row, "serialNum");
            model.inTm = RecordsDalHelper.ReadDate(row, "inTm");
            model.outTm = RecordsDalHelper.ReadDate(row, "outTm");
            model.payTm = RecordsDalHelper.ReadDate(row, "payTm");
            model.deadline = RecordsDalHelper.ReadDate(row, "deadline");
            model.inDevAdr = RecordsDalHelper.ReadString(row, "inDevAdr");
            model.outDevAdr = RecordsDalHelper.ReadString(row, "outDevAdr");
            model.inUserCode = RecordsDalHelper.ReadString(row, "inUserCode");
            model.outUserCode = RecordsDalHelper.ReadString(row, "outUserCode");
            model.inPic = RecordsDalHelper.ReadString(row, "inPic");
            model.outPic = RecordsDalHelper.ReadString(row, "outPic");
            model.inCarNo = RecordsDalHelper.ReadString(row, "inCarNo");
            model.outCarNo = RecordsDalHelper.ReadString(row, "outCarNo");
            model.payPcAdr = RecordsDalHelper.ReadString(row, "payPcAdr");
            model.cashierCode = RecordsDalHelper.ReadString(row, "cashierCode");
            model.remarks = RecordsDalHelper.ReadString(row, "remarks");
            model.leaveTm = RecordsDalHelper.ReadInt(row, "leaveTm");
            model.payTag = RecordsDalHelper.ReadInt(row, "payTag");
            model.dealTag = RecordsDalHelper.ReadInt(row, "dealTag");
            model.offInsert = RecordsDalHelper.ReadInt(row, "offInsert");
            model.rateId = RecordsDalHelper.ReadInt(row, "rateId");
            model.is_offLine = RecordsDalHelper.ReadInt(row, "is_offLine");
            model.sysflag = RecordsDalHelper.ReadInt(row, "sysflag");
            model.shouldPay = RecordsDalHelper.ReadDecimal(row, "shouldPay");
            model.realPay = RecordsDalHelper.ReadDecimal(row, "realPay");
            model.ptickets = RecordsDalHelper.ReadDecimal(row, "ptickets");
            model.other = RecordsDalHelper.ReadDecimal(row, "other");
            model.offLineTckNum = RecordsDalHelper.ReadString(row, "offLineTckNum");
            model.phone = RecordsDalHelper.ReadString(row, "phone");
            model.Area2Id = RecordsDalHelper.ReadString(row, "Area2Id");
            model.parkName = RecordsDalHelper.ReadString(row, "parkName");
            model.ParkID = RecordsDalHelper.ReadString(row, "ParkID");
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            return RecordsDalHelper.P("@id", model.id, "@cdId", model.cdId, "@serialNum", model.serialNum,
                "@inTm", RecordsDalHelper.DateValue(model.inTm), "@outTm", RecordsDalHelper.DateValue(model.outTm),
                "@payTm", RecordsDalHelper.DateValue(model.payTm), "@deadline", RecordsDalHelper.DateValue(model.deadline),
                "@inDevAdr", model.inDevAdr, "@outDevAdr", model.outDevAdr, "@inUserCode", model.inUserCode, "@outUserCode", model.outUserCode,
                "@inPic", model.inPic, "@outPic", model.outPic, "@inCarNo", model.inCarNo, "@outCarNo", model.outCarNo,
                "@payPcAdr", model.payPcAdr, "@cashierCode", model.cashierCode, "@remarks", model.remarks,
                "@leaveTm", model.leaveTm, "@payTag", model.payTag, "@dealTag", model.dealTag, "@offInsert", model.offInsert,
                "@rateId", model.rateId, "@is_offLine", model.is_offLine, "@sysflag", model.sysflag,
                "@shouldPay", model.shouldPay, "@realPay", model.realPay, "@ptickets", model.ptickets, "@other", model.other,
                "@offLineTckNum", model.offLineTckNum, "@phone", model.phone, "@Area2Id", model.Area2Id, "@parkName", model.parkName,
                "@ParkID", model.ParkID);
        }
    }
}
