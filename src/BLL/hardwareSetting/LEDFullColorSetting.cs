namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 全彩LED屏参数（YBLED.InitFullColor 与 Send_DynamicStr、Send_ProgramPictures、Send_ProgramTime 使用）
    /// </summary>
    public static class LEDFullColorSetting
    {
        /// <summary>
        /// 屏宽（节目单与图片区的宽）
        /// </summary>
        public static int width = 480;
        /// <summary>
        /// 屏高（节目单与图片区的高）
        /// </summary>
        public static int height = 160;
        /// <summary>
        /// 节目单类型
        /// </summary>
        public static int Type = 0;
        /// <summary>
        /// 动态文字区的宽（两行动态区位于 (294,42) 与 (294,116)）
        /// </summary>
        public static int width1 = 186;
        /// <summary>
        /// 动态文字区的高
        /// </summary>
        public static int height1 = 40;
        /// <summary>
        /// 控制器IP
        /// </summary>
        public static string ip = "127.0.0.1";
        /// <summary>
        /// 控制器端口
        /// </summary>
        public static int port = 5005;
        /// <summary>
        /// 发送节目与更新动态区时传给控制器的字符串（两处传同一值）
        /// </summary>
        public static string str = string.Empty;
        /// <summary>
        /// 全彩屏已初始化（InitFullColor 成功后为 true，车位刷新时同时更新全彩屏动态区）
        /// </summary>
        public static bool BL = false;
    }
}
