/*
 * Declares data access for communication devices keyed by device address. Add, Update and Delete
 * return void, so they give callers no result value.
 */
using System.Data;
using PMS.Model.hardwareSetting;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层 通讯设备管理 CommunicateDevManager
    /// </summary>
    public interface ICommunicateDevManagerSqlHandle
    {
        bool Exists(string devAdr);
        void Add(CommunicateDevManager model);
        void Update(CommunicateDevManager model);
        void Delete(string devAdr);
        CommunicateDevManager GetModel(string devAdr);
        DataSet GetList();
        DataSet GetTypeByIP(string IP);
        /// <summary>
        /// Returns a single string for a device address.
        /// </summary>
        string GetVedioIP(string devAdr);
        DataSet GetIPByType(string devType);
    }
}
