/*
 * Business layer for coupon code formats. Each method passes its call to an IDiscountFormat from
 * DALFactory without checks. Exists, Add and Delete identify a record by ten separate head-code
 * strings given in positional order. Update takes a model, and GetModel takes no key at all.
 */
using System.Data;
using PMS.Model.hardwareSetting;
using IDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    public class DiscountFormat
    {
        private readonly IDiscountFormat dal = DALFactory.DataAccess.DiscountFormat();

        #region 检测优免券代码是否存在
        /// <summary>
        /// All ten heads are passed in order. Swapping two of these same-typed string arguments
        /// still compiles but changes what is checked.
        /// </summary>
        public bool Exists(string DiscountHead1, string DiscountHead2, string DiscountHead3, string DiscountHead4, string DiscountHead5,
        string DiscountHead6, string DiscountHead7, string DiscountHead8, string DiscountHead9, string DiscountHead10)
        {
            return dal.Exists(DiscountHead1, DiscountHead2, DiscountHead3, DiscountHead4, DiscountHead5, DiscountHead6, DiscountHead7, DiscountHead8, DiscountHead9, DiscountHead10);
        }
        #endregion

        #region 增加优免券代码
        /// <summary>
        /// The DAL's int is returned as is. No Exists check runs first, so duplicates are stopped
        /// only if the DAL stops them.
        /// </summary>
        public int Add(string DiscountHead1, string DiscountHead2, string DiscountHead3, string DiscountHead4, string DiscountHead5,
               string DiscountHead6, string DiscountHead7, string DiscountHead8, string DiscountHead9, string DiscountHead10)
        {
            return dal.Add(DiscountHead1, DiscountHead2, DiscountHead3, DiscountHead4, DiscountHead5,
                DiscountHead6, DiscountHead7, DiscountHead8, DiscountHead9, DiscountHead10);
        }
        #endregion

        #region 更新优免券代码
        public bool Update(PMS.Model.hardwareSetting.DiscountFormat model)
        {
            return dal.Update(model);
        }
        #endregion

        #region 删除优免信息
        public bool Delete(string DiscountHead1, string DiscountHead2, string DiscountHead3, string DiscountHead4, string DiscountHead5,
        string DiscountHead6, string DiscountHead7, string DiscountHead8, string DiscountHead9, string DiscountHead10)
        {
            return dal.Delete(DiscountHead1, DiscountHead2, DiscountHead3, DiscountHead4, DiscountHead5, DiscountHead6, DiscountHead7, DiscountHead8, DiscountHead9, DiscountHead10);
        }
        #endregion

        #region 获取优免券代码
        /// <summary>
        /// No key is given, so the DAL decides which single format record comes back.
        /// </summary>
        public PMS.Model.hardwareSetting.DiscountFormat GetModel()
        {
            return dal.GetModel();
        }
        #endregion

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return dal.GetList(Top, strWhere, filedOrder);
        }
        /// <summary>
        /// 获取全部数据列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllList()
        {
            // Goes through GetList(string) with an empty condition, so changes to that overload
            // apply here too.
            return GetList("");
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            return dal.GetRecordCount(strWhere);
        }
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            // The paging bounds are passed through unchecked.
            return dal.GetListByPage(strWhere, orderby, startIndex, endIndex);
        }

    }
}
