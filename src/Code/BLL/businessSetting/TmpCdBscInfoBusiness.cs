/*
 * Forwards TmpCdBscInfo records to a MySqlDAL TmpCdBscInfoSqlHandle that this class creates
 * itself, without DALFactory. Members cover existence by charge point id and code, add and cloud
 * add, update, and delete by charge point id and cashier code. They also cover lookup, lists,
 * export to a path, InitCd, status update, deletion of every temporary record and a filtered list.
 * Each call is a single forward with no logic of its own.
 */
using IDAL.businessSetting;
using PMS.Model.businessSetting;
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class TmpCdBscInfoBusiness
    {
        /// <summary>
        /// Constructed directly as the concrete MySqlDAL type rather than through an interface, so
        /// this class is tied to that implementation.
        /// </summary>
        private readonly MySqlDAL.businessSetting.TmpCdBscInfoSqlHandle dal = new MySqlDAL.businessSetting.TmpCdBscInfoSqlHandle();
        public TmpCdBscInfoBusiness()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string cdId, string cdCode)
        {
            return dal.Exists(cdId, cdCode);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.TmpCdBscInfo model)
        {
            return dal.Add(model);
        }

        public int Add_Cloud(PMS.Model.businessSetting.TmpCdBscInfo model)
        {
            return dal.Add_Cloud(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.TmpCdBscInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string cdId, string cashierCode)
        {
            return dal.Delete(cdId, cashierCode);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.TmpCdBscInfo GetModel(string cdId)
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
        /// 获得数据列表 带单位
        /// </summary>
        public DataSet GetList(string LanguageType)
        {
            return dal.GetList(LanguageType);
        }

        /// <summary>
        /// The path is passed straight to the handler with the export request, and the handler's
        /// DataSet is returned.
        /// </summary>
        public DataSet ExportTmpCdBscInfo(string path)
        {
            return dal.ExportTmpCdBscInfo(path);
        }

        /// <summary>
        /// 初始化收费点活动
        /// </summary>
        /// <param name="cdId">收费点号</param>
        public bool InitCd(string cdId)
        {
            return dal.InitCd(cdId);
        }

        public bool UpdateCdStatus(string cdId, string status)
        {
            return dal.UpdateCdStatus(cdId, status);
        }
        /// <summary>
        /// 删除所有临时收费点记录
        /// </summary>
        public void DeleteAll()
        {
            // This wrapper returns void, so any result of DeleteAllTmp is not passed back to the
            // caller.
            dal.DeleteAllTmp();
        }

        /// <summary>
        /// All four filters go to the handler as given; cdkd and isopen are ints, while cdid and
        /// cdCode are strings.
        /// </summary>
        public DataSet GetListBypage(int cdkd, string cdid, int isopen, string cdCode)
        {
            return dal.GetListBypage(cdkd, cdid, isopen, cdCode);
        }
        #endregion
    }

}
