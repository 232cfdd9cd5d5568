/*
 * Declares data access for stored-value card kinds, with four GetList overloads: no filter, a
 * language name, top/where/order, or user name, card number and language type.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 储值卡类型
    /// </summary>
    public interface IAddMonCdKdInfoSqlHandle
    {
        bool Exists(string name);
        int Add(PMS.Model.businessSetting.AddMonCdKdInfo model);
        int Update(PMS.Model.businessSetting.AddMonCdKdInfo model);
        int Delete(int id);
        PMS.Model.businessSetting.AddMonCdKdInfo GetModel(int id);
        DataSet GetList();
        DataSet GetList(string LanguageName);
        DataSet GetList(int Top, string strWhere, string filedOrder);
        DataSet GetList(string userName, string cardNum, string LanguageType);
    }
}
