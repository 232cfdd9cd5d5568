/*
 * Forwards SpecialRateInfoOne records to an ISpecialRateInfoOneSqlHandle from
 * DALFactory.DataAccess. It covers existence by name, plain and cloud add variants, update and
 * delete. Lists come back whole, by park id, or by top count, filter and order, and the id and
 * name lookups both return strings. The internal GetModel(string) parses the id and calls the same
 * handler method as GetModel(int).
 */
using IDAL.businessSetting;
using PMS.Model.businessSetting;
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class SpecialRateInfoOneBusiness
    {
        private readonly ISpecialRateInfoOneSqlHandle dal = DALFactory.DataAccess.SpecialRateInfoOneSqlHandle();
        public SpecialRateInfoOneBusiness()
        { }

        public bool Exists(string name)
        {
            return dal.Exists(name);
        }


        public int Add(PMS.Model.businessSetting.SpecialRateInfoOne model)
        {
            return dal.Add(model);
        }
        public int SpecialRateInfoOne_ADD_Cloud_Tao(PMS.Model.businessSetting.SpecialRateInfoOne sRateModel)
        {
            return dal.SpecialRateInfoOne_ADD_Cloud_Tao(sRateModel);
        }
        public int SpecialRateInfoOne_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.SpecialRateInfoOne sRateModel)
        {
            return dal.SpecialRateInfoOne_ADD_Cloud_Tao_WBM(sRateModel);
        }
        public bool Update(PMS.Model.businessSetting.SpecialRateInfoOne model)
        {
            return dal.Update(model);
        }
        public int Delete(int id)
        {
            return dal.Delete(id);
        }
        public DataSet GetList()
        {
            return dal.GetList();
        }

        public DataSet GetListByParkID(string ParkID)
        {
            return dal.GetListByParkID(ParkID);
        }

        /// <summary>
        /// Top, strWhere and filedOrder go to the handler as given; this class builds no filter
        /// text itself.
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return dal.GetList(Top, strWhere, filedOrder);
        }
        public string GetId(string name)
        {
            return dal.GetId(name);
        }
        public string GetName(string id)
        {
            return dal.GetName(id);
        }
        public PMS.Model.businessSetting.SpecialRateInfoOne GetModel(int id)
        { return dal.GetModel(id); }

        /// <summary>
        /// int.Parse throws on null, non-numeric or out-of-range text, so only ids like "15" reach
        /// the handler.
        /// </summary>
        internal SpecialRateInfoOne GetModel(string id)
        {
            return dal.GetModel(int.Parse(id));
        }
    }
}
