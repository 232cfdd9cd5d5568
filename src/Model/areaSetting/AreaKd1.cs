using System;

namespace PMS.Model.areaSetting
{
    /// <summary>
    /// 一级区域（停车区域）
    /// </summary>
    public class AreaKd1
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 区域名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 云端区域编号
        /// </summary>
        public string ParkingAreaID { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
        /// <summary>
        /// 状态：0 云端删除，1 正常
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 平日费率ID
        /// </summary>
        public string nml_rateId { get; set; }
        /// <summary>
        /// 节假日费率ID
        /// </summary>
        public string feteDay_rateId { get; set; }
        /// <summary>
        /// 周末费率ID
        /// </summary>
        public string restDay_rateId { get; set; }
        /// <summary>
        /// 小票名称
        /// </summary>
        public string SlipName { get; set; }
        /// <summary>
        /// 总车位数
        /// </summary>
        public int maxCarNum { get; set; }
        /// <summary>
        /// 当前在场车辆数
        /// </summary>
        public int curCarNum { get; set; }
        /// <summary>
        /// 临时车最大车位数
        /// </summary>
        public int MaxTempCarNum { get; set; }
        /// <summary>
        /// 当前在场临时车数
        /// </summary>
        public int CurTempCarNum { get; set; }
        /// <summary>
        /// 临时车限制开始时间
        /// </summary>
        public DateTime? StartTm { get; set; }
        /// <summary>
        /// 临时车限制结束时间
        /// </summary>
        public DateTime? EndTm { get; set; }
        /// <summary>
        /// 预警时间
        /// </summary>
        public int WarnTime { get; set; }
        /// <summary>
        /// 满位设置（云端 Extend1）
        /// </summary>
        public int IsFulll { get; set; }
        /// <summary>
        /// 满位时是否仍允许进场（0 限制）
        /// </summary>
        public int Isfull { get; set; }
        /// <summary>
        /// 是否在LED显示车位数
        /// </summary>
        public int IsShowLEDSpaces { get; set; }
        /// <summary>
        /// 超时收费方式
        /// </summary>
        public int TimeOutPayType { get; set; }
        /// <summary>
        /// 免费政策
        /// </summary>
        public string FreeCarRule { get; set; }
        /// <summary>
        /// 语音播报车位数
        /// </summary>
        public int UsableSpace { get; set; }
        /// <summary>
        /// LED显示车位数上限
        /// </summary>
        public int maxCarNumLED { get; set; }
        /// <summary>
        /// LED显示车位数下限
        /// </summary>
        public int minCarNumLED { get; set; }
    }
}
