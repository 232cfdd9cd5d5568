/*
 * Names three card-swipe outcomes: monthly card accepted, prepaid accepted, or prepaid balance too
 * low.
 */
namespace PMS.BLL.Card
{
    /// <summary>
    /// 刷卡附加结果类型
    /// </summary>
    public enum CardAddActionType
    {
        Monthly_OK,
        Prepaid_OK,
        Prepaid_NotEnough
    }
}
