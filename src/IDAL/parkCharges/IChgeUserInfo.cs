/*
 * Declares the shift-handover contract, mostly keyed by user code. It covers an existence check by
 * PC address and time, inserts and handover operations with an optional int change type, and
 * summary reads split into all, cash, non-cash, error and coupon views. It also has temporary-card
 * counterparts for the handover and its summaries.
 */
using System;
using System.Data;
using PMS.Model.parkCharges;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层 交班
    /// </summary>
    public interface IChgeUserInfo
    {
        bool Exist(string pcAdr, DateTime chgeTime);
        int Add(ChgeUserInfo model);
        int Add(ChgeUserInfo model, int changeType);
        bool ChangeUserOperate(string userCode);
        bool ChangeUserOperate(string userCode, int changeType);
        ChgeUserInfo ChangeUserGetInfo(string userCode);
        ChgeUserInfo ChangeUserGetAllInfo(string userCode);
        ChgeUserInfo ChangeUserGetCashInfo(string userCode);
        ChgeUserInfo ChangeUserGetNotCashInfo(string userCode);
        DataTable ChangeUserGetErrorInfo(string userCode, string ShiftTime);
        DataTable ChangeUserGetErrorInfo(string userCode);
        DataTable ChangeUserGetCouponInfo(string userCode, string ShiftTime);
        DataSet ChangeUserTmpCdGetInfo(string userCode);
        DataSet TmpInnerCarsByType(string tmpKd);
        bool TmpChangeUserOperate(string userCode);
        int AddTmpShift(ChgeTmpUserInfo model);
    }
}
