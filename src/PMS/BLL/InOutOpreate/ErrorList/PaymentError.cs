/*
 * Pairs an error code string with its message; both are set only through the constructor and are
 * read-only to other code.
 */
namespace PMS.BLL.InOutOpreate.ErrorList
{
    public class PaymentError
    {
        public string ErrorCode { get; private set; }
        public string ErrorMsg { get; private set; }
        public PaymentError(string ErrorCode, string ErrorMsg)
        {
            this.ErrorCode = ErrorCode;
            this.ErrorMsg = ErrorMsg;
        }
    }
}
