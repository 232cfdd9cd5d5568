/*
 * Reads and writes fete day records, per park where a park id is given, by forwarding each call to
 * a factory-supplied DAL handler.
 */
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class FeteDayInfoBusiness
    {

        private readonly IDAL.businessSetting.IFeteDayInfoSqlHandle dal = DALFactory.DataAccess.FeteDayInfoSqlHandle();

        public FeteDayInfoBusiness()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string theDay)
        {
            return dal.Exists(theDay);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.FeteDayInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.FeteDayInfo model)
        {
            // Update reports a bool, while Add and Delete return the handler's int.
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string theDay,string parkID)
        {

            // A day is deleted by its day string together with the park id.
            return dal.Delete(theDay,parkID);
        }



        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }
        /// <summary>
        /// 根据停车场获得数据列表
        /// </summary>
        public DataSet GetListByParkID(string ParkID="")
        {
            // Called without an argument, ParkID defaults to an empty string, which is passed on
            // as is.
            return dal.GetListByParkID(ParkID);
        }


        /// <summary>
        /// 获得系统服务器时间
        /// </summary>
        public DataSet GetServerTime()
        {
            // Server time comes back from the handler as a DataSet, not as a DateTime.
            return dal.GetServerTime();
        }

        public DataSet GetModel(string Day)
        {
            // Returns a DataSet rather than a model object, though it is named GetModel.
            return dal.GetModel(Day);
        }

        internal DataSet GetListByPage(ParkingClound.Model.Cloud.Rate.FeteDayInfo feteDayModel, string v1, int v2, int v3)
        {
            return dal.GetList("");
        }

        #endregion  BasicMethod
    }
}
