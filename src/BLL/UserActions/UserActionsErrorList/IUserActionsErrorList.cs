namespace PMS.BLL.UserActions
{
    /// <summary>
    /// 错误列表接口（中文、英文各一实现）
    /// </summary>
    interface IUserActionsErrorList
    {
        /// <summary>
        /// 用户登录  用户名错误
        /// </summary>
        UserActionsError LogIn_UserCode_Err { get; set; }
        /// <summary>
        /// 用户登录  密码错误
        /// </summary>
        UserActionsError LogIn_PWD_Err { get; set; }
        /// <summary>
        /// 用户登录 没有权限信息
        /// </summary>
        UserActionsError LogIn_No_Pow { get; set; }
        /// <summary>
        /// 用户退出  用户名错误
        /// </summary>
        UserActionsError LogOut_UserCode_Err { get; set; }
        /// <summary>
        /// 用户退出  密码错误
        /// </summary>
        UserActionsError LogOut_PWD_Err { get; set; }
        /// <summary>
        /// 费率列表 没有费率
        /// </summary>
        UserActionsError RateList_No_Rate { get; set; }
    }
}
