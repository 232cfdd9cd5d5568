/*
 * Declares data access for temporary card kinds, with a name check, int-id CRUD and list
 * overloads.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 临时卡类型
    /// </summary>
    public interface ITmpCdKdInfoSqlHandle
    {
        bool Exists(string name);
        /// <summary>
        /// Takes a MonCdLimitTmInfo model together with the card kind model in one call.
        /// </summary>
        int Add_Cloud(PMS.Model.businessSetting.TmpCdKdInfo model, PMS.Model.businessSetting.MonCdLimitTmInfo model2);
        int Add(PMS.Model.businessSetting.TmpCdKdInfo model);
        bool Update(PMS.Model.businessSetting.TmpCdKdInfo model);
        int Delete(int id);
        DataSet GetList(string name);
        DataSet GetList();
        DataSet GetList(int Top, string strWhere, string filedOrder);
        PMS.Model.businessSetting.TmpCdKdInfo GetModel(int id);
        /// <summary>
        /// Takes a name and an int card type and returns a DataTable, unlike the DataSet lists.
        /// </summary>
        DataTable GetListZL(string name, int cdType);
    }
}
