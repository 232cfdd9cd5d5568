/*
 * Repeats the ICardImpowerInfo members, with two changes. GetList becomes paged and time-bounded,
 * returning its record count through an out parameter. New members are an Update overload taking a
 * card id and room number, a string lookup of the operate type for a car code, and two boolean
 * checks on a car or card code.
 */
using System;
using System.Data;
using PMS.Model.parkCharges;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层 卡授权记录（新）
    /// </summary>
    public interface ICardImpowerInfoNew
    {
        int GetMaxId();
        bool Exists(int id);
        int Add(CardImpowerInfo model);
        void Update(CardImpowerInfo model);
        void Delete(int id);
        CardImpowerInfo GetModel(string cdId);
        DataSet GetModelByID(string cdId);
        void Update(string cdid, string roomno);
        DataSet GetList(string UserCode, int startindex, int endindex, out int RecordCountIn, DateTime startTime, DateTime endTime);
        DataSet CardInOutInfo_Tao(string Code);
        DataTable GetCardInPowerInfo(string Type, string User, DateTime? invalidBgn, DateTime? invalidEnd, DateTime? outvalidBgn, DateTime? outvalidEnd);
        string GetOperateType(string carCode);
        bool IsTempCard(string carCode);
        bool IsCarContain(string cardcode);
    }
}
