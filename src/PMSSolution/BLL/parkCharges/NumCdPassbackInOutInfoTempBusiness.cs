/*
 * Single pass-through that adds one passback in/out record through the data object the DataAccess
 * factory supplies when the instance is created.
 */
using DALFactory;
using IDAL.parkCharges;

namespace PMS.BLL.parkCharges
{
    public class NumCdPassbackInOutInfoTempBusiness
    {
        private readonly INumCdPassbackInOutInfoTempSqlHandle dal = DataAccess.NumCdPassbackInOutInfoTempSqlHandle();
        public NumCdPassbackInOutInfoTempBusiness()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.NumCdPassbackInOutInfoTemp model)
        {
            return dal.Add(model);
        }

        #endregion  BasicMethod
    }
}
