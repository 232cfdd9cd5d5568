using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：计次卡内嵌区域进出记录 NumCdInOutInAreaInfoTemp（dealTag 0 区域内，1 已出区域），记录以流水号 serialNum 识别
    /// </summary>
    public class NumCdInOutInAreaInfoTempSqlHandle : IDAL.parkCharges.INumCdInOutInAreaInfoTempSqlHandle
    {
        private const string Columns = "cdId,serialNum,inTm,outTm,inDevAdr,outDevAdr,inUserCode,outUserCode,inPic,outPic,inCarNo,outCarNo,leaveTm,dealTag,remarks,ParkID";

        private const string UpdateColumns = "outTm,outDevAdr,outUserCode,outPic,outCarNo,leaveTm,dealTag,remarks";

        public NumCdInOutInAreaInfoTempSqlHandle()
        { }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp model)
        {
            string sql = "insert into NumCdInOutInAreaInfoTemp(" + Columns + ") values (@" + Columns.Replace(",", ",@") + ")";
            return DbHelperMySQL.ExecuteSql(sql, Parameters(Columns, model)) > 0;
        }

        /// <summary>
        /// 按流水号更新出区域信息（出区域时间、设备、操作员、照片、车牌、停留时长、处理标记、备注）
        /// </summary>
        public bool Update(PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update NumCdInOutInAreaInfoTemp set ");
            string[] names = UpdateColumns.Split(',');
            for (int i = 0; i < names.Length; i++)
            {
                strSql.Append((i > 0 ? "," : "") + names[i] + "=@" + names[i]);
            }
            strSql.Append(" where serialNum=@serialNum");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), Parameters(UpdateColumns + ",serialNum", model)) > 0;
        }

        /// <summary>
        /// 该卡区域内（dealTag=0）的最近一条记录；没有时为 null
        /// </summary>
        public PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp GetModel(string cdId)
        {
            return First("select * from NumCdInOutInAreaInfoTemp where cdId=@cdId and dealTag=0 order by inTm desc,id desc limit 1", P("@cdId", cdId ?? ""));
        }

        private static MySqlParameter[] Parameters(string columns, PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp m)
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
                object value = values[name];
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

        private static PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp First(string sql, params MySqlParameter[] parameters)
        {
            DataRow row = FirstRow(sql, parameters);
            return row == null ? null : DataRowToModel(row);
        }

        /// <summary>
        /// 数据行转为模型
        /// </summary>
        public static PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp DataRowToModel(DataRow row)
        {
            PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp m = new PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp();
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
