/*
 * Has the same members as the history contract, except that GetModel finds a temporary free-pass
 * record by card id and entry time instead of an int id.
 */
using System;
using System.Data;
using PMS.Model.parkCharges;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层 市民车免费通行记录
    /// </summary>
    public interface ICitizenInOutInfoTemp
    {
        int GetMaxId();
        bool Exists(int id);
        void Add(CitizenInOutInfoTemp model);
        void Update(CitizenInOutInfoTemp model);
        void Delete(int id);
        CitizenInOutInfoTemp GetModel(string cdId, DateTime InTm);
        DataSet GetList(string strWhere);
        DataSet GetList(int Top, string strWhere, string filedOrder);
    }
}
