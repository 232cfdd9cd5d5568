using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 月租车基本信息 MonCdBscInfo（一行一张月卡/一个车牌；orderId 为该行的订单号，一车多位的其他车牌挂在同一 orderId 下）
    /// </summary>
    public class MonCdBscInfo
    {
        /// <summary>
        /// 卡号（通常为车牌）
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 卡面编号
        /// </summary>
        public string cdCode { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string carNum { get; set; }
        /// <summary>
        /// 用户姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string phone { get; set; }
        /// <summary>
        /// 住址
        /// </summary>
        public string uAddr { get; set; }
        /// <summary>
        /// 身份证号
        /// </summary>
        public string uIdCdNum { get; set; }
        /// <summary>
        /// 月卡类型编号（MonCdKdInfo.id）
        /// </summary>
        public int kd_id { get; set; }
        /// <summary>
        /// 月卡类型（套餐）编号
        /// </summary>
        public string MonKdID { get; set; }
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime st_tm { get; set; }
        /// <summary>
        /// 到期日期
        /// </summary>
        public DateTime ov_tm { get; set; }
        /// <summary>
        /// 下载标记：0 待下载到设备，1 已下载
        /// </summary>
        public int devTag { get; set; }
        /// <summary>
        /// 是否启用：1 启用
        /// </summary>
        public int isOpen { get; set; }
        /// <summary>
        /// 最后操作时间
        /// </summary>
        public DateTime lastDoTm { get; set; }
        /// <summary>
        /// 车型
        /// </summary>
        public string carType { get; set; }
        /// <summary>
        /// 车身颜色
        /// </summary>
        public string carColor { get; set; }
        /// <summary>
        /// 附加信息1
        /// </summary>
        public string addMsg1 { get; set; }
        /// <summary>
        /// 附加信息2：一车多位时 "1" 表示车位已满时入场、按临时车收费，"0" 为免费
        /// </summary>
        public string addMsg2 { get; set; }
        /// <summary>
        /// 卡标记
        /// </summary>
        public int cdTag { get; set; }
        /// <summary>
        /// 场内状态：init 未进出，in 在场，out 离场
        /// </summary>
        public string inStatus { get; set; }
        /// <summary>
        /// 车位数（一车多位）
        /// </summary>
        public int Spaces { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
        /// <summary>
        /// 累计充值金额
        /// </summary>
        public float allAddMon { get; set; }
        /// <summary>
        /// 充值操作员
        /// </summary>
        public string addMonUserCode { get; set; }
        /// <summary>
        /// 订单号（该行主键，修改、删除以此为准）
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// 剩余金额
        /// </summary>
        public decimal LeftMon { get; set; }
        /// <summary>
        /// 余额报警金额
        /// </summary>
        public decimal AlarmMon { get; set; }
    }
}
