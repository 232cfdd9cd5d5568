using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 计次卡防潜回刷卡记录 NumCdPassbackInOutInfoTemp
    /// </summary>
    public class NumCdPassbackInOutInfoTemp
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 流水号
        /// </summary>
        public string serialNum { get; set; }
        /// <summary>
        /// 刷卡时间
        /// </summary>
        public DateTime dealTm { get; set; }
        /// <summary>
        /// 刷卡设备地址
        /// </summary>
        public string dealDevAdr { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string userCode { get; set; }
    }
}
