/*
 * Passes UnionPay statement saving and daily reconciliation to a MySQL data-access object created
 * per instance.
 */
namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 银联对账单明细与对账
    /// </summary>
    public class UnionPayInfo
    {
        private readonly MySqlDAL.parkCharges.UnionPayInfo dal = new MySqlDAL.parkCharges.UnionPayInfo();

        /// <summary>
        /// 保存一条对账单明细，返回影响行数（已有同一笔时为 0）
        /// </summary>
        public int Add(PMS.Model.parkCharges.UnionpayInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 对账 date（yyyy-MM-dd）当天的银联明细与缴费记录
        /// </summary>
        public bool UnionPayAccount(string date)
        {
            // The date string is passed through unchecked; its format is up to the caller.
            return dal.UnionPayAccount(date);
        }
    }
}
