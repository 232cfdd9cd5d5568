/*
 * Payload for a paid prepaid exit: the fee charged and the remaining balance, both as decimal
 * text.
 */
namespace PMS.BLL.Card
{
    public class PrepaidOK
    {
        public string payAmount { get; set; }
        public string leftAmount { get; set; }
        public PrepaidOK() { }
        public PrepaidOK(string payAmount, string leftAmount)
        {
            this.payAmount = payAmount;
            this.leftAmount = leftAmount;
        }
    }
}
