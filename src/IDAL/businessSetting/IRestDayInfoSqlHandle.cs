/*
 * Declares data access for weekend settings. Lists are unfiltered, filtered by language type, or
 * filtered by language type and park id. No delete is declared.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 双休日设置
    /// </summary>
    public interface IRestDayInfoSqlHandle
    {
        int Add(PMS.Model.businessSetting.RestDayInfo model);
        bool Update(PMS.Model.businessSetting.RestDayInfo model);
        DataSet GetList();
        DataSet GetList(string LanguageType);
        DataSet GetListByParkID(string LanguageType, string ParkID);
    }
}
