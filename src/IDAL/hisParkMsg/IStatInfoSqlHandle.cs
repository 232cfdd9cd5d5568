/*
 * Declares the contract for operating statistics, charge queries and day-end lookups. Most methods
 * take a user name or code and a start/end DateTime range and return a DataTable.
 */
using System;
using System.Data;

namespace IDAL.hisParkMsg
{
    /// <summary>
    /// 接口层 运营统计、收费查询、日结查询
    /// </summary>
    public interface IStatInfoSqlHandle
    {
        DataTable GetDayStatInfo(string uName, DateTime startTm, DateTime endTm);
        DataTable GetDayStatInfo_ZT(string uName, DateTime startTm, DateTime endTm);
        DataTable GetChgeUserInfo(string uName, DateTime startTm, DateTime endTm);
        DataTable GetChgeUserInfoExport(string uName, DateTime startTm, DateTime endTm);
        DataTable GetChgeCouponUserInfo(string uName, DateTime startTm, DateTime endTm);
        /// <summary>
        /// This overload looks up by an integer id instead of a name and range. The argument types
        /// decide which GetChgeCouponUserInfo is called.
        /// </summary>
        DataTable GetChgeCouponUserInfo(int id);
        DataTable GetChgeUserInfo_ZT(string uName, DateTime startTm, DateTime endTm);
        /// <summary>
        /// This is the only method here that pages its results, and it returns a DataSet rather
        /// than a DataTable.
        /// </summary>
        DataSet GetChgeUserInfo_ZZW(string UserCode, DateTime startTm, DateTime endTm, int PageIndex, int PageSize);
        DataTable GetTmpChgeUserInfo_Tao(string uName, DateTime startTm, DateTime endTm);
        DataTable GetPsChargeInfo(string uCode, DateTime tmBgn, DateTime tmEnd);
        DataTable GetPsName();
        PMS.Model.parkCharges.DayTckInfo CityTmpTckGetInfoByID(int DayEndID);
        /// <summary>
        /// The day-end and shift lookups take their time as a string, not a DateTime.
        /// </summary>
        DataTable DayEndGetCouponInfo(string DayEndTime);
        DataTable DayEndGetErrorInfo(string ShiftTime);
    }
}
