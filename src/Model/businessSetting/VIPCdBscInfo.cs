using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// VIP 卡基本信息 VIPCdBscInfo
    /// </summary>
    public class VIPCdBscInfo
    {
        /// <summary>
        /// 卡号（内码，主键）
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 卡面号
        /// </summary>
        public string cdCode { get; set; }
        /// <summary>
        /// VIP 卡类型编号（VIPCdKdInfo.id）
        /// </summary>
        public int kd_id { get; set; }
        /// <summary>
        /// 持卡人姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string phone { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string carNum { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public int Integral { get; set; }
        /// <summary>
        /// 有效期开始
        /// </summary>
        public DateTime st_tm { get; set; }
        /// <summary>
        /// 有效期结束
        /// </summary>
        public DateTime ov_tm { get; set; }
        /// <summary>
        /// 卡状态（如 in 场内、out 场外）
        /// </summary>
        public string cdStatus { get; set; }
    }
}
