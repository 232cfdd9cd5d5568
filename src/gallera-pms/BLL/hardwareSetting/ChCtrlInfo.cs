/*
 * Business layer for channel detector settings and device limit records. It passes every call to
 * an IChCtrlInfoSqlHandle from DALFactory without checks of its own.
 */
using System.Data;
using PMS.Model.hardwareSetting;
using IDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    public class ChCtrlInfo
    {
        private readonly IChCtrlInfoSqlHandle dal = DALFactory.DataAccess.ChCtrlInfoSqlHandle();

        #region 检查信道车辆信息

        /// <summary>
        /// 检查信道中是否车辆信息
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllList()
        {
            // Maps to the DAL's GetList even though the names differ.
            return dal.GetList();
        }

        #endregion

        #region 检测设备有没有增加
        public bool Exists(string devAddr)
        {
            return dal.Exists(devAddr);
        }
        #endregion

        #region 增加设备的检测器
        public int Add(PMS.Model.hardwareSetting.ChCtrlInfo model)
        {
            return dal.Add(model);
        }
        #endregion

        #region 更新设备的检测器
        public bool Update(PMS.Model.hardwareSetting.ChCtrlInfo model)
        {
            return dal.Update(model);
        }
        #endregion

        #region 删除检测器
        public int Delete(int id)
        {
            return dal.Delete(id);
        }
        #endregion

        /// <summary>
        /// RecordCount is filled by the DAL; PageIndex and PageSize are passed through unchanged.
        /// </summary>
        public DataSet GetDevList(string AreaOrDev, int PageIndex, int PageSize, out int RecordCount)
        {
            return dal.GetDevList(AreaOrDev, PageIndex, PageSize, out RecordCount);
        }

        public DataSet GetDevListByParkID(string Dev, string ParkID, int PageIndex, int PageSize, out int RecordCount)
        {
            return dal.GetDevListByParkID(Dev, ParkID, PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// Works on DevLimitInfo rather than ChCtrlInfo. Whether this inserts or updates is decided
        /// in the DAL.
        /// </summary>
        public int AddOrUpdate(DevLimitInfo model)
        {
            return dal.AddOrUpdate(model);
        }

        /// <summary>
        /// Looked up by a device address string, unlike Delete, which takes an int id.
        /// </summary>
        public DevLimitInfo GetModel(string devAdr)
        {
            return dal.GetModel(devAdr);
        }
    }
}
