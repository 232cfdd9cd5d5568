/*
 * Forwards VIPCdBscInfo records to an IVIPCdBscInfo from DALFactory.DataAccess, keyed by the
 * string cdId for existence, delete, lookup and status update. Add returns an int, while Update
 * and Delete return bool. Models are written with their full namespace because the class shares
 * the model's name.
 */
using PMS.Model.businessSetting;
using System.Data;
using IDAL.businessSetting;
namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// tcBasicInfo
    /// </summary>
    public class VIPCdBscInfo
    {
        /// <summary>
        /// Filled once per instance by the field initializer.
        /// </summary>
        private readonly IVIPCdBscInfo dal = DALFactory.DataAccess.VIPCdBscInfo();
        public VIPCdBscInfo()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string cdId)
        {
            return dal.Exists(cdId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.VIPCdBscInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.VIPCdBscInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string cdId)
        {

            return dal.Delete(cdId);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.VIPCdBscInfo GetModel(string cdId)
        {
            return dal.GetModel(cdId);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            return dal.GetList();
        }

        /// <summary>
        /// update cd status
        /// </summary>
        /// <param name="cdId"></param>
        /// <returns></returns>
        public bool UpdateVIPCdStatus(string cdId, string status)
        {
            // cdId and status go to the handler unchanged as strings, and the bool result is
            // returned.
            return dal.UpdateVIPCdStatus(cdId, status);
        }
        #endregion
    }
}
