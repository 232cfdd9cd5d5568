/*
 * Generates insert, update and select statements for one card in/out table, whose name is fixed at
 * construction. It maps CardInOutRecord fields to parameters named after the columns. Add writes
 * every column in Columns, while Update writes only the exit-side columns in UpdateColumns and
 * finds the row by serialNum. Reads map rows back into models through DataRowToModel. Every name
 * in either column list must be a key in the dictionary that Parameters builds.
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
    /// 卡进出记录表（NumCdInOutInfoTemp、NumCdInOutInAreaInfoTemp、MonCdInOutInAreaInfoTemp，dealTag 0 在内，1 已出）共用的读写，记录以流水号 serialNum 识别
    /// </summary>
    internal class CardInOutRecordSql<T> where T : PMS.Model.parkCharges.CardInOutRecord, new()
    {
        /// <summary>
        /// Parameter names are derived from this list, so each entry must match both a table column
        /// and a key in Parameters.
        /// </summary>
        private const string Columns = "cdId,serialNum,inTm,outTm,inDevAdr,outDevAdr,inUserCode,outUserCode,inPic,outPic,inCarNo,outCarNo,leaveTm,dealTag,remarks,ParkID";

        /// <summary>
        /// Update leaves the entry-side fields, cdId and ParkID untouched.
        /// </summary>
        private const string UpdateColumns = "outTm,outDevAdr,outUserCode,outPic,outCarNo,leaveTm,dealTag,remarks";

        /// <summary>
        /// The table name is concatenated directly into every statement rather than bound as a
        /// parameter.
        /// </summary>
        private readonly string table;

        public CardInOutRecordSql(string table)
        {
            this.table = table;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(T model)
        {
            // Prefixing @ and replacing each comma with ",@" turns "cdId,serialNum" into
            // "@cdId,@serialNum".
            string sql = "insert into " + table + "(" + Columns + ") values (@" + Columns.Replace(",", ",@") + ")";
            return DbHelperMySQL.ExecuteSql(sql, Parameters(Columns, model)) > 0;
        }

        /// <summary>
        /// 按流水号更新出场（出区域）信息（时间、设备、操作员、照片、车牌、停留时长、处理标记、备注）
        /// </summary>
        public bool Update(T model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update " + table + " set ");
            string[] names = UpdateColumns.Split(',');
            for (int i = 0; i < names.Length; i++)
            {
                // A comma goes before every name except the first, giving
                // "outTm=@outTm,outDevAdr=@outDevAdr,...".
                strSql.Append((i > 0 ? "," : "") + names[i] + "=@" + names[i]);
            }
            strSql.Append(" where serialNum=@serialNum");
            // serialNum is added to the parameter list for the where clause. The method returns
            // false when no row is affected.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), Parameters(UpdateColumns + ",serialNum", model)) > 0;
        }

        /// <summary>
        /// 该卡在内（dealTag=0）的最近一条记录；没有时为 null
        /// </summary>
        public T GetModel(string cdId)
        {
            // Takes the newest entry first, and id breaks ties between equal entry times. A null
            // cdId is searched as an empty string.
            return First("cdId=@cdId and dealTag=0 order by inTm desc,id desc", P("@cdId", cdId ?? ""));
        }

        /// <summary>
        /// 按条件（where 之后、含排序）取第一条记录；没有时为 null
        /// </summary>
        public T First(string whereAndOrder, params MySqlParameter[] parameters)
        {
            // limit 1 is appended after the caller's text, so whereAndOrder must not contain its
            // own limit clause.
            DataRow row = FirstRow("select * from " + table + " where " + whereAndOrder + " limit 1", parameters);
            return row == null ? null : DataRowToModel(row);
        }

        private static MySqlParameter[] Parameters(string columns, T m)
        {
            Dictionary<string, object> values = new Dictionary<string, object> {
                { "cdId", m.cdId },
                { "serialNum", m.serialNum },
                { "inTm", m.inTm },
                { "outTm", m.outTm },
                { "inDevAdr", m.inDevAdr },
                { "outDevAdr", m.outDevAdr },
                { "inUserCode", m.inUserCode },
                { "outUserCode", m.outUserCode },
                { "inPic", m.inPic },
                { "outPic", m.outPic },
                { "inCarNo", m.inCarNo },
                { "outCarNo", m.outCarNo },
                { "leaveTm", m.leaveTm },
                { "dealTag", m.dealTag },
                { "remarks", m.remarks },
                { "ParkID", m.ParkID } };
            List<MySqlParameter> list = new List<MySqlParameter>();
            foreach (string name in columns.Split(','))
            {
                // A column name missing from the dictionary throws KeyNotFoundException here.
                object value = values[name];
                // A nullable date that has a value boxes as DateTime and takes this branch. A null
                // one falls to the else branch and is sent as an empty string.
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

        /// <summary>
        /// 数据行转为模型
        /// </summary>
        public static T DataRowToModel(DataRow row)
        {
            // The new() constraint lets this generic class construct the model, and each field is
            // then read by column name through the RecordsDalHelper readers.
            T m = new T();
            m.id = ReadInt(row, "id");
            m.cdId = ReadString(row, "cdId");
            m.serialNum = ReadString(row, "serialNum");
            m.inTm = ReadDate(row, "inTm");
            m.outTm = ReadDate(row, "outTm");
            m.inDevAdr = ReadString(row, "inDevAdr");
            m.outDevAdr = ReadString(row, "outDevAdr");
            m.inUserCode = ReadString(row, "inUserCode");
            m.outUserCode = ReadString(row, "outUserCode");
            m.inPic = ReadString(row, "inPic");
            m.outPic = ReadString(row, "outPic");
            m.inCarNo = ReadString(row, "inCarNo");
            m.outCarNo = ReadString(row, "outCarNo");
            m.leaveTm = ReadInt(row, "leaveTm");
            m.dealTag = ReadInt(row, "dealTag");
            m.remarks = ReadString(row, "remarks");
            m.ParkID = ReadString(row, "ParkID");
            return m;
        }
    }
}
