/*
 * Declares data access for count card basic records keyed by card id, with card-code existence
 * checks, several update variants, and status and count updates.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 计次卡基本信息
    /// </summary>
    public interface INumCdBscInfoSqlHandle
    {
        bool Exists(string cdId, string cdCode);
        int Add(PMS.Model.businessSetting.NumCdBscInfo model);
        int Update(PMS.Model.businessSetting.NumCdBscInfo model);
        /// <summary>
        /// UpdateDate and UpdateDateD take the same model type. Which fields each one writes is
        /// decided inside the call.
        /// </summary>
        int UpdateDate(PMS.Model.businessSetting.NumCdBscInfo model);
        int UpdateDateD(PMS.Model.businessSetting.NumCdBscInfo model);
        int Delete(string cdId, string cashierCode);
        PMS.Model.businessSetting.NumCdBscInfo GetModel(string cdId);
        DataSet GetList(string strWhere);
        DataSet GetList();
        DataSet GetList(int Top, string strWhere, string filedOrder);
        /// <summary>
        /// Takes an extra tag string beyond card id and status.
        /// </summary>
        bool UpdateCdStatus(string cdId, string status, string tag);
        int UpdateCdNum(PMS.Model.businessSetting.NumCdBscInfo model);
        /// <summary>
        /// Takes the same model type as Add and returns an int.
        /// </summary>
        int AddNumFromMon(PMS.Model.businessSetting.NumCdBscInfo model);
    }
}
