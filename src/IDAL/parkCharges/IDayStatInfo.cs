/*
 * Declares day-end access: saving a DayStatInfo model, reading the current summary, boolean
 * day-end operations split into tmp, mon, pay and coupon variants, and coupon and error tables.
 */
using System;
using System.Data;
using PMS.Model.parkCharges;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层 日结
    /// </summary>
    public interface IDayStatInfo
    {
        bool Add(DayStatInfo model);
        DayStatInfo DayEndGetInfo();
        bool DayEndOperate();
        bool DayEndOperate_Tmp();
        bool DayEndOperate_Mon();
        bool DayEndOperate_Pay();
        bool DayEndOperate_Coupon();
        DataTable ChangeUserGetCouponInfo(int Flag);
        DataTable DayEndGetErrorInfo_Tao();
    }
}
