using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 优惠券基本信息 CouponBscInfo（本地优惠券类型；由 APP 生成并绑定票号的优惠券也存于此）
    /// </summary>
    public class CouponBscInfo
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 优惠券名称（唯一）
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 发放单位
        /// </summary>
        public string SendCompany { get; set; }
        /// <summary>
        /// 减免金额
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 减免时长（分钟）
        /// </summary>
        public int Time { get; set; }
        /// <summary>
        /// 总时长（分钟，全免券不得为 0）
        /// </summary>
        public int TotalTime { get; set; }
        /// <summary>
        /// 优惠方式：1 全免，2 减免金额，3 减免时长，4 半价（按 rateId 重算），5 折扣
        /// </summary>
        public string Addmsg2 { get; set; }
        /// <summary>
        /// 有效天数（自打印日起）
        /// </summary>
        public int Addmsg3 { get; set; }
        /// <summary>
        /// 折扣率
        /// </summary>
        public string Addmsg4 { get; set; }
        /// <summary>
        /// 每张券可用次数
        /// </summary>
        public string Addmsg5 { get; set; }
        /// <summary>
        /// 费率编号（半价券重算所用）
        /// </summary>
        public int rateId { get; set; }
        /// <summary>
        /// 折扣码（本地优惠券为 "0"）
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 有效开始日期
        /// </summary>
        public DateTime? StartTm { get; set; }
        /// <summary>
        /// 有效截止日期
        /// </summary>
        public DateTime? EndTm { get; set; }
        /// <summary>
        /// 是否全免
        /// </summary>
        public bool IsFreeAll { get; set; }
        /// <summary>
        /// 状态："0" 可用，"1" 已用（APP 优惠券），"nouse" 停用
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 绑定的票号/二维码（APP 优惠券；本地优惠券为空）
        /// </summary>
        public string TckCode { get; set; }
        /// <summary>
        /// 车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
