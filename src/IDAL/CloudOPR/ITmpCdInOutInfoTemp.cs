/*
 * Declares data access for temporary card in/out records, pictures and payment records. The list
 * calls return DataSets, and the per-row calls take a serial number and report success as a bool.
 */
using System.Data;

namespace IDAL.CloudOPR
{
    /// <summary>
    /// 接口层：临时车进出场记录、图片及缴费记录的云端上传
    /// </summary>
    public interface ITmpCdInOutInfoTemp
    {
        bool UpdateByLeft(string serialNum, int Dealtag);
        /// <summary>
        /// Takes a table name, so one call serves more than one picture table. UpdateAllPicByLeft
        /// takes the same table name.
        /// </summary>
        DataSet GetAllPicListByLeft(string tablename);
        DataSet GetPicListByLeft();
        DataSet GetListByLeft();
        bool UpdatePicByLeft(string serialNum, int Dealtag);
        bool UpdateAllPicByLeft(string serialNum, int dealtag, string tablename);
        DataSet GetAllCdListByLeft();
        DataSet GetAllCd_Report_ListByLeft();
        bool PushInfoDetail_ToCloud_UpdateResult_Tao(string serialNum, string tableName);
        /// <summary>
        /// This overload adds an int pushType to the serial number and table name.
        /// </summary>
        bool PushInfoDetail_ToCloud_UpdateResult_Tao(string serialNum, string tableName, int pushType);
    }
}
