using System;

namespace PMS.Model.nowParkMsg
{
    /// <summary>
    /// 实时用户出入场记录查询条件（空字符串/空值为不限；cdType：0 全部，1 临时车，2 月租车）
    /// </summary>
    public class UserInOutView
    {
        /// <summary>卡号</summary>
        public string cdId { get; set; }
        /// <summary>车牌号（模糊）</summary>
        public string carNo { get; set; }
        /// <summary>出入口设备地址</summary>
        public string devAdr { get; set; }
        /// <summary>车主姓名（模糊）</summary>
        public string userName { get; set; }
        /// <summary>卡类别：0 全部，1 临时车，2 月租车</summary>
        public int cdType { get; set; }
        /// <summary>入场时间（起）</summary>
        public DateTime? bgnTm { get; set; }
        /// <summary>入场时间（止）</summary>
        public DateTime? endTm { get; set; }
        /// <summary>当前页码（从 1 起）</summary>
        public int PageIndex { get; set; }
        /// <summary>每页条数（0 为不分页）</summary>
        public int PageSize { get; set; }
    }
}
