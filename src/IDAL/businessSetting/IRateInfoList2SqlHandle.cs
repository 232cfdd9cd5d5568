/*
 * Declares data access for second-level time segments under a first-level rate. Each segment is
 * identified by rate1_id plus begin and end time strings.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 二级费率（时段）RateInfoList2
    /// </summary>
    public interface IRateInfoList2SqlHandle
    {
        bool Exists(int rate1_id, string tmBgn, string tmEnd);
        int Add(PMS.Model.businessSetting.RateInfoList2 model);
        int RateInfoList2_ADD_Cloud_Tao(PMS.Model.businessSetting.RateInfoList2 model);
        int RateInfoList2_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.RateInfoList2 model);
        bool Update(PMS.Model.businessSetting.RateInfoList2 model);
        int Delete(int id);
        DataSet GetList(int rate1_id);
        /// <summary>
        /// Takes rate1_id rather than a segment id.
        /// </summary>
        PMS.Model.businessSetting.RateInfoList2 GetModel(int rate1_id);
        /// <summary>
        /// Takes rate1_id and an entry time string and returns a single segment model.
        /// </summary>
        PMS.Model.businessSetting.RateInfoList2 GetInTime(int rate1_id, string inTime);
    }
}
