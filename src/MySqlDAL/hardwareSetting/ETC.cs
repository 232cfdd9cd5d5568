/*
 * Maintains the ETC table, which ties a device address and a managing PC address to a reader IP, a
 * code and a status, and also adds rows to CarParkConsumptionReq. Update behaves like an upsert
 * keyed on the device and PC pair. It tries an update first and inserts only when no row was
 * affected, using Copy to give the second statement new parameter objects. The read methods filter
 * by PC, or by reader IP with an optional code and PC, or they return every row ordered by id.
 */
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.hardwareSetting;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：ETC读写器IP设置 ETC（设备 ↔ 管理PC ↔ 读写器IP）
    /// </summary>
    public class ETC : IDAL.hardwareSetting.IETC
    {
        public ETC()
        { }

        /// <summary>
        /// 修改IP地址：按（devAdr, pcAdr）更新，无记录时新增；返回影响行数
        /// </summary>
        public int Update(ETCModel model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@devIP", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@videoCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@status", MySqlDbType.Int32)};
            parameters[0].Value = model.devAdr ?? "";
            parameters[1].Value = model.pcAdr ?? "";
            parameters[2].Value = model.devIP ?? "";
            parameters[3].Value = model.videoCode ?? "";
            parameters[4].Value = model.status;

            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ETC set devIP=@devIP,videoCode=@videoCode,status=@status ");
            strSql.Append("where devAdr=@devAdr and pcAdr=@pcAdr");
            // If no row is affected, no row was changed for this device and PC pair, so the method
            // goes on to the insert below.
            int rows = DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return rows;
            }
            // The same builder is reused for the insert text once the update has run.
            strSql.Clear();
            strSql.Append("insert into ETC(devAdr,pcAdr,devIP,videoCode,status) ");
            strSql.Append("values (@devAdr,@pcAdr,@devIP,@videoCode,@status)");
            // The insert gets new parameter objects, copied by name and value from those the
            // update used, instead of reusing the same objects.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), Copy(parameters));
        }

        /// <summary>
        /// 删除IP地址，返回影响行数
        /// </summary>
        public int Delete(string devAdr, string PcAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            parameters[1].Value = PcAdr;
            // Both values must match, and the method returns 0 when no such pair exists.
            return DbHelperMySQL.ExecuteSql("delete from ETC where devAdr=@devAdr and pcAdr=@pcAdr", parameters);
        }

        /// <summary>
        /// 按管理PC获得读写器列表
        /// </summary>
        public DataSet GetListIP(string PCAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = PCAdr;
            return DbHelperMySQL.Query("select id,devAdr,pcAdr,devIP,videoCode,status from ETC where pcAdr=@pcAdr order by id", parameters);
        }

        /// <summary>
        /// 获得全部数据
        /// </summary>
        public DataSet GetList()
        {
            return DbHelperMySQL.Query("select id,devAdr,pcAdr,devIP,videoCode,status from ETC order by id");
        }

        /// <summary>
        /// 按读写器IP（及编号、管理PC，空串不限）获得设备地址 devAdr
        /// </summary>
        public DataSet GetDevAdr(string devIP, string VideoCode, string pcAdr)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select devAdr from ETC where devIP=@devIP ");
            // An empty videoCode or pcAdr switches its test off. For example, GetDevAdr(ip, "",
            // "") returns every devAdr stored for that IP, in id order.
            strSql.Append("and (@videoCode='' or videoCode=@videoCode) and (@pcAdr='' or pcAdr=@pcAdr) order by id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devIP", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@videoCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50)};
            // Nulls become empty strings, so they mean no filter. devIP has no wildcard, so an
            // empty devIP matches only rows stored with an empty IP.
            parameters[0].Value = devIP ?? "";
            parameters[1].Value = VideoCode ?? "";
            parameters[2].Value = pcAdr ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 记入ETC停车场消费请求（OBU扣款成功，isUpload=0 未上报）；返回影响行数
        /// </summary>
        public int AddCarParkConsumptionReq(string plateNo, string serialNum, string devAdr, decimal amount)
        {
            // The database sets reqTm with now(), and isUpload starts at 0. These parameters are
            // built from values alone, so their types are inferred from the .NET values, with
            // amount sent as a decimal.
            return DbHelperMySQL.ExecuteSql("insert into CarParkConsumptionReq(plateNo,serialNum,devAdr,amount,reqTm,isUpload) values (@plateNo,@serialNum,@devAdr,@amount,now(),0)",
                new MySqlParameter("@plateNo", plateNo), new MySqlParameter("@serialNum", serialNum), new MySqlParameter("@devAdr", devAdr), new MySqlParameter("@amount", amount));
        }

        private static MySqlParameter[] Copy(MySqlParameter[] parameters)
        {
            // Only the name and value are copied. The type and size set on the originals are not
            // carried over, so each copy's type is inferred from its value.
            MySqlParameter[] copy = new MySqlParameter[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                copy[i] = new MySqlParameter(parameters[i].ParameterName, parameters[i].Value);
            }
            return copy;
        }
    }
}
