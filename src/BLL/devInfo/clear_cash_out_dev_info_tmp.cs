/*
 * Thin business wrapper whose only operation, Add, passes a clear_cash_out_dev_info_tmp model to
 * the MySqlDAL class of the same name and returns that call's int result.
 */
using MySqlDAL.devInfo;
using PMS.Model.devInfo;

namespace PMS.BLL.devInfo
{
    /// <summary>
    /// clear_cash_out_dev_info_tmp (div class name)
    /// </summary>
    public class clear_cash_out_dev_info_tmp
    {
        private readonly MySqlDAL.devInfo.clear_cash_out_dev_info_tmp dal=new MySqlDAL.devInfo.clear_cash_out_dev_info_tmp();
        public clear_cash_out_dev_info_tmp()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.devInfo.clear_cash_out_dev_info_tmp model)
        {
            return dal.Add(model);
        }

        #endregion  BasicMethod
    }
}
