namespace PMS.Model.logsManage
{
    /// <summary>
    /// 卡使用日志的操作类别（写入 AddCdUsedLog 的 style）
    /// </summary>
    public enum AlarmMessage
    {
        /// <summary>
        /// 修改月租信息
        /// </summary>
        修改月租信息
    }
}
