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
        /// 语言名称：LanguageType 为 "2" 时 "en"，否则 "zh-CN"
        /// </summary>
        public static string languageName;
    }
}
