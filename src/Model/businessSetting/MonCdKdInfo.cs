using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 月卡类型（套餐）MonCdKdInfo
    /// </summary>
    public class MonCdKdInfo
    {
        /// <summary>
        /// 自增编号（月卡的 kd_id）
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 防潜回：0 不启用，-1/大于0 本地防潜回，-2 不限制
        /// </summary>
        public int psbkSta { get; set; }
        /// <summary>
        /// 应缴金额
        /// </summary>
        public float shouldPay { get; set; }
        /// <summary>
        /// 月数
        /// </summary>
        public int months { get; set; }
        /// <summary>
        /// 间隔时间
        /// </summary>
        public int IntervalTm { get; set; }
        /// <summary>
        /// 节假日是否可用
        /// </summary>
        public int feteDaySta { get; set; }
        /// <summary>
        /// 休息日是否可用
        /// </summary>
        public int restDaySta { get; set; }
        /// <summary>
        /// 套餐编号（MK…）
        /// </summary>
        public string MonKdID { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 缴费方式：0 不收费，1/3/5 先进后缴，2 日租，4 先出后缴
        /// </summary>
        public int PaytmType { get; set; }
        /// <summary>
        /// 费率编号
        /// </summary>
        public string RateId { get; set; }
        /// <summary>
        /// 清除标记
        /// </summary>
        public int ClearTag { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime st_tm { get; set; }
        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime ov_tm { get; set; }
        /// <summary>
        /// 车位数
        /// </summary>
        public int Spaces { get; set; }
        /// <summary>
        /// 余额报警金额
        /// </summary>
        public decimal AlarmMon { get; set; }
        /// <summary>
        /// 剩余金额
        /// </summary>
        public decimal LeftMon { get; set; }
        /// <summary>
        /// 累计充值金额
        /// </summary>
        public decimal AllAddMon { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
        /// <summary>
        /// LED 显示内容
        /// </summary>
        public string LEDShow { get; set; }
        /// <summary>
        /// LED 语音内容
        /// </summary>
        public string LEDVoice { get; set; }
    }
}
