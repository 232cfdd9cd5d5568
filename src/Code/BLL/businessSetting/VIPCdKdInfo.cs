/*
 * Forwards VIPCdKdInfo records to an IVIPCdKdInfo from DALFactory.DataAccess: max id, existence by
 * name, add, update, delete by id, lookup and list. Each is a single forward with no logic here.
 * Models are written with their full namespace because the class shares the model's name.
 */
using PMS.Model.businessSetting;
using System.Data;

using IDAL.businessSetting;
namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// tcBasicInfo
    /// </summary>
    public class VIPCdKdInfo
    {
        private readonly IVIPCdKdInfo dal = DALFactory.DataAccess.VIPCdKdInfo();
        public VIPCdKdInfo()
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
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.VIPCdKdInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.VIPCdKdInfo model)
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
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.VIPCdKdInfo GetModel(int Integral, string name)
        {
            // The lookup takes an int Integral together with a name rather than an id, and both go
            // to the handler unchanged.
            return dal.GetModel(Integral, name);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            return dal.GetList();
        }
        #endregion
    }
}
