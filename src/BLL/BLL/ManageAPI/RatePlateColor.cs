/*
 * Saves a plate-colour rate binding from a JSON request through
 * ParkBusiness.Add_RatePlateColor_WBM. Required fields are read with the indexer and int.Parse
 * outside any try/catch, so a missing or non-numeric one throws out to the caller. ParkingAreaID
 * and package_id are optional and default to empty strings. Success is returned only when the call
 * returns exactly 1.
 */
using Newtonsoft.Json.Linq;
using PMS.BLL.sysSetting;
using PMS.Model.sysSetting;

namespace BLL.ManageAPI
{
    public class RatePlateColor : BaseAPI
    {
        public static readonly RatePlateColor instance = new RatePlateColor();
        private static readonly ParkBusiness parkBusiness = new ParkBusiness();
        /// <summary>
        /// 更新车牌颜色费率信息
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject Update(JObject objReq)
        {
            int status = int.Parse(objReq["Status"].ToString());
            int id = int.Parse(objReq["id"].ToString());
            string plateColor = objReq["plateColor"].ToString();
            string CommRateID = objReq["CommRateID"].ToString();
            string HolidayRateID = objReq["HolidayRateID"].ToString();
            string WeekEndRateID = objReq["WeekEndRateID"].ToString();
            string ParkID = objReq["ParkID"].ToString();
            string parkingAreaID = string.Empty;
            string package_id = string.Empty;
            if (objReq.ContainsKey("ParkingAreaID"))
            {
                parkingAreaID = objReq["ParkingAreaID"].ToString();
            }
            if (objReq.ContainsKey("package_id"))
            {
                package_id = objReq["package_id"].ToString();
            }
            // Positional arguments: status comes after the three rate ids, and the fixed text
            // "color" goes before package_id, so the order must match the business method's
            // signature.
            if (parkBusiness.Add_RatePlateColor_WBM(id, plateColor, 
                CommRateID, HolidayRateID, WeekEndRateID, 
                status, parkingAreaID, ParkID, "color",package_id) == 1)
            {
                Common.ExLog.ExceptionLog(plateColor + "车牌颜色费率，添加成功");
                return ReturnSuccess();
            }
            Common.ExLog.ExceptionLog(plateColor + "车牌颜色费率，添加失败");
            return ReturnFail(plateColor + "车牌颜色费率，添加失败");
        }
    }
}
