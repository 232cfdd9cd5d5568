/*
 * Loads one push-platform record from PushServerInfo by its ServerID, taking the first matching
 * row through First<T> with a parameter built by P.
 */
using static MySqlDAL.parkCharges.RecordsDalHelper;
using static MySqlDAL.parkCharges.HisDal;

namespace MySqlDAL.ThirdService
{
    /// <summary>
    /// 数据访问类：推送平台 PushServerInfo
    /// </summary>
    public class PushServerInfo : IDAL.ThirdService.IPushServerInfo
    {
        public PMS.Model.PushInfo.PushServerInfo GetModel(string ServerID)
        {
            return First<PMS.Model.PushInfo.PushServerInfo>("select * from PushServerInfo where ServerID=@ServerID limit 1", P("@ServerID", ServerID));
        }
    }
}
