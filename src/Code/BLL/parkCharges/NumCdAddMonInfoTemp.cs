/*
 * Forwards NumCdAddMonInfoTemp records to an INumCdAddMonInfoTempSqlHandle from
 * DALFactory.DataAccess through a single Add method.
 */
using System;
using PMS.Model.parkCharges;
using IDAL.parkCharges;
namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 业务模块：缴费
    /// 业务说明：封装了列表返回等处理。
    /// </summary>
    public class NumCdAddMonInfoTempBusiness
    {
        //插入数量卡计费缴费数据
        public int Add(PMS.Model.parkCharges.NumCdAddMonInfoTemp model, DateTime st_tm, DateTime ov_tm)
        {
            // st_tm and ov_tm go to the handler alongside the model, and its int result is
            // returned.
            return dal.Add(model, st_tm, ov_tm);
        }
        
        /// <summary>
        /// Declared after Add, but field initializers run before the constructor body whatever
        /// their position, so dal is set before any method can be called.
        /// </summary>
        private readonly INumCdAddMonInfoTempSqlHandle dal = DALFactory.DataAccess.NumCdAddMonInfoTempSqlHandle();
        public NumCdAddMonInfoTempBusiness()
        { }
    }
}
