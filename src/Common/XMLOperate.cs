/*
 * A property bag of string settings for a third-party platform, with no logic of its own. Every
 * property is null until it is assigned.
 */
namespace Common.XMLOperate
{
    /// <summary>
    /// 第三方平台设置（PushBase.GetSetting_ZH 由车场的 InvoiceInfo 行填写）
    /// </summary>
    public class Setting_ZH
    {
        public string TransportType { get; set; }
        public string park_code { get; set; }
        public string appid { get; set; }
        public string appsecret { get; set; }
        public string url { get; set; }
        public string qr_url { get; set; }
        public string invoice_url { get; set; }
        public string invoice_qr_url { get; set; }
        public string invoice_key { get; set; }
        public string SingaporeUrl { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string ImgPath { get; set; }
    }
}
