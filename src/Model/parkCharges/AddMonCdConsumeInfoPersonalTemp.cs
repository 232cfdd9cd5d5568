using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 储值卡进出场消费记录 AddMonCdConsumeInfoPersonalTemp（dealTag 0 场内，1 已出场）
    /// </summary>
    public class AddMonCdConsumeInfoPersonalTemp
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 储值卡号
        /// </summary>
        public string cdId { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string serialNum { get; set; }

        /// <summary>
        /// 入场时间
        /// </summary>
        public DateTime inTm { get; set; }

        /// <summary>
        /// 出场时间
        /// </summary>
        public DateTime outTm { get; set; }

        /// <summary>
        /// 入口设备地址
        /// </summary>
        public string inDevAdr { get; set; }

        /// <summary>
        /// 出口设备地址
        /// </summary>
        public string outDevAdr { get; set; }

        /// <summary>
        /// 入场操作员
        /// </summary>
        public string inUserCode { get; set; }

        /// <summary>
        /// 出场操作员
        /// </summary>
        public string outUserCode { get; set; }

        /// <summary>
        /// 交易标记：0 场内，1 已出场
        /// </summary>
        public int dealTag { get; set; }

        /// <summary>
        /// 1 人工收费
        /// </summary>
        public int isPerson { get; set; }

        /// <summary>
        /// 停车时长（分钟）
        /// </summary>
        public int leaveTm { get; set; }

        /// <summary>
        /// 应扣金额
        /// </summary>
        public decimal payMon { get; set; }

        /// <summary>
        /// 实扣金额
        /// </summary>
        public decimal realPay { get; set; }

        /// <summary>
        /// 找零
        /// </summary>
        public decimal oddChange { get; set; }

        /// <summary>
        /// 缴费终端
        /// </summary>
        public string payPcAdr { get; set; }
    }
}
