/*
 * Reads and saves the lane LED display texts in LedDevInfo. Each row holds the in, out, pay and
 * third wording for one display type, optionally scoped to a parking lot. The two list methods
 * filter on showType alone or on showType plus ParkID. Update writes all four texts in a single
 * upsert.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:LedDevInfo（车道LED显示文字）
    /// </summary>
    public class LedDevInfoSqlHandle : IDAL.hardwareSetting.ILedDevInfoSqlHandle
    {
        /// <summary>
        /// 按显示类型获得数据列表
        /// </summary>
        public DataSet GetList(string showType)
        {
            StringBuilder strSql = new StringBuilder();
            // GetList ignores ParkID, so rows for every parking lot with this showType come back
            // together.
            strSql.Append("select id,showType,inWord,outWord,payWord,thirdWord,ParkID from LedDevInfo ");
            strSql.Append("where showType=@showType order by id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@showType", MySqlDbType.VarChar, 20)};
            // A null showType becomes "", which matches only rows stored with an empty showType.
            // It does not remove the filter.
            parameters[0].Value = showType ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 按显示类型与停车场获得数据列表
        /// </summary>
        public DataSet GetListByParkID(string showType, string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,showType,inWord,outWord,payWord,thirdWord,ParkID from LedDevInfo ");
            strSql.Append("where showType=@showType and ParkID=@ParkID order by id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@showType", MySqlDbType.VarChar, 20),
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = showType ?? "";
            // Null ParkID is sent as "", so rows saved by Update with a null ParkID can be found
            // again by passing null or "".
            parameters[1].Value = ParkID ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 保存显示文字：按（显示类型, 停车场）更新，无此记录时新增
        /// </summary>
        public bool Update(string showType, string inWord, string outWord, string payWord, string thirdWord, string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into LedDevInfo(showType,inWord,outWord,payWord,thirdWord,ParkID) ");
            strSql.Append("values (@showType,@inWord,@outWord,@payWord,@thirdWord,@ParkID) ");
            // The update branch runs only when the insert collides with a unique or primary key on
            // LedDevInfo. showType and ParkID are left alone there, and the four texts are
            // overwritten with the new values.
            strSql.Append("on duplicate key update inWord=values(inWord),outWord=values(outWord),payWord=values(payWord),thirdWord=values(thirdWord)");
            MySqlParameter[] parameters = {
                new MySqlParameter("@showType", MySqlDbType.VarChar, 20),
                new MySqlParameter("@inWord", MySqlDbType.VarChar, 200),
                new MySqlParameter("@outWord", MySqlDbType.VarChar, 200),
                new MySqlParameter("@payWord", MySqlDbType.VarChar, 200),
                new MySqlParameter("@thirdWord", MySqlDbType.VarChar, 200),
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            // Every argument is coalesced to "", so no column is written as NULL by this method.
            parameters[0].Value = showType ?? "";
            parameters[1].Value = inWord ?? "";
            parameters[2].Value = outWord ?? "";
            parameters[3].Value = payWord ?? "";
            parameters[4].Value = thirdWord ?? "";
            parameters[5].Value = ParkID ?? "";
            // MySQL counts an inserted row as 1 and a changed duplicate as 2. Whether an unchanged
            // duplicate counts depends on the connection's affected-rows setting.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }
    }
}
