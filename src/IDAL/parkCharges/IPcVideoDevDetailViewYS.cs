using System.Data;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：PC 所连视频设备（PcInfo / PcVideoConnDev / DevConnDevInfo）
    /// </summary>
    public interface IPcVideoDevDetailViewYS
    {
        /// <summary>
        /// PC 所连的入口视频设备
        /// </summary>
        DataSet GetAllInVideo(string pcAdr);
        /// <summary>
        /// PC 所连的全部视频设备
        /// </summary>
        DataSet GetAllVideo(string pcAdr);
        /// <summary>
        /// 设备的视频通道
        /// </summary>
        DataSet GetVideoID(string DevAdr);
        /// <summary>
        /// PC 所连的出口视频设备
        /// </summary>
        DataSet GetAllOutVideo(string pcAdr);
    }
}
