/*
 * Declares data access for special charging user types. Exists and delete use int ids, list delete
 * takes the ids as one string, and the lists take a where clause.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 特殊计费用户类型
    /// </summary>
    public interface ITempDealUserTypeInfo
    {
        bool Exists(int id);
        int Add(PMS.Model.businessSetting.TempDealUserTypeInfo model);
        bool Update(PMS.Model.businessSetting.TempDealUserTypeInfo model);
        bool Delete(int id);
        bool DeleteList(string idlist);
        /// <summary>
        /// Takes a string serialNum, although the other single-row calls take an int id.
        /// </summary>
        PMS.Model.businessSetting.TempDealUserTypeInfo GetModel(string serialNum);
        DataSet GetList(string strWhere);
        DataSet GetList(int Top, string strWhere, string filedOrder);
    }
}
