/*
 * Declares data access for the rate segments of stored-value card kinds. Segments are listed per
 * AddMonKdID and looked up either by an int entry time or by a begin/end pair.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 储值卡类型费率段
    /// </summary>
    public interface IAddMonCdRateInfo
    {
        int GetMaxId();
        bool Exists(int id);
        int Add(PMS.Model.businessSetting.AddMonCdRateInfo model);
        bool Update(PMS.Model.businessSetting.AddMonCdRateInfo model);
        bool Delete(int id);
        /// <summary>
        /// Takes the ids as one string, while Delete takes a single int id.
        /// </summary>
        bool DeleteList(string idlist);
        PMS.Model.businessSetting.AddMonCdRateInfo GetModel(int id);
        DataSet GetList(string AddMonKdID);
        PMS.Model.businessSetting.AddMonCdRateInfo GetRateByInTm(string AddMonKdID, int InTm);
        PMS.Model.businessSetting.AddMonCdRateInfo GetRateByBgnAndEnd(string AddMonKdID, int bgn, int end);
    }
}
