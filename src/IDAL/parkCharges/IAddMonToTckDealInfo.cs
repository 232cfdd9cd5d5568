/*
 * Declares a single Add that writes one AddMonToTckDealInfo model and returns a bool.
 */
namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：车卡收费历史记录 AddMonToTckDealInfo
    /// </summary>
    public interface IAddMonToTckDealInfo
    {
        bool Add(PMS.Model.parkCharges.AddMonToTckDealInfo model);
    }
}
