/*
 * Forwards RateInfoList2 rate records to an IRateInfoList2SqlHandle from DALFactory.DataAccess,
 * covering existence by rate1_id and time range, several add variants, update, delete, lists and
 * lookups. The string-keyed overloads of GetList, GetInTime and GetModel parse the id with
 * int.Parse and then call the same handler method as their int counterparts.
 */
using IDAL.businessSetting;
using PMS.Model.businessSetting;
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class RateInfoList2Business
    {
        private readonly IRateInfoList2SqlHandle dal = DALFactory.DataAccess.RateInfoList2SqlHandle();
        public RateInfoList2Business()
        { }
        #region  BasicMethod

        public bool Exists(int rate1_id, string tmBgn, string tmEnd)
        {
            return dal.Exists(rate1_id, tmBgn, tmEnd);
        }
        public int Add(PMS.Model.businessSetting.RateInfoList2 model)
        {
            return dal.Add(model);
        }

        public int RateInfoList2_ADD_Cloud_Tao(PMS.Model.businessSetting.RateInfoList2 model)
        {
            return dal.RateInfoList2_ADD_Cloud_Tao(model);
        }
        public int RateInfoList2_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.RateInfoList2 model)
        {
            return dal.RateInfoList2_ADD_Cloud_Tao_WBM(model);
        }
        public bool Update(PMS.Model.businessSetting.RateInfoList2 model)
        {
            return dal.Update(model);
        }
        public int Delete(int id)
        {
            return dal.Delete(id);
        }

        public DataSet GetList(int rate1_id)
        {
            return dal.GetList(rate1_id);
        }

        /// <summary>
        /// int.Parse makes "12" behave like GetList(12), but it throws ArgumentNullException on
        /// null, FormatException on text like "12a" and OverflowException beyond the Int32 range.
        /// </summary>
        public DataSet GetList(string rate1_id)
        {
            return dal.GetList(int.Parse(rate1_id));
        }


        public PMS.Model.businessSetting.RateInfoList2 GetModel(int id)
        { return dal.GetModel(id); }
        #endregion

        #region 自定义方法
        public PMS.Model.businessSetting.RateInfoList2 GetInTime(int id, string inTime)
        {
            return dal.GetInTime(id, inTime);
        }

        /// <summary>
        /// Internal overload for callers in this assembly that hold the id as text; parsing fails
        /// the same way as in GetList(string).
        /// </summary>
        internal RateInfoList2 GetInTime(string id, string inTime)
        {
            return dal.GetInTime(int.Parse(id), inTime);

        }

        internal RateInfoList2 GetModel(string id)
        {
            return dal.GetModel(int.Parse(id));
        }
        #endregion
    }
}
