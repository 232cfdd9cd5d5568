using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 优惠券交易临时记录 CouponBargainInfoTemp
    /// </summary>
    public class CouponBargainInfoTemp
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 交易流水号
        /// </summary>
        public string serialNum { get; set; }
        /// <summary>
        /// 票号/车牌
        /// </summary>
        public string tckCode { get; set; }
        /// <summary>
        /// 优惠券名称（或券号）
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 包月卡/充值记录编号
        /// </summary>
        public int AddMonId { get; set; }
        /// <summary>
        /// VIP 卡号
        /// </summary>
        public string Vipcardid { get; set; }
        /// <summary>
        /// 优惠券类型编号（-1 为无）
        /// </summary>
        public int CouponId { get; set; }
        /// <summary>
        /// 优惠次数
        /// </summary>
        public int CouponNum { get; set; }
        /// <summary>
        /// 交易时间
        /// </summary>
        public DateTime DealTime { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 总金额
        /// </summary>
        public decimal TotalMoney { get; set; }
        /// <summary>
        /// 统计标志
        /// </summary>
        public int StatTag { get; set; }
        /// <summary>
        /// 附加信息1（操作员编号）
        /// </summary>
        public string AddMsg1 { get; set; }
        /// <summary>
        /// 附加信息2（条件）
        /// </summary>
        public string AddMsg2 { get; set; }
        /// <summary>
        /// 附加信息3（卡类型编号）
        /// </summary>
        public string AddMsg3 { get; set; }
        /// <summary>
        /// 附加信息4（有效日期）
        /// </summary>
        public string AddMsg4 { get; set; }
        /// <summary>
        /// 附加信息5（设备编号）
        /// </summary>
        public string AddMsg5 { get; set; }
        /// <summary>
        /// 处理状态：0 未处理，1 已处理
        /// </summary>
        public int handleSta { get; set; }
    }
}
