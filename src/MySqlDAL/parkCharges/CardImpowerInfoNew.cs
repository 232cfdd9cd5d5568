/*
 * Extends CardImpowerInfo with a room-number update, a paged list that also reports a total count,
 * and several existence checks. It reuses the inherited From and Cols join and the base table
 * name.
 */
using System;
using System.Data;
using MySqlConnector;
using MySqlDAL.nowParkMsg;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：卡授权记录（新），表 CardImpowerInfo
    /// </summary>
    public class CardImpowerInfoNew : CardImpowerInfo, IDAL.parkCharges.ICardImpowerInfoNew
    {
        /// <summary>
        /// 更新该卡各授权的房号
        /// </summary>
        public void Update(string cdid, string roomno)
        {
            // Every authorization row of the card is changed, not only the latest one.
            DbHelperMySQL.ExecuteSql("update CardImpowerInfo set RoomNo=@r where cdId=@c", new MySqlParameter("@r", roomno ?? ""), new MySqlParameter("@c", cdid ?? ""));
        }

        /// <summary>
        /// 分页授权列表：第 startindex 至 endindex 条（从 1 起），UserCode 空为全部，按授权时间区间；RecordCountIn 为总数
        /// </summary>
        public DataSet GetList(string UserCode, int startindex, int endindex, out int RecordCountIn, DateTime startTime, DateTime endTime)
        {
            // Clamping makes a start below 1 behave as 1, so the offset in the limit clause never
            // goes negative.
            startindex = Math.Max(startindex, 1);
            NowWhere w = new NowWhere().Eq("i.UserCode", UserCode).Range("i.addTm", startTime, endTime);
            // Both statements run as one batch sharing the same where parameters. The page size is
            // clamped at 0, so an endindex below startindex returns no rows. For example,
            // startindex 11 and endindex 20 give limit 10,10.
            DataSet ds = DbHelperMySQL.Query("select " + Cols + " from " + From + w + " order by i.addTm desc,i.id desc limit " + (startindex - 1) + "," + Math.Max(endindex - startindex + 1, 0)
                + ";select count(*) from " + From + w, w.Parameters);
            // The count comes back as the second result table. It is read and then removed so that
            // only the page table is returned.
            RecordCountIn = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            ds.Tables.RemoveAt(1);
            ds.Tables[0].TableName = Table;
            return ds;
        }

        /// <summary>
        /// 该卡最近一条授权的授权类别（无授权为空串）
        /// </summary>
        public string GetOperateType(string carCode)
        {
            PMS.Model.parkCharges.CardImpowerInfo model = GetModel(carCode);
            // Takes impowerTag from the highest-id row returned by the inherited GetModel.
            return model == null ? "" : model.impowerTag;
        }

        /// <summary>
        /// 临时卡是否已发行（TmpCdBscInfo 中有该卡号或卡编号）
        /// </summary>
        public bool IsTempCard(string carCode)
        {
            // The one parameter is compared against both cdId and cdCode.
            return DbHelperMySQL.Exists("select count(1) from TmpCdBscInfo where cdId=@c or cdCode=@c", new MySqlParameter("@c", carCode ?? ""));
        }

        /// <summary>
        /// 该卡是否有授权记录
        /// </summary>
        public bool IsCarContain(string cardcode)
        {
            return DbHelperMySQL.Exists("select count(1) from CardImpowerInfo where cdId=@c", new MySqlParameter("@c", cardcode ?? ""));
        }
    }
}
