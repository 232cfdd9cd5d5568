/*
 * Supplies the Spanish texts for the device message set, keeping the same code strings as the
 * Chinese and English sets so that switching language changes only the text.
 */
namespace PMS.BLL.DevActions
{
    /// <summary>
    /// 设备提示消息 西班牙文
    /// </summary>
    public class DeviceError_ES : IDeviceError
    {
        /// <summary>
        /// Every property returns a fresh DeviceError per read; because the codes match across
        /// sets, any check on ErrorCode gives the same result whichever language set is chosen.
        /// </summary>
        public DeviceError MSG_OK => new DeviceError("0", "Correcto");
        public DeviceError MSG_IlegalTck => new DeviceError("1", "Ticket no válido");
        public DeviceError MSG_No_Enter => new DeviceError("2", "Sin registro de entrada");
        public DeviceError MSG_Stay_OverTime => new DeviceError("3", "Tiempo excedido tras el pago, pague");
        public DeviceError MSG_Stay_OverFreeTime => new DeviceError("4", "Tiempo libre excedido, pague");
        public DeviceError MSG_Completed_Transaction => new DeviceError("5", "Transacción completada");
        public DeviceError MSG_Not_Exist => new DeviceError("6", "La tarjeta no existe");
        public DeviceError MSG_Canceled => new DeviceError("7", "Tarjeta cancelada");
        public DeviceError MSG_Not_Effect => new DeviceError("8", "Tarjeta aún no válida");
        public DeviceError MSG_Expired => new DeviceError("9", "Tarjeta vencida");
        public DeviceError MSG_Holiday => new DeviceError("10", "Sin acceso en festivos");
        public DeviceError MSG_Weekend => new DeviceError("11", "Sin acceso en días de descanso");
        public DeviceError MSG_Swipe_Too_Fast => new DeviceError("12", "Pase demasiado rápido");
        public DeviceError MSG_MonthlyCard_Entered => new DeviceError("13", "Tarjeta mensual ya dentro");
        public DeviceError MSG_Exited => new DeviceError("14", "Tarjeta ya salió");
        public DeviceError MSG_PrepaidCard_Entered => new DeviceError("15", "Tarjeta prepago ya dentro");
        public DeviceError MSG_PrepaidCard_No_Entry => new DeviceError("16", "Tarjeta prepago sin entrada");
        public DeviceError MSG_PrepaidCard_Not_Enough_Money_To_Entry => new DeviceError("17", "Saldo insuficiente para entrar");
        /// <summary>
        /// Code 18 is the general low-balance text, separate from code 17, which refuses entry on
        /// low balance.
        /// </summary>
        public DeviceError MSG_Not_Enough_Balance => new DeviceError("18", "Saldo insuficiente");
    }
}
