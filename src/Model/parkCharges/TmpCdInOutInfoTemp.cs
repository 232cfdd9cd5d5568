using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 临时车进出场记录 TmpCdInOutInfoTemp（dealTag 0 场内，1 已出场；也用于按临时车格式读写月租车记录）
    /// </summary>
    public class TmpCdInOutInfoTemp
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 卡号/票号/车牌
        /// </summary>
        public string cd_id { get; set; }

        /// <summary>
        /// 进出场流水号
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
        /// 缴费后最迟离场时间
        /// </summary>
        public DateTime deadline { get; set; }

        /// <summary>
        /// 入口设备地址
        /// </summary>
        public string inDevAdr { get; set; }

        /// <summary>
        /// 出口设备地址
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
        /// 入场图片
        /// </summary>
        public string inPic { get; set; }

        /// <summary>
        /// 出场图片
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
        /// 缴费终端（PC/缴费机地址）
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
        /// 缴费标记：0 未缴费，其他为缴费方式
        /// </summary>
        public int payTag { get; set; }

        /// <summary>
        /// 交易标记：0 场内，1 已出场
        /// </summary>
        public int dealTag { get; set; }

        /// <summary>
        /// 离线补录标记
        /// </summary>
        public int offInsert { get; set; }

        /// <summary>
        /// 费率编号
        /// </summary>
        public int rateId { get; set; }

        /// <summary>
        /// 离线票标记
        /// </summary>
        public int is_offLine { get; set; }

        /// <summary>
        /// 系统标记（1 使用了票据）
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
        /// 其他（优惠时长等）
        /// </summary>
        public decimal other { get; set; }

        /// <summary>
        /// 离线票号/票据（优惠券）号
        /// </summary>
        public string offLineTckNum { get; set; }

        /// <summary>
        /// 电话（包期标记）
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
        public string parkId { get; set; }

        /// <summary>
        /// 以下为推送用（不入库）：云端上传地址、在线优惠金额、空车位数、总车位数、车牌颜色
        /// </summary>
        public string UploadDownURL { get; set; }
        public decimal discost { get; set; }
        public int freeCount { get; set; }
        public int maxNum { get; set; }
        public int depositTag { get; set; }
    }
}
