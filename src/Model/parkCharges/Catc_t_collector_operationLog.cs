/*
 * One operation by a roadside collector on a plate. operation_type is an int code with
 * operation_content as its text, and ParkID ties the entry to a park.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 路内收费员（采集器）操作日志 catc_t_collector_operationLog
    /// </summary>
    public class Catc_t_collector_operationLog
    {
        public int id { get; set; }
        public string collector_code { get; set; }
        public string plateno { get; set; }
        public int operation_type { get; set; }
        public string operation_content { get; set; }
        public DateTime operation_time { get; set; }
        public string ParkID { get; set; }
    }
}
