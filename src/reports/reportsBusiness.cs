using PMS.Model.parkCharges;
using System;
using System.Data;

namespace PMS.BLL.reports
{
    /// <summary>
    /// reportsBusiness
    /// </summary>
    public class reportsBusiness
    {
        //引用接口类
        private readonly IDAL.reports.IReportsSqlHandle dal = DALFactory.DataAccess.ReportsSqlHandle();
        /// <summary>
        /// dal is set by the field initializer, once per instance, before this empty body runs.
        /// </summary>
        public reportsBusiness()
        {
        }

        /// <summary>
        /// 车辆状态资料统计
        /// </summary>
        /// <param name="cdCode"></param>
        /// <returns></returns>
        public DataSet GetMonCdUseInfo(string cdCode)
        {
            // cdCode is forwarded without trimming or a null check.
            return dal.GetMonCdUseInfo(cdCode);
        }

        /// <summary>
        /// 月票列表
        /// </summary>
        /// <param name="inDevName"></param>
        /// <returns></returns>
        public DataTable GetParkInnerCars(string inDevName, string LanguageName)
        {
            // Like most query methods here, LanguageName is the last argument and is forwarded
            // unchanged.
            return dal.GetParkInnerCars(inDevName, LanguageName);
        }

        /// <summary>
        /// 在线、历史的 本日收费明细统计
        /// </summary>
        /// <param name="payPcName"></param>
        /// <param name="LanguageName"></param>
        /// <returns></returns>
        public DataTable GetHisDayIncomeDetail(string payPcName, string LanguageName)
        {
            // Shares the argument list of GetHisDayIncomeDetail_ZT, so callers can switch between
            // the two by name.
            return dal.GetHisDayIncomeDetail(payPcName, LanguageName);
        }

        /// <summary>
        /// 中台在线、历史的 本日收费明细统计
        /// </summary>
        /// <param name="payPcName"></param>
        /// <param name="LanguageName"></param>
        /// <returns></returns>
        public DataTable GetHisDayIncomeDetail_ZT(string payPcName, string LanguageName)
        {
            return dal.GetHisDayIncomeDetail_ZT(payPcName, LanguageName);
        }

        /// <summary>
        /// 本日收费明细统计
        /// </summary>
        /// <param name="payPcName"></param>
        /// <returns></returns>
        public DataTable GetTmpDayIncomeDetail(string payPcName, string LanguageName)
        {
            return dal.GetTmpDayIncomeDetail(payPcName, LanguageName);
        }

        /// <summary>
        /// 本日收费明细统计（中台）
        /// </summary>
        /// <param name="payPcName"></param>
        /// <returns></returns>
        public DataTable GetTmpDayIncomeDetail_ZT(string payPcName, string LanguageName)
        {
            return dal.GetTmpDayIncomeDetail_ZT(payPcName, LanguageName);
        }

        /// <summary>
        /// 车辆进出情况统计
        /// </summary>
        /// <returns></returns>
        public DataTable GetHisInOutInfo(string LanguageName)
        {
            return dal.GetHisInOutInfo(LanguageName);
        }

        /// <summary>
        /// 临停未结算统计表
        /// </summary>
        /// <param name="city"></param>
        /// <returns></returns>
        public DataTable GetTmpInOutInfo(string LanguageName)
        {
            return dal.GetTmpInOutInfo(LanguageName);
        }

        /// <summary>
        /// 账单正常合计统计与异常数量统计
        /// </summary>
        /// <param name="UName"></param>
        /// <returns></returns>
        public DataTable GetHisChargeError(string UName, string LanguageName)
        {
            // Argument order is UName, then LanguageName.
            return dal.GetHisChargeError(UName, LanguageName);
        }


        /// <summary>
        /// 中台余额统计
        /// </summary>
        /// <returns></returns>
        public DataTable GetHisChargeError_ZT(string LanguageName)
        {
            return dal.GetHisChargeError_ZT(LanguageName);
        }


        /// <summary>
        /// 收费员强开道闸统计
        /// </summary>
        /// <returns></returns>
        public DataTable GetForceOpenBanisterInfo()
        {
            return dal.GetForceOpenBanisterInfo();
        }

        /// <summary>
        /// 按开通/延期时间、截至时间、月票种类、用户姓名、车辆号牌、操作员、延期时间查询月票
        /// </summary>
        /// <param name="tm_st"></param>
        /// <param name="tm_ov"></param>
        /// <param name="cdCode"></param>
        /// <param name="uName"></param>
        /// <param name="carNo"></param>
        /// <param name="kd_id"></param>
        /// <returns></returns>
        public DataTable GetMonCdBscInfo(DateTime tm_st, DateTime tm_ov, string cdCode, string uName, string carNo, string kd_id, DateTime tmDoTmBgn, DateTime tmDoTmEnd)
        {
            // Two separate date ranges, tm_st to tm_ov and tmDoTmBgn to tmDoTmEnd, are forwarded
            // in that order. Neither is checked for start before end.
            return dal.GetMonCdBscInfo(tm_st, tm_ov, cdCode, uName, carNo, kd_id, tmDoTmBgn, tmDoTmEnd);
        }

        /// <summary>
        /// 按开通/延期时间、截至时间、月票种类、用户姓名、车辆号牌、操作员 查询月票追加停车时间
        /// </summary>
        /// <param name="tm_st"></param>
        /// <param name="tm_ov"></param>
        /// <param name="cdCode"></param>
        /// <param name="uName"></param>
        /// <param name="carNo"></param>
        /// <param name="kd_id"></param>
        /// <returns></returns>
        public DataTable GetAddMonCdBscInfo(DateTime tm_st, DateTime tm_ov, string cdCode, string uName, string carNo, string kd_id)
        {
            // Same arguments as GetMonCdBscInfo without the second date range.
            return dal.GetAddMonCdBscInfo(tm_st, tm_ov, cdCode, uName, carNo, kd_id);
        }

        /// <summary>
        /// 按截至时间、车辆种类、车辆号牌、操作员统计当日剩余入场车数
        /// </summary>
        /// <param name="tm_st"></param>
        /// <param name="tm_ov"></param>
        /// <param name="cdCode"></param>
        /// <param name="uName"></param>
        /// <param name="carNo"></param>
        /// <param name="kd_id"></param>
        /// <returns></returns>
        public DataTable GetNumCdBscInfo(DateTime tm_st, DateTime tm_ov, string cdCode, string uName, string carNo, string kd_id)
        {
            return dal.GetNumCdBscInfo(tm_st, tm_ov, cdCode, uName, carNo, kd_id);
        }



        /// <summary>
        /// 临时卡客户收费统计
        /// </summary>
        /// <param name="provice"></param>
        /// <param name="city"></param>
        /// <returns></returns>
        public DataTable GetTmpCdIncomeStatistics(string province, string city)
        {
            // Both province and city are forwarded as given. No default is applied when either is
            // null.
            return dal.GetTmpCdIncomeStatistics(province, city);
        }

        /// <summary>
        /// 发券优惠统计
        /// </summary>
        /// <param name="LanguageName"></param>
        /// <returns></returns>
        public DataTable GetCouponInfo(string LanguageName)
        {
            return dal.GetCouponInfo(LanguageName);
        }

        /// <summary>
        /// 优惠券使用在线统计
        /// </summary>
        /// <param name="LanguageName"></param>
        /// <returns></returns>
        public DataTable GetCouponTempInfo(string LanguageName)
        {
            return dal.GetCouponTempInfo(LanguageName);
        }

        /// <summary>
        /// 中心在线收费统计
        /// </summary>
        /// <param name="LanguageName"></param>
        /// <returns></returns>
        public DataTable GetTmpCenterIncomeTemp(string LanguageName)
        {
            return dal.GetTmpCenterIncomeTemp(LanguageName);
        }

        /// <summary>
        /// 中心历史收费统计
        /// </summary>
        /// <param name="LanguageName"></param>
        /// <returns></returns>
        public DataTable GetTmpCenterIncomeHis(string LanguageName)
        {
            return dal.GetTmpCenterIncomeHis(LanguageName);
        }
        /// <summary>
        /// 按截至时间统计当日剩余入场车位数
        /// </summary>
        /// <param name="bgnTm"></param>
        /// <param name="endTm"></param>
        /// <returns></returns>
        public DataTable GetParkNum(DateTime bgnTm, DateTime endTm)
        {
            return dal.GetParkNum(bgnTm, endTm);
        }

        /// <summary>
        /// 会员车辆缴费统计(在线)
        /// </summary>
        /// <returns></returns>
        public DataTable GetVIPIncomeTemp(string payPcName, string cdId, string userName, int tag)
        {
            // tag is forwarded without a range check. The His variant takes the identical argument
            // list.
            return dal.GetVIPIncomeTemp(payPcName, cdId, userName, tag);
        }

        /// <summary>
        /// 会员车辆缴费统计（历史）
        /// </summary>
        /// <returns></returns>
        public DataTable GetVIPIncomeHis(string payPcName, string cdId, string userName, int tag)
        {
            return dal.GetVIPIncomeHis(payPcName, cdId, userName, tag);
        }


        /// <summary>
        /// 获取一条城市临停记录信息
        /// </summary>
        /// <returns></returns>
        public DayTckInfo CityTmpTckGetInfo()
        {
            // The returned model comes straight from the data layer. No fallback object is created
            // here.
            return dal.CityTmpTckGetInfo();
        }


        /// <summary>
        /// 添加一条城市临停记录
        /// </summary>
        /// <returns></returns>
        public bool AddCityTmp(DayTckInfo model)
        {
            // The bool result is the data layer's. No exception handling here, so failures reach
            // the caller as thrown.
            return dal.AddCityTmp(model);
        }

        /// <summary>
        /// 月票进出明细统计表
        /// </summary>
        /// <param name="uCode"></param>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <param name="carNo"></param>
        /// <returns></returns>
        public DataTable TmpCdInOutInforYear(string uCode, DateTime stTm, DateTime edTm, string carNo, string CdKdName)
        {
            return dal.TmpCdInOutInforYear(uCode, stTm, edTm, carNo, CdKdName);
        }

        /// <summary>
        /// 未缴费车辆明细
        /// </summary>
        /// <param name="acs_data"></param>
        /// <param name="acs_type"></param>
        /// <param name="uCode"></param>
        /// <param name="carNo"></param>
        /// <returns></returns>
        public DataTable TmpCdInOutInforTemp(DateTime stTm, DateTime edTm, string uCode, string carNo, int flag, string CdKdName)
        {
            // flag is forwarded unchecked. The argument order differs from TmpCdInOutInforYear,
            // which puts uCode first.
            return dal.TmpCdInOutInforTemp(stTm, edTm, uCode, carNo, flag, CdKdName);
        }

        /// <summary>
        /// 历史车辆缴费明细统计
        /// </summary>
        /// <param name="uCode"></param>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <param name="carNo"></param>
        /// <returns></returns>
        public DataTable TmpCdInOutInforHis(DateTime stTm, DateTime edTm, string uCode, string carNo, int flag, string CdKdName, string statCode, DateTime statstTm, DateTime statedTm)
        {
            // stTm/edTm and statstTm/statedTm are two independent ranges. statCode goes before the
            // second range.
            return dal.TmpCdInOutInforHis(stTm, edTm, uCode, carNo, flag, CdKdName, statCode, statstTm, statedTm);
        }

        /// <summary>
        /// 优惠使用在线明细统计
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <param name="uCode"></param>
        /// <param name="carNo"></param>
        /// <returns></returns>
        public DataTable CouponInfoReportTemp(DateTime stTm, DateTime edTm, string uCode, string coup, string cardnum, string cdid)
        {
            return dal.CouponInfoReportTemp(stTm, edTm, uCode, coup,cardnum,cdid);
        }

        /// <summary>
        /// 优惠使用历史明细统计
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <param name="uCode"></param>
        /// <param name="carNo"></param>
        /// <returns></returns>
        public DataTable CouponInfoReportHis(DateTime stTm, DateTime edTm, string uCode, string coup, string cardnum, string cdid)
        {
            return dal.CouponInfoReportHis(stTm, edTm, uCode, coup, cardnum, cdid); ;
        }

        /// <summary>
        /// 临时表转历史表
        /// </summary>
        /// <param name="PayUcode"></param>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <param name="uCode"></param>
        /// <param name="carNo"></param>
        /// <param name="flag"></param>
        /// <param name="CdKdName"></param>
        /// <returns></returns>
        public bool AccountTempToHis(string PayUcode, DateTime stTm, DateTime edTm, string uCode, string carNo, int flag, string CdKdName)
        {
            // After PayUcode, the arguments match TmpCdInOutInforTemp one for one. Keep the two
            // signatures in step.
            return dal.AccountTempToHis(PayUcode, stTm, edTm, uCode, carNo, flag, CdKdName);
        }

        /// <summary>
        /// 开户充值统计
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <param name="coup"></param>
        /// <returns></returns>
        public DataTable GetMonthlyCardRecharge(string cdId, string Cashier, DateTime stTm, DateTime edTm)
        {
            // The dates come last here, after cdId and Cashier, unlike most methods in this class.
            return dal.GetMonthlyCardRecharge(cdId, Cashier, stTm, edTm);
        }

        /// <summary>
        /// 收入停车收入统计
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataTable GetParkIncome(DateTime stTm, DateTime edTm)
        {
            return dal.GetParkIncome(stTm, edTm);
        }

        /// <summary>
        /// 出勤/停车/红冲统计(按天统计)
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataTable GetParkDaliyIncome(DateTime stTm, DateTime edTm)
        {
            return dal.GetParkDaliyIncome(stTm, edTm);
        }

        /// <summary>
        /// 工作人员发卡加钱/减钱统计(硬币)
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataTable GetAddCoinReport(DateTime stTm, DateTime edTm, string ucode, string payname)
        {
            // The coin and cash methods, current and His, share the order stTm, edTm, ucode,
            // payname.
            return dal.GetAddCoinReport(stTm, edTm, ucode, payname);
        }

        /// <summary>
        /// 工作人员发卡加钱/减钱统计(纸币)
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataTable GetAddCashReport(DateTime stTm, DateTime edTm, string ucode, string payname)
        {
            return dal.GetAddCashReport(stTm, edTm, ucode, payname);
        }

        public DataTable GetAddCoinReportHis(DateTime stTm, DateTime edTm, string ucode, string payname)
        {
            return dal.GetAddCoinReportHis(stTm, edTm, ucode, payname);
        }

        public DataTable GetAddCashReportHis(DateTime stTm, DateTime edTm, string ucode, string payname)
        {
            return dal.GetAddCashReportHis(stTm, edTm, ucode, payname);
        }

        /// <summary>
        /// 发卡人工操作金额统计表（管理人员清钱）
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <param name="cd"></param>
        /// <param name="payname"></param>
        /// <returns></returns>
        public DataTable GetClearCashReport(DateTime stTm, DateTime edTm, string ucode, string payname)
        {
            // The clear-cash and clear-coin methods use the same four-argument order as the
            // add-coin and add-cash methods.
            return dal.GetClearCashReport(stTm, edTm, ucode, payname);
        }

        public DataTable GetClearCoinReport(DateTime stTm, DateTime edTm, string ucode, string payname)
        {
            return dal.GetClearCoinReport(stTm, edTm, ucode, payname);
        }

        public DataTable GetClearCashReportHis(DateTime stTm, DateTime edTm, string ucode, string payname)
        {
            return dal.GetClearCashReportHis(stTm, edTm, ucode, payname);
        }
        public DataTable GetClearCoinReportHis(DateTime stTm, DateTime edTm, string ucode, string payname)
        {
            return dal.GetClearCoinReportHis(stTm, edTm, ucode, payname);
        }

        /// <summary>
        /// 读写器找零统计表
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <param name="cd"></param>
        /// <param name="payname"></param>
        /// <returns></returns>
        public DataTable GetPaystationChange(string payname)
        {
            // Only payname is taken. There is no time range in this call.
            return dal.GetPaystationChange(payname);
        }

        /// <summary>
        /// 读写器硬币找零累计统计
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <param name="cd"></param>
        /// <param name="payname"></param>
        /// <returns></returns>
        public DataTable GetPaystationReceive(string payname)
        {
            return dal.GetPaystationReceive(payname);
        }

        /// <summary>
        /// 出入报表统计
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataTable Gettdayinfo(DateTime stTm, DateTime edTm)
        {
            return dal.Gettdayinfo(stTm, edTm);
        }
        public DataTable Gettdayinfohis(DateTime stTm, DateTime edTm)
        {
            return dal.Gettdayinfohis(stTm, edTm);
        }

        /// <summary>
        /// 出入明细报表统计
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataSet GetDayDetails(DateTime stTm, DateTime edTm, string cdcode)
        {
            // Returns a DataSet, whereas Gettdayinfo returns a DataTable.
            return dal.GetDayDetails(stTm, edTm, cdcode);
        }

        public DataTable GettdayinfohisAll(DateTime stTm, DateTime edTm)
        {
            return dal.GettdayinfohisAll(stTm, edTm);
        }

        /// <summary>
        /// 出入明细报表统计
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataSet GetDayDetailshis(DateTime stTm, DateTime edTm, string cdcode)
        {
            return dal.GetDayDetailshis(stTm, edTm, cdcode);
        }

        /// <summary>
        /// 出入种类统计表
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>

        public int AddEntranceExit(string dater)
        {
            // dater is a string forwarded without parsing. The int result is returned as the data
            // layer gives it.
            return dal.AddEntranceExit(dater);
        }
        public int AddEntranceExitForce(string dater)
        {
            // Same input as AddEntranceExit, but calls the separate Force member of the data
            // layer.
            return dal.AddEntranceExitForce(dater);
        }

        public bool Exists(string dater)
        {
            // Takes the same dater key as the Add methods, so it can be queried before adding.
            return dal.Exists(dater);
        }


        /// <summary>
        /// 值班员日报表统计
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataSet GetDailyReport(DateTime stTm, DateTime edTm, string ucode)
        {
            return dal.GetDailyReport(stTm, edTm, ucode);
        }

        /// <summary>
        /// 出入种类统计表
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="entranceexit"></param>
        /// <returns></returns>
        public DataSet GetDailyEntranceExitReport(string stTm, int entranceexit)
        {
            // stTm is a string here, not a DateTime as elsewhere. entranceexit is forwarded
            // unchecked.
            return dal.GetDailyEntranceExitReport(stTm, entranceexit);
        }

        /// <summary>
        /// 月票统计表
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public int AddAddmonReport(string dater)
        {
            // dater is forwarded as a string. The int result is passed back unchanged.
            return dal.AddAddmonReport(dater);
        }
        public int AddAddmonDayReport(string dater)
        {
            return dal.AddAddmonDayReport(dater);
        }

        /// <summary>
        /// 按天统计报表
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataSet GetDayTmpcount(DateTime stTm, DateTime edTm, string cdcode, int countstart, int countend)
        {
            // countstart and countend are neither compared nor clamped.
            return dal.GetDayTmpcount(stTm, edTm, cdcode, countstart, countend);
        }

        /// <summary>
        /// 临停状态修改（临停表转入历史表后延时状态变更）
        /// </summary>
        /// <param name="PayAccount"></param>
        /// <param name="PayMon"></param>
        /// <param name="SerialNum"></param>
        /// <returns></returns>        
        public bool updateTmpCdInOutInforTempAcountTag(string PayAccount, decimal PayMon, string SerialNum)
        {
            // PayMon is a decimal forwarded without rounding.
            return dal.updateTmpCdInOutInforTempAcountTag(PayAccount, PayMon, SerialNum);
        }

        /// <summary>
        /// 各类车辆数结算统计表（中台）
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataSet GetETCCheckout(DateTime stTm, DateTime edTm, string cdcode, int checkoutType)
        {
            // checkoutType is forwarded without a range check. The Dragon and Unionpay methods
            // take the identical argument list.
            return dal.GetETCCheckout(stTm, edTm, cdcode, checkoutType);
        }

        /// <summary>
        /// 各类车辆数结算统计表（中台）
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataSet GetDragonCheckout(DateTime stTm, DateTime edTm, string cdcode, int checkoutType)
        {
            return dal.GetDragonCheckout(stTm, edTm, cdcode, checkoutType);
        }

        /// <summary>
        /// 各类车辆数结算统计表（中台）
        /// </summary>
        /// <param name="stTm"></param>
        /// <param name="edTm"></param>
        /// <returns></returns>
        public DataSet GetUnionpayCheckout(DateTime stTm, DateTime edTm, string cdcode, int checkoutType)
        {
            return dal.GetUnionpayCheckout(stTm, edTm, cdcode, checkoutType);
        }

        /// <summary>
        /// 获取UnionPayAccount表信息
        /// </summary>
        /// <returns></returns>
        public DataSet GetUnionPayAccount()
        {
            // No arguments. Whatever the data layer returns is handed back directly.
            return dal.GetUnionPayAccount();
        }

        /// <summary>
        /// 获取UnionPayInfo表信息
        /// </summary>
        /// <returns></returns>
        public DataSet GetUnionPayInfo()
        {
            return dal.GetUnionPayInfo();
        }

        /// <summary>
        /// 考勤信息记录表（速通门）(进出统计)
        /// </summary>
        /// <param name="bgnTm"></param>
        /// <param name="dealTm"></param>
        /// <param name="flag"></param>
        /// <param name="CardType"></param>
        /// <param name="cardNumber"></param>
        /// <returns></returns>
        public DataTable prt_ACSReport(DateTime bgnTm, DateTime dealTm, int flag, int CardType, string cardNumber)
        {
            // flag and CardType are forwarded unchecked. The His variant takes the same arguments
            // in the same order.
            return dal.prt_ACSReport(bgnTm, dealTm, flag, CardType, cardNumber);
        }

        /// <summary>
        /// 考勤信息记录表（速通门）[历史](进出统计)
        /// </summary>
        /// <param name="bgnTm"></param>
        /// <param name="dealTm"></param>
        /// <param name="flag"></param>
        /// <param name="CardType"></param>
        /// <param name="cardNumber"></param>
        /// <returns></returns>
        public DataTable prt_ACSReportHis(DateTime bgnTm, DateTime dealTm, int flag, int CardType, string cardNumber)
        {
            return dal.prt_ACSReportHis(bgnTm, dealTm, flag, CardType, cardNumber);
        }

        /// <summary>
        /// 操作员统计情况统计表(详情)
        /// </summary>
        /// <param name="bgnTm"></param>
        /// <param name="dealTm"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_LCReport(DateTime dealTm, string pcAdr)
        {
            // Takes a single time, dealTm, and no range.
            return dal.prt_LCReport(dealTm, pcAdr);
        }

        /// <summary>
        /// 营业日报表统计（按分钟）(临时卡)
        /// </summary>
        /// <param name="bgnTm"></param>
        /// <param name="dealTm"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_SDReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            // dealTm_less and dealTm_most are forwarded in that order, as in every prt_ method
            // below.
            return dal.prt_SDReport(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 营业日报表统计（按分钟）(临时卡)[历史]
        /// </summary>
        /// <param name="bgnTm"></param>
        /// <param name="dealTm"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_SDReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_SDReportHis(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 微信支付统计表
        /// </summary>
        /// <param name="bgnTm"></param>
        /// <param name="dealTm"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_SRReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_SRReport(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 微信支付统计表（历史）
        /// </summary>
        /// <param name="bgnTm"></param>
        /// <param name="dealTm"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_SRReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_SRReportHis(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 日汇总统计(中台汇总统计表)
        /// </summary>
        /// <param name="dealTm_less"></param>
        /// <param name="dealTm_most"></param>
        /// <param name="chshier"></param>
        /// <returns></returns>
        public DataSet prt_DLCReport(DateTime dealTm_less, DateTime dealTm_most, string chshier, string Lane)
        {
            // Returns a DataSet and takes Lane after chshier. The other prt_ methods return a
            // DataTable and take pcAdr.
            return dal.prt_DLCReport(dealTm_less, dealTm_most, chshier, Lane);
        }

        /// <summary>
        /// 营业日报表统计信息（天）(临时卡)
        /// </summary>
        /// <param name="dealTm_less"></param>
        /// <param name="dealTm_most"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_DSDReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_DSDReport(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 营业日报表统计信息（天）(临时卡)(历史)
        /// </summary>
        /// <param name="dealTm_less"></param>
        /// <param name="dealTm_most"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_DSDReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_DSDReportHis(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 营业日报表统计信息（天）(储值月租卡)
        /// </summary>
        /// <param name="dealTm_less"></param>
        /// <param name="dealTm_most"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_DSEReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_DSEReport(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 营业日报表统计信息（天）(储值月租卡)(历史)
        /// </summary>
        /// <param name="dealTm_less"></param>
        /// <param name="dealTm_most"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_DSEReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_DSEReportHis(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 营业日报表统计信息（天）(出场统计数据)
        /// </summary>
        /// <param name="dealTm_less"></param>
        /// <param name="dealTm_most"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_DSExitReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_DSExitReport(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 营业日报表统计信息（天）(出场统计数据)
        /// </summary>
        /// <param name="dealTm_less"></param>
        /// <param name="dealTm_most"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_DSExitReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_DSExitReportHis(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 营业日报表统计信息（天）(进出场统计数据)
        /// </summary>
        /// <param name="dealTm_less"></param>
        /// <param name="dealTm_most"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_DSEntryexitReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_DSEntryexitReport(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 营业日报表统计信息（天）(进出场统计数据)(历史)
        /// </summary>
        /// <param name="dealTm_less"></param>
        /// <param name="dealTm_most"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable prt_DSEntryexitReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            return dal.prt_DSEntryexitReportHis(dealTm_less, dealTm_most, pcAdr);
        }

        /// <summary>
        /// 发票统计
        /// </summary>
        /// <param name="dealTm_less"></param>
        /// <param name="dealTm_most"></param>
        /// <param name="pcAdr"></param>
        /// <returns></returns>
        public DataTable InvoiceReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            // Same three-argument order as the prt_ daily methods.
            return dal.InvoiceReport(dealTm_less, dealTm_most, pcAdr);
        }
    }
}
