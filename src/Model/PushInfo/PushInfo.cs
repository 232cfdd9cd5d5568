/*
 * Defines the data shapes for pushing park data to external platforms. These are queued push rows
 * and their history, park registration and server entries, and payloads for lot details, space
 * counts and forced barrier openings. The in/out and payment payload classes add no members; they
 * reuse the parkCharges models under distinct type names so each push kind has its own type.
 */
using System;

namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 待推送数据（PushTableName 表中主键 PushKey 的行，推送到平台 ServerID）
    /// </summary>
    public class PushInfoDetail
    {
        /// <summary>
        /// PushTableName and PushKey together locate the source row; PushType is an int with no
        /// values defined here.
        /// </summary>
        public int id { get; set; }
        public string ServerID { get; set; }
        public string ParkID { get; set; }
        public string PushID { get; set; }
        public DateTime InsertTm { get; set; }
        public string PushTableName { get; set; }
        public int PushType { get; set; }
        public string PushKey { get; set; }
        /// <summary>
        /// AddMessage1 to AddMessage3 are untyped extra strings, repeated on the park and server
        /// classes.
        /// </summary>
        public string AddMessage1 { get; set; }
        public string AddMessage2 { get; set; }
        public string AddMessage3 { get; set; }
    }

    /// <summary>
    /// 推送历史（PushTm 推送时间）
    /// </summary>
    public class PushInfoDetailHis : PushInfoDetail
    {
        /// <summary>
        /// Inherits every queued-push field and adds only PushTm.
        /// </summary>
        public DateTime PushTm { get; set; }
    }

    /// <summary>
    /// 车场在推送平台的注册信息
    /// </summary>
    public class PushParkInfo
    {
        public int id { get; set; }
        public string PushParkID { get; set; }
        public string ParkID { get; set; }
        public string ServerID { get; set; }
        public string ParkinglotId { get; set; }
        /// <summary>
        /// Token and DecryptionKey are plain strings, and EncryptionType is an int with no enum
        /// here.
        /// </summary>
        public string Token { get; set; }
        public int EncryptionType { get; set; }
        public string DecryptionKey { get; set; }
        /// <summary>
        /// ValidTime is a non-nullable DateTime, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime ValidTime { get; set; }
        public string AddMessage1 { get; set; }
        public string AddMessage2 { get; set; }
        public string AddMessage3 { get; set; }
    }

    /// <summary>
    /// 推送平台
    /// </summary>
    public class PushServerInfo
    {
        public int id { get; set; }
        public string ServerID { get; set; }
        public string ServerName { get; set; }
        public string Url { get; set; }
        public string AddMessage1 { get; set; }
        public string AddMessage2 { get; set; }
        public string AddMessage3 { get; set; }
    }

    /// <summary>
    /// 推送泊位（车场）基础信息：平台泊位号、车场、总车位
    /// </summary>
    public class PushInfo_Parkinglot
    {
        public string ParkinglotId { get; set; }
        public string ParkID { get; set; }
        public string ServerID { get; set; }
        public string ParkName { get; set; }
        public int TotalNum { get; set; }
    }

    /// <summary>
    /// 推送车场当前车位：总车位、在场、余位
    /// </summary>
    public class PushInfo_AreaSpaceInfo
    {
        /// <summary>
        /// Nothing here derives FreeNum from TotalNum and UsedNum; the three counts are set
        /// independently.
        /// </summary>
        public int TotalNum { get; set; }
        public int UsedNum { get; set; }
        public int FreeNum { get; set; }
    }

    /// <summary>
    /// 推送强制抬杆记录（ForceOpenBanister 行）
    /// </summary>
    public class PushInfo_ForceOpenBanister
    {
        public int id { get; set; }
        public string serialNum { get; set; }
        public string uCode { get; set; }
        public string devAdr { get; set; }
        public string devName { get; set; }
        public DateTime dealTm { get; set; }
        public string reason { get; set; }
        public string pic { get; set; }
        /// <summary>
        /// An int, like the isNormal filter of GetForceOpenBanister in the ticket report contract.
        /// </summary>
        public int isNormal { get; set; }
        public string ParkID { get; set; }
    }

    /// <summary>
    /// 推送临时车出入场记录
    /// </summary>
    public class PushInfo_TmpCdInOutInfoTemp : PMS.Model.parkCharges.TmpCdInOutInfoTemp { }

    /// <summary>
    /// 推送月租车出入场记录
    /// </summary>
    public class PushInfo_MonCdInOutInfoTemp : PMS.Model.parkCharges.MonCdInOutInfoTemp { }

    /// <summary>
    /// 推送临停车缴费交易（AddMonToTmpDealTemp 中用户类型为临时的行）
    /// </summary>
    public class PushInfo_TempTradingInfo : PMS.Model.parkCharges.AddMonToTmpDealTemp { }

    /// <summary>
    /// 推送月租车缴费（续费）记录（AddMonToTmpDealTemp 中用户类型为月租的行）
    /// </summary>
    public class PushInfo_AddMonToTmpDealTemp : PMS.Model.parkCharges.AddMonToTmpDealTemp { }

    /// <summary>
    /// 流水同步-支付交易记录
    /// </summary>
    public class Push_PayDetailInfo : PMS.Model.parkCharges.AddMonToTmpDealTemp { }
}
