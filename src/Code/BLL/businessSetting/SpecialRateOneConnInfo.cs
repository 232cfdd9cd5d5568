/*
 * Forwards SpecialRateOneConnInfo records to an ISpecialRateOneConnInfoSqlHandle from
 * DALFactory.DataAccess. It covers existence by father_id and perOrder, plain and cloud adds,
 * update, delete, and lists by father_id or by top count, filter and order. The internal
 * GetList(string) parses the id and then calls the same handler method as GetList(int).
 */
using IDAL.businessSetting;
using PMS.Model.businessSetting;
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class SpecialRateOneConnInfoBusiness
    {
        private readonly ISpecialRateOneConnInfoSqlHandle dal = DALFactory.DataAccess.SpecialRateOneConnInfoSqlHandle();
        public SpecialRateOneConnInfoBusiness()
        { }

        public bool Exists(int father_id, int perOrder)
        {
            return dal.Exists(father_id, perOrder);
        }
        public int SpecialRateOneConnInfo_ADD_Cloud_Tao(PMS.Model.businessSetting.SpecialRateOneConnInfo rate2)
        {
            return dal.SpecialRateOneConnInfo_ADD_Cloud_Tao(rate2);
        }
        public int SpecialRateOneConnInfo_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.SpecialRateOneConnInfo rate2)
        {
            return dal.SpecialRateOneConnInfo_ADD_Cloud_Tao_WBM(rate2);
        }
        public int Add(PMS.Model.businessSetting.SpecialRateOneConnInfo model)
        {
            return dal.Add(model);
        }
        public bool Update(PMS.Model.businessSetting.SpecialRateOneConnInfo model)
        {
            return dal.Update(model);
        }
        public int Delete(int id)
        {
            return dal.Delete(id);
        }
        public DataSet GetList(int father_id)
        {
            return dal.GetList(father_id);
        }

        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return dal.GetList(Top, strWhere, filedOrder);
        }

        /// <summary>
        /// "8" behaves like GetList(8); null, text such as "8x", or a value beyond the Int32 range
        /// makes int.Parse throw before the handler is reached.
        /// </summary>
        internal DataSet GetList(string id)
        {
            return dal.GetList(int.Parse(id));
        }
    }
}
