/*
 * Provides monthly-card rate records by forwarding every call to a factory-supplied DAL handler.
 */
using System.Data;
using PMS.Model.businessSetting;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// AddMonCdRateInfo
    /// </summary>
    public class AddMonCdRateInfo
    {
        /// <summary>
        /// The class shares its name with the model type imported by the using directive. Inside
        /// this namespace the bare name resolves to this class, so the model is always written with
        /// its full namespace.
        /// </summary>
        private readonly IDAL.businessSetting.IAddMonCdRateInfo dal = DALFactory.DataAccess.AddMonCdRateInfo();
        public AddMonCdRateInfo()
        { }

        #region  BasicMethod

        /// <summary>
        /// 得到最大ID
        /// </summary>
        public int GetMaxId()
        {
            return dal.GetMaxId();
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return dal.Exists(id);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.AddMonCdRateInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.AddMonCdRateInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {

            return dal.Delete(id);
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public bool DeleteList(string idlist)
        {
            // idlist is one string passed through whole; its format is left to the handler.
            return dal.DeleteList(idlist);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdRateInfo GetModel(int id)
        {

            return dal.GetModel(id);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string AddMonKdID)
        {
            return dal.GetList(AddMonKdID);
        }

        /// <summary>
        /// The kind id comes as a string and InTm as an int; the handler decides which rate matches
        /// them.
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdRateInfo GetRateByInTm(string AddMonKdID, int InTm)
        {
            return dal.GetRateByInTm(AddMonKdID, InTm);
        }

        /// <summary>
        /// Works like GetRateByInTm, but with a begin and an end value instead of one time.
        /// </summary>
        public PMS.Model.businessSetting.AddMonCdRateInfo GetRateByBgnAndEnd(string AddMonKdID, int bgn, int end)
        {
            return dal.GetRateByBgnAndEnd(AddMonKdID, bgn, end);
        }

        #endregion  BasicMethod
    }
}
