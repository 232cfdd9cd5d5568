using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 缴费记录 AddMonToTmpDealTemp（临时车/月租车每次收费一行）
    /// </summary>
    public class AddMonToTmpDealTemp
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 进出场流水号
        /// </summary>
        public string serialNum { get; set; }

        /// <summary>
        /// 卡号/车牌
        /// </summary>
        public string cd_id { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal? addMonLater { get; set; }

        /// <summary>
        /// 实收金额
        /// </summary>
        public decimal addMonReal { get; set; }

        /// <summary>
        /// 找零
        /// </summary>
        public decimal AddMonChange { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal ptickets { get; set; }

        /// <summary>
        /// 收费员编号
        /// </summary>
        public string addMonUserCode { get; set; }

        /// <summary>
        /// 停车时长（分钟）
        /// </summary>
        public int addMonTm { get; set; }

        /// <summary>
        /// 入场时间
        /// </summary>
        public DateTime AddMsg { get; set; }

        /// <summary>
        /// 缴费终端
        /// </summary>
        public string AddMsg1 { get; set; }

        /// <summary>
        /// 附加信息2
        /// </summary>
        public string AddMsg2 { get; set; }

        /// <summary>
        /// 缴费时间（yyyy-MM-dd HH:mm:ss）
        /// </summary>
        public string AddMsg3 { get; set; }

        /// <summary>
        /// 用户类型：0 临时车，1 票/卡，2 月租车
        /// </summary>
        public string AddMsg4 { get; set; }

        /// <summary>
        /// 二级区域/数据来源
        /// </summary>
        public string AddMsg5 { get; set; }

        /// <summary>
        /// 缴费方式（-1 待缴费）
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 统计标记（费率编号）
        /// </summary>
        public int StatTag { get; set; }

        /// <summary>
        /// 费率编号
        /// </summary>
        public int rateId { get; set; }

        /// <summary>
        /// 收票标记
        /// </summary>
        public string receiveTckTag { get; set; }

        /// <summary>
        /// 所用优惠券（票据）号
        /// </summary>
        public string offLineTckNum { get; set; }

        /// <summary>
        /// 发票号
        /// </summary>
        public string InvoiceNo { get; set; }

        /// <summary>
        /// 缴费时间
        /// </summary>
        public DateTime payTm { get; set; }

        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkId { get; set; }

        /// <summary>
        /// 缴费单号（推送用，不入库）
        /// </summary>
        public string AddMonId { get; set; }
    }
}
