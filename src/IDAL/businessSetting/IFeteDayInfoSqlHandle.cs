/*
 * Declares data access for holidays keyed by a day string. Delete also takes a park id.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 节假日设置
    /// </summary>
    public interface IFeteDayInfoSqlHandle
    {
        bool Exists(string theDay);
        int Add(PMS.Model.businessSetting.FeteDayInfo model);
        bool Update(PMS.Model.businessSetting.FeteDayInfo model);
        int Delete(string theDay, string parkID);
        DataSet GetList(string strWhere);
        DataSet GetListByParkID(string ParkID);
        /// <summary>
        /// Returns the server time inside a DataSet.
        /// </summary>
        DataSet GetServerTime();
        /// <summary>
        /// Returns a DataSet, not a model object.
        /// </summary>
        DataSet GetModel(string Day);
    }
}
