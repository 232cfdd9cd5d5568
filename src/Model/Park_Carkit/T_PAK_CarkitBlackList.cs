using System;

namespace PMS.Model.Park_Carkit
{
    /// <summary>
    /// 车辆黑名单/特殊车辆 T_PAK_CarkitBlackList
    /// </summary>
    public class T_PAK_CarkitBlackList
    {
        /// <summary>
        /// 黑名单编号（BI…）
        /// </summary>
        public string BlackID { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string CarkitNo { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkinglotID { get; set; }
        /// <summary>
        /// 限制区域（ParkingAreaID，逗号分隔；空为全部区域）
        /// </summary>
        public string ParkingAreaID { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string OpreateUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime MTime { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 状态：1 有效，0 已移除
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 类型：黑名单时为限制标记（1 禁止进出，2 禁止入场，3 仅临时车可入）；特殊车辆时为优惠方式（1 有效期内通用，2 每日一次）
        /// </summary>
        public string Extend1 { get; set; }
        /// <summary>
        /// 特殊车辆优惠费率（如 "A1"）
        /// </summary>
        public string Extend2 { get; set; }
        /// <summary>
        /// 扩展3
        /// </summary>
        public string Extend3 { get; set; }
        /// <summary>
        /// 有效开始时间
        /// </summary>
        public string begin_Time { get; set; }
        /// <summary>
        /// 有效结束时间
        /// </summary>
        public string end_Time { get; set; }
        /// <summary>
        /// 类别：1 黑名单，2 特殊车辆（残疾车优惠）
        /// </summary>
        public string SpecialClass { get; set; }
        /// <summary>
        /// 当日已使用优惠的关联流水
        /// </summary>
        public string record_id { get; set; }
    }
}
