/*
 * Business-layer pass-through for shift handover records; each method forwards to the
 * IChgeUserInfo implementation from DataAccess. It covers checking for an existing handover at a
 * station and time, adding records, performing the handover for a user, and reading totals as
 * cash, non-cash, error and coupon views. The temporary-shift handover operations are included as
 * well.
 */
using System;
using System.Data;
using IDAL.parkCharges;
using PMS.Model.parkCharges;
using DALFactory;
namespace PMS.BLL.parkCharges
{
    public class ChgeUserInfo
    {
        /// <summary>
        /// Data-access implementation resolved by the DataAccess factory for each instance.
        /// </summary>
        private readonly IChgeUserInfo dal = DataAccess.ChgeUserInfo();

        public bool Exist(string pcAdr, DateTime chgeTime)
        {
            return dal.Exist(pcAdr, chgeTime);
        }
        public int Add(PMS.Model.parkCharges.ChgeUserInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// The changeType overloads pass that value through. The shorter forms call separate
        /// data-layer overloads rather than supplying a default here.
        /// </summary>
        public int Add(PMS.Model.parkCharges.ChgeUserInfo model, int changeType)
        {
            return dal.Add(model, changeType);
        }

        public bool ChangeUserOperate(string userCode)
        {
            return dal.ChangeUserOperate(userCode);
        }
        public bool ChangeUserOperate(string userCode,int changeType)
        {
            return dal.ChangeUserOperate(userCode, changeType);
        }
        public PMS.Model.parkCharges.ChgeUserInfo ChangeUserGetInfo(string userCode)
        {
            return dal.ChangeUserGetInfo(userCode);
        }
        public PMS.Model.parkCharges.ChgeUserInfo ChangeUserGetAllInfo(string userCode)
        {
            return dal.ChangeUserGetAllInfo(userCode);
        }
        public PMS.Model.parkCharges.ChgeUserInfo ChangeUserGetCashInfo(string userCode)
        {
            return dal.ChangeUserGetCashInfo(userCode);
        }
        public PMS.Model.parkCharges.ChgeUserInfo ChangeUserGetNotCashInfo(string userCode)
        {
            return dal.ChangeUserGetNotCashInfo(userCode);
        }
        /// <summary>
        /// ShiftTime is passed as an unparsed string. The overload without it calls a different
        /// data-layer method.
        /// </summary>
        public DataTable ChangeUserGetErrorInfo(string userCode, string ShiftTime)
        {
            return dal.ChangeUserGetErrorInfo(userCode, ShiftTime);
        }
        public DataTable ChangeUserGetErrorInfo(string userCode)
        {
            return dal.ChangeUserGetErrorInfo(userCode);
        }
        public DataTable ChangeUserGetCouponInfo(string userCode, string ShiftTime)
        {
            return dal.ChangeUserGetCouponInfo(userCode, ShiftTime);
        }
        public DataSet ChangeUserTmpCdGetInfo(string userCode)
        {
            return dal.ChangeUserTmpCdGetInfo(userCode);
        }
        public DataSet TmpInnerCarsByType(string tmpKd)
        {
            return dal.TmpInnerCarsByType(tmpKd);
        }
        public bool TmpChangeUserOperate(string userCode)
        {
            return dal.TmpChangeUserOperate(userCode);
        }
        public int AddTmpShift(ChgeTmpUserInfo model)
        {
            return dal.AddTmpShift(model);
        }
    }
}
