/*
 * Returns the three rate IDs of the first-level area that a lane device belongs to, reached
 * through the device's AreaKd2 row and its areaKd1_id.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.PayStation
{
    /// <summary>
    /// 数据访问类：缴费机刷卡查费用的费率
    /// </summary>
    public class PayStation_PayByCard
    {
        /// <summary>
        /// 车道设备所在一级区域的费率：列0 普通，列1 节假日，列2 双休日
        /// </summary>
        public DataTable GetRateByInDev(string devAdr)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select a1.nml_rateId,a1.feteDay_rateId,a1.restDay_rateId from DevConnDevInfo d");
            // Inner joins, so a device without a matching second-level or first-level area yields
            // an empty table.
            strSql.Append(" join AreaKd2 a2 on a2.id=d.AreaId join AreaKd1 a1 on a1.id=a2.areaKd1_id where d.devAdr=@devAdr limit 1");
            return DbHelperMySQL.Query(strSql.ToString(), new MySqlParameter("@devAdr", devAdr)).Tables[0];
        }
    }
}
