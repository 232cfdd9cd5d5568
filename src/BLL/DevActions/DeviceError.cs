/*
 * Holds one device message as a code string and a text, both set once in the constructor and
 * read-only from outside. It also declares the nineteen named messages that every language set
 * must supply, so a caller can pick one set and read each message by name.
 */
namespace PMS.BLL.DevActions
{
    /// <summary>
    /// 设备（通道）提示消息：代码与文字
    /// </summary>
    public class DeviceError
    {
        public string ErrorCode { get; private set; }
        public string ErrorMsg { get; private set; }
        public DeviceError(string ErrorCode, string ErrorMsg)
        {
            this.ErrorCode = ErrorCode;
            this.ErrorMsg = ErrorMsg;
        }
    }

    /// <summary>
    /// 设备提示消息集（按 Settings.LanguageMSGType 选择：1 中文，2 英文，3 西班牙文）
    /// </summary>
    public interface IDeviceError
    {
        /// <summary>
        /// The three language sets number these codes "0" to "18" in declaration order, so a given
        /// code means the same case in every language.
        /// </summary>
        DeviceError MSG_OK { get; }
        DeviceError MSG_IlegalTck { get; }
        DeviceError MSG_No_Enter { get; }
        DeviceError MSG_Stay_OverTime { get; }
        DeviceError MSG_Stay_OverFreeTime { get; }
        DeviceError MSG_Completed_Transaction { get; }
        DeviceError MSG_Not_Exist { get; }
        DeviceError MSG_Canceled { get; }
        DeviceError MSG_Not_Effect { get; }
        DeviceError MSG_Expired { get; }
        DeviceError MSG_Holiday { get; }
        DeviceError MSG_Weekend { get; }
        DeviceError MSG_Swipe_Too_Fast { get; }
        DeviceError MSG_MonthlyCard_Entered { get; }
        DeviceError MSG_Exited { get; }
        DeviceError MSG_PrepaidCard_Entered { get; }
        DeviceError MSG_PrepaidCard_No_Entry { get; }
        DeviceError MSG_PrepaidCard_Not_Enough_Money_To_Entry { get; }
        DeviceError MSG_Not_Enough_Balance { get; }
    }
}
