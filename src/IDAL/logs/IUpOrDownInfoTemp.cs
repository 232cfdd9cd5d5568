namespace IDAL.logs
{
    /// <summary>
    /// 接口层 自动收费日志
    /// </summary>
    public interface IUpOrDownInfoTemp
    {
        bool Add(PMS.Model.logs.UpOrDownInfoTemp model);
    }
}
