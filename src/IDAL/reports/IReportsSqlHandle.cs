/*
 * Declares the general report and statistics queries for income, traffic, cards, coupons, payment
 * stations and printed reports. Most return a DataTable filtered by a time range plus optional
 * user, device or card arguments, and many come as base/His pairs with matching parameters. A few
 * members write instead: AddCityTmp, AccountTempToHis, the date-string inserts, and the
 * account-tag update by serial number.
 */
using System;
using System.Data;
using PMS.Model.parkCharges;

namespace IDAL.reports
{
    /// <summary>
    /// 接口层 报表统计
    /// </summary>
    public interface IReportsSqlHandle
    {
        DataSet GetMonCdUseInfo(string cdCode);
        DataTable GetParkInnerCars(string inDevName, string LanguageName);
        DataTable GetHisDayIncomeDetail(string payPcName, string LanguageName);
        /// <summary>
        /// The _ZT variants differ in arguments from their base as follows.
        /// GetHisDayIncomeDetail_ZT and GetTmpDayIncomeDetail_ZT take the same arguments as their
        /// base, while GetHisChargeError_ZT drops UName.
        /// </summary>
        DataTable GetHisDayIncomeDetail_ZT(string payPcName, string LanguageName);
        DataTable GetTmpDayIncomeDetail(string payPcName, string LanguageName);
        DataTable GetTmpDayIncomeDetail_ZT(string payPcName, string LanguageName);
        DataTable GetHisInOutInfo(string LanguageName);
        DataTable GetTmpInOutInfo(string LanguageName);
        DataTable GetHisChargeError(string UName, string LanguageName);
        DataTable GetHisChargeError_ZT(string LanguageName);
        DataTable GetForceOpenBanisterInfo();
        /// <summary>
        /// Of the three card-info queries, only GetMonCdBscInfo takes the extra DateTime range
        /// tmDoTmBgn to tmDoTmEnd; the other two stop at kd_id.
        /// </summary>
        DataTable GetMonCdBscInfo(DateTime tm_st, DateTime tm_ov, string cdCode, string uName, string carNo, string kd_id, DateTime tmDoTmBgn, DateTime tmDoTmEnd);
        DataTable GetAddMonCdBscInfo(DateTime tm_st, DateTime tm_ov, string cdCode, string uName, string carNo, string kd_id);
        DataTable GetNumCdBscInfo(DateTime tm_st, DateTime tm_ov, string cdCode, string uName, string carNo, string kd_id);
        DataTable GetTmpCdIncomeStatistics(string province, string city);
        DataTable GetCouponInfo(string LanguageName);
        DataTable GetCouponTempInfo(string LanguageName);
        DataTable GetTmpCenterIncomeTemp(string LanguageName);
        DataTable GetTmpCenterIncomeHis(string LanguageName);
        DataTable GetParkNum(DateTime bgnTm, DateTime endTm);
        DataTable GetVIPIncomeTemp(string payPcName, string cdId, string userName, int tag);
        DataTable GetVIPIncomeHis(string payPcName, string cdId, string userName, int tag);
        /// <summary>
        /// CityTmpTckGetInfo reads a DayTckInfo model and AddCityTmp writes one, a model-based pair
        /// among table queries.
        /// </summary>
        DayTckInfo CityTmpTckGetInfo();
        bool AddCityTmp(DayTckInfo model);
        DataTable TmpCdInOutInforYear(string uCode, DateTime stTm, DateTime edTm, string carNo, string CdKdName);
        /// <summary>
        /// TmpCdInOutInforHis takes these same six filters in the same order, then adds statCode
        /// with its own time range. TmpCdInOutInforYear puts uCode first and has no flag.
        /// </summary>
        DataTable TmpCdInOutInforTemp(DateTime stTm, DateTime edTm, string uCode, string carNo, int flag, string CdKdName);
        DataTable TmpCdInOutInforHis(DateTime stTm, DateTime edTm, string uCode, string carNo, int flag, string CdKdName, string statCode, DateTime statstTm, DateTime statedTm);
        DataTable CouponInfoReportTemp(DateTime stTm, DateTime edTm, string uCode, string coup, string cardnum, string cdid);
        DataTable CouponInfoReportHis(DateTime stTm, DateTime edTm, string uCode, string coup, string cardnum, string cdid);
        /// <summary>
        /// Takes TmpCdInOutInforTemp's filters, preceded by PayUcode, and returns a bool instead of
        /// a table.
        /// </summary>
        bool AccountTempToHis(string PayUcode, DateTime stTm, DateTime edTm, string uCode, string carNo, int flag, string CdKdName);
        DataTable GetMonthlyCardRecharge(string cdId, string Cashier, DateTime stTm, DateTime edTm);
        DataTable GetParkIncome(DateTime stTm, DateTime edTm);
        DataTable GetParkDaliyIncome(DateTime stTm, DateTime edTm);
        /// <summary>
        /// The add and clear reports for coin and cash share one four-argument signature, and each
        /// has a His variant.
        /// </summary>
        DataTable GetAddCoinReport(DateTime stTm, DateTime edTm, string ucode, string payname);
        DataTable GetAddCashReport(DateTime stTm, DateTime edTm, string ucode, string payname);
        DataTable GetAddCoinReportHis(DateTime stTm, DateTime edTm, string ucode, string payname);
        DataTable GetAddCashReportHis(DateTime stTm, DateTime edTm, string ucode, string payname);
        DataTable GetClearCashReport(DateTime stTm, DateTime edTm, string ucode, string payname);
        DataTable GetClearCoinReport(DateTime stTm, DateTime edTm, string ucode, string payname);
        DataTable GetClearCashReportHis(DateTime stTm, DateTime edTm, string ucode, string payname);
        DataTable GetClearCoinReportHis(DateTime stTm, DateTime edTm, string ucode, string payname);
        DataTable GetPaystationChange(string payname);
        DataTable GetPaystationReceive(string payname);
        DataTable Gettdayinfo(DateTime stTm, DateTime edTm);
        DataTable Gettdayinfohis(DateTime stTm, DateTime edTm);
        /// <summary>
        /// Unlike the neighbouring day-info queries, which return DataTables by time range only,
        /// the day-detail pair returns DataSets and also takes a card code.
        /// </summary>
        DataSet GetDayDetails(DateTime stTm, DateTime edTm, string cdcode);
        DataTable GettdayinfohisAll(DateTime stTm, DateTime edTm);
        DataSet GetDayDetailshis(DateTime stTm, DateTime edTm, string cdcode);
        /// <summary>
        /// These inserts take the date as a string, dater, and return an int; Exists also takes a
        /// dater string.
        /// </summary>
        int AddEntranceExit(string dater);
        int AddEntranceExitForce(string dater);
        bool Exists(string dater);
        DataSet GetDailyReport(DateTime stTm, DateTime edTm, string ucode);
        /// <summary>
        /// Also takes its date as a string, with an int entranceexit selector.
        /// </summary>
        DataSet GetDailyEntranceExitReport(string stTm, int entranceexit);
        int AddAddmonReport(string dater);
        int AddAddmonDayReport(string dater);
        DataSet GetDayTmpcount(DateTime stTm, DateTime edTm, string cdcode, int countstart, int countend);
        /// <summary>
        /// Targets one SerialNum, passing a pay account and a decimal amount, and returns a bool.
        /// </summary>
        bool updateTmpCdInOutInforTempAcountTag(string PayAccount, decimal PayMon, string SerialNum);
        /// <summary>
        /// The ETC, Dragon and Unionpay checkout queries share one signature, with checkoutType as
        /// an int selector.
        /// </summary>
        DataSet GetETCCheckout(DateTime stTm, DateTime edTm, string cdcode, int checkoutType);
        DataSet GetDragonCheckout(DateTime stTm, DateTime edTm, string cdcode, int checkoutType);
        DataSet GetUnionpayCheckout(DateTime stTm, DateTime edTm, string cdcode, int checkoutType);
        DataSet GetUnionPayAccount();
        DataSet GetUnionPayInfo();
        /// <summary>
        /// Most prt_ queries take a time range and a pcAdr. prt_ACSReport instead takes a flag,
        /// card type and card number, and prt_LCReport takes a single dealTm.
        /// </summary>
        DataTable prt_ACSReport(DateTime bgnTm, DateTime dealTm, int flag, int CardType, string cardNumber);
        DataTable prt_ACSReportHis(DateTime bgnTm, DateTime dealTm, int flag, int CardType, string cardNumber);
        DataTable prt_LCReport(DateTime dealTm, string pcAdr);
        DataTable prt_SDReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable prt_SDReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable prt_SRReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable prt_SRReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        /// <summary>
        /// The only prt_ query returning a DataSet, filtered by cashier and lane instead of a PC
        /// address.
        /// </summary>
        DataSet prt_DLCReport(DateTime dealTm_less, DateTime dealTm_most, string chshier, string Lane);
        DataTable prt_DSDReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable prt_DSDReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable prt_DSEReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable prt_DSEReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable prt_DSExitReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable prt_DSExitReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable prt_DSEntryexitReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable prt_DSEntryexitReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
        DataTable InvoiceReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr);
    }
}
