using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 操作员班组 ATmWork
    /// </summary>
    public class ATmWork
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 班组名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 班组开始时间
        /// </summary>
        public DateTime bgnTm { get; set; }
        /// <summary>
        /// 班组结束时间
        /// </summary>
        public DateTime endTm { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get; set; }
    }
}
