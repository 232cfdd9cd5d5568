/*
 * Business wrapper for blacklist maintenance. Each method forwards its arguments to the blacklist
 * data handler from DataAccess and returns that handler's result unchanged, without checks of its
 * own.
 */
using System.Data;
using DALFactory;
using PMS.Model.Park_Carkit;
namespace PMS.BLL.Park_Carkit
{
    public class T_PAK_CarkitBlackList
    {
        /// <summary>
        /// Each instance gets its own handler, created by the factory when the object is
        /// constructed.
        /// </summary>
        private readonly IDAL.reports.IT_PAK_CarkitBlackListSqlHandle dal = DataAccess.T_PAK_CarkitBlackListSqlHandle();
        public T_PAK_CarkitBlackList()
        { }

        #region ExtensionMethod

        /// <summary>
        /// 描述：获取黑名单列表
        /// </summary>
        /// <returns>返回表格数据</returns>
        public DataSet GetList_ZJD(PMS.Model.Park_Carkit.T_PAK_CarkitBlackList model,string userId,int startIndex,int endIndex)
        {
            // The model, userId and both index values are passed through exactly as given.
            return dal.GetList_ZJD(model, userId, startIndex, endIndex);
        }

        /// <summary>
        /// 描述：新增黑名单
        /// </summary>
        /// <returns>返回新增结果</returns>
        public string Add_ZJD(PMS.Model.Park_Carkit.T_PAK_CarkitBlackList model)
        {
            return dal.Add_ZJD(model);
        }

        /// <summary>
        /// 描述：修改黑名单
        /// </summary>
        /// <returns>返回修改结果</returns>
        public int Update_ZJD(PMS.Model.Park_Carkit.T_PAK_CarkitBlackList model)
        {
            return dal.Update_ZJD(model);
        }

        /// <summary>
        /// 描述：删除黑名单
        /// </summary>
        /// <returns>返回删除结果</returns>
        public int Del_ZJD(string BlackID, string userId)
        {
            // Deletion passes the blacklist ID together with userId, and the int result comes
            // straight from the handler.
            return dal.Del_ZJD(BlackID, userId);
        }

        #endregion  ExtensionMethod
    }
}
