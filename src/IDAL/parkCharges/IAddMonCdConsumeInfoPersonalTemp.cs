/*
 * Declares add, update and single-record lookup for personal consumption records. The lookup key
 * is one string, cdId_serialNum, and writes return a bool.
 */
namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：储值卡进出场消费记录 AddMonCdConsumeInfoPersonalTemp
    /// </summary>
    public interface IAddMonCdConsumeInfoPersonalTemp
    {
        bool Add(PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp model);
        bool Update(PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp model);
        PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp GetModel(string cdId_serialNum);
    }
}
