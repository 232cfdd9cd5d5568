/*
 * Records forced barrier openings and queries or exports them by user name and time range,
 * forwarding each call to IForceOpenBanister from DataAccess.
 */
using System;
using System.Data;
using IDAL.parkCharges;
using DALFactory;
using PMS.Model.parkCharges;

namespace PMS.BLL.parkCharges
{
    public class ForceOpenBanister
    {
        private readonly IForceOpenBanister dal = DataAccess.ForceOpenBanister();
        public ForceOpenBanister()
        { }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.ForceOpenBanister model)
        {
            return dal.Add(model);
        }
        public DataTable GetForceOpenBanister(string uName, DateTime tmBgn, DateTime tmEnd)
        {
            return dal.GetForceOpenBanister(uName, tmBgn, tmEnd);
        }
        public DataTable ExportForceOpenBanister(string uName, DateTime tmBgn, DateTime tmEnd, string path)
        {
            // path is handed to the data layer, which performs the export and returns the table.
            return dal.ExportForceOpenBanister(uName, tmBgn, tmEnd, path);
        }
    }
}
