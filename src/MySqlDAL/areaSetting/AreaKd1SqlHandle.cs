/*
 * Reads and writes first-level areas in AreaKd1, and keeps the second-level areas in AreaKd2 and
 * the space counts in ParkingSpace in step with them. The Columns list drives the generic insert
 * and update, and must stay in line with the names bound by AreaKd1Parameters. Multi-statement
 * writes (cloud sync and Delete) share one connection and transaction through Scalar and NonQuery;
 * single statements go through DbHelperMySQL. Device lookups go from DevConnDevInfo.AreaId to
 * AreaKd2 and on to AreaKd1. Rows become models through the GetInt, GetString and GetDateTime
 * readers, which tolerate missing columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.areaSetting
{
    /// <summary>
    /// 数据访问类：一级区域 AreaKd1（及其二级区域 AreaKd2、区域车位 ParkingSpace 的云端同步）
    /// </summary>
    public class AreaKd1SqlHandle : IDAL.areaSetting.IAreaKd1SqlHandle
    {
        /// <summary>
        /// Each name is used both as a column and, prefixed with @, as a parameter name. A column
        /// added here therefore needs a parameter of the same name in AreaKd1Parameters, or the
        /// statement is left with an unbound placeholder. Isfull and IsFulll are two distinct
        /// columns.
        /// </summary>
        private const string Columns = "name,ParkingAreaID,ParkID,Status,nml_rateId,feteDay_rateId,restDay_rateId,SlipName,maxCarNum,curCarNum,MaxTempCarNum,CurTempCarNum,StartTm,EndTm,WarnTime,IsFulll,Isfull,IsShowLEDSpaces,TimeOutPayType,FreeCarRule,UsableSpace,maxCarNumLED,minCarNumLED";

        public AreaKd1SqlHandle()
        { }

        #region  Method
        /// <summary>
        /// 是否存在该区域名称
        /// </summary>
        public bool Exists(string name)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from AreaKd1 where name=@name");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            // A null name is checked as the empty string.
            parameters[0].Value = name ?? "";
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新记录的ID
        /// </summary>
        public int Add(PMS.Model.areaSetting.AreaKd1 model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into AreaKd1(" + Columns + ")");
            // Adding a leading @ and replacing each comma with ",@" turns "name,ParkingAreaID,..."
            // into "@name,@ParkingAreaID,...", giving one placeholder per column in the same
            // order.
            strSql.Append(" values (@" + Columns.Replace(",", ",@") + ");");
            // LAST_INSERT_ID() runs in the same batch on the same connection, so it returns the id
            // generated by this insert.
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), AreaKd1Parameters(model));
            // A null scalar gives 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 根据设备地址（车道设备地址或其读卡器地址）获取设备所在二级区域ID；parkId 为空不限车场，找不到返回 0
        /// </summary>
        public int GetModelAreaID(string cdDevAdr, string parkId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select d.AreaId from DevConnDevInfo d ");
            strSql.Append("inner join AreaKd2 a2 on a2.id=d.AreaId ");
            strSql.Append("inner join AreaKd1 a1 on a1.id=a2.areaKd1_id ");
            // The address may be either the device address or its card-reader address, and an
            // empty parkId turns off the park filter. The inner joins drop devices whose AreaId is
            // not an existing AreaKd2 row, and those whose AreaKd2 has no parent AreaKd1.
            strSql.Append("where (d.devAdr=@devAdr or d.cdDevAdr=@devAdr) and (@ParkID='' or a1.ParkID=@ParkID) ");
            // When several devices match, the smallest area id is returned, so the result is
            // stable.
            strSql.Append("order by d.AreaId limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdDevAdr ?? "";
            parameters[1].Value = parkId ?? "";
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 云端下发区域（一个事务内完成）：按 ParkingAreaID 定位一级区域。
        /// Status=0：删除该一级区域及其二级区域、区域车位，返回被删除的一级区域ID（不存在返回 0）；
        /// 否则：有则更新、无则新增一级区域，并增改其二级区域（该一级区域下ID最小的一条；model2.name 为空时不处理二级区域），
        /// 二级区域的 areaKd1_id 取一级区域ID，一级区域的总车位/在场数按其二级区域汇总。
        /// 成功返回一级区域 AreaKd1.id，失败返回 0。
        /// </summary>
        public int AreaKd_ADD_Cloud_Tao(PMS.Model.areaSetting.AreaKd1 model, PMS.Model.areaSetting.AreaKd2 model2)
        {
            // Without a ParkingAreaID there is no key to find the area, so nothing is written and
            // 0 is returned before any connection is opened.
            if (model == null || string.IsNullOrEmpty(model.ParkingAreaID))
            {
                return 0;
            }
            try
            {
                using (MySqlConnection connection = new MySqlConnection(DbHelperMySQL.connectionString))
                {
                    connection.Open();
                    using (MySqlTransaction trans = connection.BeginTransaction())
                    {
                        MySqlParameter[] keyParameters = {
                                new MySqlParameter("@ParkingAreaID", MySqlDbType.VarChar, 50)};
                        keyParameters[0].Value = model.ParkingAreaID;
                        // for update locks the found AreaKd1 row until commit or rollback, so two
                        // syncs of the same area cannot both read it and then both write it. If
                        // several rows share the ParkingAreaID, the one with the smallest id is
                        // used.
                        object obj = Scalar(connection, trans, "select id from AreaKd1 where ParkingAreaID=@ParkingAreaID order by id limit 1 for update", keyParameters);
                        int areaId = (obj == null || obj == DBNull.Value) ? 0 : Convert.ToInt32(obj);

                        if (model.Status == 0)
                        {
                            if (areaId == 0)
                            {
                                // With nothing to delete, the transaction is rolled back and 0 is
                                // returned, the same value a caller gets on failure.
                                trans.Rollback();
                                return 0;
                            }
                            StringBuilder strDel = new StringBuilder();
                            strDel.Append("delete s from ParkingSpace s inner join AreaKd1 a on a.id=s.areaId where a.ParkingAreaID=@ParkingAreaID;");
                            strDel.Append("delete a2 from AreaKd2 a2 inner join AreaKd1 a on a.id=a2.areaKd1_id where a.ParkingAreaID=@ParkingAreaID;");
                            // Children are deleted first because their deletes find rows through
                            // the join on AreaKd1. Deleting AreaKd1 first would leave them nothing
                            // to join on and strand their rows. These deletes remove every AreaKd1
                            // row with this ParkingAreaID, while only the smallest id is returned.
                            strDel.Append("delete from AreaKd1 where ParkingAreaID=@ParkingAreaID;");
                            MySqlParameter[] delParameters = {
                                    new MySqlParameter("@ParkingAreaID", MySqlDbType.VarChar, 50)};
                            delParameters[0].Value = model.ParkingAreaID;
                            NonQuery(connection, trans, strDel.ToString(), delParameters);
                            trans.Commit();
                            return areaId;
                        }

                        if (areaId == 0)
                        {
                            StringBuilder strIns = new StringBuilder();
                            strIns.Append("insert into AreaKd1(" + Columns + ")");
                            strIns.Append(" values (@" + Columns.Replace(",", ",@") + ");");
                            strIns.Append("select LAST_INSERT_ID();");
                            // A new area takes every column from the model, including maxCarNum
                            // and curCarNum. The totals step below overwrites these when a
                            // sub-area is given.
                            areaId = Convert.ToInt32(Scalar(connection, trans, strIns.ToString(), AreaKd1Parameters(model)));
                        }
                        else
                        {
                            // 只更新云端下发的设置，不覆盖本地的在场车辆计数
                            StringBuilder strUpd = new StringBuilder();
                            // ParkingAreaID, maxCarNum, CurTempCarNum and Isfull are also left out
                            // of the set list, so an existing area keeps its stored values for
                            // them.
                            strUpd.Append("update AreaKd1 set name=@name,ParkID=@ParkID,Status=@Status,nml_rateId=@nml_rateId,feteDay_rateId=@feteDay_rateId,restDay_rateId=@restDay_rateId,");
                            strUpd.Append("SlipName=@SlipName,MaxTempCarNum=@MaxTempCarNum,StartTm=@StartTm,EndTm=@EndTm,WarnTime=@WarnTime,IsFulll=@IsFulll,IsShowLEDSpaces=@IsShowLEDSpaces,");
                            strUpd.Append("TimeOutPayType=@TimeOutPayType,FreeCarRule=@FreeCarRule,UsableSpace=@UsableSpace,maxCarNumLED=@maxCarNumLED,minCarNumLED=@minCarNumLED");
                            strUpd.Append(" where id=@id");
                            // The full AreaKd1 parameter set is reused with @id added, which binds
                            // the row found by ParkingAreaID.
                            List<MySqlParameter> updParameters = new List<MySqlParameter>(AreaKd1Parameters(model));
                            updParameters.Add(new MySqlParameter("@id", MySqlDbType.Int32) { Value = areaId });
                            NonQuery(connection, trans, strUpd.ToString(), updParameters.ToArray());
                        }

                        if (model2 != null && !string.IsNullOrEmpty(model2.name))
                        {
                            // model2 is changed in place: it is linked to this area and, if it has
                            // no ParkID, it takes the area's. The caller sees these values
                            // afterwards.
                            model2.areaKd1_id = areaId;
                            if (string.IsNullOrEmpty(model2.ParkID))
                            {
                                model2.ParkID = model.ParkID;
                            }
                            MySqlParameter[] subKey = {
                                    new MySqlParameter("@areaKd1_id", MySqlDbType.Int32)};
                            subKey[0].Value = areaId;
                            // Only the sub-area with the smallest id under this area is inserted
                            // or updated. Any further AreaKd2 rows under it are left unchanged.
                            object subObj = Scalar(connection, trans, "select id from AreaKd2 where areaKd1_id=@areaKd1_id order by id limit 1", subKey);
                            int subId = (subObj == null || subObj == DBNull.Value) ? 0 : Convert.ToInt32(subObj);
                            if (subId == 0)
                            {
                                NonQuery(connection, trans, AreaKd2SqlHandle.InsertSql, AreaKd2SqlHandle.AreaKd2Parameters(model2));
                            }
                            else
                            {
                                // The id is set on model2 before the parameters are built from it,
                                // so the update can target this row with where id=@id.
                                model2.id = subId;
                                NonQuery(connection, trans, AreaKd2SqlHandle.UpdateSql + " where id=@id", AreaKd2SqlHandle.AreaKd2Parameters(model2));
                            }
                            MySqlParameter[] sumParameters = {
                                    new MySqlParameter("@id", MySqlDbType.Int32)};
                            sumParameters[0].Value = areaId;
                            // The area's totals are recomputed from all of its sub-areas:
                            // sub-areas of 60/20 and 40/5 give maxCarNum 100 and curCarNum 25.
                            // This only runs when a sub-area was processed. Otherwise a new area
                            // keeps the model's counts and an existing area keeps its stored
                            // counts.
                            NonQuery(connection, trans, "update AreaKd1 a set a.maxCarNum=(select ifnull(sum(b.maxCarNum),0) from AreaKd2 b where b.areaKd1_id=a.id),a.curCarNum=(select ifnull(sum(b.curCarNum),0) from AreaKd2 b where b.areaKd1_id=a.id) where a.id=@id", sumParameters);
                        }
                        trans.Commit();
                        // The new or existing id is written back to the model only after a
                        // successful commit.
                        model.id = areaId;
                        return areaId;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and returned as 0. An exception raised before Commit
                // leaves the transaction uncommitted, and disposing it rolls back the partial
                // work.
                global::Common.ExLog.ExceptionLog("AreaKd_ADD_Cloud_Tao:" + ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// 云端下发区域车位：按一级区域ID（AreaKd1.id）有则更新、无则新增 ParkingSpace；
        /// 一级区域不存在时不写入。返回影响行数（0 表示未写入）
        /// </summary>
        public int AreaByParkingSpace_ADD_Cloud_WBM(PMS.Model.areaSetting.ParkingSpace model, int areaID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ParkingSpace(areaId,totalNum,totalUseNum,oilNum,oilUseNum,status,extend,extend1) ");
            // Selecting from AreaKd1 inserts nothing when areaID is not an existing area. The
            // method then returns 0 instead of creating a space row with no area.
            strSql.Append("select id,@totalNum,@totalUseNum,@oilNum,@oilUseNum,@status,@extend,@extend1 from AreaKd1 where id=@areaId ");
            // On a duplicate key, the existing row is overwritten with the new counts, status and
            // extend fields instead of a second row being added.
            strSql.Append("on duplicate key update totalNum=values(totalNum),totalUseNum=values(totalUseNum),oilNum=values(oilNum),oilUseNum=values(oilUseNum),");
            strSql.Append("status=values(status),extend=values(extend),extend1=values(extend1)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@areaId", MySqlDbType.Int32),
                    new MySqlParameter("@totalNum", MySqlDbType.Int32),
                    new MySqlParameter("@totalUseNum", MySqlDbType.Int32),
                    new MySqlParameter("@oilNum", MySqlDbType.Int32),
                    new MySqlParameter("@oilUseNum", MySqlDbType.Int32),
                    new MySqlParameter("@status", MySqlDbType.Int32),
                    new MySqlParameter("@extend", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@extend1", MySqlDbType.VarChar, 200)};
            parameters[0].Value = areaID;
            parameters[1].Value = model.totalNum;
            parameters[2].Value = model.totalUseNum;
            parameters[3].Value = model.oilNum;
            parameters[4].Value = model.oilUseNum;
            parameters[5].Value = model.status;
            // Null extend values are stored as NULL, while the counts are always bound as given.
            parameters[6].Value = (object)model.extend ?? DBNull.Value;
            parameters[7].Value = (object)model.extend1 ?? DBNull.Value;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获取一级区域的车位信息；areaID 为一级区域ID或其云端编号 ParkingAreaID，无记录返回 null
        /// </summary>
        public PMS.Model.areaSetting.ParkingSpace GetAreaByParkingSpace(string areaID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select s.id,s.areaId,s.totalNum,s.totalUseNum,s.oilNum,s.oilUseNum,s.status,s.extend,s.extend1 from ParkingSpace s ");
            strSql.Append("inner join AreaKd1 a on a.id=s.areaId ");
            // Casting id to text lets one string match either the numeric id or the cloud
            // ParkingAreaID: "12" matches area 12 and also any area whose ParkingAreaID is "12".
            // In that case the smallest space id wins.
            strSql.Append("where cast(a.id as char)=@areaID or a.ParkingAreaID=@areaID order by s.id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@areaID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = areaID ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // An area without a ParkingSpace row, or an unknown id, gives null.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.areaSetting.ParkingSpace model = new PMS.Model.areaSetting.ParkingSpace();
            model.id = GetInt(row, "id");
            model.areaId = GetInt(row, "areaId");
            model.totalNum = GetInt(row, "totalNum");
            model.totalUseNum = GetInt(row, "totalUseNum");
            model.oilNum = GetInt(row, "oilNum");
            model.oilUseNum = GetInt(row, "oilUseNum");
            model.status = GetInt(row, "status");
            model.extend = GetString(row, "extend");
            model.extend1 = GetString(row, "extend1");
            return model;
        }

        /// <summary>
        /// 按ID更新一条数据
        /// </summary>
        public bool Update(PMS.Model.areaSetting.AreaKd1 model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update AreaKd1 set ");
            List<string> sets = new List<string>();
            // This produces "name=@name,ParkingAreaID=@ParkingAreaID,..." for every column. Unlike
            // the cloud sync, it overwrites the counts, including curCarNum, with the model's
            // values.
            foreach (string col in Columns.Split(','))
            {
                sets.Add(col + "=@" + col);
            }
            strSql.Append(string.Join(",", sets));
            strSql.Append(" where id=@id");
            List<MySqlParameter> parameters = new List<MySqlParameter>(AreaKd1Parameters(model));
            parameters.Add(new MySqlParameter("@id", MySqlDbType.Int32) { Value = model.id });
            // Returns false when no row has model.id.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters.ToArray()) > 0;
        }

        /// <summary>
        /// 删除一条数据（连同其二级区域、区域车位），返回删除的一级区域条数
        /// </summary>
        public int Delete(int id)
        {
            using (MySqlConnection connection = new MySqlConnection(DbHelperMySQL.connectionString))
            {
                connection.Open();
                using (MySqlTransaction trans = connection.BeginTransaction())
                {
                    MySqlParameter[] parameters = {
                            new MySqlParameter("@id", MySqlDbType.Int32)};
                    parameters[0].Value = id;
                    // Space rows and sub-areas are removed first in one batch, then the area
                    // itself, all in one transaction. An exception propagates to the caller, and
                    // the uncommitted transaction is rolled back when it is disposed.
                    NonQuery(connection, trans, "delete from ParkingSpace where areaId=@id;delete from AreaKd2 where areaKd1_id=@id;", parameters);
                    MySqlParameter[] parameters1 = {
                            new MySqlParameter("@id", MySqlDbType.Int32)};
                    parameters1[0].Value = id;
                    int rows = NonQuery(connection, trans, "delete from AreaKd1 where id=@id", parameters1);
                    trans.Commit();
                    // The count covers only AreaKd1. So 0 is returned when no such area exists,
                    // even though child rows carrying this id were still deleted and committed.
                    return rows;
                }
            }
        }

        /// <summary>
        /// 获得数据列表（表名 AreaKd1）；ParkID 为空取全部，否则为逗号分隔的车场编号
        /// </summary>
        public DataSet GetList(string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from AreaKd1 ");
            // Both sides are wrapped in commas so that only whole items match: the list "P1,P3"
            // becomes ",P1,P3," and matches ParkID "P3" (leading spaces are trimmed), but not "P".
            // Spaces after the commas in the list are not removed, so "P1, P3" does not match
            // "P3". A NULL ParkID only matches a list that has an empty item.
            strSql.Append("where (@ParkID='' or instr(concat(',',@ParkID,','),concat(',',ltrim(ifnull(ParkID,'')),','))>0) order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 500)};
            parameters[0].Value = ParkID ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "AreaKd1";
            return ds;
        }

        /// <summary>
        /// 得到一个对象实体（只取行中有的列）
        /// </summary>
        public PMS.Model.areaSetting.AreaKd1 DataRowToModel(DataRow row)
        {
            if (row == null)
            {
                return null;
            }
            // Each field goes through the tolerant readers, so a row from a narrower select, such
            // as GetCarPort's table, still converts; missing columns become 0 or null.
            PMS.Model.areaSetting.AreaKd1 model = new PMS.Model.areaSetting.AreaKd1();
            model.id = GetInt(row, "id");
            model.name = GetString(row, "name");
            model.ParkingAreaID = GetString(row, "ParkingAreaID");
            model.ParkID = GetString(row, "ParkID");
            model.Status = GetInt(row, "Status");
            model.nml_rateId = GetString(row, "nml_rateId");
            model.feteDay_rateId = GetString(row, "feteDay_rateId");
            model.restDay_rateId = GetString(row, "restDay_rateId");
            model.SlipName = GetString(row, "SlipName");
            model.maxCarNum = GetInt(row, "maxCarNum");
            model.curCarNum = GetInt(row, "curCarNum");
            model.MaxTempCarNum = GetInt(row, "MaxTempCarNum");
            model.CurTempCarNum = GetInt(row, "CurTempCarNum");
            model.StartTm = GetDateTime(row, "StartTm");
            model.EndTm = GetDateTime(row, "EndTm");
            model.WarnTime = GetInt(row, "WarnTime");
            model.IsFulll = GetInt(row, "IsFulll");
            model.Isfull = GetInt(row, "Isfull");
            model.IsShowLEDSpaces = GetInt(row, "IsShowLEDSpaces");
            model.TimeOutPayType = GetInt(row, "TimeOutPayType");
            model.FreeCarRule = GetString(row, "FreeCarRule");
            model.UsableSpace = GetInt(row, "UsableSpace");
            model.maxCarNumLED = GetInt(row, "maxCarNumLED");
            model.minCarNumLED = GetInt(row, "minCarNumLED");
            return model;
        }

        /// <summary>
        /// 按区域名称获取ID，不存在返回 0
        /// </summary>
        public int GetId(string name)
        {
            StringBuilder strSql = new StringBuilder();
            // With duplicate names the smallest id is returned; no match gives 0.
            strSql.Append("select id from AreaKd1 where name=@name order by id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name ?? "";
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 得到一个对象实体，不存在返回 null
        /// </summary>
        public PMS.Model.areaSetting.AreaKd1 GetModel(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from AreaKd1 where id=@id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 各一级区域车位：id、name、maxCarNum、curCarNum、leftCarNum（剩余车位，不小于0）
        /// </summary>
        public DataTable GetCarPort()
        {
            StringBuilder strSql = new StringBuilder();
            // Negative remainders are clamped: maxCarNum 100 with 105 cars gives a leftCarNum of
            // 0. The cast makes the column a signed integer.
            strSql.Append("select id,name,maxCarNum,curCarNum,cast(greatest(maxCarNum-curCarNum,0) as signed) leftCarNum from AreaKd1 order by id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "AreaKd1";
            return ds.Tables[0];
        }

        /// <summary>
        /// 缴费时更新区域信息：设备 DevAdr 所在二级区域及其一级区域的在场车辆数各减 1（不小于0）
        /// </summary>
        public bool AreaCurNum_Update_Tao(string DevAdr)
        {
            StringBuilder strSql = new StringBuilder();
            // This joins from the device to its sub-area and parent area, so both counters change
            // in one statement.
            strSql.Append("update AreaKd1 a1 inner join AreaKd2 a2 on a2.areaKd1_id=a1.id inner join DevConnDevInfo d on d.AreaId=a2.id ");
            // greatest(...,0) keeps the counts from going below zero: 0 stays 0 and 5 becomes 4.
            // In a multi-table update MySQL changes each matched row once, so the parent is
            // decremented only once even when several devices under it match.
            strSql.Append("set a1.curCarNum=greatest(a1.curCarNum-1,0),a2.curCarNum=greatest(a2.curCarNum-1,0) where d.devAdr=@devAdr");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = DevAdr ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 获取区域名称及其车位信息：id、name、ParkingAreaID、ParkID、totalNum、totalUseNum、oilNum、oilUseNum
        /// </summary>
        public DataTable GetSpaceList()
        {
            StringBuilder strSql = new StringBuilder();
            // The left join keeps areas that have no ParkingSpace row, falling back to the area's
            // own maxCarNum and curCarNum, with 0 for the oil counts. An area with several space
            // rows appears once per row.
            strSql.Append("select a.id,a.name,a.ParkingAreaID,a.ParkID,ifnull(s.totalNum,a.maxCarNum) totalNum,ifnull(s.totalUseNum,a.curCarNum) totalUseNum,");
            strSql.Append("ifnull(s.oilNum,0) oilNum,ifnull(s.oilUseNum,0) oilUseNum from AreaKd1 a left join ParkingSpace s on s.areaId=a.id order by a.id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "AreaKd1";
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取一级区域下的全部车道设备（设备直接属于该一级区域，或属于其二级区域）
        /// </summary>
        public DataTable GetDevByArea1(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select d.* from DevConnDevInfo d ");
            // This covers devices tied to the area directly through areaKd1_id and devices in any
            // of its sub-areas.
            strSql.Append("where d.areaKd1_id=@id or d.AreaId in (select a2.id from AreaKd2 a2 where a2.areaKd1_id=@id)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "DevConnDevInfo";
            return ds.Tables[0];
        }

        /// <summary>
        /// 获得对应二级区域中临时车的剩余车位数：一级区域设了临时车车位上限时为 上限-当前临时车数，
        /// 否则为二级区域 总车位-在场数（均不小于0）；区域不存在返回 0
        /// </summary>
        public int GetCurTempCarNum_InArea(string areaKd2ID)
        {
            StringBuilder strSql = new StringBuilder();
            // Worked cases: MaxTempCarNum 30 with CurTempCarNum 12 gives 18. MaxTempCarNum 0 falls
            // back to the sub-area, where maxCarNum 50 and curCarNum 45 give 5.
            strSql.Append("select case when a1.MaxTempCarNum>0 then greatest(a1.MaxTempCarNum-a1.CurTempCarNum,0) else greatest(a2.maxCarNum-a2.curCarNum,0) end ");
            strSql.Append("from AreaKd2 a2 inner join AreaKd1 a1 on a1.id=a2.areaKd1_id where a2.id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.VarChar, 20)};
            parameters[0].Value = areaKd2ID ?? "";
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            // A null scalar, as for an unknown sub-area id, gives 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 根据月卡收费设备的收费点号（设备地址或其读卡器地址），求得其所在区域1、区域2的ID：列 areaKd1_id、AreaId
        /// </summary>
        public DataTable GetParkArea(string monKdID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select a2.areaKd1_id,d.AreaId from DevConnDevInfo d inner join AreaKd2 a2 on a2.id=d.AreaId ");
            // There is one row per matching device, so the table can hold several rows or none.
            strSql.Append("where d.devAdr=@devAdr or d.cdDevAdr=@devAdr");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = monKdID ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "ds";
            return ds.Tables[0];
        }

        /// <summary>
        /// Parameters are bound by name and listed in the same order as Columns.
        /// </summary>
        private static MySqlParameter[] AreaKd1Parameters(PMS.Model.areaSetting.AreaKd1 model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkingAreaID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Status", MySqlDbType.Int32),
                    new MySqlParameter("@nml_rateId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@feteDay_rateId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@restDay_rateId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@SlipName", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@maxCarNum", MySqlDbType.Int32),
                    new MySqlParameter("@curCarNum", MySqlDbType.Int32),
                    new MySqlParameter("@MaxTempCarNum", MySqlDbType.Int32),
                    new MySqlParameter("@CurTempCarNum", MySqlDbType.Int32),
                    new MySqlParameter("@StartTm", MySqlDbType.DateTime),
                    new MySqlParameter("@EndTm", MySqlDbType.DateTime),
                    new MySqlParameter("@WarnTime", MySqlDbType.Int32),
                    new MySqlParameter("@IsFulll", MySqlDbType.Int32),
                    new MySqlParameter("@Isfull", MySqlDbType.Int32),
                    new MySqlParameter("@IsShowLEDSpaces", MySqlDbType.Int32),
                    new MySqlParameter("@TimeOutPayType", MySqlDbType.Int32),
                    new MySqlParameter("@FreeCarRule", MySqlDbType.VarChar, 500),
                    new MySqlParameter("@UsableSpace", MySqlDbType.Int32),
                    new MySqlParameter("@maxCarNumLED", MySqlDbType.Int32),
                    new MySqlParameter("@minCarNumLED", MySqlDbType.Int32)};
            // name and ParkingAreaID become empty strings when null, while the other text fields
            // and the dates are stored as NULL.
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.ParkingAreaID ?? "";
            parameters[2].Value = (object)model.ParkID ?? DBNull.Value;
            parameters[3].Value = model.Status;
            parameters[4].Value = (object)model.nml_rateId ?? DBNull.Value;
            parameters[5].Value = (object)model.feteDay_rateId ?? DBNull.Value;
            parameters[6].Value = (object)model.restDay_rateId ?? DBNull.Value;
            parameters[7].Value = (object)model.SlipName ?? DBNull.Value;
            parameters[8].Value = model.maxCarNum;
            parameters[9].Value = model.curCarNum;
            parameters[10].Value = model.MaxTempCarNum;
            parameters[11].Value = model.CurTempCarNum;
            parameters[12].Value = model.StartTm.HasValue ? (object)model.StartTm.Value : DBNull.Value;
            parameters[13].Value = model.EndTm.HasValue ? (object)model.EndTm.Value : DBNull.Value;
            parameters[14].Value = model.WarnTime;
            parameters[15].Value = model.IsFulll;
            parameters[16].Value = model.Isfull;
            parameters[17].Value = model.IsShowLEDSpaces;
            parameters[18].Value = model.TimeOutPayType;
            parameters[19].Value = (object)model.FreeCarRule ?? DBNull.Value;
            parameters[20].Value = model.UsableSpace;
            parameters[21].Value = model.maxCarNumLED;
            parameters[22].Value = model.minCarNumLED;
            return parameters;
        }

        private static object Scalar(MySqlConnection connection, MySqlTransaction trans, string sql, MySqlParameter[] parameters)
        {
            using (MySqlCommand cmd = new MySqlCommand(sql, connection, trans))
            {
                cmd.Parameters.AddRange(parameters);
                object obj = cmd.ExecuteScalar();
                // SQL NULL comes back as null, so callers see the same value for no row and for a
                // NULL result.
                return obj == DBNull.Value ? null : obj;
            }
        }

        private static int NonQuery(MySqlConnection connection, MySqlTransaction trans, string sql, MySqlParameter[] parameters)
        {
            using (MySqlCommand cmd = new MySqlCommand(sql, connection, trans))
            {
                cmd.Parameters.AddRange(parameters);
                // This runs on the caller's connection and transaction. The command is disposed
                // here, but the transaction is not.
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A missing column, NULL or empty text gives 0. Otherwise Convert.ToInt32 runs, and it
        /// throws on non-numeric text or on a value outside the int range.
        /// </summary>
        internal static int GetInt(DataRow row, string col)
        {
            if (!row.Table.Columns.Contains(col) || row[col] == DBNull.Value || row[col].ToString() == "")
            {
                return 0;
            }
            return Convert.ToInt32(row[col]);
        }

        /// <summary>
        /// Unlike GetInt, there is no empty-text check: an empty value comes back as "", while a
        /// missing column or NULL gives null.
        /// </summary>
        internal static string GetString(DataRow row, string col)
        {
            if (!row.Table.Columns.Contains(col) || row[col] == DBNull.Value)
            {
                return null;
            }
            return row[col].ToString();
        }

        /// <summary>
        /// A missing column, NULL or empty text gives null. Other values go through
        /// Convert.ToDateTime, which throws on text it cannot parse.
        /// </summary>
        internal static DateTime? GetDateTime(DataRow row, string col)
        {
            if (!row.Table.Columns.Contains(col) || row[col] == DBNull.Value || row[col].ToString() == "")
            {
                return null;
            }
            return Convert.ToDateTime(row[col]);
        }
    }
}
