/*
 * Wraps coupon deal history records: each method hands its arguments to a factory-supplied DAL
 * handler, keyed on serial number.
 */
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class CouponBargainInfoHis
    {
        /// <summary>
        /// The model type has the same name as this class, so it is referred to by its full
        /// namespace.
        /// </summary>
        private readonly IDAL.businessSetting.ICouponBargainInfoHis dal = DALFactory.DataAccess.CouponBargainInfoHis();
        public CouponBargainInfoHis()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string serialNum)
        {
            // Looks up by serial number, the same key that GetModel and Delete use.
            return dal.Exists(serialNum);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(PMS.Model.businessSetting.CouponBargainInfoHis model)
        {
             // Add, Update and Delete return void, so any result from the handler is not passed on
             // to callers.
             dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(PMS.Model.businessSetting.CouponBargainInfoHis model)
        {
            dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(string serialNum)
        {

           dal.Delete(serialNum);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.CouponBargainInfoHis GetModel(string serialNum)
        {
            
            return dal.GetModel(serialNum);
        }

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
        /// 获得数据列表
        /// </summary>
        public DataSet GetAllList()
        {
            // Passes an empty filter to GetList(string); this class has no parameterless overload.
            return GetList("");
        }

        #endregion  BasicMethod
    }
}
