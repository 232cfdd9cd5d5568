/*
 * Declares data access for count card kinds. GetList filters by language type, by top/where/order,
 * or by user name, card number and language type.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 计次卡类型
    /// </summary>
    public interface INumCdKdInfoSqlHandle
    {
        bool Exists(string name);
        int Add(PMS.Model.businessSetting.NumCdKdInfo model);
        /// <summary>
        /// Returns a bool, while Add and Delete return an int.
        /// </summary>
        bool Update(PMS.Model.businessSetting.NumCdKdInfo model);
        int Delete(int id);
        PMS.Model.businessSetting.NumCdKdInfo GetModel(int id);
        DataSet GetList(string LanguageType);
        DataSet GetList(int Top, string strWhere, string filedOrder);
        DataSet GetList(string userName, string cardNum, string LanguageType);
    }
}
