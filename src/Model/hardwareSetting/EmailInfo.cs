namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 邮件设置（EmailInfo）
    /// </summary>
    public class EmailInfo
    {
        /// <summary>
        /// 主键（自增）
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 发件人地址
        /// </summary>
        public string SenderAddress { get; set; }
        /// <summary>
        /// 发件人用户名
        /// </summary>
        public string SenderUserName { get; set; }
        /// <summary>
        /// 发件人密码
        /// </summary>
        public string SenderPwd { get; set; }
        /// <summary>
        /// 收件人地址
        /// </summary>
        public string RecipientAddress { get; set; }
        /// <summary>
        /// 抄送地址
        /// </summary>
        public string CCAddress { get; set; }
        /// <summary>
        /// 邮件主题
        /// </summary>
        public string MailSubject { get; set; }
        /// <summary>
        /// 邮件内容
        /// </summary>
        public string MailContent { get; set; }
        /// <summary>
        /// 附件
        /// </summary>
        public string MailAttachments { get; set; }
    }
}
