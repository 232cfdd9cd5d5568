/*
 * Holds only a service Url, settable within its own assembly.
 */
namespace OnlinePay
{
    using Newtonsoft.Json;

    public class OnlinePayService
    {
        public string Url { get; internal set; }
    }
}
