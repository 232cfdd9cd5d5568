/*
 * Supplies the English texts for the device message set, keeping the same code strings as the
 * Chinese and Spanish sets so code-based handling does not depend on language.
 */
namespace PMS.BLL.DevActions
{
    /// <summary>
    /// 设备提示消息 英文
    /// </summary>
    public class DeviceError_EN : IDeviceError
    {
        /// <summary>
        /// A new instance is created on each read, as in the other sets, so nothing is shared
        /// between callers.
        /// </summary>
        public DeviceError MSG_OK => new DeviceError("0", "OK");
        public DeviceError MSG_IlegalTck => new DeviceError("1", "Invalid ticket");
        public DeviceError MSG_No_Enter => new DeviceError("2", "No entry record");
        /// <summary>
        /// Code 3 covers a stay that ran past the time already paid, while code 4 covers a first
        /// stay past the free period; both ask for payment.
        /// </summary>
        public DeviceError MSG_Stay_OverTime => new DeviceError("3", "Overstayed after payment, please pay");
        public DeviceError MSG_Stay_OverFreeTime => new DeviceError("4", "Free time exceeded, please pay");
        public DeviceError MSG_Completed_Transaction => new DeviceError("5", "Transaction completed");
        public DeviceError MSG_Not_Exist => new DeviceError("6", "Card does not exist");
        public DeviceError MSG_Canceled => new DeviceError("7", "Card cancelled");
        public DeviceError MSG_Not_Effect => new DeviceError("8", "Card not yet valid");
        public DeviceError MSG_Expired => new DeviceError("9", "Card expired");
        public DeviceError MSG_Holiday => new DeviceError("10", "No access on holidays");
        public DeviceError MSG_Weekend => new DeviceError("11", "No access on rest days");
        public DeviceError MSG_Swipe_Too_Fast => new DeviceError("12", "Swiped too fast");
        public DeviceError MSG_MonthlyCard_Entered => new DeviceError("13", "Monthly card already in");
        /// <summary>
        /// Codes 13 to 16 report entry or exit state of the card, used when a swipe repeats a
        /// direction already recorded.
        /// </summary>
        public DeviceError MSG_Exited => new DeviceError("14", "Card already out");
        public DeviceError MSG_PrepaidCard_Entered => new DeviceError("15", "Prepaid card already in");
        public DeviceError MSG_PrepaidCard_No_Entry => new DeviceError("16", "Prepaid card not in");
        public DeviceError MSG_PrepaidCard_Not_Enough_Money_To_Entry => new DeviceError("17", "Balance too low to enter");
        public DeviceError MSG_Not_Enough_Balance => new DeviceError("18", "Insufficient balance");
    }
}
