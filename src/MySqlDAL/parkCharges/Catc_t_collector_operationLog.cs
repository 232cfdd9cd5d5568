/*
 * Inserts collector operation log rows through HisDal.Insert and fills an unset operation time
 * with the local clock before inserting.
 */
using System;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：路内收费员（采集器）操作日志 catc_t_collector_operationLog
    /// </summary>
    public class Catc_t_collector_operationLog : IDAL.parkCharges.ICatc_t_collector_operationLog
    {
        /// <summary>
        /// 增加一条操作日志（operation_time 未设置时为当前时间），返回新 id
        /// </summary>
        public int Add(PMS.Model.parkCharges.Catc_t_collector_operationLog model)
        {
            // DateTime.MinValue is the default value of a DateTime field that was never assigned.
            if (model.operation_time == DateTime.MinValue)
            {
                model.operation_time = DateTime.Now;
            }
            return HisDal.Insert("catc_t_collector_operationLog", model);
        }
    }
}
