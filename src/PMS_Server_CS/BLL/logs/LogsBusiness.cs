using IDAL.logs;
using PMS.Model.logs;
using System;
using System.Data;

namespace PMS.BLL.logs
{
    /// <summary>
    /// 日志业务
    /// </summary>
    public class LogsBusiness
    {
        /// <summary>
        /// Each instance gets its own data-access handle from the factory when it is created. Every
        /// method here forwards to it without changing arguments or results.
        /// </summary>
        private readonly ILogsSqlHandle dal = DALFactory.DataAccess.LogsSqlHandle();

        /// <summary>
        /// 获取登陆日志
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="tmBgn"></param>
        /// <param name="tmEnd"></param>
        /// <returns></returns>
        public DataTable GetLoginLog(string uName, DateTime tmBgn, DateTime tmEnd)
        {
            // tmBgn and tmEnd are passed through as given. Their order and whether the bounds are
            // inclusive are decided by the data layer.
            return dal.GetLoginLog(uName, tmBgn, tmEnd);
        }
        /// <summary>
        /// 添加登录日志
        /// </summary>
        /// <param name="uCode"></param>
        /// <param name="theAction"></param>
        public void AddLoninLog(string uCode, string theAction)
        {
            dal.AddLoninLog(uCode, theAction);
        }
        /// <summary>
        /// 添加卡读写日志
        /// </summary>
        /// <param name="uCode"></param>
        /// <param name="carNo"></param>
        /// <param name="style"></param>
        public void AddCdUsedLog(string uCode, string carNo,int style)
        {
            // style is an int forwarded unchanged, so any value the caller supplies reaches the
            // log.
            dal.AddCdUsedLog(uCode, carNo,style);
        }
        /// <summary>
        /// 获取卡读写日志
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="tmBgn"></param>
        /// <param name="tmEnd"></param>
        /// <param name="LanguageType"></param>
        /// <returns></returns>
        public DataTable GetCdUsedLog(string uName, DateTime tmBgn, DateTime tmEnd, string LanguageType, int dealTag)
        {
            // dealTag and LanguageType go straight to the query. This method adds no defaults or
            // checks.
            return dal.GetCdUsedLog(uName, tmBgn, tmEnd, LanguageType, dealTag);
        }

        /// <summary>
        /// 获取卡读写日志
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="tmBgn"></param>
        /// <param name="tmEnd"></param>
        /// <param name="LanguageType"></param>
        /// <returns></returns>
        public DataTable GetCdUsedLog_ZT(string uName, DateTime tmBgn, DateTime tmEnd, string LanguageType, int dealTag)
        {
            return dal.GetCdUsedLog_ZT(uName, tmBgn, tmEnd, LanguageType, dealTag);
        }

        /// <summary>
        /// 获取数据操作日志
        /// </summary>
        /// <param name="txtPath"></param>
        /// <returns></returns>
        public DataTable GetDataOpLog(string txtPath)
        {
            // This log is looked up by txtPath rather than by a time range.
            return dal.GetDataOpLog(txtPath);
        }
        /// <summary>
        /// 添加数据操作日志
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="doTm"></param>
        /// <param name="theAction"></param>
        /// <param name="txtPath"></param>
        public void AddDataOpLog(string uName, string doTm, string theAction, string txtPath)
        {
            // doTm is a string, so the caller must format it before it is stored.
            dal.AddDataOpLog(uName, doTm, theAction, txtPath);
        }
        /// <summary>
        /// 获取错误日志
        /// </summary>
        /// <param name="tmBgn"></param>
        /// <param name="tmEnd"></param>
        /// <returns></returns>
        public DataTable GetErrorInfo(DateTime tmBgn, DateTime tmEnd, string LanguageType)
        {
            return dal.GetErrorInfo(tmBgn, tmEnd);
        }

        /// <summary>
        /// 获取错误日志
        /// </summary>
        /// <param name="tmBgn"></param>
        /// <param name="tmEnd"></param>
        /// <returns></returns>
        public DataTable GetUpOrDownInfoTemp(DateTime tmBgn, DateTime tmEnd, string language)
        {
            return dal.GetUpOrDownInfoTemp(tmBgn, tmEnd,  language);
        }

    }
}
