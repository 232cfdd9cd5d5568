/*
 * Forwards TmpCdKdInfo records to an ITmpCdKdInfoSqlHandle from DALFactory.DataAccess: existence
 * by name, add, a cloud add that also takes a MonCdLimitTmInfo, update, delete, lists, and
 * GetListZL by name and cdType. No member adds logic of its own.
 */
using IDAL.businessSetting;
using PMS.Model.businessSetting;
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class TmpCdKdInfoBusiness
    {
        private readonly ITmpCdKdInfoSqlHandle dal = DALFactory.DataAccess.TmpCdKdInfoSqlHandle();
        public TmpCdKdInfoBusiness() { }
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }

        /// <summary>
        /// Both models are handed to the handler in one call, and its single int result is
        /// returned.
        /// </summary>
        public int Add_Cloud(PMS.Model.businessSetting.TmpCdKdInfo model, PMS.Model.businessSetting.MonCdLimitTmInfo model2)
        {
            return dal.Add_Cloud(model, model2);
        }

        public int Add(PMS.Model.businessSetting.TmpCdKdInfo model)
        {
            return dal.Add(model);
        }

        public bool Update(PMS.Model.businessSetting.TmpCdKdInfo model)
        {
            return dal.Update(model);
        }
        public int Delete(int id)
        {
            return dal.Delete(id);
        }

        public DataSet GetList(string name)
        {
            return dal.GetList(name);
        }
        public DataSet GetList()
        {
            return dal.GetList();
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return dal.GetList(Top, strWhere, filedOrder);
        }
        public PMS.Model.businessSetting.TmpCdKdInfo GetModel(int id)
        {
            return dal.GetModel(id);
        }

        /// <summary>
        /// 获取渠道信息
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public DataTable GetListZL(string name, int cdType)
        {
            // name and cdType reach the handler unchanged, and its DataTable is returned as is.
            return dal.GetListZL(name, cdType);
        }
    }
}
