/*
 * Declares CRUD access to citizen free-pass history rows keyed by an int id, plus list queries by
 * filter string, one also taking a row limit and ordering field.
 */
using System;
using System.Data;
using PMS.Model.parkCharges;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层 市民车免费通行记录
    /// </summary>
    public interface ICitizenInOutInfoHis
    {
        int GetMaxId();
        bool Exists(int id);
        void Add(CitizenInOutInfoHis model);
        void Update(CitizenInOutInfoHis model);
        void Delete(int id);
        CitizenInOutInfoHis GetModel(int id);
        DataSet GetList(string strWhere);
        DataSet GetList(int Top, string strWhere, string filedOrder);
    }
}
