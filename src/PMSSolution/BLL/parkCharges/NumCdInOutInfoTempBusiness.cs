/*
 * Business-layer pass-through for the in/out table of the cards handled here. Add, Update and
 * GetModel, which looks up by card id, hand their argument unchanged to a data object the
 * DataAccess factory creates with each instance, and return its result.
 */
using DALFactory;
using IDAL.parkCharges;

namespace PMS.BLL.parkCharges
{
    public class NumCdInOutInfoTempBusiness
    {
        private readonly INumCdInOutInfoTempSqlHandle dal = DataAccess.NumCdInOutInfoTempSqlHandle();
        public NumCdInOutInfoTempBusiness()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.NumCdInOutInfoTemp model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.parkCharges.NumCdInOutInfoTemp model)
        {
            return dal.Update(model);
        }

        public PMS.Model.parkCharges.NumCdInOutInfoTemp GetModel(string cdId)
        {
            return dal.GetModel(cdId);
        }

        #endregion  BasicMethod
    }
}
