/*
 * Business layer for links between a PC, a video code and a device: each method forwards to a
 * data-access object from the DataAccess factory and returns its bool or DataSet result, covering
 * add, update by ID, state change, delete by ID and lists by PC or gate address.
 */
using System.Data;
using IDAL.hardwareSetting;
using DALFactory;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 视频控制器
    /// </summary>
    public partial class PcVideoConnDev
    {
        private readonly IPcVideoConnDev dal = DataAccess.PcVideoConnDev();
        public PcVideoConnDev()
        { }
        #region  BasicMethod
 
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string pcAdr, string videoCode, string devAdr)
        {
            return dal.Add(pcAdr, videoCode, devAdr);
        }  

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(int id, string pcAdr, string videoCode, string devAdr)
        {
            return dal.Update(id, pcAdr, videoCode, devAdr);
        }

        /// <summary>
        /// 更新状态
        /// </summary>
        public bool UpdateState(string pcAdr, string devAdr, int state)
        {
            // State is matched by the PC and device address pair, not by the row ID that Update
            // and Delete use.
            return dal.UpdateState(pcAdr, devAdr, state);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }

     

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string pcAdr)
        {
            return dal.GetList(pcAdr);
        }
        /// <summary>
        /// 获得主界面摄像机数列表
        /// </summary>
        public DataSet GetListByGateAdr(string GateAdr)
        {
            return dal.GetListByGateAdr(GateAdr);
        }
        #endregion  BasicMethod
    }
}
