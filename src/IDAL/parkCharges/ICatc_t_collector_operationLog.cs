/*
 * Declares a single insert of a collector operation log model, returning an int.
 */
using System;
using System.Data;
using PMS.Model.parkCharges;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层 路内收费员操作日志
    /// </summary>
    public interface ICatc_t_collector_operationLog
    {
        int Add(Catc_t_collector_operationLog model);
    }
}
