/*
 * Reads and writes stored-value card entry and exit consumption rows in
 * AddMonCdConsumeInfoPersonalTemp. Add and Update both send the SetColumns assignment list with
 * values from ModelParameters, so one column list serves both the insert and the update. GetModel
 * maps a row back onto the same fields. Update picks its target by id when id is positive, and by
 * serial number otherwise.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：储值卡进出场消费记录 AddMonCdConsumeInfoPersonalTemp（dealTag 0 场内，1 已出场）
    /// </summary>
    public class AddMonCdConsumeInfoPersonalTemp : IDAL.parkCharges.IAddMonCdConsumeInfoPersonalTemp
    {
        private const string SetColumns = "cdId=@cdId,serialNum=@serialNum,inTm=@inTm,outTm=@outTm,inDevAdr=@inDevAdr,outDevAdr=@outDevAdr,"
            + "inUserCode=@inUserCode,outUserCode=@outUserCode,dealTag=@dealTag,isPerson=@isPerson,leaveTm=@leaveTm,payMon=@payMon,"
            + "realPay=@realPay,oddChange=@oddChange,payPcAdr=@payPcAdr";

        public AddMonCdConsumeInfoPersonalTemp()
        { }

        /// <summary>
        /// 增加一条入场消费记录
        /// </summary>
        public bool Add(PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp model)
        {
            // Returns true when the insert affects at least one row.
            return DbHelperMySQL.ExecuteSql("insert into AddMonCdConsumeInfoPersonalTemp set " + SetColumns, ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 更新一条记录的全部列：id 大于0 时按 id，否则按流水号
        /// </summary>
        public bool Update(PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp model)
        {
            // With an id of 0 or less, the serial number selects the rows, and every row with that
            // serial number receives the same values.
            string where = model.id > 0 ? " where id=@id" : " where serialNum=@serialNum";
            return DbHelperMySQL.ExecuteSql("update AddMonCdConsumeInfoPersonalTemp set " + SetColumns + where, ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 该卡号（或流水号）最近的一条消费记录（含已出场）
        /// </summary>
        public PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp GetModel(string cdId_serialNum)
        {
            StringBuilder strSql = new StringBuilder();
            // One key is compared with both cdId and serialNum. Ordering by id descending with
            // limit 1 returns the newest match, whether the car is still inside or has left.
            strSql.Append("select * from AddMonCdConsumeInfoPersonalTemp where cdId=@key or serialNum=@key order by id desc limit 1");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), RecordsDalHelper.P("@key", cdId_serialNum));
            // No match returns null rather than an empty model.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp model = new PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp();
            model.id = RecordsDalHelper.ReadInt(row, "id");
            model.cdId = RecordsDalHelper.ReadString(row, "cdId");
            model.serialNum = RecordsDalHelper.ReadString(row, "serialNum");
            model.inTm = RecordsDalHelper.ReadDate(row, "inTm");
            model.outTm = RecordsDalHelper.ReadDate(row, "outTm");
            model.inDevAdr = RecordsDalHelper.ReadString(row, "inDevAdr");
            model.outDevAdr = RecordsDalHelper.ReadString(row, "outDevAdr");
            model.inUserCode = RecordsDalHelper.ReadString(row, "inUserCode");
            model.outUserCode = RecordsDalHelper.ReadString(row, "outUserCode");
            model.dealTag = RecordsDalHelper.ReadInt(row, "dealTag");
            model.isPerson = RecordsDalHelper.ReadInt(row, "isPerson");
            model.leaveTm = RecordsDalHelper.ReadInt(row, "leaveTm");
            model.payMon = RecordsDalHelper.ReadDecimal(row, "payMon");
            model.realPay = RecordsDalHelper.ReadDecimal(row, "realPay");
            model.oddChange = RecordsDalHelper.ReadDecimal(row, "oddChange");
            model.payPcAdr = RecordsDalHelper.ReadString(row, "payPcAdr");
            return model;
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp model)
        {
            // Name/value pairs. @id is always passed so that Update's "where id=@id" can bind, and
            // both times go through DateValue before binding.
            return RecordsDalHelper.P("@id", model.id, "@cdId", model.cdId, "@serialNum", model.serialNum,
                "@inTm", RecordsDalHelper.DateValue(model.inTm), "@outTm", RecordsDalHelper.DateValue(model.outTm),
                "@inDevAdr", model.inDevAdr, "@outDevAdr", model.outDevAdr, "@inUserCode", model.inUserCode, "@outUserCode", model.outUserCode,
                "@dealTag", model.dealTag, "@isPerson", model.isPerson, "@leaveTm", model.leaveTm, "@payMon", model.payMon,
                "@realPay", model.realPay, "@oddChange", model.oddChange, "@payPcAdr", model.payPcAdr);
        }
    }
}
