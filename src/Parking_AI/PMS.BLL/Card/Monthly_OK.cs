/*
 * Payload holding the remaining days of a monthly card as text.
 */
namespace PMS.BLL.Card
{
    public class Monthly_OK
    {
        public string leftDays { get; set; }
        public Monthly_OK() { }
        public Monthly_OK(string paramleftDays)
        {
            leftDays = paramleftDays;
        }
    }
}
