/*
 * Looks up one push platform's settings by server id through a data-access object obtained from
 * DALFactory.
 */
using PMS.Model.PushInfo;

namespace PMS.BLL.ThirdService
{
    /// <summary>
    /// 业务逻辑类PushServerInfo 在此编写自定义的代码
    /// </summary>
    public class PushServerInfo
    {
        private readonly IDAL.ThirdService.IPushServerInfo dal = DALFactory.DataAccess.PushServerInfo();
        public PushServerInfo()
        { }

        /// <summary>
        /// 获取推送平台信息
        /// </summary>
        public PMS.Model.PushInfo.PushServerInfo GetModel(string ServerID)
        {
            return dal.GetModel(ServerID);
        }
    }
}
