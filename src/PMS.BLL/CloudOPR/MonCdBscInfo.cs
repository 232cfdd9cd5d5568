/*
 * Forwards monthly card basic-record operations to the IDAL.CloudOPR object from
 * DALFactory.DataAccess.MonCdBscInfo(). Each method passes its arguments straight through and
 * returns the result unchanged. How a missing cdId or a failed write shows up is therefore decided
 * by that data-access object.
 */
using PMS.Model.businessSetting;
namespace PMS.BLL.CloudOPR
{
    public class MonCdBscInfo
    {
        /// <summary>
        /// Each instance gets its own data-access object, created once when the instance is built.
        /// </summary>
        private readonly IDAL.CloudOPR.IMonCdBscInfo dal = DALFactory.DataAccess.MonCdBscInfo();
        public MonCdBscInfo()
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
        /// 获取下载时间
        /// </summary>
        /// <returns></returns>
        public PMS.Model.businessSetting.MonCdBscInfo GetModelByDownTm()
        {
            // Takes no key; the data-access object decides which record to return by download
            // time.
            return dal.GetModelByDownTm();
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string cdId)
        {

            return dal.Delete(cdId);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return dal.Update(model);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo GetModel(string cdId)
        {
            return dal.GetModel(cdId);
        }



        #endregion  BasicMethod

    }
}
