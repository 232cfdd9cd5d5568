using System.Data;
using PMS.Model.Park_Carkit;

namespace IDAL.reports
{
    /// <summary>
    /// 接口层：车辆黑名单 T_PAK_CarkitBlackList
    /// </summary>
    public interface IT_PAK_CarkitBlackListSqlHandle
    {
        /// <summary>
        /// 分页查询黑名单
        /// </summary>
        DataSet GetList_ZJD(T_PAK_CarkitBlackList model, string userId, int startIndex, int endIndex);
        /// <summary>
        /// 新增黑名单，返回黑名单编号
        /// </summary>
        string Add_ZJD(T_PAK_CarkitBlackList model);
        /// <summary>
        /// 修改黑名单
        /// </summary>
        int Update_ZJD(T_PAK_CarkitBlackList model);
        /// <summary>
        /// 删除（移除）黑名单
        /// </summary>
        int Del_ZJD(string BlackID, string userId);
    }
}
