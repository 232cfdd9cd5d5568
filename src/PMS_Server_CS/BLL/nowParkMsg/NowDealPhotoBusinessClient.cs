/*
 * Serves entry and exit photo queries, mostly by forwarding arguments to an
 * INowDealPhotoSqlHandleClient from DALFactory. GetInPhotoInfo and GetOutPhotoInfo instead read
 * the SysShow settings through GetSet. They test single characters of its sysType string for '1'
 * and merge the per-card-kind tables whose flags are set into one DataTable. Some queries inside
 * these two combiners sit in empty catch blocks, so their failures are dropped and the remaining
 * rows are still returned. Others let exceptions reach the caller. The paged variants return a
 * DataSet and take nullable time bounds.
 */
using IDAL.nowParkMsg;
using PMS.BLL.sysSetting;
using PMS.Model.sysSetting;
using System;
using System.Data;

namespace PMS.BLL.nowParkMsg
{
    /// <summary>
    /// 实时处理照片信息
    /// </summary>
    public class NowDealPhotoBusinessClient
    {

        /// <summary>
        /// Created once per instance from DALFactory. Every forwarding method below calls it
        /// directly.
        /// </summary>
        private readonly INowDealPhotoSqlHandleClient dal = DALFactory.DataAccess.NowDealPhotoSqlHandleClient();
        /// <summary>
        /// Settings business object read by GetSet. Its model's sysType string drives both combined
        /// queries.
        /// </summary>
        private readonly SysShowBusiness setBusiness = new SysShowBusiness();

        /// <summary>
        /// Stores nothing itself, so each call goes back to setBusiness.GetModel and sees whatever
        /// that returns at the time.
        /// </summary>
        public SysShow GetSet()
        {
            return setBusiness.GetModel();
        }

        #region 月卡出入场照片列表查询
        /// <summary>
        /// tag and lan pass through unchanged, and lan defaults to the culture name zh-CN when
        /// omitted. GetInPhotoInfo calls this with empty addr and userName and tag 0.
        /// </summary>
        public DataTable GetMonCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName,int tag,string lan = "zh-CN")
        {
            return dal.GetMonCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName, tag,lan);
        }
        /// <summary>
        /// Overload without a user code or language, forwarding only the device names and the two
        /// time windows.
        /// </summary>
        public DataTable GetMonCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            return dal.GetMonCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }
        /// <summary>
        /// Takes separate entry and exit windows plus a user code and language name, in the order
        /// the dal expects.
        /// </summary>
        public DataTable GetErrorPayInfo(DateTime inTmBgn, DateTime inTmEnd, DateTime outTmBgn, DateTime outTmEnd, string userCode, string languageName)
        {
            return dal.GetErrorPayInfo(inTmBgn, inTmEnd, outTmBgn, outTmEnd, userCode, languageName);
        }
        /// <summary>
        /// 月
        /// </summary>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <param name="outUserCode"></param>
        /// <param name="lan"></param>
        /// <returns></returns>
        public DataTable GetMonCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode,string lan)
        {
            // GetOutPhotoInfo calls this overload once with the fixed code "001", and again with
            // its caller's code when that code differs.
            return dal.GetMonCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode,lan);
        }
        #endregion

        #region 临时车卡出入场照片列表查询
        /// <summary>
        /// GetInPhotoInfo calls this with tag 0 and its own lan.
        /// </summary>
        public DataTable GetTmpCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, int tag, string lan = "zh-CN")
        {
            return dal.GetTmpCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, tag,lan);
        }
        public DataSet GetTmpCdInPhotoInfo_ListByPage(string inDevName, DateTime? inTmBgTm, DateTime? inTmEndTm, string inCarNo, int tag,int tagPlate, int PageIndex, int PageSize, string lan = "zh-CN",string ParkID="") {
            // PageIndex and PageSize go to the dal without checks, so page numbering follows the
            // dal's own rules.
            return dal.GetTmpCdInPhotoInfo_ListByPage(inDevName, inTmBgTm, inTmEndTm, inCarNo, tag, tagPlate, PageIndex, PageSize,lan,ParkID);
        }
        public DataTable GetTmpCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Short overload without a user code or language.
            return dal.GetTmpCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }

        public DataSet GetInOutListByPlate(string CarNo,string parkId,string lan) {
            // Looks up records for one plate within one park and returns them as a DataSet.
            return dal.GetInOutListByPlate(CarNo, parkId,lan);
        }

        public DataSet GetOtherPlateInfoByPlate(string CarNo,string orderId, string Lan)
        {
            // Queries by plate and orderId with a language name.
            return dal.GetOtherPlateInfoByPlate(CarNo, orderId, Lan);
        }

        public DataTable GetTmpCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode,string LanguageName)
        {
            // Used by GetOutPhotoInfo when the flag at index 6 is set. That call is not inside a
            // try block.
            return dal.GetTmpCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode,LanguageName);
        }
        public DataSet GetTmpCdOutPhotoInfo_ListByPage(string inDevName, Nullable<DateTime> inTmBgTm, Nullable<DateTime> inTmEndTm, string outDevName, Nullable<DateTime> outTmBgTm, Nullable<DateTime> outTmEndTm, string outUserCode,string LanguageName, string outCarNo, int PageIndex, int PageSize, int tag,string ParkID="")
        {
            // Many same-typed parameters sit side by side and are passed positionally. Reordering
            // them here or in the dal would swap values without a compile error.
            return dal.GetTmpCdOutPhotoInfo_ListByPage(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode, LanguageName, outCarNo, PageIndex, PageSize, tag,ParkID);
        }
        #endregion

        #region 计时计次的计费查询
        public DataTable GetTckBargainInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm,string inCarNo, string lan)
        {
            // Timed ticket entries by device, window and plate, with a required language argument.
            return dal.GetTckBargainInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, lan);
        }

        public DataSet GetTmpCdInOutPhotoInfo_ListContainOut(string inDevName, Nullable<DateTime> inTmBgTm, Nullable<DateTime> inTmEndTm, string inCarNo, int tag,int tagPlate, int pageIndex, int pageSize, string lan ,string ParkID="") {
            // Takes the same filters as GetTmpCdInPhotoInfo_ListByPage, but lan has no default
            // here.
            return dal.GetTmpCdInOutPhotoInfo_ListContainOut(inDevName, inTmBgTm, inTmEndTm, inCarNo, tag, tagPlate, pageIndex, pageSize,lan,ParkID);
        }
        public DataTable GetTckBargainOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Overload without a user code or language.
            return dal.GetTckBargainOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }
        public DataTable GetTckBargainOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm,string outUserCode,string LanguageName)
        {
            // Overload with outUserCode and LanguageName, passed through in that order.
            return dal.GetTckBargainOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode,LanguageName);
        }
        #endregion

        #region 附加月卡非经营临时时间车入场照片信息查询
        public DataTable GetAddMonCdPersonalTmpInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string lan)
        {
            // GetInPhotoInfo calls this when the flag at index 3 is '1'.
            return dal.GetAddMonCdPersonalTmpInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, lan);
        }
        #endregion

        #region 附加月卡非经营临时时间车出场照片信息查询
        public DataTable GetAddMonCdPersonalTmOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm)
        {
            // Short overload with no user code or language.
            return dal.GetAddMonCdPersonalTmOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm);
        }
        /// <summary>
        /// 附加月卡非经营临时时间车出场照片管理
        /// </summary>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <param name="outUserCode"></param>
        /// <param name="lan"></param>
        /// <returns></returns>
        public DataTable GetAddMonCdPersonalTmOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode,string lan)
        {
            // GetOutPhotoInfo calls this overload with its own outUserCode when index 3 is '1'.
            return dal.GetAddMonCdPersonalTmOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode, lan);
        }
        #endregion

        #region 数字月卡出场图片管理
        public DataTable GetNumCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm,
            string outUserCode,string addr, string userName, string carNum,string lan)
        {
            // GetOutPhotoInfo calls this with empty addr, userName and carNum, and picks the user
            // code from the flag at index 18.
            return dal.GetNumCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode,addr,userName,carNum,lan);
        }
        #endregion

        #region 数字月卡入场图片管理
        public DataTable GetNumCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo, string addr, string userName, string lan)
        {
            // GetInPhotoInfo calls this with empty addr and userName when index 4 is '1'.
            return dal.GetNumCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, addr, userName,lan);
        }
        #endregion

        #region VIP出场照片管理
        public DataTable GetVIPCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string userName)
        {
            // The VIP entry query has no plate parameter, so inCarNo never narrows the VIP rows
            // that GetInPhotoInfo merges.
            return dal.GetVIPCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, userName);
        }
        public DataTable GetVIPCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string userName)
        {
            // GetOutPhotoInfo does not call this. VIP exits must be queried directly.
            return dal.GetVIPCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode, userName);
        }
        #endregion

        #region 获取入场图片信息
        /// <summary>
        /// 获取入场图片信息
        /// </summary>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="inCarNo"></param>
        /// <param name="lan"></param>
        /// <returns></returns>
        public DataTable GetInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo,string lan)
        {
            // Starts with no columns. DataTable.Merge adds each source's missing columns, so the
            // result's schema is the union of all merged tables.
            DataTable dt = new DataTable();
            // The code indexes sysType up to position 29 outside any try, so the string must hold
            // at least 30 characters. A shorter one throws IndexOutOfRangeException before or
            // between queries.
            SysShow set = GetSet();
            // Each flag is one character compared with '1', and any other character skips that
            // card kind. The temporary and monthly queries are unguarded, so their exceptions
            // reach the caller.
            if (set.sysType[6] == '1')//临时车
            {
                DataTable dtTemp = GetTmpCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, 0, lan);
                dt.Merge(dtTemp);
            }
            if (set.sysType[7] == '1')//普通月卡
            {
                DataTable dtMon = GetMonCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, "", "",0,lan);
                dt.Merge(dtMon);
            }
            if (set.sysType[3] == '1')//附加月卡
            {
                try
                {
                    // Only the additional monthly query and the merges below are guarded by the
                    // empty catch. A failing card kind contributes no rows, and earlier merges are
                    // kept.
                    DataTable dtAdd = GetAddMonCdPersonalTmpInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, lan);
                    DataTable dt2 = new DataTable();
                    // When the tables have no primary key, Merge appends rows, so the same record
                    // returned by two queries would appear twice.
                    dt.Merge(dtAdd);
                }
                catch
                {
                }
            }
            if (set.sysType[4] == '1')//数字月卡
            {
                try
                {
                    DataTable dtAddNum = GetNumCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo, "", "",lan);
                    dt.Merge(dtAddNum);
                }
                catch
                {
                }
            }
            if (set.sysType[25] == '1')//VIP卡
            {
                try
                {
                    // Passes an empty userName and no plate.
                    DataTable dtVIP = GetVIPCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, "");
                    dt.Merge(dtVIP);
                }
                catch
                {
                } 
            }
            if (set.sysType[29] == '1')//按时收费
            {
                try
                {
                    // Index 29 gates the time-based charging query, which takes the plate and
                    // language.
                    DataTable dtCitizen = GetCitizenInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo,lan);
                    dt.Merge(dtCitizen);
                }
                catch
                {
                }
            }
            try
            {
                // The rent card query runs whatever the flags say, and its failure is ignored.
                DataTable dtCitizen = GetRentCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo);
                dt.Merge(dtCitizen);
            }
            catch{
            }
            // When the tables have no key, rows follow the merge order: temporary, monthly,
            // additional, digital, VIP, time-based, rent.
            return dt;
        }
        #endregion

        #region 获取出场图片信息
        /// <summary>
        /// 获取出场图片信息
        /// </summary>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <param name="outUserCode"></param>
        /// <param name="LanguageName"></param>
        /// <returns></returns>
        public DataTable GetOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode,string LanguageName)
        {
            // Same schema union by Merge as in GetInPhotoInfo. Here sysType is read at indexes up
            // to 18.
            DataTable dt = new DataTable();
            SysShow set = GetSet();
            if (set.sysType[6] == '1')//临时车
            {
                // Not guarded, so an exception here aborts the whole call before any other kind is
                // queried.
                DataTable dtAdd = GetTmpCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode,LanguageName);
                dt.Merge(dtAdd);
            }
            if (set.sysType[7] == '1')//月卡
            {
                try
                {
                    // Monthly exits are always fetched for "001" first.
                    DataTable dtAdd = GetMonCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, "001", LanguageName);
                    dt.Merge(dtAdd);
                    // The second query runs only for a different code, so "001" is not fetched
                    // twice. For example, outUserCode "005" merges both result sets, while "001"
                    // yields one.
                    if (outUserCode != "001")
                    {
                        // Shares the try with the first query, so if that query throws, this one
                        // never runs.
                        DataTable dtAdd2 = GetMonCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode, LanguageName);
                        dt.Merge(dtAdd2);
                    }
                }
                catch (Exception) { }
            }
            if (set.sysType[3] == '1')//附加月卡
            {
                try
                {
                    DataTable dtAdd = GetAddMonCdPersonalTmOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode,LanguageName);
                    dt.Merge(dtAdd);
                }
                catch
                {
                }
            }
            if (set.sysType[4] == '1')//数字月卡
            {
                try
                {
                    DataTable dtAddNum = new DataTable();
                    // Reads the settings again through GetSet instead of reusing set. Flag 18
                    // decides whether the digital query uses "001" or outUserCode.
                    if (GetSet().sysType[18]=='1')
                    {
                        dtAddNum = GetNumCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm,"001","","","",LanguageName);
                    }
                    else 
                    {
                        dtAddNum = GetNumCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode,"","","",LanguageName);
                    }
                    dt.Merge(dtAddNum);
                }
                catch
                {
                }
            }
            try
            {
                // Rent card exits are always queried with outUserCode regardless of flags, and
                // failures are ignored.
                DataTable dtCitizen = GetRentCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm,outUserCode);
                dt.Merge(dtCitizen);
            }
            catch
            {
            }
            // With no keys, rows come out as temporary, monthly ("001" then caller), additional,
            // digital, rent.
            return dt;
        }
        #endregion

        #region 按时次收费车辆入场图片管理
        public DataTable GetCitizenInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo,string lan)
        {
            // Called by GetInPhotoInfo only when the flag at index 29 is '1'.
            return dal.GetCitizenInPhotoInfo(inDevName, inTmBgTm,inTmEndTm,inCarNo,lan);
        }

        /// <summary>
        /// 按时次收费车辆出场图片管理
        /// </summary>
        /// <param name="inDevName"></param>
        /// <param name="inTmBgTm"></param>
        /// <param name="inTmEndTm"></param>
        /// <param name="outDevName"></param>
        /// <param name="outTmBgTm"></param>
        /// <param name="outTmEndTm"></param>
        /// <param name="outUserCode"></param>
        /// <param name="lan"></param>
        /// <returns></returns>
        public DataTable GetCitizenOutPhoeoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode, string lan)
        {
            // GetOutPhotoInfo does not call this. Callers must query time-based exits directly.
            return dal.GetCitizenOutPhoeoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode, lan);
        }
        #endregion

        #region 包时车图片管理
        public DataTable GetRentCdInPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string inCarNo)
        {
            // Takes no language argument, unlike most entry queries here.
            return dal.GetRentCdInPhotoInfo(inDevName, inTmBgTm, inTmEndTm, inCarNo);
        }

        public DataTable GetRentCdOutPhotoInfo(string inDevName, DateTime inTmBgTm, DateTime inTmEndTm, string outDevName, DateTime outTmBgTm, DateTime outTmEndTm, string outUserCode)
        {
            // Filters by outUserCode but has no language argument.
            return dal.GetRentCdOutPhotoInfo(inDevName, inTmBgTm, inTmEndTm, outDevName, outTmBgTm, outTmEndTm, outUserCode);
        }
        #endregion

    }
}
