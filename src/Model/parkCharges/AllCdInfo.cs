using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 车卡基本信息 AllCdInfo（所有卡/车牌的总表：类别、黑名单标记、场内状态）
    /// </summary>
    public class AllCdInfo
    {
        /// <summary>
        /// 卡号（通常为车牌）
        /// </summary>
        public string cdId { get; set; }
        /// <summary>
        /// 卡类别：1 临时，2 月租，3 储值
        /// </summary>
        public int cdKdTag { get; set; }
        /// <summary>
        /// 卡类型编号
        /// </summary>
        public int kd_id { get; set; }
        /// <summary>
        /// 用户姓名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string carNum { get; set; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
        /// <summary>
        /// 是否启用：1 启用
        /// </summary>
        public int isOpen { get; set; }
        /// <summary>
        /// 黑名单标记：空/0/-1 正常，其余为黑名单限制标记（同 T_PAK_CarkitBlackList.Extend1）
        /// </summary>
        public string isDown { get; set; }
        /// <summary>
        /// 场内状态：init、in、out
        /// </summary>
        public string inStatus { get; set; }
        /// <summary>
        /// 当前所在区域
        /// </summary>
        public string ParkingAreaID { get; set; }
        /// <summary>
        /// 房号（房间卡）
        /// </summary>
        public string RoomNo { get; set; }
        /// <summary>
        /// 入住标记：1 入住，0 已退房
        /// </summary>
        public int isCheck { get; set; }
        /// <summary>
        /// ETC 状态：1 为 ETC 车辆
        /// </summary>
        public string ETCStatus { get; set; }
        /// <summary>
        /// ETC 登记时间
        /// </summary>
        public DateTime? ETCTm { get; set; }
        /// <summary>
        /// 最后操作时间
        /// </summary>
        public DateTime? lastDoTm { get; set; }
    }
}
