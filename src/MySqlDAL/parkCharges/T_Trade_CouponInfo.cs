/*
 * Handles merchant coupon data for one vehicle. It reads the long-term free pass with the latest
 * end date for a plate. It reads the unused coupons bound to an entry serial number, keyed by
 * record id. It writes back how much of a coupon was actually applied. Each method sends a
 * parameterised query through DbHelperMySQL and maps rows with the RecordsDalHelper readers, so
 * missing or NULL columns become 0, '' or DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：商户优惠券绑定记录 T_Trade_CouponInfo、商户长期免费券 T_Trade_CouponInfo_LTFreeInfo
    /// </summary>
    public class T_Trade_CouponInfo
    {
        /// <summary>
        /// 该车牌结束日期最晚的长期免费券（无则为 null）
        /// </summary>
        public PMS.Model.parkCharges.T_Trade_CouponInfo_LTFreeInfo GetT_Trade_CouponInfo_LTFreeInfoModel(string plate)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select StartTm,EndTm from T_Trade_CouponInfo_LTFreeInfo where CarNo=@CarNo");
            // Rows lacking either bound are skipped, so both dates read below are set. Ties on
            // EndTm go to the highest id.
            strSql.Append(" and StartTm is not null and EndTm is not null order by EndTm desc,id desc limit 1");
            // A null plate is sent as '' by P, so it only matches empty CarNo values.
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), RecordsDalHelper.P("@CarNo", plate));
            // No matching pass gives null rather than an empty model.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            return new PMS.Model.parkCharges.T_Trade_CouponInfo_LTFreeInfo
            {
                StartTm = RecordsDalHelper.ReadDate(row, "StartTm").ToString("yyyy-MM-dd HH:mm:ss"),
                EndTm = RecordsDalHelper.ReadDate(row, "EndTm").ToString("yyyy-MM-dd HH:mm:ss")
            };
        }

        /// <summary>
        /// 该入场流水号绑定的未使用（UseState 0）优惠券，按绑定先后，键为记录 id
        /// </summary>
        public Dictionary<string, PMS.Model.parkCharges.T_Trade_CouponInfo> GetModel_List(string serialNum)
        {
            StringBuilder strSql = new StringBuilder();
            // UseState=0 limits the list to unused coupons. Rows are added to the dictionary in
            // c_time order, then id order.
            strSql.Append("select * from T_Trade_CouponInfo where serialNum=@serialNum and UseState=0 order by c_time,id");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), RecordsDalHelper.P("@serialNum", serialNum));
            Dictionary<string, PMS.Model.parkCharges.T_Trade_CouponInfo> dic = new Dictionary<string, PMS.Model.parkCharges.T_Trade_CouponInfo>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                PMS.Model.parkCharges.T_Trade_CouponInfo model = new PMS.Model.parkCharges.T_Trade_CouponInfo
                {
                    id = RecordsDalHelper.ReadInt(row, "id"),
                    serialNum = RecordsDalHelper.ReadString(row, "serialNum"),
                    DiscountType = RecordsDalHelper.ReadInt(row, "DiscountType"),
                    coupon_discount = RecordsDalHelper.ReadDecimal(row, "coupon_discount"),
                    coupon_amount = RecordsDalHelper.ReadDecimal(row, "coupon_amount"),
                    coupon_time = RecordsDalHelper.ReadInt(row, "coupon_time"),
                    coupon_rateId = RecordsDalHelper.ReadString(row, "coupon_rateId"),
                    CanUseTmForFree = RecordsDalHelper.ReadInt(row, "CanUseTmForFree"),
                    DisTimeType = RecordsDalHelper.ReadInt(row, "DisTimeType"),
                    c_time = RecordsDalHelper.ReadDate(row, "c_time"),
                    actual_coupon_amount = RecordsDalHelper.ReadDecimal(row, "actual_coupon_amount"),
                    actual_coupon_discount = RecordsDalHelper.ReadDecimal(row, "actual_coupon_discount"),
                    actual_coupon_time = RecordsDalHelper.ReadInt(row, "actual_coupon_time")
                };
                // The key is the id as text; for example, id 57 becomes "57".
                dic.Add(model.id.ToString(), model);
            }
            return dic;
        }

        /// <summary>
        /// 回写一条优惠券的实际优惠金额、折扣与时长
        /// </summary>
        public bool Update(PMS.Model.parkCharges.T_Trade_CouponInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // Only the three actual_* columns change. The coupon terms and UseState stay as
            // stored.
            strSql.Append("update T_Trade_CouponInfo set actual_coupon_amount=@amount,actual_coupon_discount=@discount,actual_coupon_time=@time where id=@id");
            // Returns true when at least one row was affected, so an unknown id gives false.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), RecordsDalHelper.P("@amount", model.actual_coupon_amount,
                "@discount", model.actual_coupon_discount, "@time", model.actual_coupon_time, "@id", model.id)) > 0;
        }
    }
}
