using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 商户充值临时记录 TradeCompanyAddMonTemp
    /// </summary>
    public class TradeCompanyAddMonTemp
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 商户编号（TradeCompany.code）
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal addMon { get; set; }
        /// <summary>
        /// 操作员编号
        /// </summary>
        public string cashierCode { get; set; }
        /// <summary>
        /// 充值时间（未设置时取当前时间）
        /// </summary>
        public DateTime? addTm { get; set; }
    }
}
