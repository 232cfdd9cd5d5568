namespace PMS.BLL.UserActions
{
    /// <summary>
    /// 错误描述
    /// </summary>
    public class UserActionsError
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UserActionsError(string ErrorCode, string ErrorMsg)
        {
            // Both values are fixed here; the private setters keep an error from being altered
            // after it is handed out.
            this.ErrorCode = ErrorCode;
            this.ErrorMsg = ErrorMsg;
        }

        /// <summary>
        /// 错误代码
        /// </summary>
        public string ErrorCode { get; private set; }

        /// <summary>
        /// 错误消息
        /// </summary>
        public string ErrorMsg { get; private set; }
    }
}
