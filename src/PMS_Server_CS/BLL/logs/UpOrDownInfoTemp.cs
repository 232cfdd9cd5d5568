/*
 * Business wrapper that passes a PMS.Model.logs.UpOrDownInfoTemp model to a data access object
 * from DALFactory and returns its bool result. The model's name is fully qualified because the
 * simple name resolves to this class.
 */
using IDAL.logs;
using PMS.Model.logs;

namespace PMS.BLL.logs
{
    /// <summary>
    /// 自动收费日志业务
    /// </summary>
    public class UpOrDownInfoTemp
    {
        private readonly IUpOrDownInfoTemp dal = DALFactory.DataAccess.UpOrDownInfoTemp();
        #region ========================自动收费日志================================
        /// <summary>
        /// 添加错误日志
        /// </summary>
        /// <returns></returns>
        public bool Add(PMS.Model.logs.UpOrDownInfoTemp model)
        {
            return dal.Add(model);
        }
        #endregion

    }
}
