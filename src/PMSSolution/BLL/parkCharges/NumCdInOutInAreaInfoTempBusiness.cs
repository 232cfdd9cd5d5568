/*
 * Business-layer pass-through for the in-area in/out table of the cards handled here. Add, Update
 * and GetModel, which looks up by card id, forward unchanged to a data object created by the
 * DataAccess factory when the instance is built, and return its result as is.
 */
using DALFactory;
using IDAL.parkCharges;

namespace PMS.BLL.parkCharges
{
    public class NumCdInOutInAreaInfoTempBusiness
    {
        private readonly INumCdInOutInAreaInfoTempSqlHandle dal = DataAccess.NumCdInOutInAreaInfoTempSqlHandle();
        public NumCdInOutInAreaInfoTempBusiness()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp model)
        {
            return dal.Update(model);
        }

        public PMS.Model.parkCharges.NumCdInOutInAreaInfoTemp GetModel(string cdId)
        {
            return dal.GetModel(cdId);
        }

        #endregion  BasicMethod
    }
}
