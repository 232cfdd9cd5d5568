using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 计次卡基本信息 NumCdBscInfo
    /// </summary>
    public class NumCdBscInfo
    {
        /// <summary>
        /// 卡号（内码，主键）
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 计次卡类型编号（NumCdKdInfo.id）
        /// </summary>
        public int kd_id { get; set; }
        /// <summary>
        /// 卡面号
        /// </summary>
        public string cdCode { get; set; }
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
        /// 最后操作时间
        /// </summary>
        public DateTime lastDoTm { get; set; }
        /// <summary>
        /// 出场状态
        /// </summary>
        public string outStatus { get; set; }
        /// <summary>
        /// 入场状态
        /// </summary>
        public string inStatus { get; set; }
        /// <summary>
        /// 累计充值金额
        /// </summary>
        public decimal allAddMon { get; set; }
        /// <summary>
        /// 剩余次数
        /// </summary>
        public int allNum { get; set; }
    }
}
