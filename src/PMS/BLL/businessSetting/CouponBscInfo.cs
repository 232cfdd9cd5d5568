/*
 * Serves coupon records by delegating each call to a MySQL DAL object that it creates itself
 * rather than taking one from the factory. Every method returns the DAL result unchanged, so
 * validation, filtering and paging all happen there. Methods after the BasicMethod region work
 * mostly with DiscountInfo models and discount numbers.
 */
using System;
using System.Data;
using PMS.Model.businessSetting;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// C1_11_15
    /// </summary>
    public class CouponBscInfo
    {
        /// <summary>
        /// Bound to the MySQL implementation, so the factory cannot switch this class to another
        /// DAL.
        /// </summary>
        private readonly MySqlDAL.businessSetting.CouponBscInfo dal = new MySqlDAL.businessSetting.CouponBscInfo();
        public CouponBscInfo() { }

        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }
        /// <summary>
        /// 修改的适查重
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns> 
        public bool Exist(string name, int id)
        {
            // Takes the id along with the name, unlike Exists, which takes only the name.
            return dal.Exist(name, id);
        }

        public bool ExistPrint(int id)
        {
            return dal.ExistPrint(id);
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.CouponBscInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(PMS.Model.businessSetting.CouponBscInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int id)
        {

            return dal.Delete(id);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.CouponBscInfo GetModel(int id)
        {

            return dal.GetModel(id);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.CouponBscInfo GetModel(int id, string DiscountID)
        {

            // Overload that adds a DiscountID string to the id lookup.
            return dal.GetModel(id, DiscountID);
        }


        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            return dal.GetList();
        }

        /// <summary>
        /// 根据停车场获得数据列表
        /// </summary>
        public DataSet GetListByParkID(string ParkID)
        {
            return dal.GetListByParkID(ParkID);
        }

        /// <summary>
        /// 获取除nouse状态下的数据列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetDistinctList()
        {
            return dal.GetDistinctList();
        }
        public DataSet GetDiscountList(int isUsed, DateTime timeS, DateTime timeE, string type, int page, int pageSize)
        {
            // Filter values, page number and page size are passed straight through; paging is done
            // by the handler.
            return dal.GetDiscountList(isUsed, timeS, timeE, type, page, pageSize);
        }

        public int GetuseState(int id)
        {
            return dal.GetuseState(id);
        }

        /// <summary>
        /// Returns a string code for a name; GetModelByname below returns the whole model.
        /// </summary>
        public string GetCodeByName(string name)
        {
            return dal.GetCodeByName(name);
        }

        public PMS.Model.businessSetting.CouponBscInfo GetModelByname(string name)
        {
            return dal.GetModelByname(name);
        }

        #endregion  BasicMethod
       
        /// <summary>
        /// 增加一条优惠券数据
        /// </summary>
        public int AddDiscount(PMS.Model.businessSetting.DiscountInfo model)
        {
            return dal.AddDiscount(model);
        }

        /// <summary>
        /// 批量删除优惠券数据
        /// </summary>
        public bool DeleteDiscount(int rateid)
        {
            // Takes a rate id and returns the handler's bool.
            return dal.DeleteDiscount(rateid);
        }
        /// <summary>
        /// 根据名称获得数据列表
        /// </summary>
        public DataSet GetListbyname(string name)
        {
            return dal.GetListbyname(name);
        }

        /// <summary>
        /// Takes no arguments and returns the handler's int result.
        /// </summary>
        public int ResetSmtm(){
            return dal.ResetSmtm();
        }



        /// <summary>
        /// 根据优惠券号获取数据实体
        /// </summary>
        public DiscountInfo GetDiscountModel(string DiscountNumber)
        {
            return dal.GetDiscountModel(DiscountNumber);
        }

        //修改时间和状态
        public int UpdateDiscount(string DiscountNumber,string Plate)
        {
            // Forwards the discount number and a plate string in that order.
            return dal.UpdateDiscount(DiscountNumber,Plate);
        }

        /// <summary>
        /// 优惠券 时间范围 修改
        /// </summary>
        /// <param name="number"></param>
        /// <param name="smtm"></param>
        /// <returns></returns>
        public int UpdateSmTm(string number, int smtm)
        {
            // smtm is an int passed along with the discount number.
            return dal.UpdateSmTm(number, smtm);
        }

        /// <summary>
        /// Internal, so only code in the same assembly can call it; it returns a string, not a
        /// model.
        /// </summary>
        internal string GetTckDiscountModel(string TckCode)
        {
            return dal.GetTckDiscountModel(TckCode);
        }
    }
}
