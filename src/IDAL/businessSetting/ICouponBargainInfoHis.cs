/*
 * Declares data access for coupon transaction history keyed by serial number, with a where-clause
 * list overload and a top/where/order list overload.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 优惠券交易历史记录
    /// </summary>
    public interface ICouponBargainInfoHis
    {
        bool Exists(string serialNum);
        int Add(PMS.Model.businessSetting.CouponBargainInfoHis model);
        bool Update(PMS.Model.businessSetting.CouponBargainInfoHis model);
        bool Delete(string serialNum);
        PMS.Model.businessSetting.CouponBargainInfoHis GetModel(string serialNum);
        DataSet GetList(string strWhere);
        DataSet GetList(int Top, string strWhere, string filedOrder);
    }
}
