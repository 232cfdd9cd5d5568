/*
 * Works out the free-space count shown on a pay station and returns it as text. First it finds the
 * station's park and the first-level area of the lane device named by ParkingAreaID. It then
 * queries AreaKd1 for that area, or, when there is none, sums all enabled areas of the park.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.PayStation
{
    /// <summary>
    /// 数据访问类：缴费机所在区域的空闲车位数
    /// </summary>
    public class PayStation_ParkingSpaces
    {
        public PayStation_ParkingSpaces()
        { }

        /// <summary>
        /// 获取空闲车位数：缴费机所属车道设备（ParkingAreaID）所在一级区域的 maxCarNum-curCarNum（不小于0）；
        /// 车道设备无区域时为缴费机所在停车场全部启用区域之和；无此缴费机或区域时为空串
        /// </summary>
        public string ParkingSpaces(string id)
        {
            StringBuilder strSql = new StringBuilder();
            // ifnull turns a missing device, or a device without an area, into 0, which selects
            // the park-wide branch below.
            strSql.Append("select p.ParkInfoID,ifnull(d.areaKd1_id,0) as areaKd1_id from PayStation p ");
            strSql.Append("left join DevConnDevInfo d on d.devAdr=p.ParkingAreaID where p.PayStationID=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.VarChar, 50)};
            parameters[0].Value = id ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return "";
            }
            DataRow row = ds.Tables[0].Rows[0];
            object free;
            if (int.Parse(row["areaKd1_id"].ToString()) > 0)
            {
                MySqlParameter[] areaParameters = {
                    new MySqlParameter("@areaId", MySqlDbType.Int32)};
                areaParameters[0].Value = int.Parse(row["areaKd1_id"].ToString());
                // greatest clamps an overfull area: maxCarNum 100 with curCarNum 103 gives 0, not
                // -3. An area id with no AreaKd1 row yields null, which is returned as "".
                free = DbHelperMySQL.GetSingle("select greatest(maxCarNum-curCarNum,0) from AreaKd1 where id=@areaId", areaParameters);
            }
            else
            {
                MySqlParameter[] parkParameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
                parkParameters[0].Value = row["ParkInfoID"].ToString();
                // The outer ifnull gives 0 when the park has no enabled area, so this branch
                // returns "0", never "".
                free = DbHelperMySQL.GetSingle("select ifnull(sum(greatest(maxCarNum-curCarNum,0)),0) from AreaKd1 where Status=1 and ParkID=@ParkID", parkParameters);
            }
            return free == null ? "" : free.ToString();
        }
    }
}
