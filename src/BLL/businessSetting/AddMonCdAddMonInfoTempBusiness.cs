/*
 * Forwards inserts and deletes of monthly-card top-up temp rows to a DAL handler obtained from the
 * factory.
 */
namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 月卡增充信息临时表
    /// </summary>
    public class AddMonCdAddMonInfoTempBusiness
    {
        private readonly IDAL.businessSetting.IAddMonCdAddMonInfoTempSqlHandle dal = DALFactory.DataAccess.AddMonCdAddMonInfoTempSqlHandle();


        public AddMonCdAddMonInfoTempBusiness()
        { }

        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.AddMonCdAddMonInfoTemp model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            // Delete returns nothing, so a caller cannot tell from here whether a row was removed.
            dal.Delete(id);
        }
        #endregion  BasicMethod
    }
}
