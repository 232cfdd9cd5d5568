/*
 * Declares data access for operator shifts. Reads and lists use a name plus a begin and an end
 * DateTime, and delete uses an int id.
 */
using System;
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 操作员班组
    /// </summary>
    public interface IATmWorkSqlHandle
    {
        bool Exists(string name);
        DataSet GetList(string name, DateTime bgnTm, DateTime endTm);
        int Add(PMS.Model.businessSetting.ATmWork model);
        bool Update(PMS.Model.businessSetting.ATmWork model);
        PMS.Model.businessSetting.ATmWork GetModel(string name, DateTime bgnTm, DateTime endTm);
        int Delete(int id);
    }
}
