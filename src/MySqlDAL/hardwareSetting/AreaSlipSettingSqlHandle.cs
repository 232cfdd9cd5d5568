/*
 * Maintains the AreaSlipSetting rows that link an area and a slip format to a park. Rows are keyed
 * by the string ASID, while the numeric ID is assigned by the database. Add and Update share
 * ModelParameters, and Add also runs select last_insert_id() in the same batch to return the new
 * ID. GetModel looks a row up by ID or by ASID, and the parameterless GetList adds area names from
 * AreaKd1.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：区域小票设置 AreaSlipSetting（区域 ↔ 小票格式）
    /// </summary>
    public class AreaSlipSettingSqlHandle
    {
        public AreaSlipSettingSqlHandle()
        { }

        /// <summary>
        /// 增加一条数据，返回新记录的 ID
        /// </summary>
        public int Add(PMS.Model.hardwareSetting.AreaSlipSetting model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into AreaSlipSetting(ASID,AreaID,SlipID,ParkID) values (@ASID,@AreaID,@SlipID,@ParkID);");
            // This runs in the same command as the insert, so it returns that insert's
            // auto-increment value; a null result is returned as 0.
            strSql.Append("select last_insert_id()");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 ASID 更新一条数据
        /// </summary>
        public void Update(PMS.Model.hardwareSetting.AreaSlipSetting model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update AreaSlipSetting set AreaID=@AreaID,SlipID=@SlipID,ParkID=@ParkID where ASID=@ASID");
            DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 按 ASID 删除一条数据
        /// </summary>
        public void Delete(string ASID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ASID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ASID;
            DbHelperMySQL.ExecuteSql("delete from AreaSlipSetting where ASID=@ASID", parameters);
        }

        /// <summary>
        /// 按 ID 或 ASID 得到一个对象实体（ID 大于0时按 ID，否则按 ASID），无记录时为 null
        /// </summary>
        public PMS.Model.hardwareSetting.AreaSlipSetting GetModel(int ID, string ASID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID,ASID,AreaID,SlipID,ParkID from AreaSlipSetting ");
            // One statement covers both lookups. For example, ID=5 matches ID 5 and ignores ASID,
            // while ID=0 with ASID "A1" matches on ASID. A null ASID is sent as an empty string.
            strSql.Append("where (@ID>0 and ID=@ID) or (@ID<=0 and ASID=@ASID) limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ID", MySqlDbType.Int32),
                    new MySqlParameter("@ASID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ID;
            parameters[1].Value = ASID ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            return new PMS.Model.hardwareSetting.AreaSlipSetting
            {
                ID = Convert.ToInt32(row["ID"]),
                ASID = row["ASID"].ToString(),
                AreaID = Convert.ToInt32(row["AreaID"]),
                SlipID = Convert.ToInt32(row["SlipID"]),
                ParkID = row["ParkID"].ToString()
            };
        }

        /// <summary>
        /// 获得数据列表（strWhere 为条件，空为全部）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID,ASID,AreaID,SlipID,ParkID from AreaSlipSetting ");
            // strWhere is appended as raw SQL text, so it must already be a complete condition;
            // null, empty or blank text lists every row.
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by ID");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得全部数据（含区域名称）
        /// </summary>
        public DataSet GetList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select s.ID,s.ASID,s.AreaID,s.SlipID,s.ParkID,a.name as AreaName from AreaSlipSetting s ");
            // The left join keeps settings whose AreaID has no AreaKd1 row, and AreaName is then
            // NULL.
            strSql.Append("left join AreaKd1 a on a.id=s.AreaID order by s.ID");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// Update's statement has no ID parameter and matches on ASID, so ASID identifies the row
        /// to change and cannot itself be changed through Update.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.hardwareSetting.AreaSlipSetting model)
        {
            return new MySqlParameter[] {
                new MySqlParameter("@ASID", model.ASID ?? ""),
                new MySqlParameter("@AreaID", model.AreaID),
                new MySqlParameter("@SlipID", model.SlipID),
                new MySqlParameter("@ParkID", model.ParkID ?? "")};
        }
    }
}
