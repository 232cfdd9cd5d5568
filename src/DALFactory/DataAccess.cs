/*
 * Maps each data-access interface to a MySqlDAL class, one static method per interface. Every
 * method constructs a new instance, so callers share no state through this class. Callers see only
 * the interface type, so changing the storage classes needs changes here only.
 */
namespace DALFactory
{
    /// <summary>
    /// 数据访问工厂：返回 MySqlDAL 的实现
    /// </summary>
    public sealed class DataAccess
    {
        /// <summary>
        /// The sysSetting pair. Each call returns a new park or SysShow handle typed as its IDAL
        /// interface.
        /// </summary>
        public static IDAL.sysSetting.IParkSqlHandle ParkSqlHandle()
        {
            return new MySqlDAL.sysSetting.ParkSqlHandle();
        }

        public static IDAL.sysSetting.ISysShowSqlHandle SysShowSqlHandle()
        {
            return new MySqlDAL.sysSetting.SysShowSqlHandle();
        }

        /// <summary>
        /// The areaSetting group. AreaKd1, AreaKd2 and AreakdGroup each map to the class of the
        /// same name in MySqlDAL.areaSetting.
        /// </summary>
        public static IDAL.areaSetting.IAreaKd1SqlHandle AreaKd1SqlHandle()
        {
            return new MySqlDAL.areaSetting.AreaKd1SqlHandle();
        }

        public static IDAL.areaSetting.IAreaKd2SqlHandle AreaKd2SqlHandle()
        {
            return new MySqlDAL.areaSetting.AreaKd2SqlHandle();
        }

        public static IDAL.areaSetting.IAreakdGroup AreakdGroup()
        {
            return new MySqlDAL.areaSetting.AreakdGroup();
        }

        /// <summary>
        /// The businessSetting rate and calendar handles start here. The interface and class
        /// namespaces match, IDAL.businessSetting and MySqlDAL.businessSetting.
        /// </summary>
        public static IDAL.businessSetting.IRateInfoList1SqlHandle RateInfoList1SqlHandle()
        {
            return new MySqlDAL.businessSetting.RateInfoList1SqlHandle();
        }

        public static IDAL.businessSetting.IRateInfoList2SqlHandle RateInfoList2SqlHandle()
        {
            return new MySqlDAL.businessSetting.RateInfoList2SqlHandle();
        }

        public static IDAL.businessSetting.ISpecialRateInfoOneSqlHandle SpecialRateInfoOneSqlHandle()
        {
            return new MySqlDAL.businessSetting.SpecialRateInfoOneSqlHandle();
        }

        public static IDAL.businessSetting.ISpecialRateOneConnInfoSqlHandle SpecialRateOneConnInfoSqlHandle()
        {
            return new MySqlDAL.businessSetting.SpecialRateOneConnInfoSqlHandle();
        }

        public static IDAL.businessSetting.IReasonInfo ReasonInfo()
        {
            return new MySqlDAL.businessSetting.ReasonInfo();
        }

        public static IDAL.businessSetting.IRestDayInfoSqlHandle RestDayInfoSqlHandle()
        {
            return new MySqlDAL.businessSetting.RestDayInfoSqlHandle();
        }

        public static IDAL.businessSetting.IFeteDayInfoSqlHandle FeteDayInfoSqlHandle()
        {
            return new MySqlDAL.businessSetting.FeteDayInfoSqlHandle();
        }

        /// <summary>
        /// Unlike its neighbours, this method's name carries a Create prefix. It still just
        /// constructs MySqlDAL.businessSetting.TempDealUserTypeInfo.
        /// </summary>
        public static IDAL.businessSetting.ITempDealUserTypeInfo CreateTempDealUserTypeInfo()
        {
            return new MySqlDAL.businessSetting.TempDealUserTypeInfo();
        }

        /// <summary>
        /// The hardwareSetting group starts here. Each method pairs IDAL.hardwareSetting.X with
        /// MySqlDAL.hardwareSetting.X.
        /// </summary>
        public static IDAL.hardwareSetting.IControlCardSqlHandle ControlCardSqlHandle()
        {
            return new MySqlDAL.hardwareSetting.ControlCardSqlHandle();
        }

        public static IDAL.hardwareSetting.IDevSettingSqlHandle DevSettingSqlHandle()
        {
            return new MySqlDAL.hardwareSetting.DevSettingSqlHandle();
        }

        public static IDAL.hardwareSetting.IDiscountFormat DiscountFormat()
        {
            return new MySqlDAL.hardwareSetting.DiscountFormat();
        }

        public static IDAL.hardwareSetting.IETC ETC()
        {
            return new MySqlDAL.hardwareSetting.ETC();
        }

        public static IDAL.hardwareSetting.ITckInInfo TckInInfo()
        {
            return new MySqlDAL.hardwareSetting.TckInInfo();
        }

        public static IDAL.hardwareSetting.ITckOutInfo TckOutInfo()
        {
            return new MySqlDAL.hardwareSetting.TckOutInfo();
        }

        public static IDAL.hardwareSetting.IPcInfo PcInfo()
        {
            return new MySqlDAL.hardwareSetting.PcInfo();
        }

        public static IDAL.hardwareSetting.IPcPlateIdentify PcPlateIdentify()
        {
            return new MySqlDAL.hardwareSetting.PcPlateIdentify();
        }

        public static IDAL.hardwareSetting.IPcVideoConnDev PcVideoConnDev()
        {
            return new MySqlDAL.hardwareSetting.PcVideoConnDev();
        }

        public static IDAL.hardwareSetting.IChCtrlInfoSqlHandle ChCtrlInfoSqlHandle()
        {
            return new MySqlDAL.hardwareSetting.ChCtrlInfoSqlHandle();
        }

        public static IDAL.hardwareSetting.ICommunicateDevManagerSqlHandle CommunicateDevManagerSqlHandle()
        {
            return new MySqlDAL.hardwareSetting.CommunicateDevManagerSqlHandle();
        }

        /// <summary>
        /// InitTktInfo sits among the hardware methods but belongs to the sysSetting namespaces on
        /// both sides.
        /// </summary>
        public static IDAL.sysSetting.IInitTktInfo InitTktInfo()
        {
            return new MySqlDAL.sysSetting.InitTktInfo();
        }

        /// <summary>
        /// The userInfoSetting group covers employee permissions, roles and park permissions.
        /// </summary>
        public static IDAL.userInfoSetting.IEmploymentPowInfo EmploymentPowInfo()
        {
            return new MySqlDAL.userInfoSetting.EmploymentPowInfo();
        }

        public static IDAL.userInfoSetting.IEmpRoleSqlHandle EmpRoleSqlHandle()
        {
            return new MySqlDAL.userInfoSetting.EmpRoleSqlHandle();
        }

        public static IDAL.userInfoSetting.IParkPmtSqlHandle ParkPmtSqlHandle()
        {
            return new MySqlDAL.userInfoSetting.ParkPmtSqlHandle();
        }

        /// <summary>
        /// The LED and device-link handles continue the hardwareSetting mapping.
        /// </summary>
        public static IDAL.hardwareSetting.ILedDevInfoSqlHandle LedDevInfoSqlHandle()
        {
            return new MySqlDAL.hardwareSetting.LedDevInfoSqlHandle();
        }

        public static IDAL.hardwareSetting.ILEDInfoSqlHandle LEDInfoSqlHandle()
        {
            return new MySqlDAL.hardwareSetting.LEDInfoSqlHandle();
        }

        public static IDAL.hardwareSetting.IDevConnDevInfo DevConnDevInfo()
        {
            return new MySqlDAL.hardwareSetting.DevConnDevInfo();
        }

        public static IDAL.hardwareSetting.IPSPayDetil PSPayDetil()
        {
            return new MySqlDAL.hardwareSetting.PSPayDetil();
        }

        /// <summary>
        /// The only PayStation mapping.
        /// </summary>
        public static IDAL.PayStation.IPayStationOperaSqlHandle PayStationOperaSqlHandle()
        {
            return new MySqlDAL.PayStation.PayStationOperaSqlHandle();
        }

        /// <summary>
        /// The businessSetting handles for recharge, coupons, IC initialisation and plates start
        /// here.
        /// </summary>
        public static IDAL.businessSetting.IATmWorkSqlHandle ATmWorkSqlHandle()
        {
            return new MySqlDAL.businessSetting.ATmWorkSqlHandle();
        }

        public static IDAL.businessSetting.IAddMonCdAddMonInfoTempSqlHandle AddMonCdAddMonInfoTempSqlHandle()
        {
            return new MySqlDAL.businessSetting.AddMonCdAddMonInfoTempSqlHandle();
        }

        public static IDAL.businessSetting.IAddMonCdBscInfoSqlHandle AddMonCdBscInfoSqlHandle()
        {
            return new MySqlDAL.businessSetting.AddMonCdBscInfoSqlHandle();
        }

        public static IDAL.businessSetting.IAddMonCdKdInfoSqlHandle AddMonCdKdInfoSqlHandle()
        {
            return new MySqlDAL.businessSetting.AddMonCdKdInfoSqlHandle();
        }

        public static IDAL.businessSetting.IAddMonCdRateInfo AddMonCdRateInfo()
        {
            return new MySqlDAL.businessSetting.AddMonCdRateInfo();
        }

        public static IDAL.businessSetting.ICouponBargainInfoHis CouponBargainInfoHis()
        {
            return new MySqlDAL.businessSetting.CouponBargainInfoHis();
        }

        public static IDAL.businessSetting.ICouponBargainInfoTemp CouponBargainInfoTemp()
        {
            return new MySqlDAL.businessSetting.CouponBargainInfoTemp();
        }

        public static IDAL.businessSetting.IICInitInfoSqlHandle ICInitInfoSqlHandle()
        {
            return new MySqlDAL.businessSetting.ICInitInfoSqlHandle();
        }

        public static IDAL.businessSetting.ILicensePlateSqlHandle LicensePlateSqlHandle()
        {
            return new MySqlDAL.businessSetting.LicensePlateSqlHandle();
        }

        /// <summary>
        /// Card data under parkCharges.
        /// </summary>
        public static IDAL.parkCharges.IAllCdInfo AllCdInfo()
        {
            return new MySqlDAL.parkCharges.AllCdInfo();
        }

        /// <summary>
        /// Blacklist handle under the reports namespace.
        /// </summary>
        public static IDAL.reports.IT_PAK_CarkitBlackListSqlHandle T_PAK_CarkitBlackListSqlHandle()
        {
            return new MySqlDAL.reports.T_PAK_CarkitBlackListSqlHandle();
        }

        /// <summary>
        /// Log handle under the logs namespace.
        /// </summary>
        public static IDAL.logs.ILogsSqlHandle LogsSqlHandle()
        {
            return new MySqlDAL.logs.LogsSqlHandle();
        }

        /// <summary>
        /// The businessSetting card, room, trade-company and VIP handles resume here.
        /// </summary>
        public static IDAL.businessSetting.IMonCdLimitTmInfo MonCdLimitTmInfo()
        {
            return new MySqlDAL.businessSetting.MonCdLimitTmInfo();
        }

        public static IDAL.businessSetting.INumCdBscInfoSqlHandle NumCdBscInfoSqlHandle()
        {
            return new MySqlDAL.businessSetting.NumCdBscInfoSqlHandle();
        }

        public static IDAL.businessSetting.INumCdKdInfoSqlHandle NumCdKdInfoSqlHandle()
        {
            return new MySqlDAL.businessSetting.NumCdKdInfoSqlHandle();
        }

        public static IDAL.businessSetting.IRoomBscInfo RoomBscInfo()
        {
            return new MySqlDAL.businessSetting.RoomBscInfo();
        }

        public static IDAL.businessSetting.IRoomKdInfo RoomKdInfo()
        {
            return new MySqlDAL.businessSetting.RoomKdInfo();
        }

        public static IDAL.businessSetting.ITmpCdKdInfoSqlHandle TmpCdKdInfoSqlHandle()
        {
            return new MySqlDAL.businessSetting.TmpCdKdInfoSqlHandle();
        }

        public static IDAL.businessSetting.ITradeCompanyAddMonTempSqlHandle TradeCompanyAddMonTempSqlHandle()
        {
            return new MySqlDAL.businessSetting.TradeCompanyAddMonTempSqlHandle();
        }

        public static IDAL.businessSetting.ITradeCompanyDiscountReelSqlHandle TradeCompanyDiscountReelSqlHandle()
        {
            return new MySqlDAL.businessSetting.TradeCompanyDiscountReelSqlHandle();
        }

        public static IDAL.businessSetting.ITradeCompanySqlHandle TradeCompanySqlHandle()
        {
            return new MySqlDAL.businessSetting.TradeCompanySqlHandle();
        }

        /// <summary>
        /// Another logs-namespace handle among the businessSetting methods.
        /// </summary>
        public static IDAL.logs.IUpOrDownInfoTemp UpOrDownInfoTemp()
        {
            return new MySqlDAL.logs.UpOrDownInfoTemp();
        }

        public static IDAL.businessSetting.IVIPCdBscInfo VIPCdBscInfo()
        {
            return new MySqlDAL.businessSetting.VIPCdBscInfo();
        }

        public static IDAL.businessSetting.IVIPCdKdInfo VIPCdKdInfo()
        {
            return new MySqlDAL.businessSetting.VIPCdKdInfo();
        }

        /// <summary>
        /// The CloudOPR group maps to classes in MySqlDAL.CloudOPR.
        /// </summary>
        public static IDAL.CloudOPR.IMonCdBscInfo MonCdBscInfo()
        {
            return new MySqlDAL.CloudOPR.MonCdBscInfo();
        }

        /// <summary>
        /// The "1" suffix separates this method from MonCdInOutInfoTemp, which returns the
        /// parkCharges class of the same name. The two give different types.
        /// </summary>
        public static IDAL.CloudOPR.IMonCdInOutInfoTemp MonCdInOutInfoTemp1()
        {
            return new MySqlDAL.CloudOPR.MonCdInOutInfoTemp();
        }

        public static IDAL.CloudOPR.IMonCdKdInfo MonCdKdInfo()
        {
            return new MySqlDAL.CloudOPR.MonCdKdInfo();
        }

        /// <summary>
        /// The CloudOPR suffix separates this method from TmpCdInOutInfoTemp, which returns the
        /// parkCharges class.
        /// </summary>
        public static IDAL.CloudOPR.ITmpCdInOutInfoTemp TmpCdInOutInfoTempCloudOPR()
        {
            return new MySqlDAL.CloudOPR.TmpCdInOutInfoTemp();
        }

        /// <summary>
        /// nowParkMsg view of current users' entries and exits.
        /// </summary>
        public static IDAL.nowParkMsg.INowUserIOViewHandle NowUserIOViewHandle()
        {
            return new MySqlDAL.nowParkMsg.NowUserIOViewHandle();
        }

        /// <summary>
        /// The parkCharges group starts here. Each method pairs IDAL.parkCharges.X with
        /// MySqlDAL.parkCharges.X.
        /// </summary>
        public static IDAL.parkCharges.IAddMonCdConsumeInfoPersonalTemp AddMonCdConsumeInfoPersonalTemp()
        {
            return new MySqlDAL.parkCharges.AddMonCdConsumeInfoPersonalTemp();
        }

        public static IDAL.parkCharges.IAddMonToTckDealInfo AddMonToTckDealInfo()
        {
            return new MySqlDAL.parkCharges.AddMonToTckDealInfo();
        }

        public static IDAL.parkCharges.IAddMonToTmpDealTemp AddMonToTmpDealTemp()
        {
            return new MySqlDAL.parkCharges.AddMonToTmpDealTemp();
        }

        public static IDAL.parkCharges.IAreaCarInfo AreaCarInfo()
        {
            return new MySqlDAL.parkCharges.AreaCarInfo();
        }

        public static IDAL.parkCharges.IParkingNumberManage ParkingNumberManage()
        {
            return new MySqlDAL.parkCharges.ParkingNumberManage();
        }

        public static IDAL.parkCharges.IMonCdAddMonInfoTempSqlHandle MonCdAddMonInfoTempSqlHandle()
        {
            return new MySqlDAL.parkCharges.MonCdAddMonInfoTempSqlHandle();
        }

        public static IDAL.parkCharges.IMonCdInOutInAreaInfoTemp MonCdInOutInAreaInfoTemp()
        {
            return new MySqlDAL.parkCharges.MonCdInOutInAreaInfoTemp();
        }

        /// <summary>
        /// The parkCharges MonCdInOutInfoTemp. MonCdInOutInfoTemp1 gives the CloudOPR class
        /// instead.
        /// </summary>
        public static IDAL.parkCharges.IMonCdInOutInfoTemp MonCdInOutInfoTemp()
        {
            return new MySqlDAL.parkCharges.MonCdInOutInfoTemp();
        }

        public static IDAL.parkCharges.IMonCdPassbackInOutInfoTemp MonCdPassbackInOutInfoTemp()
        {
            return new MySqlDAL.parkCharges.MonCdPassbackInOutInfoTemp();
        }

        /// <summary>
        /// The nowParkMsg deal and photo handles.
        /// </summary>
        public static IDAL.nowParkMsg.INowCdDealSqlHandle NowCdDealSqlHandle()
        {
            return new MySqlDAL.nowParkMsg.NowCdDealSqlHandle();
        }

        public static IDAL.nowParkMsg.INowDealPhotoSqlHandle NowDealPhotoSqlHandle()
        {
            return new MySqlDAL.nowParkMsg.NowDealPhotoSqlHandle();
        }

        /// <summary>
        /// Separate interface and class from NowDealPhotoSqlHandle. A caller picks one by the
        /// method it calls.
        /// </summary>
        public static IDAL.nowParkMsg.INowDealPhotoSqlHandleClient NowDealPhotoSqlHandleClient()
        {
            return new MySqlDAL.nowParkMsg.NowDealPhotoSqlHandleClient();
        }

        public static IDAL.nowParkMsg.INowTckDealSqlHandle NowTckDealSqlHandle()
        {
            return new MySqlDAL.nowParkMsg.NowTckDealSqlHandle();
        }

        /// <summary>
        /// The parkCharges NumCd handles continue here.
        /// </summary>
        public static IDAL.parkCharges.INumCdAddMonInfoTempSqlHandle NumCdAddMonInfoTempSqlHandle()
        {
            return new MySqlDAL.parkCharges.NumCdAddMonInfoTempSqlHandle();
        }

        public static IDAL.parkCharges.INumCdInOutInAreaInfoTempSqlHandle NumCdInOutInAreaInfoTempSqlHandle()
        {
            return new MySqlDAL.parkCharges.NumCdInOutInAreaInfoTempSqlHandle();
        }

        public static IDAL.parkCharges.INumCdInOutInfoTempSqlHandle NumCdInOutInfoTempSqlHandle()
        {
            return new MySqlDAL.parkCharges.NumCdInOutInfoTempSqlHandle();
        }

        public static IDAL.parkCharges.INumCdPassbackInOutInfoTempSqlHandle NumCdPassbackInOutInfoTempSqlHandle()
        {
            return new MySqlDAL.parkCharges.NumCdPassbackInOutInfoTempSqlHandle();
        }

        public static IDAL.parkCharges.IParkDataOperate ParkDataOperate()
        {
            return new MySqlDAL.parkCharges.ParkDataOperate();
        }

        public static IDAL.parkCharges.IPcVideoDevDetailViewYS PcVideoDevDetailViewYS()
        {
            return new MySqlDAL.parkCharges.PcVideoDevDetailViewYS();
        }

        public static IDAL.parkCharges.IPressInfo PressInfo()
        {
            return new MySqlDAL.parkCharges.PressInfo();
        }

        /// <summary>
        /// The parkCharges TmpCdInOutInfoTemp. TmpCdInOutInfoTempCloudOPR gives the CloudOPR class
        /// instead.
        /// </summary>
        public static IDAL.parkCharges.ITmpCdInOutInfoTemp TmpCdInOutInfoTemp()
        {
            return new MySqlDAL.parkCharges.TmpCdInOutInfoTemp();
        }

        /// <summary>
        /// The hisParkMsg group covers in/out history, photos and statistics.
        /// </summary>
        public static IDAL.hisParkMsg.IHisInOutSqlHandle HisInOutSqlHandle()
        {
            return new MySqlDAL.hisParkMsg.HisInOutSqlHandle();
        }

        public static IDAL.hisParkMsg.IHisPhotoSqlHandle HisPhotoSqlHandle()
        {
            return new MySqlDAL.hisParkMsg.HisPhotoSqlHandle();
        }

        public static IDAL.hisParkMsg.IStatInfoSqlHandle StatInfoSqlHandle()
        {
            return new MySqlDAL.hisParkMsg.StatInfoSqlHandle();
        }

        /// <summary>
        /// The remaining parkCharges handles.
        /// </summary>
        public static IDAL.parkCharges.ICardImpowerInfo CardImpowerInfo()
        {
            return new MySqlDAL.parkCharges.CardImpowerInfo();
        }

        public static IDAL.parkCharges.ICardImpowerInfoNew CardImpowerInfoNew()
        {
            return new MySqlDAL.parkCharges.CardImpowerInfoNew();
        }

        public static IDAL.parkCharges.ICatc_t_collector_operationLog Catc_t_collector_operationLog()
        {
            return new MySqlDAL.parkCharges.Catc_t_collector_operationLog();
        }

        public static IDAL.parkCharges.IChgeUserInfo ChgeUserInfo()
        {
            return new MySqlDAL.parkCharges.ChgeUserInfo();
        }

        public static IDAL.parkCharges.ICitizenInOutInfoHis CitizenInOutInfoHis()
        {
            return new MySqlDAL.parkCharges.CitizenInOutInfoHis();
        }

        public static IDAL.parkCharges.ICitizenInOutInfoTemp CitizenInOutInfoTemp()
        {
            return new MySqlDAL.parkCharges.CitizenInOutInfoTemp();
        }

        public static IDAL.parkCharges.IDayStatInfo DayStatInfo()
        {
            return new MySqlDAL.parkCharges.DayStatInfo();
        }

        public static IDAL.parkCharges.IForceOpenBanister ForceOpenBanister()
        {
            return new MySqlDAL.parkCharges.ForceOpenBanister();
        }

        /// <summary>
        /// The reports group. Each method maps to the MySqlDAL.reports class of the same name.
        /// </summary>
        public static IDAL.reports.IReportAPMSqlHandle ReportAPMSqlHandle()
        {
            return new MySqlDAL.reports.ReportAPMSqlHandle();
        }

        public static IDAL.reports.IReportSqlHandle ReportSqlHandle()
        {
            return new MySqlDAL.reports.ReportSqlHandle();
        }

        public static IDAL.reports.IReportSummarySqlHandle ReportSummarySqlHandle()
        {
            return new MySqlDAL.reports.ReportSummarySqlHandle();
        }

        public static IDAL.reports.IReportsSqlHandle ReportsSqlHandle()
        {
            return new MySqlDAL.reports.ReportsSqlHandle();
        }

        public static IDAL.reports.IReportTckSqlHandle ReportTckSqlHandle()
        {
            return new MySqlDAL.reports.ReportTckSqlHandle();
        }

        /// <summary>
        /// The opDataBase mapping.
        /// </summary>
        public static IDAL.opDataBase.IOpDataBase OpDataBase()
        {
            return new MySqlDAL.opDataBase.OpDataBase();
        }

        /// <summary>
        /// The ThirdService group maps to classes in MySqlDAL.ThirdService.
        /// </summary>
        public static IDAL.ThirdService.IPushInfo_Parkinglot PushInfo_Parkinglot()
        {
            return new MySqlDAL.ThirdService.PushInfo_Parkinglot();
        }

        public static IDAL.ThirdService.IPushInfo_TmpCdInOutInfoTemp PushInfo_TmpCdInOutInfoTemp()
        {
            return new MySqlDAL.ThirdService.PushInfo_TmpCdInOutInfoTemp();
        }

        public static IDAL.ThirdService.IPushInfo_MonCdInOutInfoTemp PushInfo_MonCdInOutInfoTemp()
        {
            return new MySqlDAL.ThirdService.PushInfo_MonCdInOutInfoTemp();
        }

        public static IDAL.ThirdService.IPushInfoDetail_WELRERO PushInfoDetail_WELRERO()
        {
            return new MySqlDAL.ThirdService.PushInfoDetail_WELRERO();
        }

        /// <summary>
        /// The last ThirdService mapping, again a new instance on every call.
        /// </summary>
        public static IDAL.ThirdService.IPushServerInfo PushServerInfo()
        {
            return new MySqlDAL.ThirdService.PushServerInfo();
        }
    }
}
