/*
 * Inserts pass-back swipe records of count cards into NumCdPassbackInOutInfoTemp, with the same
 * columns and defaults as the monthly pass-back table.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：计次卡防潜回刷卡记录 NumCdPassbackInOutInfoTemp
    /// </summary>
    public class NumCdPassbackInOutInfoTempSqlHandle : IDAL.parkCharges.INumCdPassbackInOutInfoTempSqlHandle
    {
        public NumCdPassbackInOutInfoTempSqlHandle()
        { }

        /// <summary>
        /// 增加一条刷卡记录；dealTm 未设置时取当前时间
        /// </summary>
        public bool Add(PMS.Model.parkCharges.NumCdPassbackInOutInfoTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into NumCdPassbackInOutInfoTemp(cdId,serialNum,dealTm,dealDevAdr,userCode)");
            // ifnull(@dealTm,now()) uses the database server's current time when the bound dealTm
            // value is null. Null strings are stored as empty strings instead.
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
    }
}
