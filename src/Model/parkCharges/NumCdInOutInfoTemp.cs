namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 计次卡进出场记录 NumCdInOutInfoTemp（dealTag 0 场内，1 已出场）
    /// </summary>
    public class NumCdInOutInfoTemp : CardInOutRecord
    {
    }
}
