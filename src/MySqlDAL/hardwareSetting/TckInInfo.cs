/*
 * Writes and lists exit ticket-collection device settings in the TckInInfo table, keyed by the
 * device address devAdr. Update binds the model's fields to named parameters and reports success
 * when at least one row changed. GetListDevAdr reads every device with no filter. Both go through
 * DbHelperMySQL and share no state, so they can be called in any order.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:TckInInfo（出口收票设备设置）
    /// </summary>
    public class TckInInfo : IDAL.hardwareSetting.ITckInInfo
    {
        /// <summary>
        /// 按设备地址更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.TckInInfo model)
        {
            // devAdr is only the match key and is never rewritten. A model whose devAdr matches no
            // row changes nothing, and Update returns false.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update TckInInfo set devName=@devName,ParkID=@ParkID,tckType=@tckType,slipID=@slipID,Status=@Status ");
            strSql.Append("where devAdr=@devAdr");
            MySqlParameter[] parameters = {
                new MySqlParameter("@devName", MySqlDbType.VarChar, 100),
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                new MySqlParameter("@tckType", MySqlDbType.Int32),
                new MySqlParameter("@slipID", MySqlDbType.Int32),
                new MySqlParameter("@Status", MySqlDbType.Int32),
                new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            // Null device names and park IDs are stored as empty strings, not NULL.
            parameters[0].Value = model.devName ?? "";
            parameters[1].Value = model.ParkID ?? "";
            parameters[2].Value = model.tckType;
            parameters[3].Value = model.slipID;
            parameters[4].Value = model.Status;
            parameters[5].Value = model.devAdr;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 获得出口设备列表（按设备地址排序）
        /// </summary>
        public DataSet GetListDevAdr()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select devAdr,devName,ParkID,tckType,slipID,Status from TckInInfo order by devAdr");
            return DbHelperMySQL.Query(strSql.ToString());
        }
    }
}
