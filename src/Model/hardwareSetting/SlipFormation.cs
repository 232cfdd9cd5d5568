namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 收费小票打印模板（SlipFormation）
    /// </summary>
    public class SlipFormation
    {
        /// <summary>
        /// 模板编号（主键，自增）
        /// </summary>
        public int slipID { get; set; }
        /// <summary>
        /// 模板名称
        /// </summary>
        public string slipName { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public string devType { get; set; }
        /// <summary>
        /// 小票类型：0 临卡，1 月租
        /// </summary>
        public int slipType { get; set; }
        /// <summary>
        /// 抬头1
        /// </summary>
        public string sliptHead1 { get; set; }
        /// <summary>
        /// 抬头2
        /// </summary>
        public string sliptHead2 { get; set; }
        /// <summary>
        /// 票号标题
        /// </summary>
        public string slipTicketNoTitle { get; set; }
        /// <summary>
        /// 入场时间标题
        /// </summary>
        public string slipEntryTmTitle { get; set; }
        /// <summary>
        /// 有效期标题
        /// </summary>
        public string slipExpirationTmTitle { get; set; }
        /// <summary>
        /// 停车时长标题
        /// </summary>
        public string slipStayTmTitle { get; set; }
        /// <summary>
        /// 应付金额标题
        /// </summary>
        public string slipTotalPayTitle { get; set; }
        /// <summary>
        /// 网址标题
        /// </summary>
        public string slipWebSiteTitle { get; set; }
        /// <summary>
        /// 网址内容
        /// </summary>
        public string slipWebSiteContent { get; set; }
        /// <summary>
        /// 附加信息1
        /// </summary>
        public string addMsg1 { get; set; }
        /// <summary>
        /// 附加信息2
        /// </summary>
        public string addMsg2 { get; set; }
        /// <summary>
        /// 附加信息3
        /// </summary>
        public string addMsg3 { get; set; }
        /// <summary>
        /// 提示信息
        /// </summary>
        public string informationContent { get; set; }
        /// <summary>
        /// GST标题
        /// </summary>
        public string Gst { get; set; }
        /// <summary>
        /// 含GST说明
        /// </summary>
        public string InclusiveGST { get; set; }
    }
}
