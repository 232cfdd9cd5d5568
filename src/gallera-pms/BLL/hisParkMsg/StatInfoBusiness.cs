using System;
using System.Data;
using PMS.Model.parkCharges;

namespace PMS.BLL.hisParkMsg
{
    public  class StatInfoBusiness
    {
        /// <summary>
        /// Obtained from DALFactory. Each method returns the DAL result unchanged.
        /// </summary>
        private readonly IDAL.hisParkMsg.IStatInfoSqlHandle dal = DALFactory.DataAccess.StatInfoSqlHandle();
        

        #region 运营统计
        /// <summary>
        /// 获取报表统计查询
        /// </summary>
        /// <returns></returns>
        public DataTable GetDayStatInfo(string uName, DateTime startTm, DateTime endTm)
        {
            return dal.GetDayStatInfo(uName,startTm,endTm);
        }

        /// <summary>
        /// 扬州统计表统计统计
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="startTm"></param>
        /// <param name="endTm"></param>
        /// <returns></returns>
        public DataTable GetDayStatInfo_ZT(string uName, DateTime startTm, DateTime endTm)
        {
            // Same arguments as GetDayStatInfo; only the DAL query differs.
            return dal.GetDayStatInfo_ZT(uName, startTm, endTm);
        }
        #endregion

        #region 收费查询
        /// <summary>
        /// 缴费信息查询
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="startTm"></param>
        /// <param name="endTm"></param>
        /// <returns></returns>
        public DataTable GetChgeUserInfo(string uName, DateTime startTm, DateTime endTm)
        {
            return dal.GetChgeUserInfo(uName, startTm, endTm);
        }

        /// <summary>
        /// 缴费信息导出查询
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="startTm"></param>
        /// <param name="endTm"></param>
        /// <returns></returns>
        public DataTable GetChgeUserInfoExport(string uName, DateTime startTm, DateTime endTm)
        {
            return dal.GetChgeUserInfoExport(uName, startTm, endTm);
        }

        /// <summary>
        /// 收费优免信息查询（用于界面）
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="startTm"></param>
        /// <param name="endTm"></param>
        /// <returns></returns>
        public DataTable GetChgeCouponUserInfo(string uName, DateTime startTm, DateTime endTm)
        {
            return dal.GetChgeCouponUserInfo(uName, startTm, endTm);
        }

        /// <summary>
        /// 收费优免信息查询（用于导出）
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetChgeCouponUserInfo(int id)
        {
            // The overload is chosen by argument type. An int id selects this query, and a name
            // with a time range selects the one above.
            return dal.GetChgeCouponUserInfo(id);
        }

        /// <summary>
        /// 缴费信息查询（湛江专用-厅实时对接）
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="startTm"></param>
        /// <param name="endTm"></param>
        /// <returns></returns>
        public DataTable GetChgeUserInfo_ZT(string uName, DateTime startTm, DateTime endTm)
        {
            // Same arguments as GetChgeUserInfo; only the DAL query differs.
            return dal.GetChgeUserInfo_ZT(uName, startTm, endTm);
        }

        /// <summary>
        /// 缴费信息查询（惠州专用）
        /// </summary>
        /// <param name="UserCode"></param>
        /// <param name="startTm"></param>
        /// <param name="endTm"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <returns></returns>
        public DataSet GetChgeUserInfo_ZZW(string UserCode, DateTime startTm, DateTime endTm, int PageIndex, int PageSize)
        {
            // This paged variant returns a DataSet rather than a DataTable and filters by UserCode
            // instead of uName. PageIndex and PageSize pass through unchanged.
            return dal.GetChgeUserInfo_ZZW(UserCode, startTm, endTm, PageIndex, PageSize);
        }

        /// <summary>
        /// 临灌统计支付宝、微信缴费查询（可用于已部署临灌终端的的统计查询）
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="startTm"></param>
        /// <param name="endTm"></param>
        /// <returns></returns>
        public DataTable GetTmpChgeUserInfo_Tao(string uName, DateTime startTm, DateTime endTm)
        {
            return dal.GetTmpChgeUserInfo_Tao(uName, startTm, endTm);
        }

        /// <summary>
        /// 路段收费统计查询
        /// </summary>
        /// <param name="uCode"></param>
        /// <param name="tmBgn"></param>
        /// <param name="tmEnd"></param>
        /// <returns></returns>
        public DataTable GetPsChargeInfo(string uCode, DateTime tmBgn, DateTime tmEnd)
        {
            // Arguments are in the same order as the name, start and end queries above.
            return dal.GetPsChargeInfo(uCode, tmBgn, tmEnd);
        }
        #endregion

        #region 路段收费统计专属

        /// <summary>
        /// 获取路段机房Name（去除重复）
        /// </summary>
        /// <returns></returns>
        public DataTable GetPsName()
        {
            return dal.GetPsName();
        }

        #endregion

        #region 日结查询

        /// <summary>
        /// 读取收费日报对应的临时车交易信息
        /// </summary>
        /// <param name="DayEndID"></param>
        /// <returns></returns>
        public DayTckInfo CityTmpTckGetInfoByID(int DayEndID)
        {
            // Looks up by the integer day-end ID, while the coupon and error queries below take a
            // time as a string.
            return dal.CityTmpTckGetInfoByID(DayEndID);
        }


        /// <summary>
        /// 读取日结对应的优免信息
        /// </summary>
        /// <param name="DayEndTime"></param>
        /// <returns></returns>
        public DataTable DayEndGetCouponInfo(string DayEndTime)
        {
            // DayEndTime is passed as a string, not a DateTime, so no conversion or validation
            // happens here.
            return dal.DayEndGetCouponInfo(DayEndTime);
        }

        /// <summary>
        /// 读取日结对应的异常信息
        /// </summary>
        /// <param name="ShiftTime"></param>
        /// <returns></returns>
        public DataTable DayEndGetErrorInfo(string ShiftTime)
        {
            return dal.DayEndGetErrorInfo(ShiftTime);
        }

        #endregion
    }
}
