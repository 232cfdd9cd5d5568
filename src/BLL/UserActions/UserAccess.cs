/*
 * Checks an operator's user code and password against the employee table, then records login and
 * logout events in the log table. LogIn also derives a permission string whose format depends on
 * the device type registered for the machine number. LogOut only writes a log entry carrying the
 * given reason. Both methods return null on success, or otherwise an error from the English or
 * Chinese list chosen by the configuration read when the instance is created.
 */
using System.Data;
using PMS.BLL.userInfoSetting;
using System.Linq;
using PMS.BLL.sysSetting;
using PMS.Common;

namespace PMS.BLL.UserActions
{
    /// <summary>
    /// 用户访问类
    /// </summary>
    public class UserAccess
    {
        /// <summary>
        /// Static, so one handle is shared by all instances; LogIn reads the system type through
        /// it.
        /// </summary>
        private static readonly MySqlDAL.sysSetting.SysShowSqlHandle sysSettingDel = new MySqlDAL.sysSetting.SysShowSqlHandle();
        /// <summary>
        /// 获取系统配置参数
        /// </summary>
        private Settings config = SettingsOperate.GetSettings();

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="decAdr">机器号</param>
        /// <param name="userCode">用户代码</param>
        /// <param name="password">密码</param>
        /// <param name="powerInfo">权限信息</param>
        /// <returns>错误描述</returns>
        public UserActionsError LogIn(string decAdr, string userCode, string password, out string powerInfo)
        {
            powerInfo = "";
            UserActionsError errInfo = null;
            IUserActionsErrorList errList;
            errList = config.LanguageType == "2" ? (IUserActionsErrorList)new UserActionsErrorList_EN() : (IUserActionsErrorList)new UserActionsErrorList_CHS();

            MySqlDAL.userInfoSetting.EmploymentsSqlHandle accoutBll = new MySqlDAL.userInfoSetting.EmploymentsSqlHandle();

            // A null or empty user code fails here without a database call and gives
            // LogIn_UserCode_Err.
            if (!string.IsNullOrEmpty(userCode) && accoutBll.Exists(userCode))
            {
                // Loads the full employee list and takes the first row whose uCode matches
                // exactly; Exists has already confirmed that such a row is present.
                DataRow row = accoutBll.GetList().Tables[0].AsEnumerable().Where(d => d.Field<string>("uCode") == userCode).First();
                // Plain string comparison, so the stored value and the argument must match
                // character for character, case included.
                if (row["uPwd"].ToString() == password)
                {

                    MySqlDAL.hardwareSetting.PcInfo pcBll = new MySqlDAL.hardwareSetting.PcInfo();
                    MySqlDAL.userInfoSetting.EmploymentPowInfo empInfo = new MySqlDAL.userInfoSetting.EmploymentPowInfo();
                    MySqlDAL.logs.LogsSqlHandle logBll = new MySqlDAL.logs.LogsSqlHandle();

                    // For a "PM8" device the permission is the row's isAdmin text. Otherwise it is
                    // dayCash joined to the trimmed system type with "|", e.g. dayCash 1 and
                    // sysType " 2 " give "1|2". That form always contains "|", so only the PM8
                    // path can end up empty.
                    if (pcBll.GetModel(decAdr, "").DevType == "PM8")
                        powerInfo = row["isAdmin"].ToString();
                    else
                        powerInfo = empInfo.GetModel(userCode).dayCash + "|" + sysSettingDel.GetModel().sysType.Trim();
                    if (!string.IsNullOrEmpty(powerInfo))
                    {
                        // The login is logged only after a non-empty permission string is
                        // produced.
                        logBll.AddLoninLog(userCode, "Login System");
                    }
                    else
                    {
                        errInfo = errList.LogIn_No_Pow;
                    }
                }
                else
                {
                    errInfo = errList.LogIn_PWD_Err;
                }
            }
            else
            {
                errInfo = errList.LogIn_UserCode_Err;
            }

            return errInfo;
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="userCode">用户代码</param>
        /// <param name="password">密码</param>
        /// <param name="logoutReason">退出原因</param>
        /// <returns>错误描述</returns>
        public UserActionsError LogOut(string userCode, string password, string logoutReason)
        {
            UserActionsError errInfo = null;
            IUserActionsErrorList errList;
            errList = config.LanguageType == "2" ? (IUserActionsErrorList)new UserActionsErrorList_EN() : (IUserActionsErrorList)new UserActionsErrorList_CHS();

            MySqlDAL.userInfoSetting.EmploymentsSqlHandle emBll = new MySqlDAL.userInfoSetting.EmploymentsSqlHandle();
            if (!string.IsNullOrEmpty(userCode) && emBll.Exists(userCode))
            {
                // Same lookup as LogIn; the logout codes 90001 and 90002 tell these failures apart
                // from login ones.
                DataRow row = emBll.GetList().Tables[0].AsEnumerable().Where(d => d.Field<string>("uCode") == userCode).First();
                if (row["uPwd"].ToString() == password)
                {
                    MySqlDAL.logs.LogsSqlHandle logBll = new MySqlDAL.logs.LogsSqlHandle();
                    // With reason "Shift end" the entry text is "LoginOut:Shift end".
                    logBll.AddLoninLog(userCode, "LoginOut:" + logoutReason);
                }
                else
                {
                    errInfo = errList.LogOut_PWD_Err;
                }
            }
            else
            {
                errInfo = errList.LogOut_UserCode_Err;
            }
            return errInfo;
        }
    }
}
