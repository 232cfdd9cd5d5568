/*
 * Declares the log contract. The Get methods read login, card-use, data-operation, error and
 * automatic-charge records as DataTables. The Add methods write one login, card-use or
 * data-operation entry and return nothing.
 */
using System;
using System.Data;

namespace IDAL.logs
{
    /// <summary>
    /// 接口层 日志（登录、卡操作、数据操作、错误、自动收费）
    /// </summary>
    public interface ILogsSqlHandle
    {
        DataTable GetLoginLog(string uName, DateTime tmBgn, DateTime tmEnd);
        void AddLoninLog(string uCode, string theAction);
        void AddCdUsedLog(string uCode, string carNo, int style);
        DataTable GetCdUsedLog(string uName, DateTime tmBgn, DateTime tmEnd, string LanguageType, int dealTag);
        DataTable GetCdUsedLog_ZT(string uName, DateTime tmBgn, DateTime tmEnd, string LanguageType, int dealTag);
        /// <summary>
        /// Data-operation logs are addressed by a text path rather than a time range. AddDataOpLog
        /// also takes its time as a string.
        /// </summary>
        DataTable GetDataOpLog(string txtPath);
        void AddDataOpLog(string uName, string doTm, string theAction, string txtPath);
        DataTable GetErrorInfo(DateTime tmBgn, DateTime tmEnd);
        DataTable GetUpOrDownInfoTemp(DateTime tmBgn, DateTime tmEnd, string language);
    }
}
