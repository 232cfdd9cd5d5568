using System.Data;

namespace IDAL.ThirdService
{
    /// <summary>
    /// 接口层 推送泊位基础信息
    /// </summary>
    public interface IPushInfo_Parkinglot
    {
        PMS.Model.PushInfo.PushInfo_Parkinglot GetModel(string parkinglotID);
    }

    /// <summary>
    /// 接口层 推送临时车出入场信息
    /// </summary>
    public interface IPushInfo_TmpCdInOutInfoTemp
    {
        PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp GetModel(string serialNum, string parkID);
    }

    /// <summary>
    /// 接口层 推送月租车出入场信息
    /// </summary>
    public interface IPushInfo_MonCdInOutInfoTemp
    {
        PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp GetModel(string serialNum, string parkID);
    }

    /// <summary>
    /// 接口层 待推送数据
    /// </summary>
    public interface IPushInfoDetail_WELRERO
    {
        DataSet GetList(string strWhere, int pushNumber);
        int Delete(PMS.Model.PushInfo.PushInfoDetail detail);
    }

    /// <summary>
    /// 接口层 推送平台
    /// </summary>
    public interface IPushServerInfo
    {
        PMS.Model.PushInfo.PushServerInfo GetModel(string ServerID);
    }
}
