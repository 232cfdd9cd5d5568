using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 月租车进出场记录 MonCdInOutInfoTemp（dealTag 0 场内，1 已出场）
    /// </summary>
    public class MonCdInOutInfoTemp
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 卡号（通常为车牌）
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 流水号
        /// </summary>
        public string serialNum { get; set; }
        /// <summary>
        /// 入场时间
        /// </summary>
        public DateTime inTm { get; set; }
        /// <summary>
        /// 出场时间
        /// </summary>
        public DateTime outTm { get; set; }
        /// <summary>
        /// 缴费时间
        /// </summary>
        public DateTime payTm { get; set; }
        /// <summary>
        /// 缴费后免费离场截止时间（一车多位时为停止收费时间）
        /// </summary>
        public DateTime deadline { get; set; }
        /// <summary>
        /// 入场设备地址
        /// </summary>
        public string inDevAdr { get; set; }
        /// <summary>
        /// 出场设备地址
        /// </summary>
        public string outDevAdr { get; set; }
        /// <summary>
        /// 入场操作员
        /// </summary>
        public string inUserCode { get; set; }
        /// <summary>
        /// 出场操作员
        /// </summary>
        public string outUserCode { get; set; }
        /// <summary>
        /// 入场照片
        /// </summary>
        public string inPic { get; set; }
        /// <summary>
        /// 出场照片
        /// </summary>
        public string outPic { get; set; }
        /// <summary>
        /// 入场车牌
        /// </summary>
        public string inCarNo { get; set; }
        /// <summary>
        /// 出场车牌
        /// </summary>
        public string outCarNo { get; set; }
        /// <summary>
        /// 缴费电脑/设备地址
        /// </summary>
        public string payPcAdr { get; set; }
        /// <summary>
        /// 收费员编号
        /// </summary>
        public string cashierCode { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remarks { get; set; }
        /// <summary>
        /// 停车时长（分钟）
        /// </summary>
        public int leaveTm { get; set; }
        /// <summary>
        /// 缴费类型标记
        /// </summary>
        public int payTag { get; set; }
        /// <summary>
        /// 处理标记：0 场内，1 已出场
        /// </summary>
        public int dealTag { get; set; }
        /// <summary>
        /// 脱机补录标记：1 脱机插入
        /// </summary>
        public int offInsert { get; set; }
        /// <summary>
        /// 费率编号
        /// </summary>
        public int rateId { get; set; }
        /// <summary>
        /// 脱机标记
        /// </summary>
        public int is_offLine { get; set; }
        /// <summary>
        /// 系统标记
        /// </summary>
        public int sysflag { get; set; }
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal shouldPay { get; set; }
        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal realPay { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal ptickets { get; set; }
        /// <summary>
        /// 其他金额
        /// </summary>
        public decimal other { get; set; }
        /// <summary>
        /// 脱机票号
        /// </summary>
        public string offLineTckNum { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        public string phone { get; set; }
        /// <summary>
        /// 二级区域编号
        /// </summary>
        public string Area2Id { get; set; }
        /// <summary>
        /// 停车场名称
        /// </summary>
        public string parkName { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
