namespace PMS.Model
{
    /// <summary>
    /// 纸币找零箱减钞（清箱）记录（缴费机上报）；与 PMS.Model.devInfo.clear_cash_out_dev_info_tmp 为同一记录，写入同一表
    /// </summary>
    public class clear_cash_dev_info_tmp : PMS.Model.devInfo.clear_cash_out_dev_info_tmp
    {
    }
}
