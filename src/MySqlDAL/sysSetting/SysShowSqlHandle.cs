/*
 * Reads and writes SysShow display-setting rows through DbHelperMySQL, addressing them by SysID,
 * by ParkID, or as the row with the lowest SysID. Each statement is built as text with named
 * MySqlParameter values. Both single-row readers pass their DataSet to DataRowToModel, which turns
 * the first row into a SysShow or returns null when nothing matched. The update methods return
 * true when the helper's count is above zero, while ADD returns that count unchanged.
 */
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.sysSetting;

namespace MySqlDAL.sysSetting
{
    /// <summary>
    /// 数据访问类:SysShow（系统显示设置）
    /// </summary>
    public class SysShowSqlHandle : IDAL.sysSetting.ISysShowSqlHandle
    {
        /// <summary>
        /// 按SysID更新一条数据
        /// </summary>
        public bool Update(SysShow model)
        {
            StringBuilder strSql = new StringBuilder();
            // ParkID is overwritten along with the other two columns, so the model must carry the
            // row's current ParkID unless the row is meant to change park.
            strSql.Append("update SysShow set sysType=@sysType,chgeUserInfo=@chgeUserInfo,ParkID=@ParkID ");
            strSql.Append("where SysID=@SysID");
            MySqlParameter[] parameters = {
                new MySqlParameter("@sysType", MySqlDbType.VarChar, 200),
                new MySqlParameter("@chgeUserInfo", MySqlDbType.VarChar, 100),
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                new MySqlParameter("@SysID", MySqlDbType.Int32)};
            parameters[0].Value = model.sysType;
            parameters[1].Value = model.chgeUserInfo;
            parameters[2].Value = model.ParkID;
            parameters[3].Value = model.SysID;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 按ParkID更新一条数据
        /// </summary>
        public bool UpdateByParkID(SysShow model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update SysShow set sysType=@sysType,chgeUserInfo=@chgeUserInfo ");
            // Every row with this ParkID is updated, not just one, and ParkID itself stays
            // unchanged. The result is false when the park has no SysShow row yet; ADD is the
            // method that creates one.
            strSql.Append("where ParkID=@ParkID");
            MySqlParameter[] parameters = {
                new MySqlParameter("@sysType", MySqlDbType.VarChar, 200),
                new MySqlParameter("@chgeUserInfo", MySqlDbType.VarChar, 100),
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.sysType;
            parameters[1].Value = model.chgeUserInfo;
            parameters[2].Value = model.ParkID;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 获得第一条记录的对象实体
        /// </summary>
        public SysShow GetModel()
        {
            StringBuilder strSql = new StringBuilder();
            // With several rows, the smallest SysID wins: for SysIDs 3 and 8 this returns row 3.
            strSql.Append("select SysID,sysType,chgeUserInfo,ParkID from SysShow order by SysID limit 1");
            return DataRowToModel(DbHelperMySQL.Query(strSql.ToString()));
        }

        /// <summary>
        /// 根据ParkID获得一个对象实体
        /// </summary>
        public SysShow GetModelByParkID(string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select SysID,sysType,chgeUserInfo,ParkID from SysShow ");
            // Sorting by SysID before limit 1 makes the pick repeatable when a park has more than
            // one row.
            strSql.Append("where ParkID=@ParkID order by SysID limit 1");
            MySqlParameter[] parameters = {
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = ParkID;
            return DataRowToModel(DbHelperMySQL.Query(strSql.ToString(), parameters));
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select SysID,sysType,chgeUserInfo,ParkID from SysShow order by SysID");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 添加一条记录
        /// </summary>
        public int ADD(SysShow model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into SysShow(sysType,chgeUserInfo,ParkID) ");
            strSql.Append("values (@sysType,@chgeUserInfo,@ParkID)");
            MySqlParameter[] parameters = {
                new MySqlParameter("@sysType", MySqlDbType.VarChar, 200),
                new MySqlParameter("@chgeUserInfo", MySqlDbType.VarChar, 100),
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.sysType;
            parameters[1].Value = model.chgeUserInfo;
            parameters[2].Value = model.ParkID;
            // Returns the helper's raw count, not the new SysID; one inserted row gives 1.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 查询结果首行转为对象实体，无记录时为null
        /// </summary>
        private SysShow DataRowToModel(DataSet ds)
        {
            // Only the first table is read. An empty result gives null, so callers must check
            // before using the model.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            SysShow model = new SysShow();
            // A NULL SysID prints as an empty string, and int.Parse then throws FormatException.
            // The string columns instead become empty strings when NULL, because DBNull prints as
            // empty.
            model.SysID = int.Parse(row["SysID"].ToString());
            model.sysType = row["sysType"].ToString();
            model.chgeUserInfo = row["chgeUserInfo"].ToString();
            model.ParkID = row["ParkID"].ToString();
            return model;
        }
    }
}
