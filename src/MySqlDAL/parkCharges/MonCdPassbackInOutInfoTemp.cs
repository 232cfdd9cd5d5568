/*
 * Stores and lists pass-back swipe records of monthly cards in MonCdPassbackInOutInfoTemp: Add
 * inserts one swipe, and the query returns a card's swipes newest first.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：月租车防潜回刷卡记录 MonCdPassbackInOutInfoTemp
    /// </summary>
    public class MonCdPassbackInOutInfoTemp : IDAL.parkCharges.IMonCdPassbackInOutInfoTemp
    {
        public MonCdPassbackInOutInfoTemp()
        { }

        /// <summary>
        /// 增加一条刷卡记录；dealTm 未设置时取当前时间
        /// </summary>
        public bool Add(PMS.Model.parkCharges.MonCdPassbackInOutInfoTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into MonCdPassbackInOutInfoTemp(cdId,serialNum,dealTm,dealDevAdr,userCode)");
            // ifnull(@dealTm,now()) falls back to the database server's current time when the
            // bound dealTm value is null.
            strSql.Append(" values (@cdId,@serialNum,ifnull(@dealTm,now()),@dealDevAdr,@userCode)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", model.cdId ?? ""),
                    new MySqlParameter("@serialNum", model.serialNum ?? ""),
                    DateParameter("@dealTm", model.dealTm),
                    new MySqlParameter("@dealDevAdr", model.dealDevAdr ?? ""),
                    new MySqlParameter("@userCode", model.userCode ?? "")};
            // Returns true when the insert reports at least one affected row.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 该卡的刷卡记录（id、cdId、serialNum、dealTm、dealDevAdr、userCode），按刷卡时间倒序（最近的在前，表名 MonCdPassbackInOutInfoTemp）
        /// </summary>
        public DataTable GetMonCdPassbackInOutInfoTempByCdId(string cdId)
        {
            // id desc orders swipes that share a dealTm by newest insert first.
            DataSet ds = DbHelperMySQL.Query("select * from MonCdPassbackInOutInfoTemp where cdId=@cdId order by dealTm desc,id desc", P("@cdId", cdId ?? ""));
            return Named(ds, "MonCdPassbackInOutInfoTemp").Tables[0];
        }
    }
}
