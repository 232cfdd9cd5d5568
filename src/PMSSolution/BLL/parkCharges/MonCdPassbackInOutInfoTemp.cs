/*
 * Business-layer pass-through for the passback in/out table. Add writes one record, and
 * GetMonCdPassbackInOutInfoTempByCdId returns that card's rows as a DataTable, both through the
 * data object the DataAccess factory supplies at construction.
 */
using System.Data;
using PMS.Model.parkCharges;
using IDAL.parkCharges;
using DALFactory;
namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 临时车反潜(临时车进出表)
    /// </summary>
    public class MonCdPassbackInOutInfoTemp
    {
        private readonly IMonCdPassbackInOutInfoTemp dal = DataAccess.MonCdPassbackInOutInfoTemp();
        public MonCdPassbackInOutInfoTemp()
        { }
        #region  基本方法

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.MonCdPassbackInOutInfoTemp model)
        {
            return dal.Add(model);
        }

        public DataTable GetMonCdPassbackInOutInfoTempByCdId(string cdId)
        {
            return dal.GetMonCdPassbackInOutInfoTempByCdId(cdId);
        }

        #endregion  基本方法
    }
}
