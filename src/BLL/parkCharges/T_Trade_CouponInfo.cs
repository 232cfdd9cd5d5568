/*
 * Forwards merchant coupon lookups and updates to a MySQL data-access object created with each
 * instance, adding no checks of its own.
 */
using System.Collections.Generic;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 商户优惠券（绑定到入场流水号）与商户长期免费券
    /// </summary>
    public class T_Trade_CouponInfo
    {
        /// <summary>
        /// Bound directly to the MySQL class, not taken from the factory.
        /// </summary>
        private readonly MySqlDAL.parkCharges.T_Trade_CouponInfo dal = new MySqlDAL.parkCharges.T_Trade_CouponInfo();

        /// <summary>
        /// 该车牌的长期免费券（无则为 null）
        /// </summary>
        public PMS.Model.parkCharges.T_Trade_CouponInfo_LTFreeInfo GetT_Trade_CouponInfo_LTFreeInfoModel(string plate)
        {
            return dal.GetT_Trade_CouponInfo_LTFreeInfoModel(plate);
        }

        /// <summary>
        /// 该入场流水号绑定的未使用优惠券（键为记录 id）
        /// </summary>
        public Dictionary<string, PMS.Model.parkCharges.T_Trade_CouponInfo> GetModel_List(string serialNum)
        {
            // Keys are record ids, so one serial number can return several coupons.
            return dal.GetModel_List(serialNum);
        }

        /// <summary>
        /// 回写实际优惠
        /// </summary>
        public bool Update(PMS.Model.parkCharges.T_Trade_CouponInfo model)
        {
            return dal.Update(model);
        }
    }
}
