namespace MySqlDAL.ThirdService
{
    /// <summary>
    /// 推送停车场管理
    /// </summary>
    internal class PushParkInfo
    {
    }
}
