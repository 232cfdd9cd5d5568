/*
 * Forwards monthly card kind operations to the IDAL.CloudOPR object from
 * DALFactory.DataAccess.MonCdKdInfo(), returning each result unchanged.
 */
using PMS.Model.businessSetting;
namespace PMS.BLL.CloudOPR
{
    public class MonCdKdInfo
    {
        private readonly IDAL.CloudOPR.IMonCdKdInfo dal = DALFactory.DataAccess.MonCdKdInfo();
        public MonCdKdInfo()
        { }
        #region  BasicMethod

        /// <summary>
        /// 获取最大的MonKdID
        /// </summary>
        public int GetMaxId()
        {
            return dal.GetMaxId();
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string MonKdID)
        {
            return dal.Exists(MonKdID);
        }

  

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string id)
        {

            return dal.Delete(id);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdKdInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.MonCdKdInfo model)
        {
            return dal.Update(model);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.MonCdKdInfo GetModel(int id)
        {
            // Two lookups exist: GetModel takes a numeric id, while GetModelByMonKdID, Exists and
            // Delete take a string key, so callers must pick the one that matches the key they
            // hold.
            return dal.GetModel(id);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.MonCdKdInfo GetModelByMonKdID(string MonKdID)
        {
            return dal.GetModelByMonKdID(MonKdID);
        }

        /// <summary>
        /// Takes no key; the data-access object chooses the record by download time.
        /// </summary>
        public PMS.Model.businessSetting.MonCdKdInfo GetModelByDownTm()
        {
            return dal.GetModelByDownTm();
        }
        #endregion  BasicMethod

    }
}
