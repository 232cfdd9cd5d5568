/*
 * Business layer for the PC plate-recognition device settings: each method forwards its arguments
 * unchanged to a data-access object from the DataAccess factory and returns its result. It covers
 * updating and deleting device records, listing them overall, by park or by device address,
 * resolving PC addresses to IPs, resolving IP and camera data to device addresses, and resetting a
 * device's recorded scan time.
 */
using System.Data;
using DALFactory;
using IDAL.hardwareSetting;
using PMS.Model.hardwareSetting;


namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// PC识别系统
    /// </summary>
    public partial class PcPlateIdentify
    {
        private readonly IPcPlateIdentify dal = DataAccess.PcPlateIdentify();
        public PcPlateIdentify()
        { }
        #region  BasicMethod
         
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(PMS.Model.hardwareSetting.PcPlateIdentify model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string devAdr, string PcAdr)
        {
            // Deletion needs both the device address and the PC address.
            return dal.Delete(devAdr, PcAdr);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.hardwareSetting.PcPlateIdentify GetModel(string devAdr)
        {
            return dal.GetModel(devAdr);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            return dal.GetList();
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetListByParkID(string ParkID)
        {
            return dal.GetListByParkID(ParkID);
        }

        /// <summary>
        /// 获取抓拍设备列表，从"车行方向识别服务端参数设置"里调取
        /// </summary>
        /// <returns></returns>
        public DataSet GetList(string devAdr)
        {
            // With a device address this GetList overload returns the capture devices for that
            // address; the parameterless overload returns the full list.
            return dal.GetList(devAdr);
        }
        
        /// <summary>
        /// 通过PC系统编号获取IP
        /// </summary>
        public DataSet GetListIP(string PCAdr)
        {
            return dal.GetListIP(PCAdr);
        }
        /// <summary>
        /// 通过PC系统编号获取IP
        /// </summary>
        /// <param name="PCAdr"></param>
        /// <returns></returns>
        public DataSet GetListIP_DORLEVIK(string PCAdr)
        {
            return dal.GetListIP_DORLEVIK(PCAdr);
        }
        /// <summary>
        /// 通过IP获取编号
        /// </summary>
        public DataSet GetDevAdr(string devIP, string VideoCode, string pcAdr, string CameraSerialno)
        {
            // All four identifiers are forwarded together; which of them the query actually
            // matches on is decided by the data-access call.
            return dal.GetDevAdr(devIP, VideoCode, pcAdr, CameraSerialno);
        }
        /// <summary>
        /// 扫描到条码设备，重置该设备的扫描时间
        /// </summary>
        public int UpdateDevDownTime(string devAdr)
        {
            return dal.UpdateDevDownTime(devAdr);
        }

        /// <summary>
        /// Resolves a park ID, as a string, from a device IP.
        /// </summary>
        public string GerParkIdByDevIP(string devIP)
        {
            return dal.GerParkIdByDevIP(devIP);
        }
        /// <summary>
        /// This UpdateDevDownTime overload identifies the device by IP and camera ID instead of
        /// device address, and returns nothing.
        /// </summary>
        public void UpdateDevDownTime(string ipaddr1, string cam_id)
        {
            dal.UpdateDevDownTime(ipaddr1, cam_id);
        }
        #endregion  BasicMethod
    }
}
