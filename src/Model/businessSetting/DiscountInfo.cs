using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 打印的优惠券 DiscountInfo（一张券一行，类型见 CouponBscInfo）
    /// </summary>
    public class DiscountInfo
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 优惠券类型编号（CouponBscInfo.id）
        /// </summary>
        public int? DiscountRateID { get; set; }
        /// <summary>
        /// 券号（唯一）
        /// </summary>
        public string DiscountNumber { get; set; }
        /// <summary>
        /// 打印时间
        /// </summary>
        public DateTime PrintTm { get; set; }
        /// <summary>
        /// 是否已使用：0 未用，1 已用
        /// </summary>
        public int isUsed { get; set; }
        /// <summary>
        /// 最近使用时间
        /// </summary>
        public DateTime? UseTm { get; set; }
        /// <summary>
        /// 使用车牌
        /// </summary>
        public string Plate { get; set; }
        /// <summary>
        /// 时间范围（分钟，UpdateSmTm 设置，ResetSmtm 清零）
        /// </summary>
        public int SmTm { get; set; }
        /// <summary>
        /// 已使用次数
        /// </summary>
        public string AddMsg1 { get; set; }
    }
}
