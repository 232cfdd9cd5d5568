/*
 * Business layer for device settings, passing existence checks, record changes and list queries to
 * an IDevSettingSqlHandle from DALFactory. Two helpers read a single column from the first row of
 * the DAL's "ds" table for one device. Any failure in that reading is logged and turned into an
 * empty string.
 */
using Common;
using PMS.Model.hardwareSetting;
using System;
using System.Data;
using IDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    public class DevSettingBusiness
    {
        private readonly IDevSettingSqlHandle dal = DALFactory.DataAccess.DevSettingSqlHandle();

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string devAdr, string pcAdr= "")
        {
            return dal.Exists(devAdr, pcAdr);
        }

        /// <summary>
        /// 根据设备号查询信息
        /// </summary>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        public DataSet GetListByDevadr(string devAdr)
        {
            return dal.GetListByDevadr(devAdr);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(DevSetting model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(DevSetting model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            dal.Delete(id);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetAllList()
        {
            return dal.GetList();
        }
        /// <summary>
        /// 根据停车场ID获得设备列表
        /// </summary>
        /// <param name="ParkID">停车场ID</param>
        /// <returns></returns>
        public DataSet GetAllListByParkID(string ParkID)
        {
            return dal.GetAllListByParkID(ParkID);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetListByPC(string pcAdr)
        {
            return dal.GetListByPC(pcAdr);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(string clientPC, string devAdr)
        {
            dal.Delete(clientPC, devAdr);
        }

        /// <summary>
        /// 根据设备号查询所属管理端
        /// </summary>
        /// <param name="devAdr">设备号</param>
        /// <returns>管理端IP</returns>
        public string GetPcByDev(string devAdr)
        {
            // The DAL call sits outside the try, so its exceptions reach the caller. After it, a
            // null DataSet or zero rows returns "". A missing "ds" table makes Tables[name] return
            // null and the .Rows access throw, and that or a missing pcAdr column is caught,
            // logged with ExLog and also ends in "". When several rows match, the first one's
            // pcAdr is used.
            DataSet dt = dal.GetListByDev(devAdr);
            try
            {
                if (dt != null && dt.Tables["ds"].Rows.Count > 0)
                {
                    return dt.Tables["ds"].Rows[0]["pcAdr"].ToString();
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
            return "";
        }


        public string GetPcIPByDev(string devAdr)
        {
            // Same steps and failure handling as GetPcByDev, but reads the devcom column of the
            // first row.
            DataSet dt = dal.GetListByDev(devAdr);
            try
            {
                if (dt != null && dt.Tables["ds"].Rows.Count > 0)
                {
                    return dt.Tables["ds"].Rows[0]["devcom"].ToString();
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
            return "";
        }

        /// <summary>
        /// 获取设备状态列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetDeviceStateByLeft()
        {
            return dal.GetDeviceStateByLeft();
        }

        public DataSet GetPayStationStateByLeft()
        {
            return dal.GetPayStationStateByLeft();
        }
    }
}
