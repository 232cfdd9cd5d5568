/*
 * Declares the contract for current ticket entry and exit queries. It covers paged and exported
 * entry lookups, exit lookups filtered by exit user and chargeError, and a parameterless lookup of
 * ticket codes.
 */
using System;
using System.Data;

namespace IDAL.nowParkMsg
{
    /// <summary>
    /// 接口层：计时计次（票）出入场查询
    /// </summary>
    public interface INowTckDealSqlHandle
    {
        /// <summary>
        /// isNormal is a string here. This is the only method in the interface that pages and
        /// reports out RecordCount.
        /// </summary>
        DataTable GetTckBargainInInfoTemp(string tckCode, string inCarNo, string inDevName, DateTime inTmBgnTm, DateTime inTmEndTm, string isNormal, int PageIndex, int PageSize, out int RecordCount);
        DataTable ExportTckBargainInInfoTemp(string tckCode, string inDevName, DateTime inTmBgnTm, DateTime inTmEndTm, string path);
        DataTable GetTckBargainOutInfoTemp(string tckCode, string outDevName, string outUName, DateTime outTmBgTm, DateTime outTmEndTm, int chargeError);
        DataTable ExportTckBargainOutInfoTemp(string tckCode, string outDevName, string outUName, DateTime outTmBgTm, DateTime outTmEndTm, int chargeError, string path);
        DataTable GetAllTckCode();
    }
}
