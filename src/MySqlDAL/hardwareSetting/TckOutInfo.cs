/*
 * Reads and updates entry ticket-issuing device settings in the TckOutInfo table, always keyed or
 * ordered by the device address devAdr. GetModel turns the first matching row into a model, and
 * Update writes a model back by devAdr. The two list methods return raw DataSets, filtered by park
 * and optionally by ticket type. Every select uses the shared Columns list, so a model read by
 * GetModel and rows from the lists carry the same six fields.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:TckOutInfo（入口出票设备设置）
    /// </summary>
    public class TckOutInfo : IDAL.hardwareSetting.ITckOutInfo
    {
        /// <summary>
        /// The column order here is the column order of every returned DataTable. A new column must
        /// also be mapped in GetModel, and bound in Update if it is to be written.
        /// </summary>
        private const string Columns = "devAdr,devName,ParkID,tckType,ticketID,Status";

        /// <summary>
        /// 按设备地址得到一个对象实体，无记录时为null
        /// </summary>
        public PMS.Model.hardwareSetting.TckOutInfo GetModel(string devadr)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from TckOutInfo where devAdr=@devAdr limit 1");
            MySqlParameter[] parameters = {
                new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devadr;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // An unknown devAdr, including null, gives an empty table and a null model, so callers
            // must check for null before use.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.hardwareSetting.TckOutInfo model = new PMS.Model.hardwareSetting.TckOutInfo();
            model.devAdr = row["devAdr"].ToString();
            model.devName = row["devName"].ToString();
            model.ParkID = row["ParkID"].ToString();
            // tckType, ticketID and Status must hold integers. A NULL column becomes an empty
            // string through ToString, and int.Parse rejects that with a FormatException.
            model.tckType = int.Parse(row["tckType"].ToString());
            model.ticketID = int.Parse(row["ticketID"].ToString());
            model.Status = int.Parse(row["Status"].ToString());
            return model;
        }

        /// <summary>
        /// 按设备地址更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.TckOutInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update TckOutInfo set devName=@devName,ParkID=@ParkID,tckType=@tckType,ticketID=@ticketID,Status=@Status ");
            strSql.Append("where devAdr=@devAdr");
            MySqlParameter[] parameters = {
                new MySqlParameter("@devName", MySqlDbType.VarChar, 100),
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                new MySqlParameter("@tckType", MySqlDbType.Int32),
                new MySqlParameter("@ticketID", MySqlDbType.Int32),
                new MySqlParameter("@Status", MySqlDbType.Int32),
                new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = model.devName ?? "";
            parameters[1].Value = model.ParkID ?? "";
            parameters[2].Value = model.tckType;
            parameters[3].Value = model.ticketID;
            parameters[4].Value = model.Status;
            parameters[5].Value = model.devAdr;
            // Returns true only when the update reports at least one affected row. A devAdr that
            // is not in the table gives false and inserts nothing.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 获得入口设备列表（按设备地址排序）
        /// </summary>
        public DataSet GetListDevAdr()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from TckOutInfo order by devAdr");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 按停车场获得入口设备列表；getType 非空时只取该出票方式（tckType）的设备
        /// </summary>
        public DataSet GetListDevAdrByParkID(string getType, string parkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from TckOutInfo where ParkID=@ParkID");
            // With getType empty, every device of the park is returned. With getType "2", only
            // devices with tckType 2 are returned. The @tckType parameter is created either way
            // but is referenced only when this clause is present.
            if (!string.IsNullOrEmpty(getType))
            {
                strSql.Append(" and tckType=@tckType");
            }
            strSql.Append(" order by devAdr");
            MySqlParameter[] parameters = {
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50),
                new MySqlParameter("@tckType", MySqlDbType.VarChar, 20)};
            // A null parkID is bound as an empty string, so it matches devices whose ParkID is
            // empty instead of lifting the park filter.
            parameters[0].Value = parkID ?? "";
            parameters[1].Value = getType ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }
    }
}
