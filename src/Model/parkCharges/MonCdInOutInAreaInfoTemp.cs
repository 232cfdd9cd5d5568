namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 月租车内嵌区域进出记录 MonCdInOutInAreaInfoTemp（dealTag 0 区域内，1 已出区域）
    /// </summary>
    public class MonCdInOutInAreaInfoTemp : CardInOutRecord
    {
    }
}
