/*
 * Each class fetches one record for outbound pushes to third-party platforms, using a single query
 * through First<T>. Parameters are built by P from name/value pairs. Lookups by serial number use
 * order by id desc limit 1, so the newest row wins when several share a serial number. The classes
 * hold no state and do not call each other.
 */
using static MySqlDAL.parkCharges.RecordsDalHelper;
using static MySqlDAL.parkCharges.HisDal;

namespace MySqlDAL.ThirdService
{
    /// <summary>
    /// 推送泊位基础信息：PushParkInfo 中平台泊位号对应的车场（Park.PMSID）及其一级区域总车位
    /// </summary>
    public class PushInfo_Parkinglot : IDAL.ThirdService.IPushInfo_Parkinglot
    {
        public PMS.Model.PushInfo.PushInfo_Parkinglot GetModel(string parkinglotID)
        {
            // The left join keeps the push row even when no Park has a PMSID equal to its ParkID;
            // ParkName is then null. TotalNum sums maxCarNum over that park's AreaKd1 rows: areas
            // of 100 and 50 give 150, and no areas give 0.
            return First<PMS.Model.PushInfo.PushInfo_Parkinglot>("select p.ParkinglotId,p.ParkID,p.ServerID,k.name ParkName,(select ifnull(sum(a.maxCarNum),0) from AreaKd1 a where a.ParkID=p.ParkID) TotalNum"
                + " from PushParkInfo p left join Park k on k.PMSID=p.ParkID where p.ParkinglotId=@id limit 1", P("@id", parkinglotID));
        }
    }

    /// <summary>
    /// 推送临时车出入场信息（TmpCdInOutInfoTemp 按流水号、车场）
    /// </summary>
    public class PushInfo_TmpCdInOutInfoTemp : IDAL.ThirdService.IPushInfo_TmpCdInOutInfoTemp
    {
        public PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp GetModel(string serialNum, string parkID)
        {
            // Both the serial number and the park must match. Among repeated entries, the highest
            // id is returned.
            return First<PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp>("select * from TmpCdInOutInfoTemp where serialNum=@s and parkId=@p order by id desc limit 1", P("@s", serialNum, "@p", parkID));
        }
    }

    /// <summary>
    /// 推送月租车出入场信息（MonCdInOutInfoTemp 按流水号、车场）
    /// </summary>
    public class PushInfo_MonCdInOutInfoTemp : IDAL.ThirdService.IPushInfo_MonCdInOutInfoTemp
    {
        public PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp GetModel(string serialNum, string parkID)
        {
            return First<PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp>("select * from MonCdInOutInfoTemp where serialNum=@s and ParkID=@p order by id desc limit 1", P("@s", serialNum, "@p", parkID));
        }
    }

    /// <summary>
    /// 推送临停车缴费交易：该流水号最近一笔临时车（AddMsg4='0'）缴费
    /// </summary>
    public class PushInfo_TempTradingInfo
    {
        public PMS.Model.PushInfo.PushInfo_TempTradingInfo GetModel(string serialNum)
        {
            // AddMsg4='0' limits the result to temporary-car payments. The same table filtered on
            // '2' serves monthly renewals further down.
            return First<PMS.Model.PushInfo.PushInfo_TempTradingInfo>("select * from AddMonToTmpDealTemp where serialNum=@s and AddMsg4='0' order by id desc limit 1", P("@s", serialNum));
        }
    }

    /// <summary>
    /// 推送车场当前车位：各一级区域总车位、在场车数之和及余位
    /// </summary>
    public class PushInfo_AreaSpaceInfo
    {
        public PMS.Model.PushInfo.PushInfo_AreaSpaceInfo GetModel_AreaSpaceInfo()
        {
            // FreeNum clamps each area at zero before summing, so it can exceed TotalNum minus
            // UsedNum. Areas of 100/120 and 50/10 give TotalNum 150, UsedNum 130 and FreeNum 40,
            // not 20. The aggregate returns a single row of zeros when there are no areas.
            return First<PMS.Model.PushInfo.PushInfo_AreaSpaceInfo>("select ifnull(sum(maxCarNum),0) TotalNum,ifnull(sum(curCarNum),0) UsedNum,ifnull(sum(greatest(maxCarNum-curCarNum,0)),0) FreeNum from AreaKd1");
        }
    }

    /// <summary>
    /// 推送强制抬杆信息（ForceOpenBanister 按流水号，最近一条）
    /// </summary>
    public class PushInfo_ForceOpenBanister
    {
        public PMS.Model.PushInfo.PushInfo_ForceOpenBanister GetModel_ForceOpenBanister(string serialNum)
        {
            return First<PMS.Model.PushInfo.PushInfo_ForceOpenBanister>("select * from ForceOpenBanister where serialNum=@s order by id desc limit 1", P("@s", serialNum));
        }
    }

    /// <summary>
    /// 推送月租车缴费（续费）记录：最近一笔月租（AddMsg4='2'）缴费
    /// </summary>
    public class PushInfo_AddMonToTmpDealTemp
    {
        public PMS.Model.PushInfo.PushInfo_AddMonToTmpDealTemp GetModel_AddMonToTmpDealTemp()
        {
            // AddMsg4 is the only filter, so this returns the newest monthly payment across all
            // vehicles and parks.
            return First<PMS.Model.PushInfo.PushInfo_AddMonToTmpDealTemp>("select * from AddMonToTmpDealTemp where AddMsg4='2' order by id desc limit 1");
        }
    }

    /// <summary>
    /// 流水同步-支付交易记录：该车场该流水号最近一笔缴费
    /// </summary>
    public class Push_PayDetailInfo
    {
        public PMS.Model.PushInfo.Push_PayDetailInfo GetModel(string serialNum, string parkID)
        {
            // Unlike PushInfo_TempTradingInfo, this does not filter on AddMsg4, so a payment of
            // any type with this serial number and park can be returned.
            return First<PMS.Model.PushInfo.Push_PayDetailInfo>("select * from AddMonToTmpDealTemp where serialNum=@s and ParkId=@p order by id desc limit 1", P("@s", serialNum, "@p", parkID));
        }
    }
}
