/*
 * Declares data access for second-level special rate entries, grouped under a father_id and
 * ordered by perOrder, with cloud add variants and list overloads.
 */
using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层 二级特殊费率 SpecialRateOneConnInfo
    /// </summary>
    public interface ISpecialRateOneConnInfoSqlHandle
    {
        /// <summary>
        /// Checks a father_id together with a perOrder value.
        /// </summary>
        bool Exists(int father_id, int perOrder);
        int SpecialRateOneConnInfo_ADD_Cloud_Tao(PMS.Model.businessSetting.SpecialRateOneConnInfo model);
        int SpecialRateOneConnInfo_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.SpecialRateOneConnInfo model);
        int Add(PMS.Model.businessSetting.SpecialRateOneConnInfo model);
        bool Update(PMS.Model.businessSetting.SpecialRateOneConnInfo model);
        int Delete(int id);
        /// <summary>
        /// Lists the entries of one father_id.
        /// </summary>
        DataSet GetList(int father_id);
        DataSet GetList(int Top, string strWhere, string filedOrder);
    }
}
