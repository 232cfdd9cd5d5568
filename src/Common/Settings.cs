namespace PMS.Common
{
    /// <summary>
    /// 程序配置（Settings.xml）
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// 管理接口监听地址
        /// </summary>
        public string ApiUrl { get; set; }

        /// <summary>
        /// 界面语言：1 中文，2 英文
        /// </summary>
        public string LanguageType { get; set; } = "1";

        /// <summary>
        /// 通道设备提示语言：1 中文，2 英文，3 西班牙文
        /// </summary>
        public int LanguageMSGType { get; set; } = 1;

        /// <summary>
        /// 本机（服务器）地址：记入结算记录的结算电脑
        /// </summary>
        public string PcAdr { get; set; } = "127.0.0.1";

        /// <summary>
        /// 银联对账单 FTP 用户名、密码
        /// </summary>
        public string FtpUser { get; set; } = "";
        public string FtpPwd { get; set; } = "";

        /// <summary>
        /// 云平台心跳：注册码、公司编号；IsCloud 为空或 "0" 时心跳带车场编号，否则带公司编号
        /// </summary>
        public string RegisterCode { get; set; } = "";
        public string CompanyID { get; set; } = "";
        public string IsCloud { get; set; }
    }
}
