using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 卡的进出记录（计次卡进出场、计次卡与月租车内嵌区域进出共用的列）
    /// </summary>
    public class CardInOutRecord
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
        /// 停车时长（分钟）
        /// </summary>
        public int leaveTm { get; set; }
        /// <summary>
        /// 处理标记：0 场内，1 已出场
        /// </summary>
        public int dealTag { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remarks { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
