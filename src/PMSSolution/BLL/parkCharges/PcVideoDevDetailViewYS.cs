/*
 * Read-only lookups of video-device details by PC or device address. Each method hands its
 * argument to the factory-made data object and returns its DataSet, covering entry, exit and all
 * cameras, and the video id for a device.
 */
using DALFactory;
using IDAL.parkCharges;
using System.Data;

namespace PMS.BLL.parkCharges
{
    public class PcVideoDevDetailViewYS
    {
        private readonly IPcVideoDevDetailViewYS pcVideoDevDetailViewYS = DataAccess.PcVideoDevDetailViewYS();


        public DataSet GetAllInVideo(string pcAdr)
        {
            return pcVideoDevDetailViewYS.GetAllInVideo(pcAdr);
        }

        public DataSet GetAllVideo(string pcAdr)
        {
            return pcVideoDevDetailViewYS.GetAllVideo(pcAdr);
        }

        public DataSet GetVideoID(string DevAdr)
        {
            return pcVideoDevDetailViewYS.GetVideoID(DevAdr);
        }

        public DataSet GetAllOutVideo(string pcAdr)
        {
            return pcVideoDevDetailViewYS.GetAllOutVideo(pcAdr);
        }
    }
}
