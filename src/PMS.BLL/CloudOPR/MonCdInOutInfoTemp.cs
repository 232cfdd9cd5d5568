/*
 * Forwards in/out record operations to an IDAL.CloudOPR object created through
 * DALFactory.DataAccess.MonCdInOutInfoTemp1(). Every method passes its arguments through and
 * returns the data-access result unchanged. This class shares its name with the
 * MySqlDAL.parkCharges type used by Card_Monthly but goes through a different data layer.
 */
using PMS.Model.parkCharges;
using System.Data;
namespace PMS.BLL.CloudOPR
{
    public class MonCdInOutInfoTemp
    {
        private readonly IDAL.CloudOPR.IMonCdInOutInfoTemp dal = DALFactory.DataAccess.MonCdInOutInfoTemp1();
        public MonCdInOutInfoTemp()
        { }
        #region  BasicMethod
        /// <summary>
        /// 獲取Id的最大值
        /// </summary>
        public int GetMaxId()
        {
            return dal.GetMaxId();
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return dal.Exists(id);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// UpdateByLeft and UpdatePicByLeft take a serialNum with a Dealtag; GetListByLeft and
        /// GetPicListByLeft take no arguments and return DataSets.
        /// </summary>
        public bool UpdateByLeft(string serialNum, int Dealtag)
        {
            return dal.UpdateByLeft(serialNum, Dealtag);
        }


        public bool UpdatePicByLeft(string serialNum, int Dealtag)
        {
            return dal.UpdatePicByLeft(serialNum, Dealtag);
        }


        public DataSet GetListByLeft()
        {
            return dal.GetListByLeft();
        }

        public DataSet GetPicListByLeft()
        {
            return dal.GetPicListByLeft();
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModel(int id)
        {
            return dal.GetModel(id);
        }
        #endregion  BasicMethod

    }
}
