/*
 * Reads and writes PcVideoConnDev rows, each tying a PC address and a video channel code to a
 * device address with an integer state. Add, Update, UpdateState and Delete return true when at
 * least one row was affected; Add and Update store null strings as empty strings. GetList and
 * GetListByGateAdr return DataSets filtered by PC or by device, both left-joined to DevConnDevInfo
 * for the device name.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：PC ↔ 视频通道 ↔ 设备 关联 PcVideoConnDev
    /// </summary>
    public class PcVideoConnDev : IDAL.hardwareSetting.IPcVideoConnDev
    {
        public PcVideoConnDev()
        { }

        /// <summary>
        /// 增加一条数据（状态为1）
        /// </summary>
        public bool Add(string pcAdr, string videoCode, string devAdr)
        {
            StringBuilder strSql = new StringBuilder();
            // New links start with state 1. Update leaves state alone; only UpdateState changes
            // it.
            strSql.Append("insert into PcVideoConnDev(pcAdr,videoCode,devAdr,state) values (@pcAdr,@videoCode,@devAdr,1)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@videoCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = pcAdr ?? "";
            parameters[1].Value = videoCode ?? "";
            parameters[2].Value = devAdr ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public bool Update(int id, string pcAdr, string videoCode, string devAdr)
        {
            StringBuilder strSql = new StringBuilder();
            // Rewrites all three address fields of one row by id. An id with no row affects
            // nothing and returns false.
            strSql.Append("update PcVideoConnDev set pcAdr=@pcAdr,videoCode=@videoCode,devAdr=@devAdr where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@videoCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = pcAdr ?? "";
            parameters[1].Value = videoCode ?? "";
            parameters[2].Value = devAdr ?? "";
            parameters[3].Value = id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 更新某PC下某设备的状态
        /// </summary>
        public bool UpdateState(string pcAdr, string devAdr, int state)
        {
            StringBuilder strSql = new StringBuilder();
            // The match is on PC and device only, so every channel linking that pair gets the new
            // state. For example, P1/D1 rows on channels 1 and 2 both change.
            strSql.Append("update PcVideoConnDev set state=@state where pcAdr=@pcAdr and devAdr=@devAdr");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@state", MySqlDbType.Int32),
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = state;
            // Unlike Add and Update, this method does not replace null addresses with empty
            // strings.
            parameters[1].Value = pcAdr;
            parameters[2].Value = devAdr;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 按 id 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql("delete from PcVideoConnDev where id=@id", parameters) > 0;
        }

        /// <summary>
        /// 获得某PC的关联列表（含设备名称）
        /// </summary>
        public DataSet GetList(string pcAdr)
        {
            StringBuilder strSql = new StringBuilder();
            // The left join keeps links whose device is missing from DevConnDevInfo, with devName
            // as DBNull.
            strSql.Append("select v.id,v.pcAdr,v.videoCode,v.devAdr,v.state,d.devName from PcVideoConnDev v ");
            strSql.Append("left join DevConnDevInfo d on d.devAdr=v.devAdr ");
            strSql.Append("where v.pcAdr=@pcAdr order by v.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = pcAdr;
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获得某闸口设备的摄像机列表（主界面用）
        /// </summary>
        public DataSet GetListByGateAdr(string GateAdr)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select v.id,v.pcAdr,v.videoCode,v.devAdr,v.state,d.devName from PcVideoConnDev v ");
            strSql.Append("left join DevConnDevInfo d on d.devAdr=v.devAdr ");
            // Same projection as GetList but filtered on the device side, so the result lists
            // every PC and channel linked to that gate device.
            strSql.Append("where v.devAdr=@devAdr order by v.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = GateAdr;
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }
    }
}
