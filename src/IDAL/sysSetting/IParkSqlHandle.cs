/*
 * Declares park configuration access in three groups. Park rows go through the Park model, with
 * JObject input for delete and paged search. OSS, push, WeChat Pay and Alipay settings are
 * exchanged as JObject. Rate, plate-colour, special-vehicle and coupon-plate rows are inserted
 * from DataRows or explicit fields.
 */
using System.Data;
using Newtonsoft.Json.Linq;

namespace IDAL.sysSetting
{
    /// <summary>
    /// 接口层 车场信息及第三方配置
    /// </summary>
    public interface IParkSqlHandle
    {
        bool Update(PMS.Model.sysSetting.Park model);
        bool EditCompany(PMS.Model.sysSetting.Park model);
        int ADD(PMS.Model.sysSetting.Park model);
        bool DeletePark(JObject obj_Park);
        DataSet GetList();
        DataSet GetList(string ParkinglotID);
        DataSet GetParkCompanyList();
        DataSet GetListByPage(JObject obj_park, int StartIndex, int EndIndex);
        PMS.Model.sysSetting.Park GetModel(string parkId);
        /// <summary>
        /// Exposes the row-to-model mapping, so a caller holding a DataRow can build a Park model
        /// itself.
        /// </summary>
        PMS.Model.sysSetting.Park DataRowToModel(DataRow row);

        int ADD_Other(JObject obj_OSS, JObject obj_Push);
        DataSet GetListByParkID_Other(string ParkID);
        JObject GetModel_Alipay();
        JObject GetModel_WechatPay();
        bool AddWechatAndAlipayConfig(JObject obj_Wechat, JObject obj_Alipay);
        bool AddWechatAndAlipayConfig_ZZW(JObject obj_Wechat, JObject obj_Alipay);

        int Add_T_PAK_Rate_ToSecRate(DataRow dr);
        int Add_RatePlateColor(string plateColor, string commRateID, string holidayRateID, string weekEndRateID, int Status, string ParkingAreaID, string RateType, string parkId, string package_id);
        /// <summary>
        /// Same fields as Add_RatePlateColor with a leading int id.
        /// </summary>
        int Add_RatePlateColor_WBM(int id, string plateColor, string commRateID, string holidayRateID, string weekEndRateID, int Status, string ParkingAreaID, string RateType, string parkId, string package_id);
        DataSet GetT_PAK_RatePlateColorList(string ParkID, string SeachType);
        int AddCatc_t_road_within_special_vehicle(DataRow dr);
        int AddT_Trade_CouponInfo_Plate(DataRow dr);
        /// <summary>
        /// Returns an int for a plate, unlike AddT_Trade_CouponInfo_Plate, which inserts a row.
        /// </summary>
        int Gett_trade_couponinfo_plate(string plate);
    }
}
