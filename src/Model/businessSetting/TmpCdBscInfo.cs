using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 临时卡基本信息 TmpCdBscInfo（场内循环使用的临时卡及其出入状态）
    /// </summary>
    public class TmpCdBscInfo
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 卡号（内码，唯一）
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 卡面号
        /// </summary>
        public string cdCode { get; set; }
        /// <summary>
        /// 临时卡类型编号（TmpCdKdInfo.id）
        /// </summary>
        public int kd_id { get; set; }
        /// <summary>
        /// 出入状态：空 未使用/已初始化，in 场内，out 场外
        /// </summary>
        public string cdStatus { get; set; }
        /// <summary>
        /// 最近一次状态变化时间
        /// </summary>
        public DateTime? statusTm { get; set; }
        /// <summary>
        /// 是否启用：1 启用，0 停用
        /// </summary>
        public int isOpen { get; set; }
        /// <summary>
        /// 发卡操作员编号
        /// </summary>
        public string cashierCode { get; set; }
        /// <summary>
        /// 发卡时间
        /// </summary>
        public DateTime? addTm { get; set; }
    }
}
