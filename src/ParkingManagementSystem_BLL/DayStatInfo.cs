/*
 * Business layer for end-of-day statistics. It adds a day record, reads day-end totals, and runs
 * the day-end steps for temporary, monthly, payment and coupon data through IDayStatInfo from
 * DataAccess. The ToHis methods bypass the factory and call a MySqlDAL DayStatInfo instance
 * directly, so they use that MySQL implementation whatever the factory is set to.
 */
using IDAL.parkCharges;
using DALFactory;
using PMS.Model.parkCharges;
using System.Data;

namespace PMS.BLL.parkCharges
{
    public class DayStatInfo
    {
        private readonly IDayStatInfo dal = DataAccess.DayStatInfo();
        /// <summary>
        /// Created directly rather than through DataAccess, and used only by the ToHis methods.
        /// </summary>
        private MySqlDAL.parkCharges.DayStatInfo DayStatInfoMySql = new MySqlDAL.parkCharges.DayStatInfo();
        public DayStatInfo()
        { }

        public bool Add(PMS.Model.parkCharges.DayStatInfo model)
        {
            return dal.Add(model);
        }

        public PMS.Model.parkCharges.DayStatInfo DayEndGetInfo()
        {
            return dal.DayEndGetInfo();
        }

        /// <summary>
        ///日结操作
        /// </summary>
        /// <returns></returns>
        public bool DayEndOperate()
        {
            // Each DayEndOperate variant returns the data layer's success flag. This class neither
            // orders nor combines them.
            return dal.DayEndOperate();
        }
        public bool DayEndOperate_Tmp()
        {
            return dal.DayEndOperate_Tmp();
        }
        public bool DayEndOperate_Mon()
        {
            return dal.DayEndOperate_Mon();
        }
        public bool DayEndOperate_Pay()
        {
            return dal.DayEndOperate_Pay();
        }
        public bool DayEndOperate_Coupon()
        {
            return dal.DayEndOperate_Coupon();
        }
        public DataTable ChangeUserGetCouponInfo(int Flag)
        {
            return dal.ChangeUserGetCouponInfo(Flag);
        }
        public DataTable DayEndGetErrorInfo_Tao()
        {
            return dal.DayEndGetErrorInfo_Tao();
        }
        ///////////////计费表后台主机程序初始化日期,不需要判断时间限制
        public bool DayEndOperateToHis_Tmp()
        {
            return DayStatInfoMySql.DayEndOperateToHis_Tmp();
        }
        public bool DayEndOperateToHis_Coupon()
        {
            return DayStatInfoMySql.DayEndOperateToHis_Coupon();
        }
        public bool DayEndOperateToHis_Pay()
        {
            return DayStatInfoMySql.DayEndOperateToHis_Pay();
        }
        public bool DayEndOperateToHis_Mon()
        {
            return DayStatInfoMySql.DayEndOperateToHis_Mon();
        }
    }
}
