namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 临时车缴费状态（进出记录 payTag）：0 未缴费（场内计费），1 已自助缴费
    /// </summary>
    public enum PayType
    {
        InPay = 0,
        SElfPayed = 1
    }
}
