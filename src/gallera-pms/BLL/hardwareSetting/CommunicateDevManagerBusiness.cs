/*
 * Business layer for communication devices identified by device address. It passes record
 * operations and IP or type lookups to an ICommunicateDevManagerSqlHandle from DALFactory.
 */
using PMS.Model.hardwareSetting;
using System.Data;
using IDAL.hardwareSetting;
using DALFactory;

namespace PMS.BLL.hardwareSetting
{
    public class CommunicateDevManagerBusiness
    {
        private readonly ICommunicateDevManagerSqlHandle dal = DALFactory.DataAccess.CommunicateDevManagerSqlHandle();

        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string devAdr)
        {
            // Add does not check for an existing address itself, so callers can use this first.
            return dal.Exists(devAdr);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(CommunicateDevManager model)
        {
            // Add, Update and Delete return nothing, so callers get no row count or success flag.
            // With no try here, any exception from the DAL reaches the caller unchanged.
            dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(CommunicateDevManager model)
        {
            dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(string devAdr)
        {
            dal.Delete(devAdr);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public CommunicateDevManager GetModel(string devAdr)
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
        #endregion  BasicMethod



        /// <summary>
        /// 根据IP获取设备类型
        /// </summary>
        public DataSet GetTypeByIP(string IP)
        {
            return dal.GetTypeByIP(IP);
        }

        /// <summary>
        /// 获取VedioIP
        /// </summary>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        public string GetVedioIP(string devAdr)
        {
            // The DAL's string is returned directly, with no null or empty handling here.
            return dal.GetVedioIP(devAdr);
        }

        /// <summary>
        /// 根据设备类型获取IP
        /// </summary>
        /// <param name="devType"></param>
        /// <returns></returns>
        public DataSet GetIPByType(string devType)
        {
            // The reverse of GetTypeByIP: a device type goes in and IP rows come out.
            return dal.GetIPByType(devType);
        }
    }
}
