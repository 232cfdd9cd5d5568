/*
 * Reads vehicle data for physical resource areas. Each method passes to the IAreaCarInfo handler
 * from DataAccess and returns its DataSet unchanged: first-level areas by ID or through the
 * parameterless GetAreaOneCarInfoLed, and second-level areas by ID.
 */
using System.Data;
using PMS.Model.parkCharges;
using DALFactory;

namespace PMS.BLL.parkCharges
{
    public class AreaCarInfo
    {
        /// <summary>
        /// Created by the factory for each instance and used by all three queries.
        /// </summary>
        private readonly IDAL.parkCharges.IAreaCarInfo dal = DataAccess.AreaCarInfo();
        /// <summary>
        /// 获取物理资源1区车辆信息
        /// </summary>
        /// <param name="areaOneId">1区ID</param>
        /// <returns>返回获取的车辆信息</returns>
        public DataSet GetAreaOneCarInfo(int areaOneId)
        {
            return dal.GetAreaOneCarInfo(areaOneId);
        }

        /// <summary>
        /// 获取物理资源1区的车辆信息
        /// </summary>
        /// <returns>返回获取车辆信息</returns>
        public DataSet GetAreaOneCarInfoLed()
        {
            return dal.GetAreaOneCarInfoLed();
        }



        /// <summary>
        /// 获取物理资源2区的车辆信息
        /// </summary>
        /// <param name="areaTwoId">2区ID</param>
        /// <returns>返回获取的车辆信息</returns>
        public DataSet GetInAreaCarInfo(int areaTwoId)
        {
            return dal.GetInAreaCarInfo(areaTwoId);
        }
    }
}
