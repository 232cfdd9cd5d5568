using System;

namespace PMS.Model.logs
{
    /// <summary>
    /// 自动收费日志 UpOrDownInfoTemp（自动收费设备上线/下线记录）
    /// </summary>
    public class UpOrDownInfoTemp
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 设备地址
        /// </summary>
        public string devAdr { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string devName { get; set; }
        /// <summary>
        /// 1 上线，0 下线
        /// </summary>
        public int upOrDown { get; set; }
        /// <summary>
        /// 发生时间（未设置时取当前时间）
        /// </summary>
        public DateTime? dealTm { get; set; }
        /// <summary>
        /// 说明
        /// </summary>
        public string remark { get; set; }
    }
}
