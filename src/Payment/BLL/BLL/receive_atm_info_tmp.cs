/*
 * Forwards a receive_atm_info_tmp model to the MySQL data layer and returns that layer's integer
 * result unchanged.
 */
using PMS.Model;
namespace PMS.BLL
{
    /// <summary>
    /// 业务逻辑类receive_atm_info_tmp 的摘要说明。
    /// </summary>
    public class receive_atm_info_tmp
    {
        private readonly MySqlDAL.receive_atm_info_tmp dal = new MySqlDAL.receive_atm_info_tmp();
        public receive_atm_info_tmp()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.receive_atm_info_tmp model)
        {
            return dal.Add(model);
        }

        #endregion  BasicMethod
    }
}
