/*
 * Supplies the Chinese text for each user-action error, under codes that the English list repeats:
 * 80001–80003 for login, 90001–90002 for logout and 15002 for an empty rate list. Every getter
 * builds a new UserActionsError on each read, so callers never share an instance.
 */
namespace PMS.BLL.UserActions
{
    ///<summary>
    ///中文错误列表
    ///</summary>
    class UserActionsErrorList_CHS : IUserActionsErrorList
    {

        #region 登录异常
        /// <summary>
        /// 用户登录  用户名错误
        /// </summary>
        public UserActionsError LogIn_UserCode_Err
        {
            get
            {
                return new UserActionsError("80001", "用户名错误！");
            }
            // Ignores the assigned value, so reading the property afterwards still returns the
            // fixed message.
            set
            {
            }
        }
        /// <summary>
        /// 用户登录  密码错误
        /// </summary>
        public UserActionsError LogIn_PWD_Err
        {
            get
            {
                return new UserActionsError("80002", "密码错误！");
            }
            set
            {
            }
        }
        /// <summary>
        /// 用户登录 没有权限信息
        /// </summary>
        public UserActionsError LogIn_No_Pow
        {
            get
            {
                return new UserActionsError("80003", "权限信息为空！");
            }
            set { }
        }

        #endregion

        #region 退出异常
        /// <summary>
        /// 用户退出  用户名错误
        /// </summary>
        public UserActionsError LogOut_UserCode_Err
        {
            get
            {
                return new UserActionsError("90001", "用户名错误！");
            }
            set
            {
            }
        }
        /// <summary>
        /// 用户退出  密码错误
        /// </summary>
        public UserActionsError LogOut_PWD_Err
        {
            get
            {
                return new UserActionsError("90002", "密码错误！");
            }
            set
            {
            }
        }
        #endregion

        #region 获取费率异常
        /// <summary>
        /// Returned by LogInActions.GetRateList when neither rate source yields an entry.
        /// </summary>
        public UserActionsError RateList_No_Rate
        {
            get
            {
                return new UserActionsError("15002", "没有费率信息！");
            }
            set
            {
            }
        }
        #endregion
    }
}
