/*
 * Saves self-service device records from JSON requests and returns device status lists and
 * cash-box currency tallies. Update turns the request into a model with GetModel, which returns
 * null if any read or parse throws. It then passes the model to Add_Cloud and reports failure when
 * that returns 0. The two read methods pass the device id to PayStationBussiness and return only
 * the first table of the result, serialized.
 */
using Newtonsoft.Json.Linq;
using PMS.BLL.hardwareSetting;
using PMS.Model.hardwareSetting;
using System;
using System.Data;
using System.Web;
using Common;
using Newtonsoft.Json;

namespace BLL.ManageAPI
{
    /// <summary>
    /// 自助设备API
    /// </summary>
    public class PayStation : BaseAPI
    {
        public static readonly PayStation instance = new PayStation();

        #region 自助设备
        readonly PayStationBussiness paystationB = new PayStationBussiness();

        readonly DevSettingBusiness devSettingBusiness = new DevSettingBusiness();
        #endregion

        public JObject Update(JObject objReq)
        {
            // A null model means parsing failed, and the exception has already been logged inside
            // GetModel.
            PMS.Model.hardwareSetting.PayStation model = GetModel(objReq);
            if (model == null)
            {
                ExLog.ExceptionLog("获取自助设备Model失败");
                return ReturnFail("获取自助设备Model失败");
            }
            // The save goes through Add_Cloud. A return of 0 is failure and any other value counts
            // as success.
            if (paystationB.Add_Cloud(model) == 0)
            {
                ExLog.ExceptionLog("自助设备插入失败");
                return ReturnFail("自助设备插入失败");
            }
            ExLog.ExceptionLog(model.PayStationID + "自助设备信息成功");
            return ReturnSuccess();

        }



        #region 自助设备

        /// <summary>
        /// devName, serialNum, Type, AddMsg1, heartbeatInterval, LeaveTime, status and PayStationID
        /// are read with the indexer, which gives null for a missing key, so ToString throws. The
        /// catch turns that into a null model. IsCenter, extend2 and ParkInfoID are guarded by
        /// ContainsKey and stay unset when absent.
        /// </summary>
        private PMS.Model.hardwareSetting.PayStation GetModel(JObject dr)
        {
            PMS.Model.hardwareSetting.PayStation model;
            try
            {
                model = new PMS.Model.hardwareSetting.PayStation
                {
                    Name = dr["devName"].ToString(),
                    SerialNumber = dr["serialNum"].ToString(),
                    Type = dr["Type"].ToString(),
                    ParkingAreaID = dr["AddMsg1"].ToString(),

                };
                // An empty interval defaults to 60. A non-numeric one makes int.Parse throw, so
                // the whole model becomes null.
                if (string.IsNullOrEmpty(dr["heartbeatInterval"].ToString()))
                {
                    model.HeartbeatInterval = 60;
                }
                else
                {
                    model.HeartbeatInterval = int.Parse(dr["heartbeatInterval"].ToString());
                }
                if (string.IsNullOrEmpty(dr["LeaveTime"].ToString()))
                {
                    model.LeaveTm = 0;
                }
                else
                {
                    model.LeaveTm = int.Parse(dr["LeaveTime"].ToString());
                }
                // Case-insensitive match, so "true", "TRUE" and a JSON boolean true (which prints
                // as "True") all give DelState 1. Anything else gives 0.
                if (dr["status"].ToString().ToUpper() == "TRUE")
                {
                    model.DelState = 1;
                }
                else
                {
                    model.DelState = 0;
                }
          
                if (dr.ContainsKey("IsCenter"))
                {
                    model.IsCenter = int.Parse(dr["IsCenter"].ToString());
                }
                if (dr.ContainsKey("extend2"))
                {
                    model.DevIP = dr["extend2"].ToString();
                }
                if (dr.ContainsKey("ParkInfoID"))
                {
                    model.ParkInfoID = dr["ParkInfoID"].ToString();
                }
                model.PayStationID =dr["PayStationID"].ToString();
                if (string.IsNullOrEmpty(model.PayStationID))
                {
                    Random ran = new Random();
                    int RandKey = ran.Next(1, 101);
                    // The generated id is ParkInfoID, then "_PS", the current UTC millisecond
                    // (0–999) in hex, then a random 1–100. For example, "P1", 255 ms and 42 give
                    // "P1_PSFF42". A missing ParkInfoID is null and concatenates as empty text.
                    model.PayStationID = model.ParkInfoID + "_PS" + DateTime.UtcNow.Millisecond.ToString("X") + RandKey.ToString();
                }


            }
            catch (Exception e)
            {
                ExLog.ExceptionLog(e.ToString());
                return null;
            }
            return model;
        }

        /// <summary>
        /// 获取自助设备列表
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject StatusOfPayStation(JObject objReq)
        {
            // Only the first table is returned, and no totalCount is added even though page and
            // pageSize are passed on.
            string devId = GetStringFromJson(objReq, "devId");
            int page = GetIntFromJson(objReq, "page");
            int pageSize = GetIntFromJson(objReq, "pageSize");
            DataSet ds = paystationB.GetStatusOfPayStation(devId, page, pageSize);
            if (ds != null)
            {
                return ReturnSuccess(JsonConvert.SerializeObject(ds.Tables[0]));
            }
            return ReturnFail("获取列表失败");

        }

        /// <summary>
        /// 获取自助设备币箱币量统计
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject PayStationByCurrency(JObject objReq)
        {
            // Takes only the device id and returns the first table of the currency tally,
            // serialized.
            string devId = GetStringFromJson(objReq, "devId");
           
            DataSet ds = paystationB.PayStationByCurrency(devId);
            if (ds != null)
            {
                return ReturnSuccess(JsonConvert.SerializeObject(ds.Tables[0]));
            }
            return ReturnFail("获取列表失败");

        }
        #endregion
    }
}
