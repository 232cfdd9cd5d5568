namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 入场票据打印模板（TicketFormat）
    /// </summary>
    public class TicketFormat
    {
        /// <summary>
        /// 模板编号（主键，自增）
        /// </summary>
        public int ticketID { get; set; }
        /// <summary>
        /// 模板名称
        /// </summary>
        public string ticketName { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public string devType { get; set; }
        /// <summary>
        /// 票据类型：0 普通入场票
        /// </summary>
        public int ticketType { get; set; }
        /// <summary>
        /// 抬头1
        /// </summary>
        public string ticketHead1 { get; set; }
        /// <summary>
        /// 抬头2
        /// </summary>
        public string ticketHead2 { get; set; }
        /// <summary>
        /// 票号标题
        /// </summary>
        public string ticketNoTitle { get; set; }
        /// <summary>
        /// 入场时间标题
        /// </summary>
        public string ticketEntryTmTitle { get; set; }
        /// <summary>
        /// 车牌标题
        /// </summary>
        public string ticketCarNoTitle { get; set; }
        /// <summary>
        /// 提示信息
        /// </summary>
        public string informationContent { get; set; }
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
    }
}
