/*
 * Forwards pay-station registration and unregistration to a per-instance data-access object.
 */
using System.Collections.Generic;

namespace PMS.BLL.PayStation
{
    public class PayStation_Register
    {
        private readonly MySqlDAL.PayStation.PayStation_Register dal = new MySqlDAL.PayStation.PayStation_Register();
        public PayStation_Register()
        { }

        /// <summary>
        /// 收费机注册
        /// </summary>
        /// <param name="serialNo">系列号</param>
        /// <param name="version">软件版本号</param>
        /// <returns></returns>
        public List<string> Register(string serialNo, string version)
        {
            // The list of strings comes back from the data layer unchanged, and this class reads
            // none of its elements.
            return dal.Register(serialNo, version);
        }

        /// <summary>
        /// 收费终端注销
        /// </summary>
        /// <param name="ID">注销设备编号</param>
        public void Unregister(string ID)
        {
            // Nothing is returned, so the caller gets no result to check.
            dal.Unregister(ID);
        }
    }
}
