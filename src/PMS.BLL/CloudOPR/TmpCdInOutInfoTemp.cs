/*
 * Forwards temporary-card record queries and result updates to the IDAL.CloudOPR object from
 * DALFactory.DataAccess.TmpCdInOutInfoTempCloudOPR(). Each method returns the data-access result
 * unchanged, whether that is a DataSet or a bool.
 */
using System.Data;
namespace PMS.BLL.CloudOPR
{
    public class TmpCdInOutInfoTemp
    {
        private readonly IDAL.CloudOPR.ITmpCdInOutInfoTemp dal = DALFactory.DataAccess.TmpCdInOutInfoTempCloudOPR();
        public TmpCdInOutInfoTemp()
        { }
        public bool UpdateByLeft(string serialNum, int Dealtag)
        {
            return dal.UpdateByLeft(serialNum, Dealtag);
        }



        /// <summary>
        /// The caller names the table, and UpdateAllPicByLeft takes the same tablename, so the two
        /// calls must name the same table.
        /// </summary>
        public DataSet GetAllPicListByLeft(string tablename)
        {
            return dal.GetAllPicListByLeft(tablename);
        }

        public DataSet GetPicListByLeft()
        {
            return dal.GetPicListByLeft();
        }

        public DataSet GetListByLeft()
        {
            return dal.GetListByLeft();
        }

        public bool UpdatePicByLeft(string serialNum, int Dealtag)
        {
            return dal.UpdatePicByLeft(serialNum, Dealtag);
        }




        public bool UpdateAllPicByLeft(string serialNum, int dealtag, string tablename)
        {
            return dal.UpdateAllPicByLeft(serialNum, dealtag, tablename);
        }

        public DataSet GetAllCdListByLeft()
        {
            return dal.GetAllCdListByLeft();
        }
        public DataSet GetAllCd_Report_ListByLeft()
        {
            return dal.GetAllCd_Report_ListByLeft();
        }
        /// <summary>
        /// 主动推数据结果更新,只含收费对账相关
        /// </summary>
        /// <returns></returns>
        public bool PushInfoDetail_ToCloud_UpdateResult_Tao(string serialNum, string tableName)
        {
            return dal.PushInfoDetail_ToCloud_UpdateResult_Tao(serialNum, tableName);
        }

        /// <summary>
        /// Same as the two-argument overload, but also passes pushType through to the data-access
        /// object.
        /// </summary>
        public bool PushInfoDetail_ToCloud_UpdateResult_Tao(string serialNum, string tableName, int pushType)
        {
            return dal.PushInfoDetail_ToCloud_UpdateResult_Tao(serialNum, tableName, pushType);
        }
    }

}
