/*
 * Adds a MonCdAddMonInfoTemp record by passing the model together with st_tm and ov_tm to the
 * data-layer implementation from DataAccess, and returns its integer result.
 */
using System;
using IDAL.parkCharges;
using PMS.Model.parkCharges;
using DALFactory;
namespace PMS.BLL.parkCharges
{
    public class MonCdAddMonInfoTempBusiness
    {
        private readonly IMonCdAddMonInfoTempSqlHandle dal = DataAccess.MonCdAddMonInfoTempSqlHandle();
        public MonCdAddMonInfoTempBusiness()
        { }

        public int Add(PMS.Model.parkCharges.MonCdAddMonInfoTemp model, DateTime st_tm, DateTime ov_tm)
        {
            return dal.Add(model, st_tm, ov_tm);
        }
    }
}
