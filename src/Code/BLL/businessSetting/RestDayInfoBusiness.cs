/*
 * Forwards rest-day records (RestDayInfo) to an IRestDayInfoSqlHandle from DALFactory.DataAccess,
 * offering add, update and list queries with no argument, by language type, or by language type
 * plus park id.
 */
using IDAL.businessSetting;
using PMS.Model.businessSetting;
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class RestDayInfoBusiness
    {
        private readonly IRestDayInfoSqlHandle dal = DALFactory.DataAccess.RestDayInfoSqlHandle();
        public RestDayInfoBusiness()
        { }


        public int Add(PMS.Model.businessSetting.RestDayInfo model)
        {
            return dal.Add(model);
        }


        public bool Update(PMS.Model.businessSetting.RestDayInfo model)
        {
            return dal.Update(model);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            return dal.GetList();
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string LanguageType)
        {
            return dal.GetList(LanguageType); ;
        }

        public DataSet GetListByParkID(string LanguageType, string ParkID)
        {
            // Both strings go to the handler unchanged, language type first and park id second.
            return dal.GetListByParkID(LanguageType, ParkID);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        internal DataSet GetListByRateID(string flag, string id)
        {
            return dal.GetList();
        }
    }
}
