/*
 * Wraps car park settings in a business class: park and company records, payment provider
 * configuration, plate-colour rate rules, special vehicles and plate coupons. Most methods pass
 * their arguments straight to a park data handle from the data-access factory. GetModel without
 * arguments is the only method with its own logic: it loads the full park list and maps just the
 * first row to a Park. The class also exposes a static shared instance, so callers can use that or
 * create their own object, each with its own data handle.
 */
using System.Data;
namespace PMS.BLL.sysSetting
{
    using PMS.Model.sysSetting;
    using Newtonsoft.Json.Linq;
    /// <summary>
    ///产品业务逻辑类 parkBusiness 的摘要说明。
    /// </summary>
    public class ParkBusiness
    {
        //引用接口类
        private readonly IDAL.sysSetting.IParkSqlHandle dal = DALFactory.DataAccess.ParkSqlHandle();
        public ParkBusiness()
        {
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.sysSetting.Park model)
        {
            return dal.Update(model);
        }
        public bool EditCompany(PMS.Model.sysSetting.Park model)
        {
            return dal.EditCompany(model);
        }
        /// <summary>
        /// Internal, so only code in this assembly can read the Alipay configuration. It comes back
        /// as a raw JObject rather than a typed model.
        /// </summary>
        internal JObject GetModel_Alipay()
        {
            return dal.GetModel_Alipay();
        }
        /// <summary>
        /// 添加一条记录
        /// </summary>
        public int ADD(Park model)
        {
            return dal.ADD(model);
        }
        public DataSet GetList()
        {
            return dal.GetList();
        }

        public DataSet GetList(string ParkinglotID)
        {
            return dal.GetList(ParkinglotID);
        }

        public DataSet GetParkCompanyList()
        {
            return dal.GetParkCompanyList();
        }

        public DataSet GetListByPage(JObject obj_park, int StartIndex, int EndIndex)
        {
            return dal.GetListByPage(obj_park, StartIndex, EndIndex);
        }
        /// <summary>
        /// Returns null when the list is null, has no tables, or its first table has no rows. If
        /// the first table holds, say, three rows, only row 0 is converted and the rest are
        /// ignored.
        /// </summary>
        public PMS.Model.sysSetting.Park GetModel()
        {
            PMS.Model.sysSetting.Park model = null;
            DataSet ds = GetList();
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                model = dal.DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return model;
        }

        public int Add_T_PAK_Rate_ToSecRate(DataRow dr)
        {
            return dal.Add_T_PAK_Rate_ToSecRate(dr);
        }

        public int Add_RatePlateColor(string plateColor, string commRateID, string holidayRateID, string weekEndRateID, int Status, string ParkingAreaID, string parkId, string RateType, string package_id)
        {
            // The data layer receives ParkingAreaID, RateType, parkId and package_id in that
            // order. This differs from this method's own parameter list, where parkId comes before
            // RateType.
            return dal.Add_RatePlateColor(plateColor, commRateID, holidayRateID, weekEndRateID, Status, ParkingAreaID, RateType, parkId, package_id);
        }

        public int Add_RatePlateColor_WBM(int id, string plateColor, string commRateID, string holidayRateID, string weekEndRateID, int Status, string ParkingAreaID, string parkId, string RateType, string package_id)
        {
            return dal.Add_RatePlateColor_WBM(id, plateColor, commRateID, holidayRateID, weekEndRateID, Status, ParkingAreaID, RateType, parkId, package_id);
        }

        public int ADD_Other(JObject obj_OSS, JObject obj_Push)
        {
            return dal.ADD_Other(obj_OSS, obj_Push);
        }

        public bool DeletePark(JObject obj_Park)
        {
            return dal.DeletePark(obj_Park);
        }

        internal JObject GetModel_WechatPay()
        {
            return dal.GetModel_WechatPay();
        }

        public DataSet GetListByParkID_Other(string ParkID)
        {
            return dal.GetListByParkID_Other(ParkID);
        }

        public bool AddWechatAndAlipayConfig(JObject obj_Wechat, JObject obj_Alipay)
        {
            return dal.AddWechatAndAlipayConfig(obj_Wechat, obj_Alipay);
        }

        public bool AddWechatAndAlipayConfig_ZZW(JObject obj_Wechat, JObject obj_Alipay)
        {
            return dal.AddWechatAndAlipayConfig_ZZW(obj_Wechat, obj_Alipay);
        }

        /// <summary>
        /// 通过车场ID获取车场的车位收费标准
        /// </summary>
        /// <param name="ParkID"></param>
        /// <param name="SeachType"></param>
        /// <returns></returns>
        internal DataSet GetT_PAK_RatePlateColorList(string ParkID = "", string SeachType = "")
        {
            // Both filters default to empty strings, so a call with no arguments passes two empty
            // strings to the data layer.
            return dal.GetT_PAK_RatePlateColorList(ParkID, SeachType);
        }

        public int AddCatc_t_road_within_special_vehicle(DataRow dr)
        {
            return dal.AddCatc_t_road_within_special_vehicle(dr);
        }

        /// <summary>
        /// 插入车牌车色价格优惠券
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public int AddT_Trade_CouponInfo_Plate(DataRow dr)
        {
            return dal.AddT_Trade_CouponInfo_Plate(dr);
        }

        /// <summary>
        /// Created when the class is first used, which also sets its dal field. Callers in
        /// different places that use this field all share this one object.
        /// </summary>
        public static readonly ParkBusiness instance = new ParkBusiness();

        public Park GetModel(string parkId)
        {
            return dal.GetModel(parkId);
        }
    }
}
