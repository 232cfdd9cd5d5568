using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：月租车内嵌区域进出记录 MonCdInOutInAreaInfoTemp（dealTag 0 区域内，1 已出区域），记录以流水号 serialNum 识别
    /// </summary>
    public class MonCdInOutInAreaInfoTemp : IDAL.parkCharges.IMonCdInOutInAreaInfoTemp
    {
        private const string Columns = "cdId,serialNum,inTm,outTm,inDevAdr,outDevAdr,inUserCode,outUserCode,inPic,outPic,inCarNo,outCarNo,leaveTm,dealTag,remarks,ParkID";

        private const string UpdateColumns = "outTm,outDevAdr,outUserCode,outPic,outCarNo,leaveTm,dealTag,remarks";

        public MonCdInOutInAreaInfoTemp()
        { }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp model)
        {
            string sql = "insert into MonCdInOutInAreaInfoTemp(" + Columns + ") values (@" + Columns.Replace(",", ",@") + ")";
            return DbHelperMySQL.ExecuteSql(sql, Parameters(Columns, model)) > 0;
        }

        /// <summary>
        /// 按流水号更新出区域信息（出区域时间、设备、操作员、照片、车牌、停留时长、处理标记、备注）
        /// </summary>
        public bool Update(PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update MonCdInOutInAreaInfoTemp set ");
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
        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModel(string cdId)
        {
            return First("select * from MonCdInOutInAreaInfoTemp where cdId=@cdId and dealTag=0 order by inTm desc,id desc limit 1", P("@cdId", cdId ?? ""));
        }

        /// <summary>
        /// 卡号或入场车牌为 cdId、区域内（dealTag=0）的最近一条记录
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModelTY(string cdId)
        {
            return First("select * from MonCdInOutInAreaInfoTemp where (cdId=@cdId or inCarNo=@cdId) and dealTag=0 order by inTm desc,id desc limit 1", P("@cdId", cdId ?? ""));
        }

        /// <summary>
        /// 该卡最近（id 最大）的一条记录，不论是否已出区域
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModelDescId(string cdId)
        {
            return First("select * from MonCdInOutInAreaInfoTemp where cdId=@cdId order by id desc limit 1", P("@cdId", cdId ?? ""));
        }

        /// <summary>
        /// 该卡入区域时间为 inTm 的记录
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetInAreaModelByInTm(string cdId, DateTime inTm)
        {
            return First("select * from MonCdInOutInAreaInfoTemp where cdId=@cdId and inTm=@inTm order by id desc limit 1",
                new MySqlParameter("@cdId", cdId ?? ""), DateParameter("@inTm", inTm));
        }

        /// <summary>
        /// 车牌（入场车牌或卡号）为 inCarNo、在 InTm 及之后进入内嵌区域的记录，按入区域时间排序（表名 MonCdInOutInAreaInfoTemp；
        /// 列 cdId、inTm、inDevAdr、outTm、outDevAdr、dealTag、inCarNo、outCarNo 等）
        /// </summary>
        public DataTable GetModelNew(string inCarNo, DateTime InTm)
        {
            DataSet ds = DbHelperMySQL.Query("select * from MonCdInOutInAreaInfoTemp where (inCarNo=@inCarNo or cdId=@inCarNo) and inTm>=@inTm order by inTm,id",
                new MySqlParameter("@inCarNo", inCarNo ?? ""), DateParameter("@inTm", InTm));
            return Named(ds, "MonCdInOutInAreaInfoTemp").Tables[0];
        }

        private static MySqlParameter[] Parameters(string columns, PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp m)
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

        private static PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp First(string sql, params MySqlParameter[] parameters)
        {
            DataRow row = FirstRow(sql, parameters);
            return row == null ? null : DataRowToModel(row);
        }

        /// <summary>
        /// 数据行转为模型
        /// </summary>
        public static PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp DataRowToModel(DataRow row)
        {
            PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp m = new PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp();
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
