/*
 * Supplies the English text for each user-action error under the same codes as the Chinese list,
 * so code that checks ErrorCode behaves alike in both languages; it is used when the configured
 * LanguageType is "2". Each getter creates a fresh UserActionsError on every read and each setter
 * discards the assigned value.
 */
namespace PMS.BLL.UserActions
{
    /// <summary> 
    /// 英文错误列表
    /// </summary>
    class UserActionsErrorList_EN : IUserActionsErrorList
    {
        #region 登录异常
        /// <summary>
        /// 用户登录  用户名错误
        /// </summary>
        public UserActionsError LogIn_UserCode_Err
        {
            get
            {
                return new UserActionsError("80001", "This User Code do not exist！");
            }
            // Assigning this property has no effect.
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
                return new UserActionsError("80002", "The Password is not correct！");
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
                return new UserActionsError("80003", "There is no Power Info！");
            }
            // This is LogIn's response when the permission string comes out empty.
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
                return new UserActionsError("90001", "This User Code do not exist！");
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
                return new UserActionsError("90002", "The Password is not correct！");
            }
            set
            {
            }
        }
        #endregion

        #region 获取费率异常
        /// <summary>
        /// Code 15002 lies outside the 80000 and 90000 ranges used for login and logout.
        /// </summary>
        public UserActionsError RateList_No_Rate
        {
            get
            {
                return new UserActionsError("15002", "There is no Rate Info！");
            }
            set
            {
            }
        }
        #endregion
    }
}
