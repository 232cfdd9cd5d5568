/*
 * Gathers the IBarcode, IPrepaid, ICharge, IMonCard and ICoupon error contracts into one
 * interface.
 */
namespace PMS.BLL.InOutOpreate.ErrorList
{
    interface IPaymentErrorList : IBarcode, IPrepaid, ICharge, IMonCard, ICoupon
    {
    }
}
