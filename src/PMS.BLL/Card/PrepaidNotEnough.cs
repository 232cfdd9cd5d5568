/*
 * Payload for a prepaid exit refused for low balance: the fee due and the entry time as yyyy-MM-dd
 * HH:mm:ss text.
 */
namespace PMS.BLL.Card
{
    public class PrepaidNotEnough
    {
        public decimal payAmount { get; set; }
        public string inTime { get; set; }

        public PrepaidNotEnough() { }
        public PrepaidNotEnough(decimal payAmount, string inTime)
        {
            this.payAmount = payAmount;
            this.inTime = inTime;
        }
    }
}
