/*
 * Declares data access for temporary coupon transactions: two add calls, a list by top-up id,
 * update and delete by int id, and a where-clause list.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 优惠券交易临时记录
    /// </summary>
    public interface ICouponBargainInfoTemp
    {
        int AddCoupon(PMS.Model.businessSetting.CouponBargainInfoTemp model);
        int AddTwo(PMS.Model.businessSetting.CouponBargainInfoTemp model);
        DataSet GetListByAddMonId(int addMonId);
        int DeleteById(int id);
        int UpdateById(int id);
        DataSet GetList(string strWhere);
    }
}
