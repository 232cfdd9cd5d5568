using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// IC 卡初始化全局设置（表 ICInitInfo，一行）：客户编号、扇区及其密码
    /// </summary>
    public class ICInitInfoBusModel
    {
        /// <summary>
        /// 主键（全局设置为 1）
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 客户编号（写入卡内，识别本系统的卡）
        /// </summary>
        public string cusCode { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        public string cusName { get; set; }
        /// <summary>
        /// 使用的扇区号
        /// </summary>
        public int sectorNum { get; set; }
        /// <summary>
        /// 扇区密码
        /// </summary>
        public string sectorPwd { get; set; }
        /// <summary>
        /// 最后修改时间（由数据层写入）
        /// </summary>
        public DateTime? updTm { get; set; }
    }
}
