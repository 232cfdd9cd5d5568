namespace PMS.Model
{
    /// <summary>
    /// 硬币找零器加币记录（缴费机上报）；与 PMS.Model.devInfo.add_mon_to_coin_dev_info_tmp 为同一记录，写入同一表
    /// </summary>
    public class add_coin_dev_info_tmp : PMS.Model.devInfo.add_mon_to_coin_dev_info_tmp
    {
    }
}
