/*
 * Declares data access for stored-value card basic records keyed by card id. The existence check
 * also needs the card code, and delete also takes a cashier code.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 储值卡基本信息
    /// </summary>
    public interface IAddMonCdBscInfoSqlHandle
    {
        bool Exists(string cdId, string cdCode);
        int Add(PMS.Model.businessSetting.AddMonCdBscInfo model);
        int Update(PMS.Model.businessSetting.AddMonCdBscInfo model);
        int Delete(string cdId, string cashierCode);
        PMS.Model.businessSetting.AddMonCdBscInfo GetModel(string cdId);
        DataSet GetList(string strWhere);
        DataSet GetList();
        /// <summary>
        /// This overload takes a Top row count, a where clause and an order field. Other overloads
        /// take only a where clause, or no arguments.
        /// </summary>
        DataSet GetList(int Top, string strWhere, string filedOrder);
        int DeleteAllDev(string cdId);
        int UpdateAddMonCdBscInfoMon(decimal payMon, string cdId);
        bool UpdateCdStatus(string cdId, string status);
    }
}
