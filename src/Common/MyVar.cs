using System.Data;

namespace PMS.Common
{
    /// <summary>
    /// 程序启动时加载的全局变量
    /// </summary>
    public class MyVar
    {
        /// <summary>
        /// 程序配置
        /// </summary>
        public static Settings config;

        /// <summary>
        /// 车场信息（Park表）
        /// </summary>
        public static DataTable DtPark;

        /// <summary>
        /// 通讯服务器地址（无车牌识别电脑记录时作为识别电脑地址）
        /// </summary>
        public static string ServerIP;

        /// <summary>
        /// 服务器自动结算（优惠抵扣等）时记入的收费员编号
        /// </summary>
        public static string userCode = "001";

        /// <summary>
        /// 车场参数类别
        /// </summary>
        public enum ParkInfoType
        {
            /// <summary>
            /// 自由离场（功能开关串第 128 位）
            /// </summary>
            freestay_exit
        }

        /// <summary>
        /// 车场参数：开关类参数返回该车场的功能开关串 SysShow.sysType（车场编号为空或该车场无设置时取第一条）
        /// </summary>
        public static string GetParkInfo(ParkInfoType type, string parkId)
        {
            MySqlDAL.sysSetting.SysShowSqlHandle dal = new MySqlDAL.sysSetting.SysShowSqlHandle();
            PMS.Model.sysSetting.SysShow model = string.IsNullOrEmpty(parkId) ? null : dal.GetModelByParkID(parkId);
            if (model == null)
            {
                model = dal.GetModel();
            }
            return model == null ? "" : model.sysType;
        }

        /// <summary>
        /// 语言名称：LanguageType 为 "2" 时 "en"，否则 "zh-CN"
        /// </summary>
        public static string languageName;
    }
}
