/*
 * Handles temporary coupon deal rows. Most methods forward to a factory-supplied DAL handler, and
 * GetCouponList builds a serial-number filter and returns the first table of the matching list.
 */
using System;
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class CouponBargainInfoTemp
    {
        private readonly IDAL.businessSetting.ICouponBargainInfoTemp dal = DALFactory.DataAccess.CouponBargainInfoTemp();

        public CouponBargainInfoTemp()
        { }
        /// <summary>
        /// 添加优惠券操作
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int AddCoupon(PMS.Model.businessSetting.CouponBargainInfoTemp model)
        {
            return dal.AddCoupon(model);
        }
        /// <summary>
        /// 数据库层第二次添加操作，传递优惠券明细
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int AddTwo(PMS.Model.businessSetting.CouponBargainInfoTemp model)
        {
            // Second insert step that carries the coupon details; nothing here ties its call order
            // to AddCoupon.
            return dal.AddTwo(model);
        }

        /// <summary>
        /// 根据包月卡id获取临时集添加的集合
        /// </summary>
        /// <param name="addMonId"></param>
        /// <returns></returns>
        public DataSet GetListByAddMonId(int addMonId)
        {
            return dal.GetListByAddMonId(addMonId);
        }
        /// <summary>
        /// 根据ID删除临时表的内容
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DeleteById(int id)
        {
            return dal.DeleteById(id);
        }
        /// <summary>
        /// 根据ID修改临时表的handleSta状态
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int UpdateById(int id)
        {
            // Only the id is passed; the new handleSta value is chosen by the handler.
            return dal.UpdateById(id);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }
        /// <summary>
        /// 获取优惠券列表
        /// </summary>
        /// <param name="serialNum"></param>
        /// <returns></returns>
        public DataTable GetCouponList(string serialNum)
        {
            DataTable dt = null;
            // A null serial becomes empty, then each backslash is doubled and each single quote is
            // doubled. For example, O'Br\1 becomes O''Br\\1, and the filter reads
            // serialNum='O''Br\\1'.
            string safeSerialNum = (serialNum ?? "").Replace("\\", "\\\\").Replace("'", "''");
            DataSet ds = this.GetList(" serialNum='" + safeSerialNum + "'");
            // Returns null when the handler gives no DataSet; otherwise returns the first table,
            // which must exist.
            if (ds != null)
            {
                dt = ds.Tables[0];
            }
            return dt;
        }
    }
}
