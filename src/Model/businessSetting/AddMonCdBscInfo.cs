using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 储值卡（增充卡）基本信息 AddMonCdBscInfo
    /// </summary>
    public class AddMonCdBscInfo
    {
        /// <summary>
        /// 卡号（内码，主键）
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 储值卡类型编号（AddMonCdKdInfo.id）
        /// </summary>
        public int cdKdId { get; set; }
        /// <summary>
        /// 卡面号
        /// </summary>
        public string cdNum { get; set; }
        /// <summary>
        /// 持卡人姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 身份证号
        /// </summary>
        public string uIdCdNum { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string phone { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string uAddr { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string carNum { get; set; }
        /// <summary>
        /// 有效期开始
        /// </summary>
        public DateTime st_tm { get; set; }
        /// <summary>
        /// 有效期结束
        /// </summary>
        public DateTime ov_tm { get; set; }
        /// <summary>
        /// 卡状态：in 场内，out 场外
        /// </summary>
        public string cdStatus { get; set; }
        /// <summary>
        /// 累计充值金额
        /// </summary>
        public decimal allAddMon { get; set; }
        /// <summary>
        /// 累计消费金额
        /// </summary>
        public decimal allPayMon { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public decimal leftMon { get; set; }
    }
}
