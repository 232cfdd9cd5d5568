namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 计次卡内嵌区域进出记录 NumCdInOutInAreaInfoTemp（dealTag 0 区域内，1 已出区域）
    /// </summary>
    public class NumCdInOutInAreaInfoTemp : CardInOutRecord
    {
    }
}
