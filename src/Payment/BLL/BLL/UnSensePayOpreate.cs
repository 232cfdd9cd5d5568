/*
 * Handles a reply frame from the unsense-pay server. When the charge was acknowledged and carries
 * a serial number, it passes the frame, its ParkID and that park's name to OpenGateByPayment,
 * which opens the gate.
 */
using global::Common;
using PMS.BLL.Payment;
using PMS.Common;

namespace PMS.BLL
{
    /// <summary>
    /// 无感支付服务器返回处理
    /// </summary>
    public class UnSensePayOpreate
    {
        public static readonly UnSensePayOpreate Instance = new UnSensePayOpreate();

        /// <summary>
        /// 处理无感支付服务器的返回帧 &lt;Msg=Cfm;Verdict=ACK;SerialNum=..;...&gt;：扣款成功（Verdict=ACK）时按云端缴费开闸（OpenGateByPayment）处理，返回是否已处理
        /// </summary>
        public bool ProcessUnSenseReturn(string message)
        {
            ExLog.TransferServerLog("无感支付返回：" + message);
            // A Verdict other than ACK, or an empty SerialNum, leaves the frame unprocessed and
            // returns false.
            if (PaymentBase.GetValue(message, "Verdict") != "ACK" || PaymentBase.GetValue(message, "SerialNum") == "")
            {
                return false;
            }
            string parkId = PaymentBase.GetValue(message, "ParkID");
            return PaymentProcess.OpenGateByPayment(message, parkId, MyVar.GetParkInfo(MyVar.ParkInfoType.PmsName, parkId));
        }
    }
}
