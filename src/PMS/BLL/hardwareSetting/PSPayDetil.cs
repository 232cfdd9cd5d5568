/*
 * Saves one payment detail record by passing the model to a data-access object from the DataAccess
 * factory and returning that object's integer result.
 */
using DALFactory;
using IDAL.hardwareSetting;
using PMS.Model.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 缴费记录明细
    /// </summary>
    public partial class PSPayDetil
    {
        private readonly IPSPayDetil dal = DataAccess.PSPayDetil();
        
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.hardwareSetting.PSPaydetail model)
        {
            return dal.Add(model);
        }
    }
}
