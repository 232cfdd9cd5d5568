namespace PMS.Model
{
    /// <summary>
    /// 纸币找零箱加钞记录（缴费机上报）；与 PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp 为同一记录，写入同一表
    /// </summary>
    public class add_cash_dev_info_tmp : PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp
    {
    }
}
