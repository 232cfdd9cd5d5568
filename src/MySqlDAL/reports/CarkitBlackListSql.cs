/*
 * Writes the vehicle blacklist table T_PAK_CarkitBlackList and keeps the flag in AllCdInfo.isDown
 * consistent with it. Save inserts or updates by BlackID, and Remove sets Status to 0 rather than
 * deleting the row. After a write, both of them call SyncAllCdInfo, which works out the flag again
 * from every active blacklist row for the plate. DataRowToModel is the read-side mapper for rows
 * of this table. The only shared state is the static idSeq counter, which NewBlackID uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using MySqlConnector;
using PMS.Model.Park_Carkit;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.reports
{
    /// <summary>
    /// 黑名单表 T_PAK_CarkitBlackList 的共用写入：按 BlackID 增改，并把黑名单标记同步到车卡基本信息 AllCdInfo.isDown
    /// （MonCdKdInfoSqlHandle.CarkitBlackList_Add、AllCdInfo.T_PAK_CarkitBlackList 与 T_PAK_CarkitBlackListSqlHandle 共用）
    /// </summary>
    internal static class CarkitBlackListSql
    {
        /// <summary>
        /// Insert column list for Save. Its order must match the values list written after it, and
        /// CTime is appended separately.
        /// </summary>
        private const string Columns = "BlackID,CarkitNo,ParkinglotID,ParkingAreaID,OpreateUser,MTime,Remark,Status,Extend1,Extend2,Extend3,begin_Time,end_Time,SpecialClass,record_id";
        /// <summary>
        /// Starting point for the suffix counter, picked at random from 0 to 89 once per process.
        /// It is shared by all threads and only changed through Interlocked.
        /// </summary>
        private static int idSeq = new Random().Next(0, 90);

        /// <summary>
        /// 新的黑名单编号（BI…）
        /// </summary>
        public static string NewBlackID()
        {
            // The suffix is always two digits: masking keeps the counter non-negative after it
            // wraps past int.MaxValue, % 90 gives 0–89 and +10 gives 10–99. For example, counter
            // 89 gives 99 and counter 90 gives 10. The full ID is "BI", 17 timestamp digits and 2
            // suffix digits, 21 characters in all. Within one millisecond the suffix repeats after
            // 90 calls.
            return "BI" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + (10 + (Interlocked.Increment(ref idSeq) & 0x7fffffff) % 90).ToString();
        }

        /// <summary>
        /// 是否存在该黑名单编号
        /// </summary>
        public static bool Exists(string BlackID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@BlackID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = BlackID;
            return DbHelperMySQL.Exists("select count(1) from T_PAK_CarkitBlackList where BlackID=@BlackID", parameters);
        }

        /// <summary>
        /// 按 BlackID 增加或修改一条黑名单（BlackID 为空时生成），返回影响行数；随后同步 AllCdInfo.isDown
        /// </summary>
        public static int Save(T_PAK_CarkitBlackList model)
        {
            // The generated ID is written back to the caller's model, so the caller can read it
            // after Save.
            if (string.IsNullOrEmpty(model.BlackID))
            {
                model.BlackID = NewBlackID();
            }
            // An unset MTime becomes the current time before the parameters are built, so
            // Parameters never sends DateTime.MinValue from here.
            if (model.MTime == DateTime.MinValue)
            {
                model.MTime = DateTime.Now;
            }
            StringBuilder strSql = new StringBuilder();
            // Whether Save updates or inserts depends on this existence check for BlackID, done as
            // a separate query before the write.
            if (Exists(model.BlackID))
            {
                strSql.Append("update T_PAK_CarkitBlackList set CarkitNo=@CarkitNo,ParkinglotID=@ParkinglotID,ParkingAreaID=@ParkingAreaID,OpreateUser=@OpreateUser,");
                strSql.Append("MTime=@MTime,Remark=@Remark,Status=@Status,Extend1=@Extend1,Extend2=@Extend2,Extend3=@Extend3,begin_Time=@begin_Time,end_Time=@end_Time,");
                strSql.Append("SpecialClass=@SpecialClass,record_id=@record_id where BlackID=@BlackID");
            }
            else
            {
                // CTime is set by the database only on insert, and the update branch never changes
                // it.
                strSql.Append("insert into T_PAK_CarkitBlackList(" + Columns + ",CTime)");
                strSql.Append(" values (@BlackID,@CarkitNo,@ParkinglotID,@ParkingAreaID,@OpreateUser,@MTime,@Remark,@Status,@Extend1,@Extend2,@Extend3,@begin_Time,@end_Time,@SpecialClass,@record_id,now())");
            }
            int rows = DbHelperMySQL.ExecuteSql(strSql.ToString(), Parameters(model));
            // The sync runs only when the write changed at least one row.
            if (rows > 0)
            {
                SyncAllCdInfo(model.CarkitNo, model.ParkinglotID);
            }
            return rows;
        }

        /// <summary>
        /// 按 BlackID 移除黑名单（Status 置 0，记录操作员），返回影响行数；随后同步 AllCdInfo.isDown
        /// </summary>
        public static int Remove(string BlackID, string userId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@BlackID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = BlackID;
            // The plate and park are read before the update because SyncAllCdInfo needs them. An
            // unknown BlackID returns 0 with no update and no sync.
            DataSet ds = DbHelperMySQL.Query("select CarkitNo,ParkinglotID from T_PAK_CarkitBlackList where BlackID=@BlackID", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return 0;
            }
            MySqlParameter[] parameters2 = {
                    new MySqlParameter("@BlackID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@OpreateUser", MySqlDbType.VarChar, 50)};
            parameters2[0].Value = BlackID;
            parameters2[1].Value = userId ?? "";
            // MTime is set to the database's now(), and a null userId is stored as "".
            int rows = DbHelperMySQL.ExecuteSql("update T_PAK_CarkitBlackList set Status=0,OpreateUser=@OpreateUser,MTime=now() where BlackID=@BlackID", parameters2);
            // Here the sync runs even when the update affected no rows, using the values read
            // above.
            SyncAllCdInfo(ds.Tables[0].Rows[0]["CarkitNo"].ToString(), ds.Tables[0].Rows[0]["ParkinglotID"].ToString());
            return rows;
        }

        /// <summary>
        /// 把车牌当前的黑名单标记写入 AllCdInfo.isDown：有效黑名单（Status=1，非特殊车辆）取其 Extend1（空为 "1"），否则 "0"；
        /// 车牌在 AllCdInfo 中没有记录且黑名单有效时，先以临时车（cdKdTag=1）登记
        /// </summary>
        public static void SyncAllCdInfo(string plate, string ParkID)
        {
            // A null or empty plate leaves AllCdInfo untouched.
            if (string.IsNullOrEmpty(plate))
            {
                return;
            }
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            StringBuilder strSql = new StringBuilder();
            // The first statement adds a temporary-card row (cdKdTag 1, isDown '0') only when the
            // plate has no AllCdInfo row yet and has an active blacklist entry whose SpecialClass
            // is not '2'. It must come before the update so that the update can find the new row.
            strSql.Append("insert into AllCdInfo(cdId,carNum,ParkID,cdKdTag,isDown,lastDoTm) select @plate,@plate,@ParkID,1,'0',now() from dual");
            strSql.Append(" where not exists (select 1 from AllCdInfo where cdId=@plate)");
            strSql.Append(" and exists (select 1 from T_PAK_CarkitBlackList where CarkitNo=@plate and Status=1 and SpecialClass<>'2')");
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(strSql.ToString(), PlateParameters(plate, ParkID)));

            strSql = new StringBuilder();
            // Takes the active, non-'2' entry with the newest MTime whose park is blank, equal to
            // the row's park, or paired with a blank row park. Its Extend1 becomes isDown, with ""
            // turned into '1', and no match gives '0'. Example: the newest match has Extend1 "" →
            // '1'; every entry has Status 0 → '0'.
            strSql.Append("update AllCdInfo a set a.isDown=ifnull((select if(b.Extend1='','1',b.Extend1) from T_PAK_CarkitBlackList b");
            strSql.Append(" where b.CarkitNo=a.cdId and b.Status=1 and b.SpecialClass<>'2' and (b.ParkinglotID='' or a.ParkID='' or b.ParkinglotID=a.ParkID)");
            strSql.Append(" order by b.MTime desc limit 1),'0') where a.cdId=@plate");
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(strSql.ToString(), PlateParameters(plate, ParkID)));
            // Both statements are handed together to ExecuteSqlTran, the insert listed first.
            DbHelperMySQL.ExecuteSqlTran(sqlList);
        }

        /// <summary>
        /// 行转实体
        /// </summary>
        public static T_PAK_CarkitBlackList DataRowToModel(DataRow row)
        {
            T_PAK_CarkitBlackList model = new T_PAK_CarkitBlackList();
            // ReadString comes from RecordsDalHelper through the static using.
            model.BlackID = ReadString(row, "BlackID");
            model.CarkitNo = ReadString(row, "CarkitNo");
            model.ParkinglotID = ReadString(row, "ParkinglotID");
            model.ParkingAreaID = ReadString(row, "ParkingAreaID");
            model.OpreateUser = ReadString(row, "OpreateUser");
            DateTime mTime;
            // An MTime that cannot be parsed leaves DateTime.MinValue, which Save would later
            // replace with the current time.
            if (DateTime.TryParse(ReadString(row, "MTime"), out mTime))
            {
                model.MTime = mTime;
            }
            model.Remark = ReadString(row, "Remark");
            int status;
            // A missing or unparsable Status is read as 1.
            model.Status = int.TryParse(ReadString(row, "Status"), out status) ? status : 1;
            model.Extend1 = ReadString(row, "Extend1");
            model.Extend2 = ReadString(row, "Extend2");
            model.Extend3 = ReadString(row, "Extend3");
            model.begin_Time = ReadString(row, "begin_Time");
            model.end_Time = ReadString(row, "end_Time");
            model.SpecialClass = ReadString(row, "SpecialClass");
            model.record_id = ReadString(row, "record_id");
            return model;
        }

        /// <summary>
        /// Called once per statement so that each statement in the batch gets its own parameter
        /// array.
        /// </summary>
        private static MySqlParameter[] PlateParameters(string plate, string ParkID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@plate", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = plate;
            parameters[1].Value = ParkID ?? "";
            return parameters;
        }

        /// <summary>
        /// Maps the entity to named parameters for both branches of Save. Null strings become "",
        /// except BlackID, which Save has already filled.
        /// </summary>
        private static MySqlParameter[] Parameters(T_PAK_CarkitBlackList model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@BlackID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@CarkitNo", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkinglotID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkingAreaID", MySqlDbType.VarChar, 500),
                    new MySqlParameter("@OpreateUser", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@MTime", MySqlDbType.DateTime),
                    new MySqlParameter("@Remark", MySqlDbType.VarChar, 500),
                    new MySqlParameter("@Status", MySqlDbType.Int32),
                    new MySqlParameter("@Extend1", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Extend2", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Extend3", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@begin_Time", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@end_Time", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@SpecialClass", MySqlDbType.VarChar, 10),
                    new MySqlParameter("@record_id", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.BlackID;
            parameters[1].Value = model.CarkitNo ?? "";
            parameters[2].Value = model.ParkinglotID ?? "";
            parameters[3].Value = model.ParkingAreaID ?? "";
            parameters[4].Value = model.OpreateUser ?? "";
            parameters[5].Value = model.MTime;
            parameters[6].Value = model.Remark ?? "";
            parameters[7].Value = model.Status;
            parameters[8].Value = model.Extend1 ?? "";
            parameters[9].Value = model.Extend2 ?? "";
            parameters[10].Value = model.Extend3 ?? "";
            parameters[11].Value = model.begin_Time ?? "";
            parameters[12].Value = model.end_Time ?? "";
            // An empty SpecialClass is stored as "1". SyncAllCdInfo ignores rows whose
            // SpecialClass is '2' when it sets isDown.
            parameters[13].Value = string.IsNullOrEmpty(model.SpecialClass) ? "1" : model.SpecialClass;
            parameters[14].Value = model.record_id ?? "";
            return parameters;
        }
    }
}
