/*
 * Supplies the Chinese texts for the device message set, reusing the same code string for each
 * case as the English and Spanish sets.
 */
namespace PMS.BLL.DevActions
{
    /// <summary>
    /// 设备提示消息 中文
    /// </summary>
    public class DeviceError_CHS : IDeviceError
    {
        /// <summary>
        /// Each getter is expression-bodied, so every read builds a new DeviceError; two reads are
        /// never the same reference, so compare ErrorCode rather than the objects.
        /// </summary>
        public DeviceError MSG_OK => new DeviceError("0", "成功");
        public DeviceError MSG_IlegalTck => new DeviceError("1", "无效票");
        public DeviceError MSG_No_Enter => new DeviceError("2", "无入场记录");
        public DeviceError MSG_Stay_OverTime => new DeviceError("3", "缴费后超时，请补缴");
        public DeviceError MSG_Stay_OverFreeTime => new DeviceError("4", "超过免费时间，请缴费");
        public DeviceError MSG_Completed_Transaction => new DeviceError("5", "交易已完成");
        public DeviceError MSG_Not_Exist => new DeviceError("6", "卡不存在");
        public DeviceError MSG_Canceled => new DeviceError("7", "卡已注销");
        public DeviceError MSG_Not_Effect => new DeviceError("8", "卡未生效");
        public DeviceError MSG_Expired => new DeviceError("9", "卡已过期");
        public DeviceError MSG_Holiday => new DeviceError("10", "节假日禁止通行");
        public DeviceError MSG_Weekend => new DeviceError("11", "休息日禁止通行");
        public DeviceError MSG_Swipe_Too_Fast => new DeviceError("12", "刷卡过快");
        public DeviceError MSG_MonthlyCard_Entered => new DeviceError("13", "月卡已入场");
        public DeviceError MSG_Exited => new DeviceError("14", "卡已出场");
        public DeviceError MSG_PrepaidCard_Entered => new DeviceError("15", "储值卡已入场");
        public DeviceError MSG_PrepaidCard_No_Entry => new DeviceError("16", "储值卡未入场");
        /// <summary>
        /// Code 17 refuses a prepaid card at entry for low balance; code 18 is the plain
        /// low-balance message, so keep the two distinct when matching codes.
        /// </summary>
        public DeviceError MSG_PrepaidCard_Not_Enough_Money_To_Entry => new DeviceError("17", "余额不足，禁止入场");
        public DeviceError MSG_Not_Enough_Balance => new DeviceError("18", "余额不足");
    }
}
