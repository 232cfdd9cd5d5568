/*
 * Site settings for one car park: its id and name, plus the service addresses it talks to, all
 * kept as strings. ETC_ParkCode and ETC_CertPwd serve the ETC link. Read phone by its summary and
 * not by its name, because it does not hold a phone number.
 */
namespace PMS.Model.sysSetting
{
    /// <summary>
    /// 车场信息 Park
    /// </summary>
    public class Park
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// 中间服务器 IP:端口
        /// </summary>
        public string addr { get; set; }
        /// <summary>
        /// 图片上传 FTP 地址:端口:用户名:密码
        /// </summary>
        public string phone { get; set; }
        public string PMSID { get; set; }
        public string ScanPayUrl { get; set; }
        public string UploadUrl { get; set; }
        public string WxChangeUrl { get; set; }
        public string OnlinePayUrl { get; set; }
        public string UnSenseServer { get; set; }
        public string VIPServer { get; set; }
        public string PhotoUrl { get; set; }
        public string ClientAPIUrl { get; set; }
        public string VideoAPIUrl { get; set; }
        public string ETCUrl { get; set; }
        public string ETC_ParkCode { get; set; }
        public string ETC_CertPwd { get; set; }
    }
}
