/*
 * Business-layer pass-through for in-area entry/exit records, forwarding add, update and several
 * single-record lookups to IMonCdInOutInAreaInfoTemp from DataAccess. The card-id lookups
 * (GetModel, GetModelTY, GetModelDescId) differ only in how the data layer selects the row.
 * GetInAreaModelByInTm adds the entry time as a second key.
 */
using System;
using System.Data;
using IDAL.parkCharges;
using DALFactory;
using PMS.Model.parkCharges;

namespace PMS.BLL.parkCharges
{
    public class MonCdInOutInAreaInfoTemp
    {
        private readonly IMonCdInOutInAreaInfoTemp dal = DataAccess.MonCdInOutInAreaInfoTemp();
        public MonCdInOutInAreaInfoTemp()
        { }

        public bool Add(PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp model)
        {
            return dal.Add(model);
        }
        public bool Update(PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp model)
        {
            return dal.Update(model);
        }

        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModel(string cdId)
        {
            return dal.GetModel(cdId);
        }

        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModelTY(string cdId)
        {
            return dal.GetModelTY(cdId);
        }

        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetModelDescId(string cdId)
        {
            return dal.GetModelDescId(cdId);
        }

        public PMS.Model.parkCharges.MonCdInOutInAreaInfoTemp GetInAreaModelByInTm(string cdId, DateTime inTm)
        {
            return dal.GetInAreaModelByInTm(cdId, inTm);
        }

        /// <summary>
        /// 根据入场时间以及车牌查询信息
        /// </summary>
        /// <param name="inCarNo"></param>
        /// <param name="InTm"></param>
        /// <returns></returns>
        internal DataTable GetModelNew(string inCarNo, DateTime InTm)
        {
            // Internal, so only callable within this assembly. It finds records by plate and entry
            // time and returns a DataTable rather than a model.
            return dal.GetModelNew(inCarNo, InTm);
        }
    }
}
