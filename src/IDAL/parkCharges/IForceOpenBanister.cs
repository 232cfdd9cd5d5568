/*
 * Declares forced barrier-open records: add one, query by user name and time range, or run the
 * same query with an export path.
 */
using System;
using System.Data;
using PMS.Model.parkCharges;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层 强制开闸记录
    /// </summary>
    public interface IForceOpenBanister
    {
        bool Add(ForceOpenBanister model);
        DataTable GetForceOpenBanister(string uName, DateTime tmBgn, DateTime tmEnd);
        DataTable ExportForceOpenBanister(string uName, DateTime tmBgn, DateTime tmEnd, string path);
    }
}
