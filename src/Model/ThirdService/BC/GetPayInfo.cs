/*
 * Holds the successful reply of a third-party query for a plate's parking fee. ResultSuc is
 * nested, so callers address it as GetPayInfo.ResultSuc, and by its summary every int amount is in
 * fen and every int duration in minutes.
 */
namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 按车牌查询缴费信息
    /// </summary>
    public class GetPayInfo
    {
        /// <summary>
        /// 查询成功的返回（金额单位：分，时长单位：分钟）
        /// </summary>
        public class ResultSuc
        {
            public string plateId { get; set; }
            public string recordId { get; set; }
            /// <summary>
            /// inTime and getTimes stay as strings, so callers parse them themselves.
            /// </summary>
            public string inTime { get; set; }
            public string getTimes { get; set; }
            public int charge { get; set; }
            public int payCharge { get; set; }
            public int paidTotal { get; set; }
            public int profitChargeTotal { get; set; }
            public int profitTimeTotal { get; set; }
            public int stopTimeTotal { get; set; }
            public int paidfreeTime { get; set; }
            public string memo { get; set; }
        }
    }
}
