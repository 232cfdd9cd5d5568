/*
 * Records forced barrier openings and lists them with operator and gate names. Filters on name and
 * time are built with NowWhere, and the query runs through NowSql.List. The export reuses that
 * same list query and passes the resulting table to NowSql.WriteCsv.
 */
using System;
using System.Data;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：强制开闸记录 ForceOpenBanister
    /// </summary>
    public class ForceOpenBanister : IDAL.parkCharges.IForceOpenBanister
    {
        /// <summary>
        /// 增加一条强制开闸记录（dealTm 未设置时为当前时间）
        /// </summary>
        public bool Add(PMS.Model.parkCharges.ForceOpenBanister model)
        {
            if (model.dealTm == DateTime.MinValue)
            {
                model.dealTm = DateTime.Now;
            }
            return HisDal.Insert("ForceOpenBanister", model) > 0;
        }

        /// <summary>
        /// 强制开闸记录（uName 操作员姓名模糊匹配，按开闸时间区间），带操作员姓名 uName 与通道名 gateName
        /// </summary>
        public DataTable GetForceOpenBanister(string uName, DateTime tmBgn, DateTime tmEnd)
        {
            nowParkMsg.NowWhere w = new nowParkMsg.NowWhere().Like("e.uName", uName).Range("f.dealTm", tmBgn, tmEnd);
            // The left joins keep records whose operator or device has no match: uName becomes
            // empty, and gateName falls back to the device name stored on the record. The newest
            // records come first, and the higher id breaks ties.
            return nowParkMsg.NowSql.List("f.*,ifnull(e.uName,'') as uName,ifnull(d.devName,f.devName) as gateName",
                "ForceOpenBanister f left join Employments e on e.uCode=f.uCode left join DevConnDevInfo d on d.devAdr=f.devAdr", w, "f.dealTm desc,f.id desc");
        }

        /// <summary>
        /// 强制开闸记录导出：path 非空时写 CSV 文件，返回记录
        /// </summary>
        public DataTable ExportForceOpenBanister(string uName, DateTime tmBgn, DateTime tmEnd, string path)
        {
            DataTable dt = GetForceOpenBanister(uName, tmBgn, tmEnd);
            nowParkMsg.NowSql.WriteCsv(dt, path);
            return dt;
        }
    }
}
