namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 缴费机/系统配置（ConfigurationInfo），每次保存新增一行，最新一行为当前配置
    /// </summary>
    public class ConfigurationInfo
    {
        /// <summary>
        /// 主键（自增）
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 操作超时时间（秒）
        /// </summary>
        public int OperatTime { get; set; }
        /// <summary>
        /// LED正常显示内容
        /// </summary>
        public string LedNormal { get; set; }
        /// <summary>
        /// LED维护显示内容
        /// </summary>
        public string LedMaintain { get; set; }
        /// <summary>
        /// 广告内容
        /// </summary>
        public string AdvertisContent { get; set; }
        /// <summary>
        /// 丢票金额
        /// </summary>
        public string LostTicMoney { get; set; }
        /// <summary>
        /// 备用1
        /// </summary>
        public string addmsg1 { get; set; }
        /// <summary>
        /// 备用2
        /// </summary>
        public string addmsg2 { get; set; }
        /// <summary>
        /// 汇率
        /// </summary>
        public string ExchangRate { get; set; }
        /// <summary>
        /// 备用4
        /// </summary>
        public string addmsg4 { get; set; }
        /// <summary>
        /// 备用5
        /// </summary>
        public string addmsg5 { get; set; }
        /// <summary>
        /// 备用6（邮件设置）
        /// </summary>
        public string addmsg6 { get; set; }
        /// <summary>
        /// CashOut01 警示数量
        /// </summary>
        public int CashOut01Warn { get; set; }
        /// <summary>
        /// CashOut05 警示数量
        /// </summary>
        public int CashOut05Warn { get; set; }
        /// <summary>
        /// CashOut02 警示数量
        /// </summary>
        public int CashOut02Warn { get; set; }
        /// <summary>
        /// CashOut1 警示数量
        /// </summary>
        public int CashOut1Warn { get; set; }
        /// <summary>
        /// CashOut5 警示数量
        /// </summary>
        public int CashOut5Warn { get; set; }
        /// <summary>
        /// BillCount 警示数量
        /// </summary>
        public int BillCountWarn { get; set; }
        /// <summary>
        /// CoinInCount 警示数量
        /// </summary>
        public int CoinInCountWarn { get; set; }
        /// <summary>
        /// CashOut01 告警数量
        /// </summary>
        public int CashOut01Alarm { get; set; }
        /// <summary>
        /// CashOut05 告警数量
        /// </summary>
        public int CashOut05Alarm { get; set; }
        /// <summary>
        /// CashOut02 告警数量
        /// </summary>
        public int CashOut02Alarm { get; set; }
        /// <summary>
        /// CashOut1 告警数量
        /// </summary>
        public int CashOut1Alarm { get; set; }
        /// <summary>
        /// CashOut5 告警数量
        /// </summary>
        public int CashOut5Alarm { get; set; }
        /// <summary>
        /// BillCount 告警数量
        /// </summary>
        public int BillCountAlarm { get; set; }
        /// <summary>
        /// CoinInCount 告警数量
        /// </summary>
        public int CoinInCountAlarm { get; set; }
    }
}
