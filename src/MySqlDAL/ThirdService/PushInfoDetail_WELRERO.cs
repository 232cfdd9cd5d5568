/*
 * Reads the queue of records waiting to be pushed from PushInfoDetail, oldest first, and removes
 * each one by id once it has been handled.
 */
using System;
using System.Data;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.ThirdService
{
    /// <summary>
    /// 数据访问类：待推送数据 PushInfoDetail
    /// </summary>
    public class PushInfoDetail_WELRERO : IDAL.ThirdService.IPushInfoDetail_WELRERO
    {
        /// <summary>
        /// 按条件取最早插入的前 pushNumber 条（pushNumber&lt;=0 为全部）
        /// </summary>
        public DataSet GetList(string strWhere, int pushNumber)
        {
            // id breaks ties between rows with the same InsertTm, so batches come out in a stable
            // order.
            return DbHelperMySQL.Query("select * from PushInfoDetail" + (string.IsNullOrWhiteSpace(strWhere) ? "" : " where " + strWhere)
                + " order by InsertTm,id" + (pushNumber > 0 ? " limit " + pushNumber : ""));
        }

        /// <summary>
        /// 按 id 删除：1 删除成功，0 不存在，-1 数据库异常
        /// </summary>
        public int Delete(PMS.Model.PushInfo.PushInfoDetail detail)
        {
            try
            {
                // detail.id is read inside the try block, so a null detail also returns -1.
                return DbHelperMySQL.ExecuteSql("delete from PushInfoDetail where id=@id", P("@id", detail.id)) > 0 ? 1 : 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
