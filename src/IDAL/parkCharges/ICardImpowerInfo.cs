/*
 * Declares data access for card authorisation records. Existence checks and deletes use an int id,
 * while model lookups use a string card id. List and report queries filter by user code, code, or
 * nullable in/out validity ranges.
 */
using System;
using System.Data;
using PMS.Model.parkCharges;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层 卡授权记录
    /// </summary>
    public interface ICardImpowerInfo
    {
        int GetMaxId();
        bool Exists(int id);
        int Add(CardImpowerInfo model);
        void Update(CardImpowerInfo model);
        void Delete(int id);
        CardImpowerInfo GetModel(string cdId);
        DataSet GetModelByID(string cdId);
        DataSet GetList(string UserCode);
        DataSet CardInOutInfo_Tao(string Code);
        DataTable GetCardInPowerInfo(string Type, string User, DateTime? invalidBgn, DateTime? invalidEnd, DateTime? outvalidBgn, DateTime? outvalidEnd);
    }
}
