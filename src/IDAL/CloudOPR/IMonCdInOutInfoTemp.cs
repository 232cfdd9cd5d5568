/*
 * Declares data access for monthly card in/out records and their pictures. Single rows use an int
 * id, the list calls take no arguments, and the mark calls take a serial number and an int tag.
 */
using System.Data;

namespace IDAL.CloudOPR
{
    /// <summary>
    /// 接口层：月租车进出场记录的云端上传 MonCdInOutInfoTemp
    /// </summary>
    public interface IMonCdInOutInfoTemp
    {
        int GetMaxId();
        bool Exists(int id);
        int Add(PMS.Model.parkCharges.MonCdInOutInfoTemp model);
        bool Update(PMS.Model.parkCharges.MonCdInOutInfoTemp model);
        /// <summary>
        /// Takes the row's serial number and an int tag. UpdatePicByLeft has the same shape and
        /// works with GetPicListByLeft.
        /// </summary>
        bool UpdateByLeft(string serialNum, int Dealtag);
        bool UpdatePicByLeft(string serialNum, int Dealtag);
        DataSet GetListByLeft();
        DataSet GetPicListByLeft();
        PMS.Model.parkCharges.MonCdInOutInfoTemp GetModel(int id);
    }
}
