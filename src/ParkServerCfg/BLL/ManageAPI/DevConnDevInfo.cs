/*
 * Serves device-connection settings through JSON: listing device addresses by direction, fetching
 * one device's configuration, and saving an edited configuration. DevInfo_GetListByPage dispatches
 * on the DevType string to one of three data sources. DevInfo_Update turns the request into a
 * model with GetControlsDataToDevConnDevInfo and hands it to Add_Cloud. The static data-access
 * objects are shared by every call made through the singleton instance.
 */
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using PMS.BLL.hardwareSetting;
using Newtonsoft.Json;
using MySqlDAL.hardwareSetting;
using PMS.Model.hardwareSetting;
using Common;
using PMS.Common;

namespace BLL.ManageAPI
{
    public class DevConnDevInfo : BaseAPI
    {
        public static DevConnDevInfo instance = new DevConnDevInfo();
        private static readonly MySqlDAL.hardwareSetting.TckInInfo tckInInfo = new MySqlDAL.hardwareSetting.TckInInfo();
        private static readonly MySqlDAL.hardwareSetting.TckOutInfo tckOutInfo = new MySqlDAL.hardwareSetting.TckOutInfo();
        private static readonly PMS.BLL.hardwareSetting.DevConnDevInfo devConnDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();

        /// <summary>
        /// Any DevType other than the three handled values, and a Detail lookup that finds no
        /// model, fall through to the shared failure response at the end.
        /// </summary>
        public JObject DevInfo_GetListByPage(JObject objReq)
        {
            string DevType = BaseAPI.GetStringFromJson(objReq, "DevType");
            switch (DevType)
            {
                case "Exit":
                    {
                        // The "Exit" case lists addresses from the ticket-in handler, while
                        // "Entry" below lists them from the ticket-out handler.
                        DataTable dtExit = tckInInfo.GetListDevAdr().Tables[0];
                        JObject jObj1 = BaseAPI.ReturnSuccess(JsonConvert.SerializeObject(dtExit));
                        jObj1.Add("totalCount", dtExit.Rows.Count);
                        return jObj1;
                    }

                case "Entry":
                    {
                        DataTable dtEntry = tckOutInfo.GetListDevAdr().Tables[0];
                        JObject jObj2 = BaseAPI.ReturnSuccess(JsonConvert.SerializeObject(dtEntry));
                        jObj2.Add("totalCount", dtEntry.Rows.Count);
                        return jObj2;
                    }
                case "Detail":
                    {
                        // Detail reads the address from "DevAdr", while the update path reads
                        // "devAdr"; JObject keys are case-sensitive, so each request must use its
                        // own spelling.
                        string devAdr = BaseAPI.GetStringFromJson(objReq, "DevAdr");
                        PMS.Model.hardwareSetting.DevConnDevInfo model = devConnDevInfo.GetModel(devAdr);

                        if (model != null)
                        {
                            return BaseAPI.ReturnSuccess(JsonConvert.SerializeObject(model));
                        }
                        break;
                    }
            }

            return BaseAPI.ReturnFail("Get Information Failed！");
        }

        public JObject DevInfo_Update(JObject objReq)
        {
            PMS.Model.hardwareSetting.DevConnDevInfo model = GetControlsDataToDevConnDevInfo(objReq);
            // Add_Cloud receives whatever the builder returned, including null when building
            // failed; only its boolean result decides the response.
            if (!devConnDevInfo.Add_Cloud(model))
            {
                return BaseAPI.ReturnFail("Opreate Failed！");
            }

            return BaseAPI.ReturnSuccess();
        }

        /// <summary>
        /// Copies request fields onto a new device model and sets fixed defaults for the rest:
        /// empty area name, zero area ids and empty AlarmIP. Any exception is logged, and null is
        /// returned instead of the exception propagating.
        /// </summary>
        private PMS.Model.hardwareSetting.DevConnDevInfo GetControlsDataToDevConnDevInfo(JObject dr)
        {
            try
            {
                PMS.Model.hardwareSetting.DevConnDevInfo model = new PMS.Model.hardwareSetting.DevConnDevInfo();
                model.devAdr = BaseAPI.GetStringFromJson(dr, "devAdr");
                model.devStatus = BaseAPI.GetIntFromJson(dr, "devStatus");
                model.areaName = "";
                model.devWay = BaseAPI.GetStringFromJson(dr, "devWay");
                model.tckDevAdr = BaseAPI.GetStringFromJson(dr, "tckDevAdr");
                model.cdDevAdr = BaseAPI.GetStringFromJson(dr, "cdDevAdr");
                model.devName = BaseAPI.GetStringFromJson(dr, "devName");
                model.areaKd1_id = 0;
                model.AreaId = 0;
                model.AlarmIP = "";
                model.devTag = BaseAPI.GetStringFromJson(dr, "devTag");
                // The model's ParkingAreaID comes from the request key "areaId".
                model.ParkingAreaID = BaseAPI.GetStringFromJson(dr, "areaId");

                // Status compares the upper-cased text with "TRUE", so "true" or "True" give 1,
                // while "1", "false" or any other text give 0. A missing "Status" key makes the
                // indexer return null, and ToString then throws, which the catch turns into a null
                // model.
                if (dr["Status"].ToString().ToUpper() == "TRUE")
                {
                    model.Status = 1;
                }
                else
                {
                    model.Status = 0;
                }
                model.ServerPC = BaseAPI.GetStringFromJson(dr, "ServerPC");
                model.ClientPC = BaseAPI.GetStringFromJson(dr, "ClientPC");
                // The optional keys below overwrite the model only when they are present. When a
                // key is absent, AlarmIP stays empty and each other field keeps the value the new
                // model already holds.
                if (dr.ContainsKey("extend2"))
                {
                    // The device IP is carried in the request under "extend2".
                    model.DevIP = dr["extend2"].ToString();
                }
                if (dr.ContainsKey("AlarmIP"))
                {
                    model.AlarmIP = dr["AlarmIP"].ToString();
                }
                if (dr.ContainsKey("BackUpCameraIP"))
                {
                    model.BackUpCameraIP = dr["BackUpCameraIP"].ToString();
                }
                if (dr.ContainsKey("ETCIP"))
                {
                    model.ETCIP = dr["ETCIP"].ToString();
                }
                if (dr.ContainsKey("HealthCode_Id"))
                {
                    model.HealthCode_Id = dr["HealthCode_Id"].ToString();
                }
                if (dr.ContainsKey("cameraType"))
                {
                    model.cameraType = dr["cameraType"].ToString();
                }
                if (dr.ContainsKey("cameraUserName"))
                {
                    model.cameraUserName = dr["cameraUserName"].ToString();
                }
                if (dr.ContainsKey("cameraPassword"))
                {
                    model.cameraPassword = dr["cameraPassword"].ToString();
                }
                if (dr.ContainsKey("CameraSerialno"))
                {
                    model.CameraSerialno = dr["CameraSerialno"].ToString();
                }
                return model;
            }
            catch (Exception ex)
            {
                Common.ExLog.ExceptionLog(ex.ToString());
                return null;
            }
        }
    }
}
