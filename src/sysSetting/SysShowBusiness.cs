/*
 * Reads and writes display settings records. Each method passes its argument to a display-settings
 * data handle from the data-access factory and returns that handle's result unchanged.
 */
using PMS.Model.sysSetting;
using System.Data;

namespace PMS.BLL.sysSetting
{
    public class SysShowBusiness
    {
        //引用接口类
        private readonly IDAL.sysSetting.ISysShowSqlHandle dal = DALFactory.DataAccess.SysShowSqlHandle();
        public SysShowBusiness()
        {
        }

        /// <summary>
        ///  更新一条数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Update(SysShow model)
        {
            return dal.Update(model);
        }

        /// <summary>
        ///  更新一条数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateByParkID(SysShow model)
        {
            // Calls the data layer's UpdateByParkID rather than Update. The two are separate
            // routes for saving the same SysShow model.
            return dal.UpdateByParkID(model);
        }

        /// <summary>
        ///  获得一个model对象
        /// </summary>
        /// <returns></returns>
        public SysShow GetModel()
        {
            return dal.GetModel();
        }

        /// <summary>
        ///  根据ParkID获得一个对象实体
        /// </summary>
        /// <param name="ParkID"></param>
        /// <returns></returns>
        public SysShow GetModelByParkID(string ParkID)
        {
            // Keyed counterpart of GetModel above, which takes no argument; ParkID is forwarded
            // unchanged.
            return dal.GetModelByParkID(ParkID);
        }

        public DataSet GetList()
        {
            return dal.GetList();
        }
      
        /// <summary>
        /// 添加一条记录
        /// </summary>
        public int ADD(PMS.Model.sysSetting.SysShow model)
        {
            // Returns the data layer's int result as it is.
            return dal.ADD(model);
        }
    }
}
